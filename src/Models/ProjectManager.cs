using System;
using System.CodeDom;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using CefSharp.Wpf.Example.MessageInfrastructure;
using CefSharp.Wpf.Example.Models;
using GalaSoft.MvvmLight;
using CefSharp.Wpf.Example.Enums;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using CefSharp.Wpf.Example.Helpers;

namespace CefSharp.Wpf.Example.Models
{
    /// <summary>
    /// Derives from the MvvmLight ObservableObject, so Set stores a changed value and notifies
    /// bound views, and RaisePropertyChanged announces computed properties such as the two limit
    /// flags.
    /// </summary>
    public class ProjectManager : ObservableObject
    {
        /// <summary>
        /// The only source of loads and saves in this class; the same instance is handed to the
        /// ProjectSitesManager built in the constructor.
        /// </summary>
        private readonly IDataService _dataService;

        /// <summary>
        /// Resolved in the constructor and never null after it; it keys the last-group and
        /// last-project records, so it must be set before any of them is read or saved.
        /// </summary>
        public User ActualUser;
        public Country ActualCountry;

        private ProjectSitesManager _projectSitesManager;
        public ProjectSitesManager ProjectSitesManager
        {
            get
            {
                return _projectSitesManager;
            }
            set
            {
                if (Equals(_projectSitesManager, value))
                {
                    return;
                }
                // Replacing the sites manager changes which Added list the total-limit flag
                // counts, so that flag is announced again along with the property itself.
                Set(() => ProjectSitesManager, ref _projectSitesManager, value);
                RaisePropertyChanged(() => IsTotalSitesAddedLimitExceeded);
                RaisePropertyChanged(() => ProjectSitesManager);
            }
        }

        /// <summary>
        /// A limit of 0 means no total limit. Otherwise the flag turns true once the sites
        /// manager's Added list holds at least the limit: with a limit of 20, 19 added sites give
        /// false and 20 give true. It is false when no project is selected.
        /// </summary>
        public bool IsTotalSitesAddedLimitExceeded
        {
            get
            {
                if (SelectedProject == null)
                    return false;
                return SelectedProject.TotalSitesAddedLimit != 0 && ProjectSitesManager.SitesListsByStatus[ProjectSiteStatusId.Added].Count >= SelectedProject.TotalSitesAddedLimit;
            }
        }

        /// <summary>
        /// Same rule against the project's TodaySitesAddedCount. ChangeProject zeroes that count
        /// when TodaySitesAddedDate is not today, so a daily limit of 5 reached yesterday reads
        /// false once the project is selected again today.
        /// </summary>
        public bool IsDailySitesAddedLimitExceeded
        {
            get
            {
                if (SelectedProject == null)
                    return false;
                return SelectedProject.DailySitesAddedLimit != 0 && SelectedProject.TodaySitesAddedCount >= SelectedProject.DailySitesAddedLimit;
            }
        }


        #region Filtr ProjectGrup

        private RelayCommand _clearFilterProjectCommand;

        /// <summary>
        /// Created on first access and reused after that. Executing it goes through the
        /// FilterProjectGroupName setter, which refilters the list. It can execute only while the
        /// filter holds text; a null or empty filter disables it.
        /// </summary>
        public RelayCommand ClearFilterProjectCommand
        {
            get
            {
                return _clearFilterProjectCommand
                    ?? (_clearFilterProjectCommand = new RelayCommand(
                    () =>
                    {
                        FilterProjectGroupName = string.Empty;
                    },
                    () => !string.IsNullOrEmpty(FilterProjectGroupName)
                    ));
            }
        }

        private ObservableCollection<ProjectGroup> _filteredProjectGroups;
        /// <summary>
        /// The list the view shows. It is always a subset of ProjectGroups, rebuilt in place by
        /// FilterProjectGroups and reset to every group by GetProjectGroups.
        /// </summary>
        public ObservableCollection<ProjectGroup> FilteredProjectGroups
        {
            get
            {
                return _filteredProjectGroups;
            }
            set
            {
                if (Equals(_filteredProjectGroups, value))
                {
                    return;
                }
                _filteredProjectGroups = value;
                RaisePropertyChanged(() => FilteredProjectGroups);
            }
        }

        /// <summary>
        /// Rebuilds FilteredProjectGroups in place from ProjectGroups. A group is kept when its
        /// name, or the Url of any of its projects, contains the filter text, with both sides
        /// lowered so case is ignored. For example, the filter "Shop" keeps a group named "myshop"
        /// and also a group with a project whose url contains "SHOP". An empty filter copies every
        /// group.
        /// </summary>
        private void FilterProjectGroups()
        {
            FilteredProjectGroups.Clear();
            // Only string.Empty takes the copy-all branch, so the filter must hold text or be
            // empty here; the filtering branch calls methods on it.
            if (FilterProjectGroupName != string.Empty)
            {
                var filteredResult = ProjectGroups.Where(o =>
                        FilterProjectGroupName.Any(a => o.Name.ToLower().Contains(FilterProjectGroupName.ToLower()))
                || o.Projects.Any(item => FilterProjectGroupName.Any(a => item.Url.ToLower().Contains(FilterProjectGroupName.ToLower())))
                    );

                foreach (var element in filteredResult)
                {
                    FilteredProjectGroups.Add(element);
                }
            }
            else
            {
                foreach (var element in ProjectGroups)
                {
                    FilteredProjectGroups.Add(element);
                }
            }
        }

        #endregion

        #region ProjectGroup

        private ObservableCollection<ProjectGroup> _projectGroups;
        /// <summary>
        /// Master list of the user's groups, loaded by GetProjectGroups. GetLastProjectGroup
        /// resolves stored ids only against what this list holds.
        /// </summary>
        public ObservableCollection<ProjectGroup> ProjectGroups
        {
            get
            {
                return _projectGroups;
            }
            set
            {
                if (Equals(_projectGroups, value))
                {
                    return;
                }
                _projectGroups = value;
                RaisePropertyChanged(() => ProjectGroups);
            }
        }

