using System.Windows;

namespace CefSharp.Wpf.Example.Views.DialogBoxes
{
    public partial class ViewHtmlFormElementInfoDialogBox : Window
    {
        public ViewHtmlFormElementInfoDialogBox()
        {
            // Loads the XAML layout; named elements stay null until it has run.
            InitializeComponent();
        }
    }
}
