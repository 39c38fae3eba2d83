namespace CefSharp.Wpf.Example.MessageInfrastructure
{
  using CefSharp.Wpf.Example.Models;

  //Сообщение с информацией об элементе формы, на котором было вызвано событие контекстного меню.
  public class MessageFiredEventOnElementAtSite
  {
    /// <summary>
    /// Describes the form element on which the context menu was opened.
    /// </summary>
    public HtmlFormElementInfo ElementInfo { get; set; } //Параметры элемента.
  }
}
