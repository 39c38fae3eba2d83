/*
 * Window that loads its XAML layout, then sets the application's main window as owner.
 */
using System.Windows;

namespace CefSharp.Wpf.Example.Views
{
    public partial class ViewSiteSetAsBroken : Window
    {
        public ViewSiteSetAsBroken()
        {
            InitializeComponent();
            // Ownership keeps this window above the main window and closes it with it.
            this.Owner = Application.Current.MainWindow;
        }
    }
}