        private ProjectGroup _selectedProjectGroup;
        /// <summary>
        /// Setting this alone loads nothing. ChangeProjectGroup sets it and then persists the
        /// choice and loads the group's projects. SaveLastProjectGroup and SaveLastProject both
        /// read it, so it must be non-null before they run.
        /// </summary>
        public ProjectGroup SelectedProjectGroup
        {
            get
            {
                return _selectedProjectGroup;
            }
            set
            {
                if (Equals(_selectedProjectGroup, value))
                {
                    return;
                }

                Set(() => SelectedProjectGroup, ref _selectedProjectGroup, value);
                RaisePropertyChanged(() => SelectedProjectGroup);
            }
        }

        private Boolean _treeViewSelectedProjectGroup;
        public Boolean TreeViewSelectedProjectGroup
        {
            get
            {
                return _treeViewSelectedProjectGroup;
            }
            set
            {
                if (_treeViewSelectedProjectGroup == value)
                {
                    return;
                }

                Set(() => TreeViewSelectedProjectGroup, ref _treeViewSelectedProjectGroup, value);
                RaisePropertyChanged(() => TreeViewSelectedProjectGroup);
            }
        }

        private ProjectGroup _projectGroup;
        /// <summary>
        /// Target of SaveProjectGroup, which writes the id returned by the data service onto this
        /// instance and appends it to ProjectGroups. The constructor starts it as an empty
        /// ProjectGroup.
        /// </summary>
        public ProjectGroup ProjectGroup
        {
            get
            {
                return _projectGroup;
            }
            set
            {
                if (Equals(_projectGroup, value))
                {
                    return;
                }

                Set(() => ProjectGroup, ref _projectGroup, value);
                RaisePropertyChanged(() => ProjectGroup);
            }
        }

        private string _filterProjectGroupName;
        /// <summary>
        /// Compared ordinally, so a change in case alone still counts as a change and refilters,
        /// even though the filtering itself ignores case.
        /// </summary>
        public string FilterProjectGroupName
        {
            get { return _filterProjectGroupName; }
            set
            {
                if (String.Equals(_filterProjectGroupName, value, StringComparison.Ordinal))
                {
                    return;
                }
                Set(() => FilterProjectGroupName, ref _filterProjectGroupName, value);
                // Filtering runs after the backing field is stored, because FilterProjectGroups
                // reads this property rather than the new value.
                FilterProjectGroups();
                // The clear command's can-execute result depends on this text, so its property
                // name is announced after each change.
                RaisePropertyChanged("ClearFilterProjectCommand");
                RaisePropertyChanged("FilterProjectGroupName");
            }
        }

        /// <summary>
        /// Reloads both lists from the data service in the same order. After a reload the filtered
        /// list shows every group, whatever the filter text holds, until the filter next changes.
        /// </summary>
        private void GetProjectGroups()
        {
            ProjectGroups.Clear();
            FilteredProjectGroups.Clear();
            foreach (ProjectGroup projectGroup in _dataService.GetProjectGroups())
            {
                ProjectGroups.Add(projectGroup);
                FilteredProjectGroups.Add(projectGroup);
            }
        }

        /// <summary>
        /// Refills only ProjectGroups, querying the data service with the predicate. With an empty
        /// filter it falls back to GetProjectGroups, which reloads both lists instead.
        /// </summary>
        private void SearchProjectGroup()
        {
            ProjectGroups.Clear();
            Expression<Func<ProjectGroup, bool>> predicate = o => FilterProjectGroupName.Any(a => o.Name.Contains(a));
            if (FilterProjectGroupName != string.Empty)
            {
                foreach (ProjectGroup projectGroup in _dataService.GetEntities(predicate))
                {
                    ProjectGroups.Add(projectGroup);
                }
            }
            else
            {
                GetProjectGroups();
            }
        }

        /// <summary>
        /// The id returned by AddEntity is written onto the ProjectGroup property. A returned id of
        /// 0 is taken as not saved, so in that case the list is left unchanged.
        /// </summary>
        private void SaveProjectGroup(ProjectGroup PrjGrp)
        {
            ProjectGroup.ProjectGroupId = _dataService.AddEntity(PrjGrp);
            if (ProjectGroup.ProjectGroupId != 0)
            {
                ProjectGroups.Add(ProjectGroup);
                RaisePropertyChanged(() => ProjectGroups);
            }
        }

        /// <summary>
        /// Order matters here. The selected project and its lists are cleared first, so the limit
        /// flags and any listeners never see the old project paired with the new group. The group
        /// choice is persisted before the projects are loaded. newSelectedProject, when given, is
        /// then selected and returned; otherwise no project is selected and null is returned.
        /// </summary>
        public Project ChangeProjectGroup(ProjectGroup newSelectedProjectGroup, Project newSelectedProject = null)
        {
            ChangeProject(SelectedProject, null);
            SelectedProjectGroup = newSelectedProjectGroup;
            SaveLastProjectGroup();
            GetProjects(newSelectedProjectGroup);
            if (newSelectedProject != null)
            {
                ChangeProject(SelectedProject, newSelectedProject);
            }
            return SelectedProject;
        }

        /// <summary>
        /// Reads the user's stored record and matches its id against the groups already in
        /// ProjectGroups. It returns null when no record exists or when that group is not loaded.
        /// SingleOrDefault throws if two loaded groups share the id.
        /// </summary>
        public ProjectGroup GetLastProjectGroup()
        {
            ProjectGroup result = null;
            LastProjectGroup LastProjectGroup = _dataService.GetLastProjectGroup(ActualUser);
            if (LastProjectGroup != null)
            {
                result = ProjectGroups
                    .Where(p => p.ProjectGroupId == LastProjectGroup.LastSelectedProjectGroupId)
                    .SingleOrDefault();
            }
            return result;
        }

        /// <summary>
        /// Updates the user's single record, or creates one carrying the user's id, and stamps it
        /// with local time. ActualUser and SelectedProjectGroup must both be non-null. It returns
        /// whatever AddOrUpdateLastProjectGroup returns.
        /// </summary>
        public long SaveLastProjectGroup()
        {
            LastProjectGroup LastProjectGroup = _dataService.GetLastProjectGroup(ActualUser) ?? new LastProjectGroup { UserId = ActualUser.UserId };
            LastProjectGroup.LastSelectedProjectGroupId = SelectedProjectGroup.ProjectGroupId;
            LastProjectGroup.ChangeDate = DateTime.Now;
            return _dataService.AddOrUpdateLastProjectGroup(LastProjectGroup);
        }

