/*
 * Window that builds its XAML content and makes the application's main window its owner.
 */
using System.Windows;
using System.Windows.Controls;

namespace CefSharp.Wpf.Example.Views
{
    public partial class ViewSettings : Window
    {
        public ViewSettings()
        {
            InitializeComponent();
            this.Owner = Application.Current.MainWindow;
        }
    }
}
