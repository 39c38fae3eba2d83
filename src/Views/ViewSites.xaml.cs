/*
 * Window that loads its XAML layout and is owned by the application's main window.
 */
using System.Windows;

namespace CefSharp.Wpf.Example.Views
{
    public partial class ViewSites : Window
    {
        public ViewSites()
        {
            InitializeComponent();
            this.Owner = Application.Current.MainWindow;
        }
    }
}
