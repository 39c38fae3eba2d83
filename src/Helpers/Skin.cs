using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace CefSharp.Wpf.Example.Helpers
{
  public static class Skin
  {
    private static string CurrentSkinName { get; set; }
    public static string Path { get; private set; } = "Resources/Skins/";
    private static Collection<ResourceDictionary> MergedDictionaries { get; set; } = Application.Current.Resources.MergedDictionaries;

    public static List<string> GetAvailableSkinNames()
    {
      return ResourcesManager.GetNames(Path);
    }

    private static string getNextSkinName(string currentSkinName)
    {
      List<string> availableSkins = Skin.GetAvailableSkinNames();
      // The resource names are lower case; the stored name ("SkinLight") is not.
      int index = availableSkins.FindIndex(p => string.Equals(p, currentSkinName, StringComparison.OrdinalIgnoreCase));
      return availableSkins[index + 1 == availableSkins.Count ? 0 : index + 1];
    }

    public static void Apply(string skinName)
    {
      string skinDictPath = Skin.Path + skinName + ".xaml";
      var resourceLocater = new Uri(skinDictPath, UriKind.Relative);
      var newResource = new ResourceDictionary();
      newResource.Source = resourceLocater;
      if (MergedDictionaries.Where(p => p.Source.ToString() == skinDictPath).Count() > 0)
      {
        return;
      }
      var toBeRemoved = MergedDictionaries.Where(p => p.Source.ToString().StartsWith(Skin.Path)).ToList();
      foreach (var item in toBeRemoved)
      {
        MergedDictionaries.Remove(item);
      }
      MergedDictionaries.Add(newResource);
    }

    public static string ApplyNext(string currentSkinName)
    {
      var nextSkinName = getNextSkinName(currentSkinName);
      Apply(nextSkinName);
      return nextSkinName;
    }
  }
}
