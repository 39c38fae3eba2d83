/*
 * Message carrying one FavouritePage, which stays null until it is set.
 */
namespace CefSharp.Wpf.Example.MessageInfrastructure
{
  using CefSharp.Wpf.Example.Models;

  //Сообщение с архивной страницей.
  public class MessageFavouritePage
  {
    public FavouritePage FavouritePageMsg { get; set; }
}
}
