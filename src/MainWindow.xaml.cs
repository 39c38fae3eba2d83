using System.Collections.ObjectModel;
using System.Windows;
using CefSharp.Wpf.Example.ViewModels;

namespace CefSharp.Wpf.Example
{
    /// <summary>
    /// The main window hosts the browser tabs; the first one opens the start page.
    /// </summary>
    public partial class MainWindow : Window
    {
        public const string StartPageUrl = "info://i/start.html";

        public ObservableCollection<BrowserTabViewModel> BrowserTabs { get; } = new ObservableCollection<BrowserTabViewModel>();

        public MainWindow()
        {
            InitializeComponent();

            BrowserTabs.Add(new BrowserTabViewModel(StartPageUrl));
            browserTabs.SelectedIndex = 0;
        }
    }
}
