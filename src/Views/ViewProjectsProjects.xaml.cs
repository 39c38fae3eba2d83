/*
 * Code-behind for a user control that only loads its XAML-defined content.
 */
using System.Windows.Controls;

namespace CefSharp.Wpf.Example.Views
{
    public partial class ViewProjectsProjects : UserControl
    {
        public ViewProjectsProjects()
        {
            InitializeComponent();
        }
    }
}