        #endregion

        #region Project

        private ObservableCollection<Project> _projects;
        /// <summary>
        /// Projects of the selected group, refilled in place by GetProjects. GetLastProject
        /// resolves stored ids only against this list.
        /// </summary>
        public ObservableCollection<Project> Projects
        {
            get
            {
                return _projects;
            }
            set
            {
                if (Equals(_projects, value))
                {
                    return;
                }
                _projects = value;
                RaisePropertyChanged(() => Projects);
            }
        }

        private Project _selectedProject;
        /// <summary>
        /// Combined handler attached to the selected project's PropertyChanged. It is kept so that
        /// ChangeProject can detach the same delegate before switching projects.
        /// </summary>
        private System.ComponentModel.PropertyChangedEventHandler _selectedProjectPropagators;
        /// <summary>
        /// Both limit flags read the selected project, so both are announced again on change.
        /// Assigning this directly skips the list reloads, persistence and handler hooks that
        /// ChangeProject performs.
        /// </summary>
        public Project SelectedProject
        {
            get
            {
                return _selectedProject;
            }
            set
            {
                if (Equals(_selectedProject, value))
                {
                    return;
                }
                Set(() => SelectedProject, ref _selectedProject, value);
                RaisePropertyChanged(() => IsTotalSitesAddedLimitExceeded);
                RaisePropertyChanged(() => IsDailySitesAddedLimitExceeded);

                RaisePropertyChanged(() => SelectedProject);
            }
        }

        private Project _project;
        public Project Project
        {
            get
            {
                return _project;
            }
            set
            {
                if (Equals(_project, value))
                {
                    return;
                }
                Set(() => Project, ref _project, value);
                RaisePropertyChanged(() => Project);
            }
        }

        /// <summary>
        /// Keeps only the items whose ProjectGroupId equals the group's, on top of what the data
        /// service returns. PrjGrp must not be null.
        /// </summary>
        private void GetProjects(ProjectGroup PrjGrp)
        {
            Projects.Clear();
            foreach (Project project_item in _dataService.GetProjects(PrjGrp))
            {
                if (project_item.ProjectGroupId == PrjGrp.ProjectGroupId)
                {
                    Projects.Add(project_item);
                }
            }
        }

        private void UpdateProject(Project Prj)
        {
            _dataService.UpdateEntity(Prj);
        }

        /// <summary>
        /// Persists the selected project as it currently stands, including in-memory changes such
        /// as the TodaySitesAddedCount reset made by ChangeProject.
        /// </summary>
        public void UpdateSelectedProject()
        {
            _dataService.UpdateEntity(SelectedProject);
        }

        /// <summary>
        /// Switches the selection to newSelectedProject, which may be null to clear it. Each
        /// dependent list is reloaded for the new value, so with null every list ends empty and no
        /// last-project record is written.
        /// </summary>
        public void ChangeProject(Project oldSelectedProject, Project newSelectedProject)
        {
            // The project being left loses the propagators it was given when it was selected.
            if (SelectedProject != null)
            {
                // Detaches from whatever SelectedProject holds on entry, using the delegate stored
                // when that project was selected.
                SelectedProject.PropertyChanged -= _selectedProjectPropagators;
            }
            // Assigned before the loads below, because they take SelectedProject as their argument
            // or read it directly.
            SelectedProject = newSelectedProject;

            GetProjectCategories(SelectedProject);
            GetProjectTitles(SelectedProject);
            GetProjectAddresses(SelectedProject);
            GetProjectDescriptionGroups(SelectedProject);
            // The sites manager receives the same project, null included. Its Added list feeds the
            // total-limit flag.
            ProjectSitesManager.GetSites(SelectedProject);
            GetProjectFormFieldGroupsUserCreated(SelectedProject);

            if (SelectedProject != null)
            {
                // Saved under SelectedProjectGroup, so a group must already be selected;
                // ChangeProjectGroup sets it before choosing a project.
                SaveLastProject(SelectedProject);

                // The propagators are kept while the project is selected and removed when another
                // one is chosen, so a project returned to has each of them once.
                _selectedProjectPropagators = PropertyChangedPropagator.Create(() => SelectedProject.TotalSitesAddedLimit, () => IsTotalSitesAddedLimitExceeded, RaisePropertyChanged)
                    + PropertyChangedPropagator.Create(() => SelectedProject.DailySitesAddedLimit, () => IsDailySitesAddedLimitExceeded, RaisePropertyChanged)
                    + PropertyChangedPropagator.Create(() => SelectedProject.TodaySitesAddedCount, () => IsDailySitesAddedLimitExceeded, RaisePropertyChanged);
                // Hooked only for a non-null project, so a cleared selection leaves no handler
                // attached.
                SelectedProject.PropertyChanged += _selectedProjectPropagators;

                // A null date reads as DateTime.MinValue and so also resets the count. For
                // example, a date of yesterday with a count of 7 gives 0 today. The reset runs
                // after the hook, so a change raised for TodaySitesAddedCount reaches the
                // daily-flag propagator.
                if (SelectedProject.TodaySitesAddedDate.GetValueOrDefault(DateTime.MinValue) != DateTime.Today)
                {
                    SelectedProject.TodaySitesAddedCount = 0;
                }

                // The last description group remembered on the project is restored. If it is unset,
                // deleted or no longer found, the first loaded group is used instead, which may be
                // null when there are none.
                ProjectDescriptionGroup projectDescriptionGroup = null;
                if (SelectedProject.LastProjectDescriptionGroupId != null)
                {
                    // ?? 0 only unwraps the nullable id, which is known to be non-null on this
                    // branch.
                    projectDescriptionGroup = _dataService.GetProjectDescriptionGroup(SelectedProject.LastProjectDescriptionGroupId ?? 0, true);
                }
                if (projectDescriptionGroup == null)
                {
                    projectDescriptionGroup = ProjectDescriptionGroups.FirstOrDefault();
                }
                // A non-null group also has its id written back onto the project, and the project
                // is saved, which stores the count reset above as well. A null group writes
                // nothing.
                ChangeProjectDescriptionGroupSelectedToFillForm(projectDescriptionGroup);

                // The icon is fetched only when Favicon reports that none is stored for this Url.
                if (Favicon.IsIconExist(SelectedProject.Url) == false)
                {
                    Favicon.GetPngIcon(SelectedProject.Url);
                }
            }

            // Runs for a null selection too, so the not-in-project list is emptied when the
            // selection is cleared.
            GetProjectUserCreatedFormFieldGroupsNotInProject();
        }

