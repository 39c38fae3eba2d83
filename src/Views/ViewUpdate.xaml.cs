/*
 * Window that loads its XAML layout and then attaches itself to the application's main window as
 * owner.
 */
using CefSharp.Wpf.Example.Views.DialogBoxes;
using System.Windows;
using System.Windows.Controls;

namespace CefSharp.Wpf.Example.Views
{
    public partial class ViewUpdate : Window
    {
        public ViewUpdate()
        {
            InitializeComponent();
            // Owner is set after InitializeComponent, so the window stays above and closes with
            // the main window.
            this.Owner = Application.Current.MainWindow;
        }
    }
}
