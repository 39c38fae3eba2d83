/*
 * Keeps the site lists behind the sites window and filters them. All sites come from the data
 * service and are split into working and broken ones. The filtered list is rebuilt through the
 * data service whenever the filter changes. Two SitesFilter objects are kept: ActualSitesFilter
 * holds what the user is editing, and BeforeActualSitesFilter holds a snapshot of the last applied
 * state, so a change can be detected. Applied filters are broadcast over the MvvmLight Messenger.
 * Messages from elsewhere can reload the lists after a site is marked broken, or replace the
 * filter and get it back through a callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using CefSharp.Wpf.Example.Enums;
using CefSharp.Wpf.Example.Helpers;
using CefSharp.Wpf.Example.Models;
using CefSharp.Wpf.Example.Views;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using CommonServiceLocator;
using CefSharp.Wpf.Example.MessageInfrastructure;

namespace CefSharp.Wpf.Example.ViewModels
{
    public class ViewSitesViewModel : ViewModelBase
    {
        private ViewSites window;

        private readonly IDataService _dataService;

        private AppConfig _appConfig;

        public AppConfig AppConfig
        {
            // Resolved from the service locator on first read and cached afterwards, so every
            // later read returns the same instance.
            get { return _appConfig ?? (_appConfig = ServiceLocator.Current.GetInstance<AppConfig>()); }
        }


        private RelayCommand<IList> _editSitesCommand;

        public RelayCommand<IList> EditSitesCommand
        {
            get
            {
                // Built once and cached, so the view always binds the same command instance.
                return _editSitesCommand ?? (_editSitesCommand = new RelayCommand<IList>(
                    (selection) =>
                    {
                        IList<Site> sitesSelection = selection?.Cast<Site>().ToList();
                        sitesSelection?.First();
                    },
                    (selection) =>
                    {
                        // Runs only with at least one selected item, and the selection is null
                        // when nothing is bound.
                        return selection != null && selection.Count > 0;
                    }));
            }
        }



        private RelayCommand _changeFilterCommand;

        public RelayCommand ChangeFilterCommand
        {
            get
            {
                // The change check goes through SitesFilter's own Equals against the snapshot, so
                // repeated triggers with an unchanged filter neither refilter nor send a message.
                return _changeFilterCommand ?? (_changeFilterCommand = new RelayCommand(() =>
                       {
                           // update only when value changes
                           if(!ActualSitesFilter.Equals(BeforeActualSitesFilter))
                           {
                               // Filtering comes first and the snapshot is synced after it, so the
                               // next call compares against this applied state; only then is the
                               // filter broadcast.
                               FilterSites(ActualSitesFilter);
                               SyncBeforeActualSitesFilter();
                               _sendMessageSitesFilterChanged();
                           }
                       }));
            }
        }



        private RelayCommand _changeFilterMultiselectCommand;

        public RelayCommand ChangeFilterMultiselectCommand
        {
            get
            {
                return _changeFilterMultiselectCommand ?? (_changeFilterMultiselectCommand = new RelayCommand(() =>
                       {
                           // Themes and Scripts are rebuilt from the ticked checkbox items'
                           // descriptions. Unlike ChangeFilterCommand, this runs with no change
                           // check and leaves BeforeActualSitesFilter as it was; the snapshot is
                           // updated by ChangeFilterCommand or by an "appliedActualSiteFilter"
                           // message.
                           ActualSitesFilter.Themes = Themes.Where((p) => { return p.IsSelected; }).Select((p) => { return p.Description; }).ToList();
                           ActualSitesFilter.Scripts = Scripts.Where((p) => { return p.IsSelected; }).Select((p) => { return p.Description; }).ToList();
                           FilterSites(ActualSitesFilter);
                           _sendMessageSitesFilterChanged();
                       }));
            }
        }



        private RelayCommand _showViewCommand;

        public RelayCommand ShowViewCommand
        {
            get
            {
                return _showViewCommand ?? (_showViewCommand = new RelayCommand(() =>
                {
                    // A new window is made on each call and its reference is kept in the field so
                    // CloseViewCommand can close it; ShowDialog blocks until the window closes.
                    window = new ViewSites();
                    window.ShowDialog();
                }));
            }
        }



        private RelayCommand _closeViewCommand;

        public RelayCommand CloseViewCommand
        {
            get
            {
                return _closeViewCommand ?? (_closeViewCommand = new RelayCommand(() =>
                {
                    // Closes the window most recently opened by ShowViewCommand.
                    window.Close();
                }));
            }
        }



        private RelayCommand _importFromFileCommand;

        public RelayCommand ImportFromFileCommand
        {
            get { return _importFromFileCommand ?? (_importFromFileCommand = new RelayCommand(
                        () =>
                        {
                            // The sites map beside the program; a missing or empty file gives no
                            // columns.
                            var fileMapSitesPath = Path.Combine(Paths.DirAppLocation, "sites.map");
                            // Only the first line of the file is read.
                            var content = File.Exists(fileMapSitesPath) ? File.ReadLines(fileMapSitesPath).FirstOrDefault() ?? "" : "";
                            var values = content.Split(',').ToList();

                            new SitesLoadFromFile(_dataService, AppConfig);
                        })); }
        }




        private int _progressBarValue;

        public int ProgressBarValue
        {
            get { return _progressBarValue; }
            set
            {
                // MvvmLight's Set also raises PropertyChanged for this property when the value
                // changes, so the explicit raise gives listeners a second notification; the same
                // pattern recurs in the setters below.
                if (_progressBarValue == value) return;
                Set(ref _progressBarValue, value);
                RaisePropertyChanged("ProgressBarValue");
            }
        }

        private int _progressBarLines;

        public int ProgressBarLines
        {
            get { return _progressBarLines; }
            set
            {
                if (_progressBarLines == value) return;
                Set(ref _progressBarLines, value);
                RaisePropertyChanged("ProgressBarLines");
            }
        }




        private ObservableCollection<ComboBoxIconItemBool> _boolFilterOptions;

        public ObservableCollection<ComboBoxIconItemBool> BoolFilterOptions
        {
            get { return _boolFilterOptions; }
        }



        private ObservableCollection<CollectionItemBoolString> _scripts;

        public ObservableCollection<CollectionItemBoolString> Scripts
        {
            get { return _scripts; }
            set
            {
                // ObservableCollection keeps reference equality, so only assigning a different
                // instance passes this check. Raising the command's name makes bindings re-read
                // the cached command as well.
                if (Equals(_scripts, value)) return;
                _scripts = value;
                RaisePropertyChanged("ChangeFilterMultiselectCommand");
                RaisePropertyChanged("Scripts");
            }
        }



        private ObservableCollection<CollectionItemBoolString> _themes;

        public ObservableCollection<CollectionItemBoolString> Themes
        {
            get { return _themes; }
            set
            {
                if (Equals(_themes, value)) return;
                _themes = value;
                RaisePropertyChanged("ChangeFilterMultiselectCommand");
                RaisePropertyChanged("Themes");
            }
        }



        private ObservableCollection<Site> _filteredSites;

        public ObservableCollection<Site> FilteredSites
        {
            get { return _filteredSites; }
            set
            {
                // The list manager is handed the FilteredSites instance that exists when it is
                // first built. Filtering therefore refills this same collection rather than
                // assigning a new one.
                if (Equals(_filteredSites, value)) return;
                _filteredSites = value;
                RaisePropertyChanged("ChangeFilterCommand");
                RaisePropertyChanged("ChangeFilterMultiselectCommand");
                RaisePropertyChanged("FilteredSites");
            }
        }



        private int _filteredSitesCount;

        public int FilteredSitesCount
        {
            get { return _filteredSitesCount; }
            set
            {
                if (_filteredSitesCount == value) return;
                Set(ref _filteredSitesCount, value);
                RaisePropertyChanged("FilteredSitesCount");
            }
        }

        private ObservableCollection<Site> _brokenSites;

        public ObservableCollection<Site> BrokenSites
        {
            get { return _brokenSites; }
            set
            {
                if (Equals(_brokenSites, value)) return;
                _brokenSites = value;
                RaisePropertyChanged("BrokenSites");
            }
        }



        private SitesFilter _actualSitesFilter;

        public SitesFilter ActualSitesFilter
        {
            get { return _actualSitesFilter; }
            set
            {
                // The check uses SitesFilter's equality, so assigning a filter that compares equal
                // to the current one is ignored and raises nothing.
                if (Equals(_actualSitesFilter, value)) return;
                Set(ref _actualSitesFilter, value);
                RaisePropertyChanged("ChangeFilterCommand");
                RaisePropertyChanged("ChangeFilterMultiselectCommand");
                RaisePropertyChanged("ActualSitesFilter");
            }
        }

        private SitesFilter _beforeActualSitesFilter;

        public SitesFilter BeforeActualSitesFilter
        {
            get { return _beforeActualSitesFilter; }
            set
            {
                if (Equals(_beforeActualSitesFilter, value)) return;
                Set(ref _beforeActualSitesFilter, value);
                RaisePropertyChanged("ChangeFilterCommand");
                RaisePropertyChanged("BeforeActualSitesFilter");
            }
        }



        private ObservableCollection<Site> _sites;

        public ObservableCollection<Site> Sites
        {
            get { return _sites; }
            set
            {
                if (Equals(_sites, value)) return;
                _sites = value;
                RaisePropertyChanged("Sites");
            }
        }



        private Site _selectedSite;

        public Site SelectedSite
        {
            get { return _selectedSite; }
            set
            {
                if (Equals(_selectedSite, value)) return;
                Set(ref _selectedSite, value);
                RaisePropertyChanged("SelectedSite");
            }
        }



        private Site _site;

        public Site Site
        {
            get { return _site; }
            set
            {
                if (Equals(_site, value)) return;
                Set(ref _site, value);
                RaisePropertyChanged("Site");
            }
        }



        private string _siteSearchUrl;

        public string SiteSearchUrl
        {
            get { return _siteSearchUrl; }
            set
            {
                if (string.Equals(_siteSearchUrl, value, StringComparison.Ordinal)) return;
                Set(ref _siteSearchUrl, value);
                RaisePropertyChanged("SiteSearchUrl");
            }
        }




        private SettingsColumns _settingsColumns;

        public SettingsColumns SettingsColumns
        {
            get { return _settingsColumns; }
        }

        private ManageSitesListItemsManager<Site> _sitesListItemsManager;

        /// <summary>
        /// The sites list's column commands (change, show all, hide all) and their SettingsColumns, made when
        /// the view first binds them (the list manager needs WPF's CollectionViewSource).
        /// </summary>
        public ManageSitesListItemsManager<Site> SitesListItemsManager
        {
            // The manager is built lazily around the current FilteredSites instance. It keeps
            // seeing filter results because FilterSites refills that same collection; assigning a
            // new collection to FilteredSites would leave the manager on the old one.
            get { return _sitesListItemsManager ?? (_sitesListItemsManager = new ManageSitesListItemsManager<Site>(_dataService, FilteredSites, SiteVisualListSymbol.MANAGE_LIST, false)); }
        }




        /// <summary>
        /// Get collection of sites and fill all collections based on it: sites, filteredSites, brokenSites
        /// </summary>
        private void GetSites()
        {
            // All three lists are emptied first, so repeated calls don't duplicate entries; the
            // collections must already exist.
            Sites.Clear();
            FilteredSites.Clear();
            BrokenSites.Clear();

            foreach (var site in _dataService.GetSites())
            {
                // Each site goes to exactly one side: working sites go into both Sites and
                // FilteredSites, and the rest go into BrokenSites.
                if(site.IsBroken == false)
                {
                    Sites.Add(site);
                    FilteredSites.Add(site);
                }
                else
                {
                    BrokenSites.Add(site);
                }
            }

            // No filter is applied here, so the count equals Sites.Count. For example, 10 sites
            // with 2 broken give 8 working, 8 filtered and 2 broken sites, and a count of 8.
            FilteredSitesCount = Sites.Count;
        }


        private void FilterSites(SitesFilter sitesFilter, bool IsBrokenFalse = false)
        {
            // The collection is cleared and refilled in place instead of being replaced, which
            // keeps the list manager and bindings attached to it.
            FilteredSites.Clear();
            // The data service applies the filter; IsBrokenFalse is passed through unchanged and
            // defaults to false.
            foreach (var site in _dataService.GetSites(sitesFilter, IsBrokenFalse)) { FilteredSites.Add(site); }
            FilteredSitesCount = FilteredSites.Count;
        }



        /// <summary>
        /// Makes BeforeActualSitesFilter equal to ActualSitesFilter, its Scripts and Themes fields
        /// too, which CopyProperties skips.
        /// </summary>
        private void SyncBeforeActualSitesFilter()
        {
            // Properties are copied onto the existing snapshot object, so the snapshot keeps its
            // identity.
            ObjectTools.CopyProperties(ActualSitesFilter, BeforeActualSitesFilter); // sync properties
            // ToList gives the snapshot its own lists, so changing the actual filter's lists in
            // place can't alter the snapshot.
            BeforeActualSitesFilter.Scripts = ActualSitesFilter.Scripts.ToList();
            BeforeActualSitesFilter.Themes = ActualSitesFilter.Themes.ToList();
        }

        private void _sendMessageSitesFilterChanged()
        {
            // The message carries the ActualSitesFilter object itself, and only recipients
            // registered with this token receive it.
            Messenger.Default.Send(new MessageSitesFilter() { SitesFilterMsg = ActualSitesFilter }, "ACTUAL_SITES_FILTER");
        }


        private void ActualizeViewFilterMultiselects(SitesFilter sitesFilter)
        {
            // Every item is cleared first so that selections absent from the filter don't stay
            // ticked. Matching is by exact string comparison of descriptions: with filter Themes
            // ["Dark"] and items Dark and Light, only Dark ends up selected.
            Themes.ToList().ForEach(c => { c.IsSelected = false; });
            Themes.Where(p => { return sitesFilter.Themes.Contains(p.Description); }).ToList().ForEach(c => { c.IsSelected = true; });

            Scripts.ToList().ForEach(c => { c.IsSelected = false; });
            Scripts.Where(p => { return sitesFilter.Scripts.Contains(p.Description); }).ToList().ForEach(c => { c.IsSelected = true; });
        }






        private void SearchSite()
        {
            Sites.Clear();
        }




        private void GetScripts()
        {
            // The list is rebuilt with every item unticked; ticks are restored from a filter only
            // by ActualizeViewFilterMultiselects.
            Scripts.Clear();

            ObservableCollection<string> results = _dataService.GetScripts();
            foreach (var item in results)
            {
                Scripts.Add(new CollectionItemBoolString() { IsSelected = false, Description = item });
            }
        }




        private void GetThemes()
        {
            // Built the same way as Scripts: cleared, then refilled unticked from the data
            // service's names.
            Themes.Clear();

            ObservableCollection<string> results = _dataService.GetThemes();
            foreach (var item in results)
            {
                Themes.Add(new CollectionItemBoolString() { IsSelected = false, Description = item });
            }
        }




        public ViewSitesViewModel(IDataService dataService)
        {
            // The order below matters. The collections must exist before GetSites, GetScripts and
            // GetThemes clear them, and FilterSites needs ActualSitesFilter.
            _dataService = dataService;

            // Column settings for the manage-list view are built from the data service when the
            // view model is constructed.
            _settingsColumns = new SettingsColumns(_dataService, SiteVisualListSymbol.MANAGE_LIST);

            // combobox
            _boolFilterOptions = new ObservableCollection<ComboBoxIconItemBool>()
            {
                new ComboBoxIconItemBool() { Id = null, Description = "LNG_FILTER/ALL", IconName = "IconCheckbox27" },
                new ComboBoxIconItemBool() { Id = true, Description = "LNG_FILTER/YES", IconName = "IconCheckMark1" },
                new ComboBoxIconItemBool() { Id = false, Description = "LNG_FILTER/NO", IconName = "IconXMark1" },
            };

            // scripts
            Scripts = new ObservableCollection<CollectionItemBoolString>();

            // themes
            Themes = new ObservableCollection<CollectionItemBoolString>();


            // site collections
            Sites = new ObservableCollection<Site>();
            FilteredSites = new ObservableCollection<Site>();
            BrokenSites = new ObservableCollection<Site>();

            // GetSites fills FilteredSites with every working site, and the FilterSites call after
            // the two filters are created replaces that with the data service's result for a new,
            // empty filter.
            GetSites();
            GetScripts();
            GetThemes();

            ActualSitesFilter = new SitesFilter();
            BeforeActualSitesFilter = new SitesFilter();
            FilterSites(ActualSitesFilter);

            // Registering for messages
            // A site marked broken from the list leaves the working sites for the broken ones.
            Messenger.Default.Register<NotificationMessage>(this, m =>
            {
                // GetSites resets FilteredSites to every working site, so the actual filter is
                // applied again afterwards.
                if (m.Notification == "SITE_SET_AS_BROKEN")
                {
                    GetSites();
                    FilterSites(ActualSitesFilter);
                }
            });
            // send back actually sites filter
            Messenger.Default.Register<NotificationMessageAction<SitesFilter>>(this,
                "SitesVM_SITES_FILTER",
                messageFromSender =>
                {
                    // Only messages sent with the "SitesVM_SITES_FILTER" token arrive here;
                    // notifications other than the two handled cases are ignored.
                    switch (messageFromSender.Notification)
                    {
                        case "setViewActualSiteFilter":
                            // The incoming filter comes from Sender as the new actual filter.
                            ActualSitesFilter = messageFromSender.Sender as SitesFilter;
                            // The snapshot is synced at once so ChangeFilterCommand sees no
                            // pending change. The lists are then refiltered and the checkboxes
                            // ticked to match before the callback receives the filter.
                            SyncBeforeActualSitesFilter();
                            FilterSites(ActualSitesFilter);
                            ActualizeViewFilterMultiselects(ActualSitesFilter);
                            messageFromSender.Execute(ActualSitesFilter);
                            break;
                        case "appliedActualSiteFilter":
                            // This marks the current actual filter as applied without refiltering
                            // or broadcasting.
                            SyncBeforeActualSitesFilter();
                            break;
                    }
                });
        }
    }
}
