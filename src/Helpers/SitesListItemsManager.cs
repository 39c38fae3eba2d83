/*
 * Holds one observable collection of sites for a list view, together with its default collection
 * view, the current single selection and the last multi-selection reported by the view. The column
 * visibility commands forward to a SettingsColumns object built from the data service and the list
 * symbol. Derived managers read the protected _selectedSites and _dataService to act on what the
 * user selected.
 */
using CefSharp.Wpf.Example.Models;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using System.Runtime.CompilerServices;
using CefSharp.Wpf.Example.Enums;
using GalaSoft.MvvmLight.Messaging;
using CefSharp.Wpf.Example.MessageInfrastructure;
using System.Collections;

namespace CefSharp.Wpf.Example.Helpers
{
    public class SitesListItemsManager<T> : ObservableObject
    {
        Action _onAfterChangeItemsCollectionCommand;
        public Action OnAfterChangeItemsCollectionCommand
        {
            get
            {
                return _onAfterChangeItemsCollectionCommand;
            }
            set
            {
                // The equality check skips reassigning and notifying when the same delegate is set
                // again.
                if (Equals(_onAfterChangeItemsCollectionCommand, value))
                    return;
                _onAfterChangeItemsCollectionCommand = value;
                RaisePropertyChanged("OnAfterChangeItemsCollectionCommand");
            }
        }

        protected IDataService _dataService;
        protected SiteVisualListSymbol _siteVisualListSymbol;

        private SettingsColumns _settingsColumns;
        public SettingsColumns SettingsColumns
        {
            get { return _settingsColumns; }
        }

        private RelayCommand _changeVisibilityColumnsCommand;
        public RelayCommand ChangeVisibilityColumnsCommand
        {
            get
            {
                // Built on first read and cached; each of the three column commands only forwards
                // to SettingsColumns.
                return _changeVisibilityColumnsCommand ??
                    (_changeVisibilityColumnsCommand = new RelayCommand(() =>
                    {
                        SettingsColumns.UpdateSitesColVisibilities();

                    }));
            }
        }
        private RelayCommand _showAllColumnsCommand;
        public RelayCommand ShowAllColumnsCommand
        {
            get
            {
                return _showAllColumnsCommand ??
                    (_showAllColumnsCommand = new RelayCommand(() =>
                    {
                        SettingsColumns.ShowSitesAllColumns();
                    }));
            }
        }
        private RelayCommand _hideAllColumnsCommand;
        public RelayCommand HideAllColumnsCommand
        {
            get
            {
                return _hideAllColumnsCommand ??
                    (_hideAllColumnsCommand = new RelayCommand(() =>
                    {
                        SettingsColumns.HideSitesAllColumns();
                    }));
            }
        }

        public SitesListItemsManager(IDataService dataService, ObservableCollection<T> sites, SiteVisualListSymbol siteVisualListSymbol)
        {
            _dataService = dataService;
            this.Sites = sites;
            _siteVisualListSymbol = siteVisualListSymbol;
            // The column settings are tied to the list symbol passed in here.
            _settingsColumns = new SettingsColumns(_dataService, siteVisualListSymbol);
        }


        private ObservableCollection<T> _sites;

        public ObservableCollection<T> Sites
        {
            get
            {
                return _sites;
            }
            set
            {
                if (Equals(_sites, value))
                    return;
                _sites = value;
                // GetDefaultView returns the view WPF shares for this collection, so sorting or
                // filtering through SitesView shows in every control bound to the collection
                // itself; replacing Sites swaps the view as well.
                SitesView = CollectionViewSource.GetDefaultView(_sites);
                RaisePropertyChanged("Sites");
            }
        }

        private ICollectionView _sitesView;
        public ICollectionView SitesView

        {
            get
            {
                return _sitesView;
            }
            set
            {
                if (Equals(_sitesView, value))
                    return;
                _sitesView = value;
                RaisePropertyChanged("SitesView");
            }
        }

        private T _selectedSite;

        public T SelectedSite
        {
            get
            {
                return _selectedSite;
            }
            set
            {
                if (Equals(_selectedSite, value))
                    return;
                Set(() => SelectedSite, ref _selectedSite, value);

                RaisePropertyChanged("SelectedSite");
            }
        }

        /// <summary>
        /// The last selection passed to SelectionChangedCommand, kept as the same object it was
        /// given; it stays null until the view first reports a selection.
        /// </summary>
        protected System.Collections.IList _selectedSites;
        private RelayCommand<System.Collections.IList> _selectionChangedCommand;
        public RelayCommand<System.Collections.IList> SelectionChangedCommand
        {
            get
            {
                return _selectionChangedCommand
                    ?? (_selectionChangedCommand = new RelayCommand<System.Collections.IList>((System.Collections.IList selection) => {
                        // Only stores the reference; the derived commands read it later, when they
                        // run.
                        _selectedSites = selection;
                    }));
            }
        }

        public T SelectFirst()
        {
            // FirstOrDefault gives default(T) for an empty collection, so for reference types
            // SelectedSite becomes null and the method returns null.
            SelectedSite = Sites.FirstOrDefault();
            return SelectedSite;
        }

    }
}
