namespace CefSharp.Wpf.Example.MessageInfrastructure
{
  using System.Collections.Generic;

  //Сообщение с перечнем категорий для подсветки и перечнем фрагментов, которые нужно подсветить в текущем проекте.
  public class MessageProjectTextsToHighlight
  {
    /// <summary>
    /// Starts null unless the sender assigns a list.
    /// </summary>
    public List<string> CategoriesToHighlight { get; set; }
  }
}
