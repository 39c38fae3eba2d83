/*
 * User control whose code-behind does nothing beyond building the layout and content defined in
 * its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace CefSharp.Wpf.Example.Views
{
    /// <summary>
    /// Interaction logic for ViewSitesFilter.xaml
    /// </summary>
    public partial class ViewSitesFilter : UserControl
    {
        public ViewSitesFilter()
        {
            InitializeComponent();
            
        }
    }
}
