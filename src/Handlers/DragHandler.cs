using CefSharp.Example;
using CefSharp.Wpf.Example.Helpers;
using FluentValidation.Results;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Drawing = System.Drawing;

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

  public class DragHandler : IDragHandler, IDisposable
  {
    public event Action<Drawing.Region> RegionsChanged;

    bool IDragHandler.OnDragEnter(IWebBrowser browserControl, IBrowser browser, IDragData dragData, DragOperationsMask mask)
    {
      return false;
    }

    void IDragHandler.OnDraggableRegionsChanged(IWebBrowser browserControl, IBrowser browser, IList<DraggableRegion> regions)
    {
      if (!browser.IsPopup)
      {
        Drawing.Region region = null;

        if (regions.Count > 0)
        {
          foreach (var draggableRegion in regions)
          {
            var drawingRect = new Drawing.Rectangle(draggableRegion.X, draggableRegion.Y,
              draggableRegion.Width, draggableRegion.Height);

            if (region == null)
            {
              region = new Drawing.Region(drawingRect);
            }
            else
            {
              if (draggableRegion.Draggable)
              {
                region.Union(drawingRect);
              }
              else
              {
                region.Exclude(drawingRect);
              }
            }
          }
        }

        var handler = RegionsChanged;
        if (handler != null)
        {
          handler(region);
        }
      }
    }

    public void Dispose()
    {
      RegionsChanged = null;
    }
  }
}
