/*
 * Keeps one observable list of project sites per status value, plus one list-items manager per
 * status that wraps that same collection. GetSites refills every list for a project and stores it
 * as the current project, which later status moves need. Status and broken-flag changes arrive
 * either from the items managers, through the delegates handed to them in the constructor, or as
 * messenger messages. Each change moves the site between collections, persists through the data
 * service and broadcasts the rebuilt site. The class also answers URL lookups and mirrors the
 * browser card selection into the list selections.
 */
using System;
using System.Collections.Generic;
using FluentValidation.Results;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using System.Collections.ObjectModel;
using CefSharp.Wpf.Example.Enums;
using System.Linq;
using CefSharp.Wpf.Example.Helpers;
using CommonServiceLocator;
using Microsoft.Win32;
using CefSharp.Wpf.Example.MessageInfrastructure;
using Newtonsoft.Json;
using System.Collections.Concurrent;
using Action = System.Action;

namespace CefSharp.Wpf.Example.Models
{
    public class ProjectSitesManager : ObservableObject
    {
        private readonly IDataService _dataService;
        /// <summary>
        /// Has one key for every ProjectSiteStatusId value, created in the constructor. GetSites
        /// clears and refills these collections in place, so the items managers that hold
        /// references to them see every change.
        /// </summary>
        private Dictionary<ProjectSiteStatusId, ObservableCollection<SiteAtProject>> _sitesListsByStatus = new Dictionary<ProjectSiteStatusId, ObservableCollection<SiteAtProject>>();
        /// <summary>
        /// Set only by GetSites. ChangeSiteAtProjectStatus reads its ProjectId and its daily
        /// counters, so GetSites must have run with a non-null project before any site is moved to
        /// Added or gets its first ProjectSite.
        /// </summary>
        private Project _actualProject;
        private Dictionary<ProjectSiteStatusId, ProjectSitesListItemsManager<SiteAtProject>> _viewListItemsManager = new Dictionary<ProjectSiteStatusId, ProjectSitesListItemsManager<SiteAtProject>>();
        private RelayCommand _selectNextSiteToAddCommand;

        public RelayCommand SelectNextSiteToAddCommand
        {
            get
            {
                // The command is created on first access and then reused. The message asks the
                // recipient for the sites already open in tabs, and the reply callback makes the
                // next ToAdd site after the current selection, skipping those open sites, the new
                // selection.
                return _selectNextSiteToAddCommand ?? (_selectNextSiteToAddCommand = new RelayCommand(() =>
                {
                    //List of sites in all the tabs of the Sites view
                    Messenger.Default.Send<NotificationMessageAction<MessageSiteAtProject>>(
                           new NotificationMessageAction<MessageSiteAtProject>("get_sites_at_project_in_tabs", messageFromRecipient =>
                           {
                               //// Determine the site to open with focus
                               ViewListItemsManager[ProjectSiteStatusId.ToAdd].SelectedSite = FindNextSiteAtProjectInListToAdd(
                                    ViewListItemsManager[ProjectSiteStatusId.ToAdd].SelectedSite, messageFromRecipient.SitesAtProjectMsg);
                           }), "GET_SITES_AT_PROJECT_IN_TABS");
                }));
            }
        }
        public Dictionary<ProjectSiteStatusId, ObservableCollection<SiteAtProject>> SitesListsByStatus
        {
            get { return _sitesListsByStatus; }

            private set
            {
                // Equals on a dictionary compares references, so assigning the same instance
                // raises nothing. A new instance also raises notifications for the two members
                // that read it.
                if (Equals(_sitesListsByStatus, value))
                {
                    return;
                }
                _sitesListsByStatus = value;
                RaisePropertyChanged("SelectNextSiteToAddCommand");
                RaisePropertyChanged("SitesAddedCount");
                RaisePropertyChanged("SitesListsByStatus");
            }
        }
        public Dictionary<ProjectSiteStatusId, ProjectSitesListItemsManager<SiteAtProject>> ViewListItemsManager
        {
            get { return _viewListItemsManager; }
            private set
            {
                if (Equals(_viewListItemsManager, value))
                {
                    return;
                }
                _viewListItemsManager = value;
                RaisePropertyChanged("SelectNextSiteToAddCommand");
                RaisePropertyChanged("ViewListItemsManager");
            }
        }

