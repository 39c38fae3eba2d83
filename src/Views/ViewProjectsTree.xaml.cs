/*
 * Window that loads its XAML layout, then sets the application's main window as its owner.
 */
using System.Windows;
using System.Windows.Controls;

namespace CefSharp.Wpf.Example.Views
{
    public partial class ViewProjectsTree : Window
    {
        public ViewProjectsTree()
        {
            InitializeComponent();
            // An owned window stays in front of its owner and minimizes and closes along with it.
            this.Owner = Application.Current.MainWindow;
        }
    }
}
