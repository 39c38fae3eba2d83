// A small stand-in for the CefSharp example handlers and bound objects, not the real example
// project: the classes the program creates, with the events it listens to. The plain renderer runs
// no page, so nothing here raises these events.
using System;

namespace CefSharp.Example
{
    public class RequestHandler : IRequestHandler
    {
    }

    public class MenuHandler : IContextMenuHandler
    {
    }

    public class GeolocationHandler : IGeolocationHandler
    {
    }

    public class RenderProcessMessageHandler : IRenderProcessMessageHandler
    {
    }

    public class BoundObject
    {
    }

    public class AsyncBoundObject
    {
    }

    public class LifespanHandler : ILifeSpanHandler
    {
        public event EventHandler OpenInNewTab;
    }

    public class DownloadHandler : IDownloadHandler
    {
        public event EventHandler<DownloadItem> OnBeforeDownloadFired;
        public event EventHandler<DownloadItem> OnDownloadUpdatedFired;
    }

    /// <summary>
    /// Bound as "boundEvent": the page's scripts report events through RaiseEvent.
    /// </summary>
    public class ScriptedMethodsBoundObject
    {
        public event Action<string, object> EventArrived;

        public void RaiseEvent(string eventName, object eventData)
        {
            EventArrived?.Invoke(eventName, eventData);
        }
    }
}

namespace CefSharp.Example.Handlers
{
    public class BrowserProcessHandler : IBrowserProcessHandler
    {
    }
}
