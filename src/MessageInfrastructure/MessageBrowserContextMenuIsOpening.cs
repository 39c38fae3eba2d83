/*
 * Message with no payload; its type alone signals that the browser context menu is opening.
 */
namespace CefSharp.Wpf.Example.MessageInfrastructure
{
	public class MessageBrowserContextMenuIsOpening
  {
    public MessageBrowserContextMenuIsOpening() { }
  }
}
