using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using CefSharp.Wpf.Example.MessageInfrastructure;
using CefSharp.Wpf.Example.ViewModels;
using CefSharp.Wpf.Example.Views;
using GalaSoft.MvvmLight.Messaging;

namespace CefSharp.Wpf.Example
{
    /// <summary>
    /// The main window hosts the browser tabs; the first one opens the start page. It receives the
    /// messages that open sites and addresses in the tabs or ask about them.
    /// </summary>
    public partial class MainWindow : Window
    {
        public const string StartPageUrl = "info://i/start.html";

        private IEnumerable<BrowserTabViewModel> BrowserTabs => browserTabs.Items.Cast<TabItem>().Select(t => (BrowserTabViewModel)t.DataContext);

        private BrowserTabViewModel SelectedTab => (browserTabs.SelectedItem as TabItem)?.DataContext as BrowserTabViewModel;

        public MainWindow()
        {
            InitializeComponent();

            AddTab(StartPageUrl);
            browserTabs.SelectedIndex = 0;
            browserTabs.SelectionChanged += (s, e) =>
            {
                // Selection changes of lists inside a tab bubble up here too.
                if (e.OriginalSource == browserTabs)
                {
                    SendSiteInSelectedTab();
                }
            };

            Messenger.Default.Register<MessageSiteAtProject>(this, "OPEN_AT_SITE_BROWSER", m =>
                Dispatcher.Invoke(() => SelectedTab?.OpenSite(m.SiteAtProjectMsg)));
            Messenger.Default.Register<MessageSiteAtProject>(this, "OPEN_AT_SITE_BROWSER_NEW_CARDS", m =>
                Dispatcher.Invoke(() =>
                {
                    foreach (var siteAtProject in m.SitesAtProjectMsg)
                    {
                        AddTab(null).OpenSite(siteAtProject);
                    }
                }));
            // Links to open in a new tab and popups come with NewTab true, favourite pages with false.
            Messenger.Default.Register<MessageOpenUrl>(this, m =>
                Dispatcher.Invoke(() => (m.NewTab ? AddTab(null) : SelectedTab)?.OpenUrl(m.Url)));
            Messenger.Default.Register<NotificationMessageAction<MessageSiteAtProject>>(this, "GET_SITES_AT_PROJECT_IN_TABS", m =>
                m.Execute(new MessageSiteAtProject
                {
                    SitesAtProjectMsg = BrowserTabs.Where(t => t.CurrentSiteAtProject != null).Select(t => t.CurrentSiteAtProject).ToList()
                }));
            Messenger.Default.Register<NotificationMessage>(this, m =>
            {
                if (m.Notification == "CHANGED_SETTINGS_CURRENT_PROJECT")
                {
                    foreach (var tab in BrowserTabs)
                    {
                        tab.ProjectChanged();
                    }
                }
            });
            // Sent from the page's scripts, off the UI thread.
            Messenger.Default.Register<MessageFiredEventOnElementAtSite>(this, "SITE_ELEMENT-DOUBLE_CLICKED", m =>
                Dispatcher.Invoke(() => SelectedTab?.ShowFillFormContextMenu(m.ElementInfo)));
            Messenger.Default.Register<MessageFiredEventOnElementAtSite>(this, "SITE_ELEMENT-SELECT_SELECTION_CHANGED", m =>
                Dispatcher.Invoke(() => SelectedTab?.FormCategorySelectionChanged(m.ElementInfo)));
        }

        /// <summary>
        /// Adds a tab with its own view and browser, kept while the tab lives, and selects it; with a null
        /// address the caller opens a site or an address in it.
        /// </summary>
        private BrowserTabViewModel AddTab(string address)
        {
            var tab = new BrowserTabViewModel(address ?? "");
            tab.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == "CurrentSiteAtProject" && s == SelectedTab)
                {
                    SendSiteInSelectedTab();
                }
            };
            var header = new TextBlock { MaxWidth = 200, TextTrimming = TextTrimming.CharacterEllipsis };
            header.SetBinding(TextBlock.TextProperty, "TitleTab");
            var tabItem = new TabItem { DataContext = tab, Header = header, Content = new BrowserTabView() };
            browserTabs.Items.Add(tabItem);
            browserTabs.SelectedItem = tabItem;
            return tab;
        }

        /// <summary>
        /// The site lists select the site of the selected tab, or none.
        /// </summary>
        private void SendSiteInSelectedTab()
        {
            Messenger.Default.Send(new MessageSiteAtProject { SiteAtProjectMsg = SelectedTab?.CurrentSiteAtProject }, "SITE_IN_SELECTED_BROWSER_CARD");
        }
    }
}
