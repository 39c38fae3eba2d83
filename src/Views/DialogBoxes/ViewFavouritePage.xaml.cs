using System.Windows;

namespace CefSharp.Wpf.Example.Views.DialogBoxes
{
    public partial class ViewFavouritePage : Window
    {
        public ViewFavouritePage()
        {
            // Builds the window from its XAML; named elements are null before this call.
            InitializeComponent();
        }
    }
}
