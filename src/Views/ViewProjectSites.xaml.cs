using System.Windows.Controls;

namespace CefSharp.Wpf.Example.Views
{
    public partial class ViewProjectSites : UserControl
    {
        /// <summary>
        /// The control's contents come from its XAML, loaded by InitializeComponent.
        /// </summary>
        public ViewProjectSites()
        {
            InitializeComponent();
        }
    }
}
