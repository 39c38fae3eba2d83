/*
 * A view model with no state, properties, or commands of its own.
 */
using GalaSoft.MvvmLight;
using System.Windows;
using CefSharp.Wpf.Example.Models;

namespace CefSharp.Wpf.Example.ViewModels
{
    public class ViewUpdateViewModel : ViewModelBase
    {
        public ViewUpdateViewModel()
        {

        }
    }
}