        /// <summary>
        /// Same lookup as GetLastProjectGroup, keyed by the user and the given group, and matched
        /// against Projects, which must already hold that group's projects.
        /// </summary>
        public Project GetLastProject(ProjectGroup PrjGrp)
        {
            Project result = null;
            LastProject LastProject = _dataService.GetLastProject(ActualUser, PrjGrp);
            if (LastProject != null)
            {
                result = Projects
                    .Where(p => p.ProjectId == LastProject.LastSelectedProjectId)
                    .SingleOrDefault();
            }
            return result;
        }

        /// <summary>
        /// Keeps one record per user and selected group. The record is found and created by
        /// SelectedProjectGroup, not by Prj's own group id. ChangeProjectGroup keeps the two the
        /// same by loading Projects from the selected group.
        /// </summary>
        public long SaveLastProject(Project Prj)
        {
            LastProject LastProject = _dataService.GetLastProject(ActualUser, SelectedProjectGroup) ?? new LastProject { UserId = ActualUser.UserId, ProjectGroupId = SelectedProjectGroup.ProjectGroupId };
            LastProject.LastSelectedProjectId = Prj.ProjectId;
            LastProject.ChangeDate = DateTime.Now;
            return _dataService.AddOrUpdateLastProject(LastProject);
        }


        #endregion

        // Sites
        #region Sites

        public void ApplySitesFilter(SitesFilter siteFilter)
        {

            // The filter is stored on the project in its Json.NET form and the project is saved.
            // The sites are then reloaded so the manager applies the new filter. A project must be
            // selected.
            SelectedProject.SitesFilter = Newtonsoft.Json.JsonConvert.SerializeObject(siteFilter);
            UpdateProject(SelectedProject);
            ProjectSitesManager.GetSites(SelectedProject);
        }

        public void ChangeProjectAndProjectGroup(Project newSelectedProject)
        {
            // Loads the project's group by id and runs the full group change. That persists both
            // choices and selects newSelectedProject after the group's projects are loaded.
            ChangeProjectGroup(_dataService.GetProjectGroup(newSelectedProject.ProjectGroupId), newSelectedProject);
        }
        #endregion

        #region ProjectForm

        /// <summary>
        /// The form-field getters here each return "" when no project is selected, and otherwise
        /// the project's field as stored, which may be null. The URL is the protocol prefix from
        /// Url.DetermineUrlProtocol for IsSecuredUrlProtocol placed in front of the stored Url.
        /// </summary>
        private string GetProjectUrl()
        {
            if (SelectedProject == null)
            {
                return "";
            }
            return Url.DetermineUrlProtocol(SelectedProject.IsSecuredUrlProtocol) + SelectedProject.Url;
        }

        private string GetProjectUserName()
        {
            if (SelectedProject == null)
            {
                return "";
            }
            return SelectedProject.UserName;
        }

        private string GetProjectEmail()
        {
            if (SelectedProject == null)
            {
                return "";
            }
            return SelectedProject.Email;
        }

        private string GetProjectLogin()
        {
            if (SelectedProject == null)
            {
                return "";
            }
            return SelectedProject.Login;
        }

        private string GetProjectPassword()
        {
            if (SelectedProject == null)
            {
                return "";
            }
            return SelectedProject.Password;
        }

        private string GetProjectBackLinkUrl()
        {
            if (SelectedProject == null)
            {
                return "";
            }
            return SelectedProject.BackLinkUrl;
        }

        private string GetProjectKeywords()
        {
            if (SelectedProject == null)
            {
                return "";
            }
            return SelectedProject.Keywords;
        }

        private string GetProjectFirmName()
        {
            if (SelectedProject == null)
            {
                return "";
            }
            return SelectedProject.FirmName;
        }

        private string GetProjectFirmNameDisplay()
        {
            if (SelectedProject == null)
            {
                return "";
            }
            return SelectedProject.FirmNameDisplay;

        }
        private string GetProjectFirmPostCode()
        {
            if (SelectedProject == null)
            {
                return "";
            }
            return SelectedProject.FirmPostCode;
        }

        private string GetProjectFirmTown()
        {
            if (SelectedProject == null)
            {
                return "";
            }
            return SelectedProject.FirmTown;
        }

        private string GetProjectFirmStreet()
        {
            if (SelectedProject == null)
            {
                return "";
            }
            return SelectedProject.FirmStreet;
        }

        private string GetProjectFirmProvince()
        {
            if (SelectedProject == null)
            {
                return "";
            }
            return SelectedProject.FirmProvince;
        }

        private string GetProjectFirmRegistrationNo()
        {
            if (SelectedProject == null)
            {
                return "";
            }
            return SelectedProject.FirmRegistrationNo;
        }
        private string GetProjectFirmTaxNo()
        {
            if (SelectedProject == null)
            {
                return "";
            }
            return SelectedProject.FirmTaxNo;
        }
        private string GetProjectFirmTel()
        {
            if (SelectedProject == null)
            {
                return "";
            }
            return SelectedProject.FirmTel;
        }
        #endregion

        #region ProjectCategory

        private ObservableCollection<ProjectCategory> _projectCategories;
        public ObservableCollection<ProjectCategory> ProjectCategories
        {
            get
            {
                return _projectCategories;
            }
            set
            {
                if (Equals(_projectCategories, value))
                {
                    return;
                }
                _projectCategories = value;
                RaisePropertyChanged(() => ProjectCategories);
            }
        }

