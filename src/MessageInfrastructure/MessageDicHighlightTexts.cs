namespace CefSharp.Wpf.Example.MessageInfrastructure
{
  using System.Collections.Generic;
  using CefSharp.Wpf.Example.Models;

  //Сообщение с перечнем категорий и списков слов для подсветки.
  public class MessageDicHighlightTexts
  {
    /// <summary>
    /// Key is the category name. The value is that category's highlight words.
    /// </summary>
    public Dictionary<string, List<HighlightText>> TextsToHighlight { get; set; }
  }
}