        private ObservableCollection<SiteAtProject> GetSitesAtProjectToAdd(Project project)
        {
            // A null project yields an empty collection, so GetSites(null) empties every list
            // instead of querying.
            if (project == null)
            {
                return new ObservableCollection<SiteAtProject>();
            }
            return _dataService.GetSitesAtProjectToAdd(project);
        }
        /// <summary>
        /// Broken has its own query because broken is a flag on the site rather than a
        /// ProjectSiteStatusId value (see ChangeSiteIsBrokenList).
        /// </summary>
        private ObservableCollection<SiteAtProject> GetSitesBrokenAtProject(Project project)
        {
            if (project == null)
            {
                return new ObservableCollection<SiteAtProject>();
            }
            return _dataService.GetSitesBrokenAtProject(project);
        }
        private ObservableCollection<SiteAtProject> GetSitesAtProject(Project project, ProjectSiteStatusId projectSiteStatusId)
        {
            if (project == null)
            {
                return new ObservableCollection<SiteAtProject>();
            }
            // The enum is passed to the data service as its integer value.
            return _dataService.GetSitesAtProject(project, (int)projectSiteStatusId);
        }
        /// <summary>
        /// Goes through every status key and picks a query per key: Broken and ToAdd have dedicated
        /// queries, and every other status goes through the generic status query.
        /// </summary>
        public void GetSites(Project Prj)
        {
            _actualProject = Prj;

            foreach (var row in SitesListsByStatus)
            {
                ObservableCollection<SiteAtProject> sitesAtProject;
                switch (row.Key)
                {
                    case ProjectSiteStatusId.Broken:
                        sitesAtProject = GetSitesBrokenAtProject(Prj);
                        break;
                    case ProjectSiteStatusId.ToAdd:
                        sitesAtProject = GetSitesAtProjectToAdd(Prj);
                        break;
                    default:
                        sitesAtProject = GetSitesAtProject(Prj, row.Key);
                        break;
                }

                ObservableCollection<SiteAtProject> sitesListByStatus = row.Value;
                // Clears and refills the existing collection instead of replacing it, because the
                // items managers and the bound views hold this instance; each Add raises its own
                // change notification.
                sitesListByStatus.Clear();
                foreach (SiteAtProject sp in sitesAtProject)
                {
                    sitesListByStatus.Add(sp);
                }
            }
        }
        public Int32 SitesAddedCount
        {
            // Counted live from the Added list; a property change for it is raised only when
            // SitesListsByStatus is reassigned.
            get { return SitesListsByStatus[ProjectSiteStatusId.Added].Count; }
        }
        private void MoveSiteToOtherList(SiteAtProject siteAtProject, ProjectSiteStatusId newProjectSiteStatusId)
        {
            ProjectSiteStatusId actualProjectSiteStatusId;
            // A site with no ProjectSite row has never been given a status yet, so it is looked up
            // in the ToAdd list.
            if (siteAtProject.ProjectSite == null)
            {
                actualProjectSiteStatusId = ProjectSiteStatusId.ToAdd;
            }
            else
            {
                actualProjectSiteStatusId = (ProjectSiteStatusId)siteAtProject.ProjectSite.ProjectSiteStatusId;
            }
            // Removes site from ist of actual status
            ViewListItemsManager[actualProjectSiteStatusId].SelectedSite = null; // Removes site from view
            SitesListsByStatus[actualProjectSiteStatusId].Remove(siteAtProject);

            // Adds site to new status list
            siteAtProject = ChangeSiteAtProjectStatus(siteAtProject, newProjectSiteStatusId);
            SitesListsByStatus[newProjectSiteStatusId].Add(siteAtProject);
        }
        /// <summary>
        /// Broken is kept as a separate flag from the status. Setting it removes the site from its
        /// status list except Added, so an added site shows in both Added and Broken. Clearing it
        /// takes the site out of Broken and returns it to its status list (Added keeps it).
        /// </summary>
        private void ChangeSiteIsBrokenList(SiteAtProject siteAtProject, bool newIsBrokenStatus)
        {
            ProjectSiteStatusId actualProjectSiteStatusId;
            if (siteAtProject.ProjectSite == null)
            {
                actualProjectSiteStatusId = ProjectSiteStatusId.ToAdd;
            }
            else
            {
                actualProjectSiteStatusId = (ProjectSiteStatusId)siteAtProject.ProjectSite.ProjectSiteStatusId;
            }

            // Example: a Later site marked broken leaves Later and joins Broken, while an Added
            // site marked broken stays in Added and also joins Broken.
            if (newIsBrokenStatus == true)
            {
                if (actualProjectSiteStatusId != ProjectSiteStatusId.Added)
                {
                    ViewListItemsManager[actualProjectSiteStatusId].SelectedSite = null;
                    SitesListsByStatus[actualProjectSiteStatusId].Remove(siteAtProject);
                }
                SitesListsByStatus[ProjectSiteStatusId.Broken].Add(siteAtProject);
            }
            else
            {
                // The Broken selection is cleared before removal so the view drops the site first,
                // as in MoveSiteToOtherList.
                ViewListItemsManager[ProjectSiteStatusId.Broken].SelectedSite = null;
                SitesListsByStatus[ProjectSiteStatusId.Broken].Remove(siteAtProject);
                if (actualProjectSiteStatusId != ProjectSiteStatusId.Added)
                {
                    SitesListsByStatus[actualProjectSiteStatusId].Add(siteAtProject);
                }

            }
            // The flag is persisted on the Site after the lists change; the ProjectSite status
            // itself is never touched here.
            ChangeSiteIsBrokenStatus(siteAtProject.Site, newIsBrokenStatus);
        }
        private SiteAtProject ChangeSiteAtProjectStatus(SiteAtProject siteAtProject, ProjectSiteStatusId newProjectSiteStatusId)
        {
            // Reuses the existing ProjectSite or creates one for the current project. The original
            // siteAtProject.ProjectSite reference, checked again below, then decides between
            // insert and update.
            ProjectSite projectSite = siteAtProject.ProjectSite ?? new ProjectSite
            {
                ProjectId = _actualProject.ProjectId,
                SiteId = siteAtProject.Site.SiteId,
                CreateDate = DateTime.Now,
            };

            projectSite.ProjectSiteStatusId = (int)newProjectSiteStatusId;
            // Each case stamps its own list date together with StatusChangeDate; for ToAdd only
            // the status number changes.
            switch (newProjectSiteStatusId)
            {
                case ProjectSiteStatusId.Added:
                    projectSite.ListAddedDate = projectSite.StatusChangeDate = DateTime.Now;

                    // Update here Project setting counting todyas sites added
                    if (DateTime.Compare(_actualProject.TodaySitesAddedDate ?? DateTime.MinValue, DateTime.Today) == 0)
                    {
                        _actualProject.TodaySitesAddedCount += 1;
                    }
                    else
                    {
                        _actualProject.TodaySitesAddedCount = 1;
                        _actualProject.TodaySitesAddedDate = DateTime.Today;
                    }
                    _dataService.UpdateEntity(_actualProject);

                    //Update used FormFillTexts elements if any where use in site form filling
                    foreach (ITextSeletableItem itext in siteAtProject.UsedFormFillTextsElements)
                    {
                        itext.IsUsed = true;
                        itext.LastUseDate = DateTime.Now;
                        itext.UseCount = itext.UseCount + 1;

                        switch (itext)
                        {
                            case ProjectTitle t:
                                _dataService.UpdateEntity(t);
                                break;
                            case ProjectDescription d:
                                _dataService.UpdateEntity(d);
                                break;
                            case ProjectUserCreatedFormFieldText c:
                                _dataService.UpdateEntity(c);
                                break;
                        }
                    }
                    // Cleared so the same texts are not counted again if this instance is added a
                    // second time.
                    siteAtProject.UsedFormFillTextsElements.Clear();

                    break;

                case ProjectSiteStatusId.Later:
                    projectSite.ListLaterDate = projectSite.StatusChangeDate = DateTime.Now;
                    break;

                case ProjectSiteStatusId.Useless:
                    projectSite.ListUselessDate = projectSite.StatusChangeDate = DateTime.Now;
                    break;
            }
            if (siteAtProject.ProjectSite == null)
            {
                _dataService.AddEntity(projectSite);
            }
            else
            {
                _dataService.UpdateEntity(projectSite);
            }
            // SiteAtProject to send must be rebuilt from scrtaeh 
            // Otherwise it is refreshed wrongly in views (leaving old origial list when created originally with new list status)
            SiteAtProject siteAtProjectForNotification = _dataService.GetSiteAtProject(siteAtProject.Site, _actualProject);
            Messenger.Default.Send<MessageSiteAtProject>(
                new MessageSiteAtProject { SiteAtProjectMsg = siteAtProjectForNotification }, "SITE_AT_PROJECT_CHANGED");
            return siteAtProjectForNotification;
        }
        /// <summary>
        /// Records who changed the flag and when. Neither user flag clears the other, so a site
        /// broken and later unbroken has both IsBrokenSetByUser and IsUnbrokenSetByUser true.
        /// Returns the same instance it was given.
        /// </summary>
        private Site ChangeSiteIsBrokenStatus(Site siteToChange, bool newIsBrokenStatus)
        {
            siteToChange.IsBroken = newIsBrokenStatus;

            if (newIsBrokenStatus)
            {
                siteToChange.BrokenDateSetByUser = DateTime.Now;
                siteToChange.IsBrokenSetByUser = true;
            }
            else
            {
                siteToChange.UnbrokenDateSetByUser = DateTime.Now;
                siteToChange.IsUnbrokenSetByUser = true;
            }
            _dataService.UpdateEntity(siteToChange);
            return siteToChange;
        }
        private SiteAtProject FindNextSiteAtProjectInListToAdd(SiteAtProject actualSiteAtProject, List<SiteAtProject> sitesAtProjectExcluded)
        {
            // Search for  a site at project (StateId=ToAdd) after (excluded) actual one
            // with actual not created in browser card (excluded)
            var sitesAtProjectToAdd = _sitesListsByStatus[ProjectSiteStatusId.ToAdd].ToList();
            SiteAtProject siteAtProject = sitesAtProjectToAdd
                .SkipWhile(p => !p.Equals(actualSiteAtProject))
                .Where(p => !sitesAtProjectExcluded.Contains(p))
                .FirstOrDefault();

            // If found, return it, 
            // Otherwise return the first  site at project (StateId=ToAdd) with actual not created in browser card (excluded)
            if (siteAtProject == null)
            {
                // Reached when nothing after the current site qualifies, or when the current site
                // is not in ToAdd, since SkipWhile then skips everything. Example: current C,
                // excluded [C] gives A; if all sites are excluded the result is null.
                siteAtProject = sitesAtProjectToAdd
                    .Where(p => !sitesAtProjectExcluded.Contains(p))
                    .FirstOrDefault();
            }
            return siteAtProject;
        }
        private SiteAtProject FindSiteAtProjectInLists(string url)
        {
            // Both sides are compared in unified form, so two spellings that Url.Unify maps to the
            // same string match the same site.
            string urlUnified = CefSharp.Wpf.Example.Helpers.Url.Unify(url);
            SiteAtProject siteAtProjectFound = null;
            foreach (var item in _sitesListsByStatus)
            {
                siteAtProjectFound = _sitesListsByStatus[item.Key].Where(p => p.Site.UrlUnified == urlUnified).FirstOrDefault();
                if (siteAtProjectFound != null)
                {
                    // The first list containing a match wins, and that site is also selected as a
                    // side effect of the lookup.
                    SelectSiteAtProjectInLists(siteAtProjectFound);
                    return siteAtProjectFound;
                }
            }
            return siteAtProjectFound;
        }
        private void SelectSiteAtProjectInLists(SiteAtProject siteAtProjectToSelect)
        {
            // A null argument leaves the current selections untouched.
            if (siteAtProjectToSelect == null)
            {
                return;
            }

            // Clears every list first, so at most one list shows a selection.
            UnSelectSiteAtProjectInLists();

            if (siteAtProjectToSelect.ProjectSite == null)
            {
                ViewListItemsManager[ProjectSiteStatusId.ToAdd].SelectedSite = siteAtProjectToSelect;
            }
            else
            {
                // The list is chosen from the site's status, not from the list it was found in, so
                // a site found in Broken is selected in its status list.
                ProjectSiteStatusId projectSiteStatusId = (ProjectSiteStatusId)siteAtProjectToSelect.ProjectSite.ProjectSiteStatusId;
                ViewListItemsManager[projectSiteStatusId].SelectedSite = siteAtProjectToSelect;
            }
        }
        private void UnSelectSiteAtProjectInLists()
        {
            foreach (ProjectSitesListItemsManager<SiteAtProject> projectSitesListItemsManager in ViewListItemsManager.Values)
            {
                projectSitesListItemsManager.SelectedSite = null;
            }
        }
        public ProjectSitesManager(IDataService dataService)
        {
            _dataService = dataService;

            // Creates one collection and one items manager for every enum member; any member other
            // than the four named ones gets the PROJECT_ADDED symbol.
            foreach (ProjectSiteStatusId projectSiteStatusId in Enum.GetValues(typeof(ProjectSiteStatusId)))
            {
                SitesListsByStatus.Add(projectSiteStatusId, new ObservableCollection<SiteAtProject>());

                SiteVisualListSymbol siteVisualListSymbol;
                switch (projectSiteStatusId)
                {
                    case ProjectSiteStatusId.ToAdd:
                        siteVisualListSymbol = SiteVisualListSymbol.PROJECT_TO_ADD;
                        break;
                    case ProjectSiteStatusId.Later:
                        siteVisualListSymbol = SiteVisualListSymbol.PROJECT_LATER;
                        break;
                    case ProjectSiteStatusId.Useless:
                        siteVisualListSymbol = SiteVisualListSymbol.PROJECT_USELESS;
                        break;
                    case ProjectSiteStatusId.Broken:
                        siteVisualListSymbol = SiteVisualListSymbol.PROJECT_BROKEN;
                        break;
                    default:
                        siteVisualListSymbol = SiteVisualListSymbol.PROJECT_ADDED;
                        break;
                }
                // Each manager receives the same collection stored in SitesListsByStatus, together
                // with two private methods as callbacks, so moves started from a list run through
                // this class.
                ViewListItemsManager.Add(projectSiteStatusId,
                    new ProjectSitesListItemsManager<SiteAtProject>(
                        _dataService,
                        SitesListsByStatus[projectSiteStatusId],
                        siteVisualListSymbol,
                        projectSiteStatusId,
                        functionMoveSiteToOtherList: MoveSiteToOtherList,
                        functionChangeSiteIsBrokenList: ChangeSiteIsBrokenList
                        ));
            }

            // The message's Notification carries the URL. The reply carries the matching site, or
            // null when no list contains it.
            Messenger.Default.Register<NotificationMessageAction<MessageSiteAtProject>>(this, "GET_SITEATPROJECT_FOR_ADDRESS", messageFromSender =>
            {
                string url = messageFromSender.Notification;
                messageFromSender.Execute(new MessageSiteAtProject { SiteAtProjectMsg = FindSiteAtProjectInLists(url) });
            });

            Messenger.Default.Register<MessageSiteAtProject>(this, "SITE_IN_SELECTED_BROWSER_CARD", messageOpenSite =>
            {
                // A null site means the selected card shows no project site, so every list
                // selection is cleared.
                if (messageOpenSite.SiteAtProjectMsg != null)
                {
                    SelectSiteAtProjectInLists(messageOpenSite.SiteAtProjectMsg);
                }
                else
                {
                    UnSelectSiteAtProjectInLists();
                }
            });
            Messenger.Default.Register<MessageSiteAtProject>(this, "SITE_PROJECT_STATUS_IN_TAB_CHANGED", messageSiteAtProject =>
            {
                var siteAtProject = messageSiteAtProject.SiteAtProjectMsg;
                var newProjectSiteStatusId = messageSiteAtProject.ProjectSiteStatusIdMsg;
                var sitesAtProject = messageSiteAtProject.SitesAtProjectMsg;

                if (siteAtProject != null)
                {
                    // The next site is chosen before the move, while the moved site is still in
                    // ToAdd to anchor SkipWhile; afterwards the search would fall back to the
                    // first ToAdd site.
                    SiteAtProject siteAtProjectToOpen = FindNextSiteAtProjectInListToAdd(siteAtProject, sitesAtProject);

                    MoveSiteToOtherList(siteAtProject, newProjectSiteStatusId);

                    if (siteAtProjectToOpen != null)
                    {
                        Messenger.Default.Send<MessageSiteAtProject>(
                            new MessageSiteAtProject { SiteAtProjectMsg = siteAtProjectToOpen }, "OPEN_AT_SITE_BROWSER");
                    }
                }
            });
            Messenger.Default.Register<MessageSiteAtProject>(this, "SITE_PROJECT_IS_BROKEN_IN_TAB_CHANGED", messageSiteAtProject =>
            {
                var siteAtProject = messageSiteAtProject.SiteAtProjectMsg;
                var newIsBrokenStatus = messageSiteAtProject.SiteIsBroken;
                var sitesAtProject = messageSiteAtProject.SitesAtProjectMsg;

                if (siteAtProject != null)
                {
                    // Chosen before the list change for the same reason as in the status handler
                    // above.
                    SiteAtProject siteAtProjectToOpen = FindNextSiteAtProjectInListToAdd(siteAtProject, sitesAtProject);

                    ChangeSiteIsBrokenList(siteAtProject, newIsBrokenStatus);

                    if (siteAtProjectToOpen != null)
                    {
                        Messenger.Default.Send<MessageSiteAtProject>(
                            new MessageSiteAtProject { SiteAtProjectMsg = siteAtProjectToOpen }, "OPEN_AT_SITE_BROWSER");
                    }

                    Site site = siteAtProject.Site;
                    // A report is sent only for a site with an external id that is being marked
                    // broken and that the user has never unbroken. A null IsUnbrokenSetByUser
                    // counts as false, and once it is true the site is never reported again.
                    if ((site.ext_id_site != null) & (newIsBrokenStatus == true) && (site.IsUnbrokenSetByUser.GetValueOrDefault() != true))
                    {
                        ServerReportSender.Send(new ServerReportSiteIsBroken { 
                            External_id_site = site.ext_id_site, 
                            UrlUnified = site.UrlUnified, 
                            SiteBrokenReasonId = site.SiteBrokenReasonId, 
                            BrokenComment = site.BrokenComment });
                    }
                }
            });
        }
    }
    /// <summary>
    /// A plain pair of status id and description. Its Int64 id is separate from the
    /// ProjectSiteStatusId enum used as dictionary keys above.
    /// </summary>
    public class ProjectSiteStatus
    {
        public Int64 ProjectSiteStatusId { get; set; }
        public string Description { get; set; }
    }
}