        /// <summary>
        /// Emptied first, and a null project leaves it empty. The form fill uses only the first
        /// entry, while the highlight handler sends every name.
        /// </summary>
        private void GetProjectCategories(Project project)
        {
            ProjectCategories.Clear();
            if (project != null)
            {
                foreach (ProjectCategory projectCategory in _dataService.GetProjectCategories(project))
                {
                    ProjectCategories.Add(projectCategory);
                }
            }
        }

        #endregion

        #region ProjectTitle

        private ProjectTitle _projectTitleSelectedToFillForm;
        public ProjectTitle ProjectTitleSelectedToFillForm
        {
            get
            {
                return _projectTitleSelectedToFillForm;
            }
            set
            {
                if (Equals(_projectTitleSelectedToFillForm, value))
                {
                    return;
                }
                Set(() => ProjectTitleSelectedToFillForm, ref _projectTitleSelectedToFillForm, value);
                RaisePropertyChanged(() => ProjectTitleSelectedToFillForm);
            }
        }

        private ObservableCollection<ProjectTitle> _projectTitles;
        public ObservableCollection<ProjectTitle> ProjectTitles
        {
            get
            {
                return _projectTitles;
            }
            set
            {
                if (Equals(_projectTitles, value))
                {
                    return;
                }
                _projectTitles = value;
                RaisePropertyChanged(() => ProjectTitles);
            }
        }

        /// <summary>
        /// Emptied first, and a null project leaves it empty. GetProjectTitleToFillForm chooses
        /// from this list.
        /// </summary>
        private void GetProjectTitles(Project project)
        {
            ProjectTitles.Clear();
            if (project != null)
            {
                foreach (ProjectTitle projectTitle in _dataService.GetProjectTitles(project))
                {
                    ProjectTitles.Add(projectTitle);
                }
            }
        }

        /// <summary>
        /// Delegates the choice among the loaded titles to SelectionItemMethodManager, using the
        /// project's SelectionItemMethodIdProjectTitle. It returns null when no project is
        /// selected.
        /// </summary>
        private ProjectTitle GetProjectTitleToFillForm()
        {
            ProjectTitle result = null;
            if (SelectedProject != null)
            {
                var elements = ProjectTitles;
                var selectionItemMethod = SelectedProject.SelectionItemMethodIdProjectTitle;
                var manager = new SelectionItemMethodManager<ProjectTitle>(elements, selectionItemMethod);
                result = manager.GetElement();
            }
            return result;
        }

        /// <summary>
        /// Returns the first loaded category, or null when none are loaded. No selection method
        /// applies to categories.
        /// </summary>
        private ProjectCategory GetProjectCategoryToFillForm()
        {
            ProjectCategory result = null;
            if (ProjectCategories.Count > 0)
            {
                result = ProjectCategories.First();
            }
            return result;
        }

        #endregion

        #region ProjectAddress

        private ObservableCollection<ProjectAddress> _projectAddresses;
        public ObservableCollection<ProjectAddress> ProjectAddresses
        {
            get
            {
                return _projectAddresses;
            }
            set
            {
                if (Equals(_projectAddresses, value))
                {
                    return;
                }
                _projectAddresses = value;
                RaisePropertyChanged(() => ProjectAddresses);
            }
        }

        /// <summary>
        /// Emptied first, and a null project leaves it empty.
        /// </summary>
        private void GetProjectAddresses(Project project)
        {
            ProjectAddresses.Clear();
            if (project != null)
            {
                foreach (ProjectAddress projectAddress in _dataService.GetProjectAddresses(project))
                {
                    ProjectAddresses.Add(projectAddress);
                }
            }
        }

        #endregion ProjectAddress

        #region ProjectDescriptionGroup

        private ProjectDescriptionGroup _projectDescriptionGroupSelectedToFillForm;
        /// <summary>
        /// The group whose descriptions feed the form fill.
        /// ChangeProjectDescriptionGroupSelectedToFillForm sets it so the choice is also remembered
        /// on the project.
        /// </summary>
        public ProjectDescriptionGroup ProjectDescriptionGroupSelectedToFillForm
        {
            get
            {
                return _projectDescriptionGroupSelectedToFillForm;
            }
            set
            {
                if (Equals(_projectDescriptionGroupSelectedToFillForm, value))
                {
                    return;
                }
                Set(() => ProjectDescriptionGroupSelectedToFillForm, ref _projectDescriptionGroupSelectedToFillForm, value);
                RaisePropertyChanged(() => ProjectDescriptionGroupSelectedToFillForm);
            }
        }

        private ObservableCollection<ProjectDescriptionGroup> _projectDescriptionGroups;
        public ObservableCollection<ProjectDescriptionGroup> ProjectDescriptionGroups
        {
            get
            {
                return _projectDescriptionGroups;
            }
            set
            {
                if (Equals(_projectDescriptionGroups, value))
                {
                    return;
                }
                _projectDescriptionGroups = value;
                RaisePropertyChanged(() => ProjectDescriptionGroups);
            }
        }

        /// <summary>
        /// Must run before ChangeProject restores the description group, because its fallback takes
        /// the first entry of this list.
        /// </summary>
        private void GetProjectDescriptionGroups(Project project)
        {
            ProjectDescriptionGroups.Clear();
            if (project != null)
            {
                foreach (ProjectDescriptionGroup projectDescriptionGroup in _dataService.GetProjectDescriptionGroups(project))
                {
                    ProjectDescriptionGroups.Add(projectDescriptionGroup);
                }
            }
        }

        /// <summary>
        /// For a non-null group a project must be selected, because the group's id is written to
        /// SelectedProject.LastProjectDescriptionGroupId and the project is saved; ChangeProject
        /// reads that id back on the next selection. A null group clears the selection and leaves
        /// the stored id unchanged.
        /// </summary>
        public void ChangeProjectDescriptionGroupSelectedToFillForm(ProjectDescriptionGroup newSelectedProjectDescriptionGroup)
        {
            ProjectDescriptionGroupSelectedToFillForm = newSelectedProjectDescriptionGroup;
            if (newSelectedProjectDescriptionGroup != null)
            {
                SelectedProject.LastProjectDescriptionGroupId = ProjectDescriptionGroupSelectedToFillForm.ProjectDescriptionGroupId;
                _dataService.UpdateEntity(SelectedProject);
            }
        }

