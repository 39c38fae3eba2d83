/*
 * Holds the user's column-visibility settings for every site visual list, keyed by the list
 * symbol's name, and exposes the entry for this instance's own list as ColVisibility. The
 * constructor loads every list, falling back to a copy of the country defaults where the user has
 * no saved entry. Show-all, hide-all and update write one list back for the user, defaulting to
 * this instance's list. AppConfig and the country defaults are both fetched lazily on first use.
 */
using System;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using System.Collections.Generic;
using CefSharp.Wpf.Example.Enums;
using CommonServiceLocator;
using Microsoft.Win32;
using Action = System.Action;
using CefSharp.Wpf.Example.Helpers;

namespace CefSharp.Wpf.Example.Models
{
    public class SettingsColumns : ObservableObject
    {
        private readonly IDataService _dataService;
        public AppConfig _appConfig;

        /// <summary>
        /// Resolved from the service locator on first use unless the public field was set
        /// beforehand.
        /// </summary>
        private AppConfig AppConfig => _appConfig ?? (_appConfig = ServiceLocator.Current.GetInstance<AppConfig>());

        private Dictionary<string, SiteColVisibility> _sitesColVisibilities = new Dictionary<string, SiteColVisibility>();
        private SiteColVisibility _siteColVisibilityCountry;
        private string _siteVisualListSymbol;

        public SiteColVisibility SiteColVisibilityCountry
        {
            // Loaded once and cached; a null result from the data service is fetched again on
            // every access.
            get { return _siteColVisibilityCountry ?? (_siteColVisibilityCountry = _dataService.GetSiteColVisibilityForCountry(AppConfig.Country)); }
        }
        public Dictionary<string, SiteColVisibility> SitesColVisibilities
        {
            get { return _sitesColVisibilities; }
            set
            {
                if (Equals(_sitesColVisibilities, value))
                {
                    return;
                }
                _sitesColVisibilities = value;
                RaisePropertyChanged("ColVisibility");
                RaisePropertyChanged("SitesColVisibilities");
            }
        }
        public SiteColVisibility ColVisibility
        {
            // Holds the enum member name, which matches SiteVisualList.Symbol; the indexer throws
            // if the stored lists contain no such symbol.
            get { return (_siteVisualListSymbol != null) ? SitesColVisibilities[_siteVisualListSymbol] : null; }
            set
            {
                if (Equals(ColVisibility, value))
                {
                    return;
                }

                if (_siteVisualListSymbol != null)
                {
                    // Only replaces the dictionary entry; nothing is saved until
                    // UpdateSitesColVisibilities runs.
                    SitesColVisibilities[_siteVisualListSymbol] = value;
                }
                RaisePropertyChanged("ColVisibility");
            }
        }

        private void GetSitesColVisibilities()
        {
            // Get SiteColumn visibility settings from DB
            foreach (SiteVisualList svl in _dataService.GetSiteVisualLists())
            {
                string siteVisualListSymbol = svl.Symbol;

                SiteColVisibility siteColVisibility = _dataService.GetSiteColVisibilityForUser(AppConfig.User, siteVisualListSymbol);
                if (siteColVisibility == null)
                {
                    siteColVisibility = new SiteColVisibility();
                    // Every property except SiteColVisibilityId is copied, so the new object keeps
                    // its own default id rather than the country row's.
                    ObjectTools.CopyProperties(SiteColVisibilityCountry, siteColVisibility, new[] { "SiteColVisibilityId" });
                }
                // Add throws if two visual lists share a symbol.
                SitesColVisibilities.Add(siteVisualListSymbol, siteColVisibility);
            }
        }
        public void UpdateSitesColVisibilities(string siteVisualListSymbol = null)
        {
            // A null symbol means this instance's own list.
            if (siteVisualListSymbol == null)
            {
                siteVisualListSymbol = _siteVisualListSymbol;
            }

            SiteColVisibility siteColVisibility = SitesColVisibilities[siteVisualListSymbol];
            _dataService.AddOrUpdateSiteColVisibilityForUser(siteColVisibility, AppConfig.User, siteVisualListSymbol);
        }
        public void ShowSitesAllColumns(string siteVisualListSymbol = null)
        {
            if (siteVisualListSymbol == null)
            {
                siteVisualListSymbol = _siteVisualListSymbol;
            }

            SiteColVisibility siteColVisibility = SitesColVisibilities[siteVisualListSymbol];

            // Show all restores the country defaults rather than setting every column visible, so
            // columns hidden by country settings stay hidden.
            ObjectTools.CopyProperties(SiteColVisibilityCountry, siteColVisibility, new[] { "SiteColVisibilityId" });
            RaisePropertyChanged("ColVisibility");
            RaisePropertyChanged("SitesColVisibilities");

            _dataService.AddOrUpdateSiteColVisibilityForUser(siteColVisibility, AppConfig.User, siteVisualListSymbol);
        }
        public void HideSitesAllColumns(string siteVisualListSymbol = null)
        {
            if (siteVisualListSymbol == null)
            {
                siteVisualListSymbol = _siteVisualListSymbol;
            }

            SiteColVisibility siteColVisibility = SitesColVisibilities[siteVisualListSymbol];

            // Sets every boolean property on the settings object to false.
            ObjectTools.SetAllBooleanProperties(siteColVisibility, newValue: false);
            RaisePropertyChanged("ColVisibility");
            RaisePropertyChanged("SitesColVisibilities");

            _dataService.AddOrUpdateSiteColVisibilityForUser(siteColVisibility, AppConfig.User, siteVisualListSymbol);
        }
        public SettingsColumns(IDataService dataService, SiteVisualListSymbol siteVisualListSymbol)
        {
            _dataService = dataService;
            // Enum.GetName turns the enum value into its member name, the form used as dictionary
            // keys.
            _siteVisualListSymbol = Enum.GetName(typeof(SiteVisualListSymbol), siteVisualListSymbol);

            GetSitesColVisibilities();
        }
    }
}
