/*
 * Supplies lists of colour strings, one built by reflecting over the named colours of
 * System.Drawing.Color and one a fixed palette; each call builds a new list.
 */
namespace CefSharp.Wpf.Example.Helpers
{
  using System.Collections.Generic;
  using System.Drawing;
  using System.Reflection;

  //Класс для получения цветов
  public static class AppColors
  {
    //Все системные цвета
    public static List<string> GetSystemColors()
    {
      List<string> systemColors = new List<string>();
      // Every public static property declared on Color is a named colour; FromName turns the name
      // back into a Color, and the x8 format prints its ARGB int with alpha first, so Red (-65536)
      // becomes "#ffff0000". Names that share a value, such as Aqua and Cyan, give duplicate
      // entries.
      foreach (var colorProperty in typeof(Color).GetProperties(BindingFlags.DeclaredOnly | BindingFlags.Static | BindingFlags.Public))
      {
        int colorAsArgb = Color.FromName(colorProperty.Name).ToArgb();
        string hexValue = $"#{colorAsArgb:x8}";
        systemColors.Add(hexValue);
      }
      // Sorting is by the hex text, so the order no longer follows the colour names.
      systemColors.Sort();
      return systemColors;
    }

    //Базовые цвета
    public static List<string> GetSimpleColors()
    {
      // Six-digit uppercase RGB with no alpha, unlike the eight-digit lowercase strings of
      // GetSystemColors.
      return new List<string>
      {
          "#000000",
          "#404040",
          "#808080",
          "#C3C3C3",
          "#880015",
          "#ED1C24",
          "#FF6A00",
          "#FFC90E",
          "#FFF200",
          "#EFE4B0",
          "#7F6A00",
          "#5B7F00",
          "#007F0E",
          "#22B14C",
          "#00FF90",
          "#4CFF00",
          "#B6FF00",
          "#00FFFF",
          "#99D9EA",
          "#0094FF",
          "#004A7F",
          "#21007F",
          "#0026FF",
          "#3F48CC",
          "#4800FF",
          "#57007F",
          "#FF00DC",
          "#FF006E",
      };
    }
  }
}