        #endregion ProjectDescriptionGroup

        #region ProjectDescription

        private ProjectDescription _projectDescriptionSelectedToFillForm;
        public ProjectDescription ProjectDescriptionSelectedToFillForm
        {
            get
            {
                return _projectDescriptionSelectedToFillForm;
            }
            set
            {
                if (Equals(_projectDescriptionSelectedToFillForm, value))
                {
                    return;
                }
                Set(() => ProjectDescriptionSelectedToFillForm, ref _projectDescriptionSelectedToFillForm, value);
                RaisePropertyChanged(() => ProjectDescriptionSelectedToFillForm);
            }
        }

        private ObservableCollection<ProjectDescription> _projectDescriptions;
        public ObservableCollection<ProjectDescription> ProjectDescriptions
        {
            get
            {
                return _projectDescriptions;
            }
            set
            {
                if (Equals(_projectDescriptions, value))
                {
                    return;
                }
                _projectDescriptions = value;
                RaisePropertyChanged(() => ProjectDescriptions);
            }
        }

        /// <summary>
        /// Fills the list for any given group, not only the one selected to fill the form. A null
        /// group empties it.
        /// </summary>
        public void GetProjectDescriptions(ProjectDescriptionGroup projectDescriptionGroup)
        {
            ProjectDescriptions.Clear();
            if (projectDescriptionGroup != null)
            {
                foreach (ProjectDescription projectDescription in _dataService.GetProjectDescriptions(projectDescriptionGroup))
                {
                    ProjectDescriptions.Add(projectDescription);
                }
            }
        }

        /// <summary>
        /// Returns null unless both a project and a description group are selected. The choice
        /// among the matching descriptions follows the project's
        /// SelectionItemMethodIdProjectDescription. It reads the group's own ProjectDescriptions
        /// collection, not the ProjectDescriptions list of this class.
        /// </summary>
        private ProjectDescription GetProjectDescriptionToFillForm()
        {
            ProjectDescription result = null;
            if (SelectedProject != null && ProjectDescriptionGroupSelectedToFillForm != null)
            {
                // Descriptions are taken from the group's navigation collection, restricted to the
                // group's own id and to active (not deleted) ones.
                var elements = ProjectDescriptionGroupSelectedToFillForm.ProjectDescriptions.Where(p => p.ProjectDescriptionGroupId == ProjectDescriptionGroupSelectedToFillForm.ProjectDescriptionGroupId && p.IsActive);
                var selectionItemMethod = SelectedProject.SelectionItemMethodIdProjectDescription;
                var manager = new SelectionItemMethodManager<ProjectDescription>(elements, selectionItemMethod);
                result = manager.GetElement();
            }
            return result;
        }

        #endregion ProjectDescription
        #region ProjectUserCreatedFormFieldGroup
        private ObservableCollection<FormFieldGroup> _projectUserCreatedFormFieldGroupsNotInProject;
        public ObservableCollection<FormFieldGroup> ProjectUserCreatedFormFieldGroupsNotInProject
        {
            get
            {
                return _projectUserCreatedFormFieldGroupsNotInProject;
            }
            set
            {
                if (Equals(_projectUserCreatedFormFieldGroupsNotInProject, value))
                {
                    return;
                }
                _projectUserCreatedFormFieldGroupsNotInProject = value;
                RaisePropertyChanged(() => ProjectUserCreatedFormFieldGroupsNotInProject);
            }
        }
        /// <summary>
        /// Lists the user-created form field groups the selected project has not taken. For
        /// example, with groups A, B and C, an active link to A and an inactive link to B, the list
        /// holds B and C. The list is emptied first and stays empty when no project is selected.
        /// </summary>
        public void GetProjectUserCreatedFormFieldGroupsNotInProject()
        {
            ProjectUserCreatedFormFieldGroupsNotInProject.Clear();
            if (SelectedProject == null)
                return;

            var formFieldGroups = _dataService.GetFormFieldGroups(true, true);
            IQueryable<ProjectUserCreatedFormFieldGroup> projectUserCreatedFormFieldGroups = _dataService.GetEntities<ProjectUserCreatedFormFieldGroup>(p => p.ProjectId == SelectedProject.ProjectId);
            // A group is kept when no active project link names it.
            foreach (var item in formFieldGroups.Where(p => !projectUserCreatedFormFieldGroups.Any(p2 => p2.FormFieldGroupId == p.FormFieldGroupId && p2.IsActive == true)))
            {
                ProjectUserCreatedFormFieldGroupsNotInProject.Add(item);
            }
        }

        private ObservableCollection<ProjectUserCreatedFormFieldGroup> _projectUserCreatedFormFieldGroups;
        public ObservableCollection<ProjectUserCreatedFormFieldGroup> ProjectUserCreatedFormFieldGroups
        {
            get
            {
                return _projectUserCreatedFormFieldGroups;
            }
            set
            {
                if (Equals(_projectUserCreatedFormFieldGroups, value))
                {
                    return;
                }
                _projectUserCreatedFormFieldGroups = value;
                RaisePropertyChanged(() => ProjectUserCreatedFormFieldGroups);
            }
        }

        /// <summary>
        /// Emptied first, and a null project leaves it empty.
        /// </summary>
        private void GetProjectFormFieldGroupsUserCreated(Project project)
        {
            ProjectUserCreatedFormFieldGroups.Clear();
            if (project != null)
            {
                foreach (ProjectUserCreatedFormFieldGroup projectUserCreatedFormFieldGroup in _dataService.GetProjectUserCreatedFormFieldGroups(project))
                {
                    ProjectUserCreatedFormFieldGroups.Add(projectUserCreatedFormFieldGroup);
                }
            }
        }

        #endregion ProjectUserCreatedFormFieldGroup

