/*
 * A view-model helper for one list of project sites that share a single status. It wraps the
 * supplied collection in its default WPF collection view and tracks both the single current site
 * and the multi-selection the view reports. Column-visibility commands delegate to a
 * SettingsColumns instance the constructor builds from the data service and list symbol. The
 * status-change command passes each selected site to a callback from the owner, and the open
 * commands broadcast messages through the MvvmLight default messenger. SelectionChangedCommand has
 * to run before ChangeSelectedSitesStatusIdCommand can act, because the latter reads only the
 * selection the former stored.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using CefSharp.Wpf.Example.Enums;
using CefSharp.Wpf.Example.MessageInfrastructure;
using CefSharp.Wpf.Example.Models;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;

#endregion

namespace CefSharp.Wpf.Example.Helpers
{
    public class ProjectSitesListItemsManager_old : ObservableObject
    {
        #region variables

        /// <summary>
        /// Status of the sites in this list; ChangeSelectedSitesStatusIdCommand is disabled for
        /// this same id, so a site is never sent to the status it already has.
        /// </summary>
        public ProjectSiteStatusId SitesProjectSiteStatusId;

        private Action _onAfterChangeItemsCollectionCommand;
        /// <summary>
        /// Backing field for the private _functionMoveSiteToOtherList property, called once per
        /// selected site with the target status.
        /// </summary>
        private Action<SiteAtProject, ProjectSiteStatusId> _moveSiteToOtherListAction;

        private IDataService _dataService;
        private SiteVisualListSymbol _siteVisualListSymbol;

        // SETTINGS columns
        private SettingsColumns _settingsColumns;

        #region commands

        // commands
        private RelayCommand _changeVisibilityColumnsCommand;
        private RelayCommand _showAllColumnsCommand;
        private RelayCommand _hideAllColumnsCommand;

        #endregion

        #endregion

        #region properties, commands

        public Action OnAfterChangeItemsCollectionCommand
        {
            get { return _onAfterChangeItemsCollectionCommand; }
            set
            {
                if (Equals(_onAfterChangeItemsCollectionCommand, value))
                    return;
                _onAfterChangeItemsCollectionCommand = value;
                RaisePropertyChanged("OnAfterChangeItemsCollectionCommand");
            }
        }

        /// <summary>
        /// Its setter also raises a change for ChangeSelectedSitesStatusIdCommand, so bindings on
        /// that command re-read it when the callback is replaced.
        /// </summary>
        private Action<SiteAtProject, ProjectSiteStatusId> _functionMoveSiteToOtherList
        {
            get { return _moveSiteToOtherListAction; }
            set
            {
                if (Equals(_moveSiteToOtherListAction, value))
                    return;
                _moveSiteToOtherListAction = value;
                RaisePropertyChanged("ChangeSelectedSitesStatusIdCommand");
                RaisePropertyChanged("_functionMoveSiteToOtherList");
            }
        }


        public SettingsColumns SettingsColumns
        {
            get { return _settingsColumns; }
        }


        #region command

        /// <summary>
        /// Like the other two column commands, it is created on first read, cached in its field and
        /// passes null to the matching SettingsColumns method.
        /// </summary>
        public RelayCommand ChangeVisibilityColumnsCommand
        {
            get
            {
                return _changeVisibilityColumnsCommand
                       ?? (_changeVisibilityColumnsCommand = new RelayCommand(
                           () => { SettingsColumns.UpdateSitesColVisibilities(null); }));
            }
        }

        public RelayCommand ShowAllColumnsCommand
        {
            get
            {
                return _showAllColumnsCommand
                       ?? (_showAllColumnsCommand = new RelayCommand(
                           () => { SettingsColumns.ShowSitesAllColumns(null); }));
            }
        }

        public RelayCommand HideAllColumnsCommand
        {
            get
            {
                return _hideAllColumnsCommand
                       ?? (_hideAllColumnsCommand = new RelayCommand(() => { SettingsColumns.HideSitesAllColumns(null); }));
            }
        }

        #endregion

        /// <summary>
        /// Sites is assigned through its property so SitesView is built at once; SettingsColumns is
        /// created last from the same data service and list symbol.
        /// </summary>
        public ProjectSitesListItemsManager_old(IDataService dataService,
            ObservableCollection<SiteAtProject> sites,
            SiteVisualListSymbol siteVisualListSymbol,
            ProjectSiteStatusId sitesProjectSiteStatusId,
            Action<SiteAtProject, ProjectSiteStatusId> functionMoveSiteToOtherList)
        {
            _dataService = dataService;

            Sites = sites;
            _siteVisualListSymbol = siteVisualListSymbol;
            _functionMoveSiteToOtherList = functionMoveSiteToOtherList;
            _siteVisualListSymbol = siteVisualListSymbol;
            SitesProjectSiteStatusId = sitesProjectSiteStatusId;

            _settingsColumns = new SettingsColumns(_dataService, siteVisualListSymbol);
        }


        private ObservableCollection<SiteAtProject> _sites;
        public ObservableCollection<SiteAtProject> Sites
        {
            get { return _sites; }
            set
            {
                if (Equals(_sites, value)) return;
                _sites = value;

                // GetDefaultView returns the one default view WPF keeps per collection, so every
                // binding to this collection shares its sorting, filtering and current item.
                SitesView = System.Windows.Data.CollectionViewSource.GetDefaultView(_sites);

                RaisePropertyChanged("Sites");
            }
        }

        
        ICollectionView _sitesView;
        public ICollectionView SitesView
        {
            get { return _sitesView; }
            set
            {
                if (Equals(_sitesView, value))
                    return;
                _sitesView = value;
                RaisePropertyChanged("SitesView");
            }
        }


        private SiteAtProject _selectedSite;
        public SiteAtProject SelectedSite
        {
            get { return _selectedSite; }
            set
            {
                if (Equals(_selectedSite, value))
                    return;
                // Set stores the value and raises the change notification, and the next line
                // raises it a second time.
                Set(() => SelectedSite, ref _selectedSite, value);
                RaisePropertyChanged("SelectedSite");
            }
        }



        /// <summary>
        /// Holds whatever IList the view last passed to SelectionChangedCommand; stays null until
        /// that command first runs.
        /// </summary>
        private IList _selectedSites;
        private RelayCommand<IList> _selectionChangedCommand;


        public RelayCommand<IList> SelectionChangedCommand
        {
            get
            {
                // Stores the reference as passed, without copying; it is only read later by
                // ChangeSelectedSitesStatusIdCommand.
                return _selectionChangedCommand
                       ?? (_selectionChangedCommand = new RelayCommand<IList>(
                           selection =>
                           {
                               _selectedSites = selection;
                           }));
            }
        }



        private RelayCommand<ProjectSiteStatusId> _changeSelectedSitesStatusIdCommand;

        /// <summary>
        /// The can-execute check compares the requested status with SitesProjectSiteStatusId, so
        /// the command is enabled only for other statuses.
        /// </summary>
        public RelayCommand<ProjectSiteStatusId> ChangeSelectedSitesStatusIdCommand
        {
            get
            {
                return _changeSelectedSitesStatusIdCommand
                       ?? (_changeSelectedSitesStatusIdCommand = new RelayCommand<ProjectSiteStatusId>(
                           newSiteStatusId =>
                           {
                               var selectedSitesAtProject = _selectedSites?.Cast<SiteAtProject>();
                               // No selection reported yet means nothing to move, so the command
                               // returns quietly.
                               if (selectedSitesAtProject == null)
                                   return;

                               // ToList takes a snapshot first, so the loop does not enumerate a
                               // list that the move callback could change while it runs.
                               foreach (SiteAtProject selectedSiteAtProject in selectedSitesAtProject.ToList())
                               {
                                   _functionMoveSiteToOtherList(selectedSiteAtProject, newSiteStatusId);
                               }
                           }, newSiteStatusId => newSiteStatusId != SitesProjectSiteStatusId));
            }
        }


        private RelayCommand<SiteAtProject> _openSelectedSiteCommand;

        public RelayCommand<SiteAtProject> OpenSelectedSiteCommand
        {
            get
            {
                return _openSelectedSiteCommand
                       ?? (_openSelectedSiteCommand = new RelayCommand<SiteAtProject>(
                           selectedSiteAtProject =>
                           {
                               // The token selects recipients registered for
                               // "OPEN_AT_SITE_BROWSER"; the message carries the one site, and the
                               // command is disabled while that site is null.
                               Messenger.Default.Send(new MessageSiteAtProject()
                               {
                                   SiteAtProjectMsg = selectedSiteAtProject
                               }, "OPEN_AT_SITE_BROWSER");
                           }, selectedSiteAtProject => selectedSiteAtProject != null));
            }
        }

        private RelayCommand<IList> _openSelectedSitesCommand;
        public RelayCommand<IList> OpenSelectedSitesCommand
        {
            get
            {
                return _openSelectedSitesCommand
                       ?? (_openSelectedSitesCommand = new RelayCommand<IList>(
                           selection =>
                           {
                               // Enabled only for a non-null, non-empty selection; every selected
                               // site is copied into a list and sent under a separate token from
                               // the single-site command.
                               var selectedSitesAtProject = selection?.Cast<SiteAtProject>();
                               Messenger.Default.Send(new MessageSiteAtProject()
                               {
                                   SitesAtProjectMsg = selectedSitesAtProject.ToList()
                               }, "OPEN_AT_SITE_BROWSER_NEW_CARDS");
                           }, selection => selection != null && selection.Count > 0));
            }
        }

        #endregion


        /// <summary>
        /// Returns null and clears the selection when Sites is empty, otherwise selects and returns
        /// the first site.
        /// </summary>
        public SiteAtProject SelectFirst()
        {
            SelectedSite = Sites.FirstOrDefault();
            return SelectedSite;
        }
    }
}
