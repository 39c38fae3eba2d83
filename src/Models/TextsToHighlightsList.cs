/*
 * Wraps an observable collection of TextToHighlight items so that views bound to Texts see each
 * add and remove; Add, Remove and Count pass straight through to it.
 */
namespace CefSharp.Wpf.Example.Models
{
  using System.Collections.ObjectModel;

  //Класс для получения/сохранения списка фрагментов и соответсвующих им цветов подстветки.
  public class TextsToHighlightsList
  {
    /// <summary>
    /// The setter is private and nothing here reassigns it, so the collection instance stays the
    /// same and bindings to it remain valid.
    /// </summary>
    public ObservableCollection<TextToHighlight> Texts { get; private set; }
        = new ObservableCollection<TextToHighlight>();

    public void Add(TextToHighlight textToHighlight)
    {
      Texts.Add(textToHighlight);
    }

    public bool Remove(TextToHighlight textToHighlight)
    {
      // Returns false when the item is not in the list.
      return Texts.Remove(textToHighlight);
    }

    public int Count
    {
      get
      {
        return Texts.Count;
      }
    }


    //Демо данные.
    public void GetSampleText()
    {
      // Appends rather than replaces, so each call adds these four entries again.
      Texts.Add(new TextToHighlight { Text = "Dodaj wpis", Color = "#FFFFFF", IsUserDefined = false, ProgVer = "1.0" });
      Texts.Add(new TextToHighlight { Text = "Dodaj stronę", Color = "#FFFFFF", IsUserDefined = false, ProgVer = "1.0" });
      Texts.Add(new TextToHighlight { Text = "Wprowadź wpis", Color = "#FFFFFF", IsUserDefined = false, ProgVer = "1.0" });
      Texts.Add(new TextToHighlight { Text = "Wprowadź strone", Color = "#FFFFFF", IsUserDefined = false, ProgVer = "1.0" });
    }
  }
}