        #region ProjectUserCreatedFormFieldText
        private ObservableCollection<ProjectUserCreatedFormFieldText> _projectUserCreatedFormFieldTexts;
        public ObservableCollection<ProjectUserCreatedFormFieldText> ProjectUserCreatedFormFieldTexts
        {
            get
            {
                return _projectUserCreatedFormFieldTexts;
            }
            set
            {
                if (Equals(_projectUserCreatedFormFieldTexts, value))
                {
                    return;
                }
                _projectUserCreatedFormFieldTexts = value;
                RaisePropertyChanged(() => ProjectUserCreatedFormFieldTexts);
            }
        }

        /// <summary>
        /// Loads the texts of one project group link; a null link empties the list.
        /// </summary>
        public void GetProjectUserCreatedFormFieldTexts(ProjectUserCreatedFormFieldGroup projectUserCreatedFormFieldGroup)
        {
            ProjectUserCreatedFormFieldTexts.Clear();
            if (projectUserCreatedFormFieldGroup != null)
            {
                foreach (ProjectUserCreatedFormFieldText projectUserCreatedFormFieldText in _dataService.GetProjectUserCreatedFormFieldTexts(projectUserCreatedFormFieldGroup))
                {
                    ProjectUserCreatedFormFieldTexts.Add(projectUserCreatedFormFieldText);
                }
            }
        }

