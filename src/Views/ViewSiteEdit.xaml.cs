/*
 * Window that loads its XAML layout and takes the application's main window as owner.
 */
using System.Windows;

namespace CefSharp.Wpf.Example.Views
{
    public partial class ViewSiteEdit : Window
    {
        public ViewSiteEdit()
        {
            InitializeComponent();
            this.Owner = Application.Current.MainWindow;
        }
    }
}
