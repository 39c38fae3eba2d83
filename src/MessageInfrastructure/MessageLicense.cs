namespace CefSharp.Wpf.Example.MessageInfrastructure
{
	using CefSharp.Wpf.Example.Models;

  //Сообщение с данными лицензии.
	public class MessageLicense
  {
		/// <summary>
		/// Carries license data between view models. It may be null.
		/// </summary>
		public License LicenseMsg { get; set; }
  }
}