        #endregion ProjectUserCreatedFormFieldText
        /// <summary>
        /// Order matters here. The collections are created before any loader runs, because each
        /// loader clears its list first, and ActualUser is resolved before the last group is read.
        /// </summary>
        public ProjectManager(IDataService dataService)
        {
            _dataService = dataService;
            _projectSitesManager = new ProjectSitesManager(_dataService);
            // Announces the total-limit flag again whenever the sites manager reports a change to
            // SitesAddedCount. It is hooked on the instance created just above.
            ProjectSitesManager.PropertyChanged += PropertyChangedPropagator.Create(() => ProjectSitesManager.SitesAddedCount, () => IsTotalSitesAddedLimitExceeded, RaisePropertyChanged);

            #region ProjectGroup

            // Property setters are used, so each assignment raises a change notification.
            ProjectGroup = new ProjectGroup();
            ProjectGroups = new ObservableCollection<ProjectGroup>();
            FilteredProjectGroups = new ObservableCollection<ProjectGroup>();

            #endregion ProjectGroup

            #region Project

            Project = new Project();
            Projects = new ObservableCollection<Project>();

            #endregion Project

            #region Texts

            ProjectCategories = new ObservableCollection<ProjectCategory>();

            ProjectTitles = new ObservableCollection<ProjectTitle>();

            ProjectDescriptionGroups = new ObservableCollection<ProjectDescriptionGroup>();
            ProjectDescriptions = new ObservableCollection<ProjectDescription>();

            ProjectAddresses = new ObservableCollection<ProjectAddress>();

            #endregion Texts

            #region UserCreated

            ProjectUserCreatedFormFieldGroupsNotInProject = new ObservableCollection<FormFieldGroup>();

            ProjectUserCreatedFormFieldGroups = new ObservableCollection<ProjectUserCreatedFormFieldGroup>();

            ProjectUserCreatedFormFieldTexts = new ObservableCollection<ProjectUserCreatedFormFieldText>();

            #endregion UserCreated

            ActualCountry = _dataService.GetCountry("PL");
            // The user is looked up by a fixed hash and added when none exists, so ActualUser is
            // non-null from here on.
            string userHash = "113";
            ActualUser = _dataService.GetUser(userHash);
            if (ActualUser == null)
            {
                ActualUser = new User { UserHash = userHash };
                _dataService.AddEntity(ActualUser);
            }

            // Groups are loaded first, because GetLastProjectGroup only finds groups already held
            // in ProjectGroups.
            GetProjectGroups();
            SelectedProjectGroup = GetLastProjectGroup();
            if (SelectedProjectGroup != null)
            {
                // SelectedProjectGroup already holds this group, so the setter inside
                // ChangeProjectGroup returns early. The call still saves the choice and loads the
                // projects. No project is selected by this call.
                ChangeProjectGroup(SelectedProjectGroup);
            }

            // Answers "getCurrentProjectDetail" on the "PROJECT" token with the current group and
            // project, either of which may be null. Other notifications on that token are ignored.
            Messenger.Default.Register<NotificationMessageAction<MessageProjectDetails>>(this, "PROJECT", messageFromSender =>
            {
                if (messageFromSender.Notification == "getCurrentProjectDetail")
                {
                    messageFromSender.Execute(new MessageProjectDetails { ProjectGroup = SelectedProjectGroup, Project = SelectedProject });
                }
            });

            // For "AllTexts", builds a map from each form field group to the item chosen for it
            // and its text, then passes the map to the sender's callback.
            Messenger.Default.Register<NotificationMessageAction<MessageFormFill>>(this, "FORM_FILL_TOKEN", messageFromSender =>
            {
                if (messageFromSender.Notification == "AllTexts")
                {
                    // Title, description and category are chosen once before the loop, so every
                    // title or description field in one fill gets the same item.
                    var projectDescription = GetProjectDescriptionToFillForm();
                    var projectTitle = GetProjectTitleToFillForm();
                    var projectCategory = GetProjectCategoryToFillForm();
                    var projectDescriptionText = projectDescription != null ? projectDescription.Text : "";
                    var projectTitleText = projectTitle != null ? projectTitle.Text : "";
                    var projectCategoryName = projectCategory != null ? projectCategory.Name : "";
                    var inputsToFill = new Dictionary<FormFieldGroup, Tuple<ITextSeletableItem, string>>();
                    var formFieldGroups = _dataService.GetFormFieldGroups(true, false);
                    foreach (var formFieldGroup in formFieldGroups)
                    {
                        Tuple<ITextSeletableItem, string> value = null;
                        // A group whose site type matches no case gets no entry. Title and
                        // description entries carry the chosen item; all other entries carry null
                        // with plain text.
                        switch ((id_form_field_group_site_type)formFieldGroup.ext_id_form_field_group_site_type)
                        {
                            case id_form_field_group_site_type.SiteDirectory_Title:
                            case id_form_field_group_site_type.FirmDirectory_Title:
                                value = System.Tuple.Create<ITextSeletableItem, string>(projectTitle, projectTitleText);
                                break;
                            case id_form_field_group_site_type.SiteDirectory_Description:
                            case id_form_field_group_site_type.FirmDirectory_Description:
                                value = System.Tuple.Create<ITextSeletableItem, string>(projectDescription, projectDescriptionText);
                                break;
                            case id_form_field_group_site_type.SiteDirectory_Keywords:
                            case id_form_field_group_site_type.FirmDirectory_Keywords:
                                value = System.Tuple.Create<ITextSeletableItem, string>(null, GetProjectKeywords());
                                break;
                            case id_form_field_group_site_type.SiteDirectory_Backlink:
                                value = System.Tuple.Create<ITextSeletableItem, string>(null, GetProjectBackLinkUrl());
                                break;
                            case id_form_field_group_site_type.SiteDirectory_Email:
                            case id_form_field_group_site_type.FirmDirectory_Email:
                                value = System.Tuple.Create<ITextSeletableItem, string>(null, GetProjectEmail());
                                break;
                            case id_form_field_group_site_type.SiteDirectory_Login:
                            case id_form_field_group_site_type.FirmDirectory_Login:
                                value = System.Tuple.Create<ITextSeletableItem, string>(null, GetProjectLogin());
                                break;
                            case id_form_field_group_site_type.SiteDirectory_Password:
                            case id_form_field_group_site_type.FirmDirectory_Password:
                                value = System.Tuple.Create<ITextSeletableItem, string>(null, GetProjectPassword());
                                break;
                            case id_form_field_group_site_type.SiteDirectory_Url:
                            case id_form_field_group_site_type.FirmDirectory_Url:
                                value = System.Tuple.Create<ITextSeletableItem, string>(null, GetProjectUrl());
                                break;
                            case id_form_field_group_site_type.SiteDirectory_Category:
                            case id_form_field_group_site_type.FirmDirectory_Category:
                                // Forces an empty name when no project is selected, although the
                                // categories are empty then as well.
                                projectCategoryName = SelectedProject != null ? projectCategoryName : "";
                                value = System.Tuple.Create<ITextSeletableItem, string>(null, projectCategoryName);
                                break;
                            case id_form_field_group_site_type.FirmDirectory_FirmName:
                                value = System.Tuple.Create<ITextSeletableItem, string>(null, GetProjectFirmName());
                                break;
                            case id_form_field_group_site_type.FirmDirectory_FirmNameDisplayed:
                                value = System.Tuple.Create<ITextSeletableItem, string>(null, GetProjectFirmNameDisplay());
                                break;
                            case id_form_field_group_site_type.FirmDirectory_AddressPostCode:
                                value = System.Tuple.Create<ITextSeletableItem, string>(null, GetProjectFirmPostCode());
                                break;
                            case id_form_field_group_site_type.FirmDirectory_AddressTown:
                                value = System.Tuple.Create<ITextSeletableItem, string>(null, GetProjectFirmTown());
                                break;
                            case id_form_field_group_site_type.FirmDirectory_AddressStreet:
                                value = System.Tuple.Create<ITextSeletableItem, string>(null, GetProjectFirmStreet());
                                break;
                            case id_form_field_group_site_type.FirmDirectory_AddressProvince:
                                value = System.Tuple.Create<ITextSeletableItem, string>(null, GetProjectFirmProvince());
                                break;
                            case id_form_field_group_site_type.FirmDirectory_FirmRegistrationNo:
                                value = System.Tuple.Create<ITextSeletableItem, string>(null, GetProjectFirmRegistrationNo());
                                break;
                            case id_form_field_group_site_type.FirmDirectory_FirmTaxNo:
                                value = System.Tuple.Create<ITextSeletableItem, string>(null, GetProjectFirmTaxNo());
                                break;
                            case id_form_field_group_site_type.FirmDirectory_Tel:
                                value = System.Tuple.Create<ITextSeletableItem, string>(null, GetProjectFirmTel());
                                break;
                        }

                        if (value != null)
                        {
                            // Dictionary.Add throws on a repeated key, so each group must appear
                            // only once across this loop and the user-created loop below.
                            inputsToFill.Add(formFieldGroup, value);
                        }
                    }
                    // Each user-created group of the selected project gets one text, picked by the
                    // project's SelectionItemMethodIdProjectFormFieldGroupUserCreatedText. This
                    // part reads SelectedProject directly, so a fill requires a selected project.
                    var projectUserCreatedFormFielGroupsWithTexts = _dataService.GetFormFieldGroupsUserCreatedWithTexts(SelectedProject);
                    foreach (var ff in projectUserCreatedFormFielGroupsWithTexts)
                    {
                        var elements = ff.Value.AsEnumerable();
                        var selectionItemMethod = SelectedProject.SelectionItemMethodIdProjectFormFieldGroupUserCreatedText;
                        var manager = new SelectionItemMethodManager<ProjectUserCreatedFormFieldText>(elements, selectionItemMethod);
                        var ffText = manager.GetElement();

                        inputsToFill.Add(ff.Key, System.Tuple.Create<ITextSeletableItem, string>(ffText, ffText.Text));
                    }
                    // The callback receives the built-in entries first and the user-created ones
                    // after them.
                    messageFromSender.Execute(new MessageFormFill { InputsToFill = inputsToFill });
                }
            });

            // Answers "AllTexts" on its own token with the names of all loaded categories, in list
            // order. A cleared selection sends an empty list.
            Messenger.Default.Register<NotificationMessageAction<MessageProjectTextsToHighlight>>(this, "PROJECT_CATEGORIES_TO_HIGHLIGHT_TOKEN", messageFromSender =>
            {
                if (messageFromSender.Notification == "AllTexts")
                {
                    var categoriesToHighlight = ProjectCategories.Select(p => p.Name).ToList();
                    messageFromSender.Execute(new MessageProjectTextsToHighlight { CategoriesToHighlight = categoriesToHighlight });
                }
            });
        }
    }
}
