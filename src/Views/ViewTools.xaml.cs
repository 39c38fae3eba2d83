/*
 * Window that loads its XAML layout, then sets the application's main window as its owner.
 */
using System.Windows;
using System.Windows.Controls;

namespace CefSharp.Wpf.Example.Views
{
    public partial class ViewTools : Window
    {
        public ViewTools()
        {
            InitializeComponent();
            this.Owner = Application.Current.MainWindow;
        }
    }
}
