namespace CefSharp.Wpf.Example.MessageInfrastructure
{
	//Сообщение для открытия урла в новой вкладке
  public class MessageOpenUrl
  {
		/// <summary>
		/// Defaults to true, so senders must set it to false to reuse the current tab.
		/// </summary>
		public bool NewTab { get; set; } = true;

    public string Url { get; set; }
  }
}
