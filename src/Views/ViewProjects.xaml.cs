/*
 * Window that loads its XAML layout and then attaches itself to the application's main window as
 * owner.
 */
using CefSharp.Wpf.Example.Views.DialogBoxes;
using System.Windows;
using System.Windows.Controls;

namespace CefSharp.Wpf.Example.Views
{
    public partial class ViewProjects : Window
    {
        public ViewProjects()
        {
            InitializeComponent();
            // Runs after InitializeComponent; ownership keeps this window above the main window
            // and closes it when the main window closes.
            this.Owner = Application.Current.MainWindow;
        }
    }
}
