using System.Collections.Generic;
using CefSharp.Wpf.Example.Models;
using GalaSoft.MvvmLight;

namespace CefSharp.Wpf.Example.ViewModels
{
    /// <summary>
    /// The interface texts for views that bind to them by key.
    /// </summary>
    public class AppTextsViewModel : ViewModelBase
    {
        public Dictionary<string, string> Texts => AppTexts.Texts;
    }
}
