// Moved here from the program's Handlers/DragHandler.cs so that the stand-in for the CefSharp example
// handlers (LifespanHandler) can raise OpenInNewTab with it; it is the program's own class, not CefSharp's.
using System;

namespace CefSharp.Wpf.Example.Handlers
{
  public class NewTabEventArgs : EventArgs
  {
    private string _targetUrl;
    public string TargetUrl
    {
      get
      {
        return _targetUrl;
      }
    }
    public NewTabEventArgs(string targetUrl)
    {
      _targetUrl = targetUrl;
    }
  }
}
