namespace CefSharp.Wpf.Example.MessageInfrastructure
{
  using CefSharp.Wpf.Example.Models;

  //Сообщение с параметрами для фильтрации сайтов.
  public class MessageSitesFilter
  {
    /// <summary>
    /// Receivers should allow for a null filter, since nothing sets it by default.
    /// </summary>
    public SitesFilter SitesFilterMsg { get; set; }
  }
}
