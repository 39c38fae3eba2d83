/*
 * Backs the project settings dialog with one ListItemsManager per kind of project data: groups,
 * projects, categories, titles, addresses, description groups, descriptions, user-made form-field
 * groups and their texts. Most managers get IDataService add, update and remove delegates, plus
 * hooks that stamp user and date fields, check input and keep the shared ProjectManager in step.
 * Selecting a group selects a project in it, selecting a project goes through
 * ProjectManager.ChangeProject and rebuilds the category picker, and selecting a description or
 * form-field group loads its children. The constructor attaches every hook before it selects the
 * last project group, because those hooks reach into other managers. Sites filters arrive through
 * the MvvmLight Messenger and stay pending until FilterApplyToProject applies them.
 */
#region

using CefSharp.Wpf.Example.Enums;
using CefSharp.Wpf.Example.Extensions;
using CefSharp.Wpf.Example.Helpers;
using CefSharp.Wpf.Example.MessageInfrastructure;
using CefSharp.Wpf.Example.Models;
using CefSharp.Wpf.Example.Views;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using CommonServiceLocator;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;
using ICSharpCode.AvalonEdit.Document;

#endregion

namespace CefSharp.Wpf.Example.ViewModels
{
    // ReSharper disable once InconsistentNaming
    public class ViewProjectsViewModel : ViewModelBase
    {
        /// <summary>
        /// The dialog opened by ShowViewCommand. It is replaced each time that command runs, and
        /// CloseViewCommand closes whichever instance was stored last.
        /// </summary>
        private ViewProjects window;

        

        #region Windows

        /// <summary>
        /// Injected through the constructor. It supplies every add, update and remove delegate
        /// handed to the list managers, as well as the category catalog, project groups and the
        /// active-project count.
        /// </summary>
        private readonly IDataService _dataService;

        #endregion

        #region Properties

        /// <summary>
        /// Tag string of the settings group shown before the current one. ChangeSettingGroupCommand
        /// reads it to decide whether the tab being left needs a save. It starts null, so the first
        /// switch never saves.
        /// </summary>
        private string lastSelectedTab;

        private AppConfig _appConfig;

        /// <summary>
        /// Resolved from the service locator on first use and cached after that. Every hook that
        /// stamps CreateUserId, ModifyUserId or DeleteUserId reads AppConfig.User.UserId through
        /// this property.
        /// </summary>
        private AppConfig AppConfig => _appConfig ?? (_appConfig = ServiceLocator.Current.GetInstance<AppConfig>());

        private int _selectedMainTabIndex;

        /// <summary>
        /// Index of the step shown in the main tab control. The previous and next step commands
        /// read it in their can-execute checks, so the setter also raises change notifications
        /// under those command names.
        /// </summary>
        public int SelectedMainTabIndex
        {
            get { return _selectedMainTabIndex; }
            set
            {
                if (_selectedMainTabIndex == value)
                {
                    return;
                }

                Set(ref _selectedMainTabIndex, value);

                RaisePropertyChanged("ShowPrevProjectStepCommand");
                RaisePropertyChanged("ShowNextProjectStepCommand");
                RaisePropertyChanged("SelectedMainTabIndex");
            }
        }

        private int _selectedMenuTabIndex;

        public int SelectedMenuTabIndex
        {
            get { return _selectedMenuTabIndex; }
            set
            {
                if (_selectedMenuTabIndex == value)
                {
                    return;
                }

                Set(ref _selectedMenuTabIndex, value);

                RaisePropertyChanged("SelectedMenuTabIndex");
            }
        }

        private ProjectManager _ProjectManager;
        /// <summary>
        /// Resolved lazily like AppConfig, but the constructor touches it first, so it is created
        /// while this view model is being built. Its collections are the item sources that every
        /// list manager wraps.
        /// </summary>
        public ProjectManager ProjectManager => _ProjectManager ?? (_ProjectManager = ServiceLocator.Current.GetInstance<ProjectManager>());


        private ListItemsManager<ProjectGroup> _projectGroupsItemsManager;

        /// <summary>
        /// Each list-manager property is set once, in the constructor, and each constructor call is
        /// a new instance, so the Equals guard only stops a repeat of the same reference. This one
        /// and ProjectsListItemsManager also raise a notification for
        /// ChangeProjectAndProjectGroupCommand, which depends on both.
        /// </summary>
        public ListItemsManager<ProjectGroup> ProjectGroupsListItemsManager
        {
            get { return _projectGroupsItemsManager; }
            set
            {
                if (Equals(_projectGroupsItemsManager, value))
                {
                    return;
                }

                Set(ref _projectGroupsItemsManager, value);

                RaisePropertyChanged("ChangeProjectAndProjectGroupCommand");
                RaisePropertyChanged("ProjectGroupsListItemsManager");
            }
        }

        private ListItemsManager<Project> _projectsItemsManager;

        public ListItemsManager<Project> ProjectsListItemsManager
        {
            get { return _projectsItemsManager; }
            set
            {
                if (Equals(_projectsItemsManager, value))
                {
                    return;
                }

                Set(ref _projectsItemsManager, value);

                RaisePropertyChanged("ChangeProjectAndProjectGroupCommand");
                RaisePropertyChanged("ProjectsListItemsManager");
            }
        }

        private ListItemsManager<ProjectCategory> _projectCategoriesListItemsManager;

        public ListItemsManager<ProjectCategory> ProjectCategoriesListItemsManager
        {
            get { return _projectCategoriesListItemsManager; }
            set
            {
                if (Equals(_projectCategoriesListItemsManager, value))
                {
                    return;
                }

                Set(ref _projectCategoriesListItemsManager, value);

                RaisePropertyChanged("ProjectCategoriesListItemsManager");
            }
        }

        private ListItemsManager<ProjectTitle> _projectTitlesListItemsManager;

        public ListItemsManager<ProjectTitle> ProjectTitlesListItemsManager
        {
            get { return _projectTitlesListItemsManager; }
            set
            {
                if (Equals(_projectTitlesListItemsManager, value))
                {
                    return;
                }

                Set(ref _projectTitlesListItemsManager, value);

                RaisePropertyChanged("ProjectTitlesListItemsManager");
            }
        }

        private ListItemsManager<ProjectAddress> _projectAddressesListItemsManager;

        public ListItemsManager<ProjectAddress> ProjectAddressesListItemsManager
        {
            get { return _projectAddressesListItemsManager; }
            set
            {
                if (Equals(_projectAddressesListItemsManager, value))
                {
                    return;
                }

                Set(ref _projectAddressesListItemsManager, value);

                RaisePropertyChanged("ProjectAddressesListItemsManager");
            }
        }

        /// <summary>
        /// A selection-only view over ProjectManager.ProjectDescriptionGroups. It picks the group
        /// used to fill forms, while ProjectDescriptionGroupsListItemsManager wraps the same
        /// collection for editing.
        /// </summary>
        private ListItemsManager<ProjectDescriptionGroup> _projectDescriptionGroupsToFillFormListItemsManager;

        public ListItemsManager<ProjectDescriptionGroup> ProjectDescriptionGroupsToFillFormListItemsManager
        {
            get { return _projectDescriptionGroupsToFillFormListItemsManager; }
            set
            {
                if (Equals(_projectDescriptionGroupsToFillFormListItemsManager, value))
                {
                    return;
                }

                Set(ref _projectDescriptionGroupsToFillFormListItemsManager, value);

                RaisePropertyChanged("ProjectDescriptionGroupsToFillFormListItemsManager");
            }
        }

        private ListItemsManager<ProjectDescriptionGroup> _projectDescriptionGroupsListItemsManager;

        public ListItemsManager<ProjectDescriptionGroup> ProjectDescriptionGroupsListItemsManager
        {
            get { return _projectDescriptionGroupsListItemsManager; }
            set
            {
                if (Equals(_projectDescriptionGroupsListItemsManager, value))
                {
                    return;
                }

                Set(ref _projectDescriptionGroupsListItemsManager, value);

                RaisePropertyChanged("ProjectDescriptionGroupsListItemsManager");
            }
        }

        private ListItemsManager<ProjectDescription> _projectDescriptionsListItemsManager;

        public ListItemsManager<ProjectDescription> ProjectDescriptionsListItemsManager
        {
            get { return _projectDescriptionsListItemsManager; }
            set
            {
                if (Equals(_projectDescriptionsListItemsManager, value))
                {
                    return;
                }

                Set(ref _projectDescriptionsListItemsManager, value);

                RaisePropertyChanged("ProjectDescriptionsListItemsManager");
            }
        }

        private ListItemsManager<ProjectUserCreatedFormFieldGroup> _projectUserCreatedFormFieldGroupListItemsManager;

        public ListItemsManager<ProjectUserCreatedFormFieldGroup> ProjectUserCreatedFormFieldGroupListItemsManager
        {
            get { return _projectUserCreatedFormFieldGroupListItemsManager; }
            set
            {
                if (Equals(_projectUserCreatedFormFieldGroupListItemsManager, value))
                {
                    return;
                }

                Set(ref _projectUserCreatedFormFieldGroupListItemsManager, value);

                RaisePropertyChanged("ProjectUserCreatedFormFieldGroupListItemsManager");
            }
        }

        private ListItemsManager<ProjectUserCreatedFormFieldText> _projectUserCreatedFormFieldTextsListItemsManager;

        public ListItemsManager<ProjectUserCreatedFormFieldText> ProjectUserCreatedFormFieldTextsListItemsManager
        {
            get { return _projectUserCreatedFormFieldTextsListItemsManager; }
            set
            {
                if (Equals(_projectUserCreatedFormFieldTextsListItemsManager, value))
                {
                    return;
                }

                Set(ref _projectUserCreatedFormFieldTextsListItemsManager, value);

                RaisePropertyChanged("ProjectUserCreatedFormFieldTextsListItemsManager");
            }
        }

        private Project _nextProjectToSelect;


        /// <summary>
        /// Project waiting to be selected once a group switch finishes.
        /// ChangeProjectAndProjectGroup sets it, and the group manager's after-change hook uses it
        /// in place of the group's last project and then sets it back to null.
        /// </summary>
        private Project nextProjectToSelect
        {
            get { return _nextProjectToSelect; }
            set
            {
                if (Equals(_nextProjectToSelect, value))
                {
                    return;
                }

                _nextProjectToSelect = value;

                RaisePropertyChanged();
            }
        }

        private RelayCommand<Project> _changeProjectAndProjectGroup;

        /// <summary>
        /// Jumps to any project, switching its group first when needed. Can-execute only requires a
        /// non-null project.
        /// </summary>
        public RelayCommand<Project> ChangeProjectAndProjectGroupCommand
        {
            get
            {
                return _changeProjectAndProjectGroup ?? (_changeProjectAndProjectGroup = new RelayCommand<Project>(selectedProject =>
                {
                    ChangeProjectAndProjectGroup(selectedProject);
                },
                selectedProject =>
                {
                    return selectedProject != null;
                }
                    ));
            }
        }

        /// <summary>
        /// Looks up the project's group through the data service. If that group is already
        /// selected, the project is selected directly. Otherwise the project is parked in
        /// nextProjectToSelect before the group changes, because the group manager's after-change
        /// hook reads that field to choose which project to select in the new group. For example,
        /// project 7 in group 2 while group 1 is shown: nextProjectToSelect becomes project 7,
        /// group 2 is selected, the hook selects project 7 and clears the field.
        /// </summary>
        public void ChangeProjectAndProjectGroup(Project newSelectedProject)
        {
            var newSelectedProjectGroup = this._dataService.GetProjectGroup(newSelectedProject.ProjectGroupId);

            if (ProjectGroupsListItemsManager.SelectedItem.ProjectGroupId == newSelectedProjectGroup.ProjectGroupId)
            {
                ProjectsListItemsManager.SelectedItem = newSelectedProject;
            }
            else
            {
                nextProjectToSelect = newSelectedProject;
                ProjectGroupsListItemsManager.SelectedItem = newSelectedProjectGroup;
            }
        }
        
        
        private RelayCommand<int> _showPrevProjectStepCommand;
        /// <summary>
        /// Steps back one main tab, and is enabled only while the index is above 0. The int
        /// parameter is ignored.
        /// </summary>
        public RelayCommand<int> ShowPrevProjectStepCommand
        {
            get
            {
                return _showPrevProjectStepCommand ??
                       (_showPrevProjectStepCommand = new RelayCommand<int>(
                           selectedIndex => { SelectedMainTabIndex = SelectedMainTabIndex - 1; },
                           selectedIndex => { return SelectedMainTabIndex > 0; }));

            }
        }

        private RelayCommand<int> _showNextProjectStepCommand;
        /// <summary>
        /// Steps forward from tab 0 to tab 1, and on arrival also sets the menu tab to 1. It is
        /// enabled only while the index is below 1 and ProjectManager has a selected project, so it
        /// cannot go past index 1. The int parameter is ignored.
        /// </summary>
        public RelayCommand<int> ShowNextProjectStepCommand
        {
            get
            {
                return _showNextProjectStepCommand ??
                       (_showNextProjectStepCommand = new RelayCommand<int>(
                           selectedIndex =>
                           {
                               SelectedMainTabIndex = SelectedMainTabIndex + 1;

                               if (SelectedMainTabIndex==1)
                                   SelectedMenuTabIndex = 1;
                                

                           },
                           selectedIndex =>
                           {
                               return SelectedMainTabIndex < 1 && ProjectManager.SelectedProject != null;
                           }));
            }
        }
        
        private RelayCommand<ListBoxItem> _changeSettingGroupCommand;
        /// <summary>
        /// Runs when the user picks a settings group. The ListBoxItem's Tag string names the group.
        /// </summary>
        public RelayCommand<ListBoxItem> ChangeSettingGroupCommand
        {
            get
            {
                return _changeSettingGroupCommand ??
                       (_changeSettingGroupCommand = new RelayCommand<ListBoxItem>(selectedListBoxItem =>
                       {
                           // Leaving the GENERAL or FIRM_INFO tab writes the selected project's
                           // edits back before another settings group is shown.
                           if (lastSelectedTab == "GENERAL" || lastSelectedTab == "FIRM_INFO")
                           {
                               ProjectManager.UpdateSelectedProject();
                           }

                           // A Tag that is not a string gives null here, which matches no group
                           // name and is stored as lastSelectedTab.
                           var groupName = selectedListBoxItem.Tag as string;
                           if (groupName == "SITES")
                           {

                               // Requests the current project from any recipient registered under
                               // the PROJECT token. The reply callback receives it as a
                               // MessageProjectDetails.
                               Messenger.Default.Send(new NotificationMessageAction<MessageProjectDetails>("getCurrentProjectDetail", messageFromRecipient =>
                               {
                                   var p = messageFromRecipient.Project;
                                   SitesFilter sitesFilter;

                                   // The project keeps its sites filter as JSON text. When the
                                   // stored text is null, a new SitesFilter with its default
                                   // values is used.
                                   if (p.SitesFilter != null)
                                   {
                                       sitesFilter = (SitesFilter)JsonConvert.DeserializeObject(p.SitesFilter, typeof(SitesFilter));

                                   }
                                   else
                                   {
                                       sitesFilter = new SitesFilter();
                                   }



                                   // Passes the project's filter to the recipient registered under
                                   // SitesVM_SITES_FILTER with the notification
                                   // setViewActualSiteFilter. The reply callback does nothing.
                                   Messenger.Default.Send(new NotificationMessageAction<SitesFilter>(sitesFilter, "setViewActualSiteFilter", messageFromRecipient2 =>
                                   {
                                   }), "SitesVM_SITES_FILTER");
                               }), "PROJECT");
                           }


                           // Recorded after the SITES handling so that the next call knows which
                           // tab it is leaving.
                           lastSelectedTab = selectedListBoxItem.Tag as string;





                       }));
            }
        }


        private ObservableCollection<string> _colors;
        /// <summary>
        /// Built on first read from AppColors.GetSimpleColors and kept for the lifetime of the view
        /// model. These are the choices for a project group's Color, which group add and save
        /// require.
        /// </summary>
        public ObservableCollection<string> Colors
        {
            get
            {
                return _colors ??
                       (_colors = new ObservableCollection<string>(AppColors.GetSimpleColors()));
            }
        }

        private ObservableCollection<ComboBoxIconItemInt> _selectionItemMethods;
        /// <summary>
        /// Filled once in the constructor with the Random and Sequential entries. Their Id is the
        /// SelectionItemMethodId value cast to long, matching the long SelectionItemMethodId fields
        /// on Project.
        /// </summary>
        public ObservableCollection<ComboBoxIconItemInt> SelectionItemMethods { get { return _selectionItemMethods; } }


        private ObservableCollection<ComboBoxIconItemBool> _urlProtocols;
        public ObservableCollection<ComboBoxIconItemBool> UrlProtocols { get { return _urlProtocols; } }

        #endregion

        #region Commands

        private RelayCommand<Project> _showViewCommand;

        /// <summary>
        /// Opens the settings dialog. With a project it starts on main tab 1, and with null on tab
        /// 0. In both cases the menu tab is set to 1, the filter is marked applied and the pro info
        /// is hidden. ShowDialog blocks until the window closes, so anything placed after it runs
        /// only then.
        /// </summary>
        public RelayCommand<Project> ShowViewCommand
        {
            get
            {
                return _showViewCommand ?? (_showViewCommand = new RelayCommand<Project>(selectedProject =>
                {
                    if (selectedProject != null)
                    {
                        SelectedMainTabIndex = 1;
                    }

                    else
                    {
                        SelectedMainTabIndex = 0;
                    }

                    SelectedMenuTabIndex = 1;

                    IsFilterAppliedToProject = true;
                    IsInfoProVerVisible = false;
                    // Form-field groups made in Settings since are offered too.
                    ProjectManager.GetProjectUserCreatedFormFieldGroupsNotInProject();

                    // Open ViewProjects window
                    window = new ViewProjects();
                    window.ShowDialog();
                }));
            }
        }

        private RelayCommand _openProjectUrlCommand;

        public RelayCommand OpenProjectUrlCommand
        {
            get
            {
                return _openProjectUrlCommand ?? (_openProjectUrlCommand = new RelayCommand(() =>
                {
                    // Builds the address from the selected project's protocol flag and Url through
                    // Url.DetermineUrlProtocol, then hands the string to Process.Start. It needs
                    // ProjectManager.SelectedProject to be set.
                    Process.Start(Url.DetermineUrlProtocol(ProjectManager.SelectedProject.IsSecuredUrlProtocol, ProjectManager.SelectedProject.Url));
                }));
            }
        }

        private RelayCommand _openProInfoUrlCommand;

        public RelayCommand OpenProInfoUrlCommand
        {
            get
            {
                return _openProInfoUrlCommand ?? (_openProInfoUrlCommand = new RelayCommand(() =>
                {
                    // Passes the URL from AppUrl.GetUrlUpgradeInfoWithParams straight to
                    // Process.Start.
                    Process.Start(AppUrl.GetUrlUpgradeInfoWithParams());
                }));
            }
        }

        private RelayCommand _getFaviconProjectUrlCommand;

        public RelayCommand GetFaviconProjectUrlCommand
        {
            get
            {
                return _getFaviconProjectUrlCommand ?? (_getFaviconProjectUrlCommand = new RelayCommand(() =>
                {
                    // Asks Favicon for the selected project's icon. The project add and save hooks
                    // make the same call whenever a URL is stored.
                    Favicon.GetPngIcon(ProjectManager.SelectedProject.Url);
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
                    // Closes the window stored by the last ShowViewCommand run.
                    window.Close();
                }));
            }
        }

        private RelayCommand _testCommand;

        public RelayCommand TestCommand
        {
            get
            {
                return _testCommand ?? (_testCommand = new RelayCommand(() =>
                {
                    RaisePropertyChanged("ProjectGroupsListItemsManager.SelectedItem");
                }));
            }
        }

        private RelayCommand _windowClosing;
        public RelayCommand WindowClosing
        {
            get
            {
                return _windowClosing ?? (_windowClosing = new RelayCommand(() =>
                {
                    // Sends CHANGED_SETTINGS_CURRENT_PROJECT with no token when the dialog is
                    // closing. The fill-form group change hook sends the same message.
                    Messenger.Default.Send(new NotificationMessage("CHANGED_SETTINGS_CURRENT_PROJECT"));
                }));
            }
        }

        #endregion

        #region Categories

        private ObservableCollection<Category> _categories;

        /// <summary>
        /// Full list of active catalog categories not yet assigned to the selected project, sorted
        /// by name. GetCategories rebuilds it.
        /// </summary>
        public ObservableCollection<Category> Categories
        {
            get { return _categories; }
            set
            {
                if (Equals(_categories, value))
                {
                    return;
                }

                _categories = value;
                RaisePropertyChanged();
            }
        }

        private ObservableCollection<Category> _filteredCategories;

        /// <summary>
        /// The subset of Categories shown in the picker. FilterCategories fills it from
        /// FilterCategoryName, and GetCategories refills it with every category.
        /// </summary>
        public ObservableCollection<Category> FilteredCategories
        {
            get { return _filteredCategories; }
            set
            {
                if (Equals(_filteredCategories, value))
                {
                    return;
                }

                _filteredCategories = value;
                RaisePropertyChanged();
            }
        }

        private string _filterCategoryName;

        /// <summary>
        /// Each real change refilters the picker right away and refreshes
        /// ClearFilterCategoriesCommand, whose can-execute depends on this text being non-empty.
        /// </summary>
        public string FilterCategoryName
        {
            get { return _filterCategoryName; }
            set
            {
                if (String.Equals(_filterCategoryName, value, StringComparison.Ordinal))
                {
                    return;
                }

                Set(ref _filterCategoryName, value);

                FilterCategories();

                RaisePropertyChanged("ClearFilterCategoriesCommand");
                RaisePropertyChanged("FilterCategoryName");
            }
        }

        private RelayCommand _clearFilterCategoriesCommand;

        public RelayCommand ClearFilterCategoriesCommand
        {
            get
            {
                return _clearFilterCategoriesCommand ?? (_clearFilterCategoriesCommand = new RelayCommand(() =>
                {
                    // Setting the text to empty goes through the setter, so FilterCategories runs
                    // again and restores the full list.
                    FilterCategoryName = String.Empty;
                }, () =>
                {
                    return !String.IsNullOrEmpty(FilterCategoryName);
                }));
            }
        }

        /// <summary>
        /// Clears the shown list in place, so the same collection stays bound, then refills it from
        /// Categories. The Any call over the filter's characters is true for a non-empty filter
        /// exactly when the lowercased name contains the lowercased filter, because the predicate
        /// ignores the character it is given. For example, filter "sho" keeps "Shoes" and drops
        /// "Bags". An empty filter copies every category.
        /// </summary>
        private void FilterCategories()
        {
            FilteredCategories.Clear();

            if (FilterCategoryName != String.Empty)
            {
                var filteredEntities = from o in Categories
                                       where FilterCategoryName.Any(a => o.Name.ToLower().Contains(FilterCategoryName.ToLower()))
                                       select o;

                foreach (var filteredEntity in filteredEntities)
                {
                    FilteredCategories.Add(filteredEntity);
                }
            }
            else
            {
                foreach (var filteredEntity in Categories)
                {
                    FilteredCategories.Add(filteredEntity);
                }
            }
        }

        private Category _selectedCategory;

        public Category SelectedCategory
        {
            get { return _selectedCategory; }
            set
            {
                if (Equals(_selectedCategory, value))
                {
                    return;
                }

                Set(ref _selectedCategory, value);
                RaisePropertyChanged("SelectedCategory");
            }
        }

        /// <summary>
        /// Rebuilds both category lists from the active catalog (GetCategories(true)). It drops any
        /// category whose name matches, case-insensitively, the name of a category already on the
        /// selected project. For example, if the project has "shoes" and the catalog has "Shoes"
        /// and "Bags", only "Bags" remains. When the project has no categories, All returns true
        /// and the whole catalog is listed. The current filter text is not reapplied, so
        /// FilteredCategories ends up holding everything.
        /// </summary>
        private void GetCategories()
        {
            FilteredCategories.Clear();
            Categories.Clear();

            // Get Categories
            IEnumerable<Category> activeCategories = _dataService.GetCategories(true).Where(p =>
            {
                return ProjectManager.ProjectCategories.All(p2 =>
                {
                    return p2.Name.ToLower() != p.Name.ToLower();
                });
            }).OrderBy(p => p.Name);

            foreach (var activeCategory in activeCategories)
            {
                Categories.Add(activeCategory);
                FilteredCategories.Add(activeCategory);
            }
        }

        #endregion

        #region Project Editors Properties

        private TextDocument _projectDescriptionEditorDocument;

        /// <summary>
        /// Editor text for project descriptions. The description manager's hooks copy it into an
        /// item on add or save, load an item's text into it on edit, and clear it afterwards or on
        /// cancel.
        /// </summary>
        public TextDocument ProjectDescriptionEditorDocument
        {
            get { return _projectDescriptionEditorDocument; }
            set
            {
                if (Equals(_projectDescriptionEditorDocument, value))
                {
                    return;
                }

                Set(ref _projectDescriptionEditorDocument, value);

                RaisePropertyChanged();
            }
        }

        private TextDocument _projectTitleEditorDocument;

        /// <summary>
        /// Editor text for project titles, used by the title manager hooks the same way the
        /// description document is used.
        /// </summary>
        public TextDocument ProjectTitleEditorDocument
        {
            get { return _projectTitleEditorDocument; }
            set
            {
                if (Equals(_projectTitleEditorDocument, value))
                {
                    return;
                }

                Set(ref _projectTitleEditorDocument, value);

                RaisePropertyChanged();
            }
        }


        private TextDocument _projectFormFieldGroupUserCreatedTextEditorDocument;

        /// <summary>
        /// Editor text for user-made form-field texts, used by the text manager hooks the same way.
        /// </summary>
        public TextDocument ProjectUserCreatedFormFieldTextEditorDocument
        {
            get { return _projectFormFieldGroupUserCreatedTextEditorDocument; }
            set
            {
                if (Equals(_projectFormFieldGroupUserCreatedTextEditorDocument, value))
                {
                    return;
                }

                Set(ref _projectFormFieldGroupUserCreatedTextEditorDocument, value);

                RaisePropertyChanged();
            }
        }

        #endregion

        #region Filters

        private bool _isFilterAppliedToProject;
        /// <summary>
        /// False while a sites filter received through ACTUAL_SITES_FILTER is waiting to be
        /// applied. It becomes true when FilterApplyToProject runs or the dialog is opened.
        /// </summary>
        public bool IsFilterAppliedToProject
        {
            get { return _isFilterAppliedToProject; }
            set
            {
                if (_isFilterAppliedToProject == value)
                {
                    return;
                }

                Set(ref _isFilterAppliedToProject, value);

                RaisePropertyChanged();
            }
        }

        private bool _isInfoProVerVisible = true;

        /// <summary>
        /// Starts true. It is hidden when the dialog opens or a different project is selected, and
        /// shown again once a filter is applied.
        /// </summary>
        public bool IsInfoProVerVisible
        {
            get { return _isInfoProVerVisible; }
            set
            {
                if (_isInfoProVerVisible == value)
                {
                    return;
                }

                Set(ref _isInfoProVerVisible, value);

                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Last filter received from the sites view model and not yet applied. FilterApplyToProject
        /// consumes it and sets it back to null.
        /// </summary>
        private SitesFilter _notAppliedSitesFilter;

        private RelayCommand _filterApplyToProject;

        public RelayCommand FilterApplyToProject
        {
            get
            {
                return _filterApplyToProject ?? (_filterApplyToProject = new RelayCommand(() =>
                {
                    if (_notAppliedSitesFilter == null)
                        _notAppliedSitesFilter = new SitesFilter() { };
                    // With no pending filter, a new default SitesFilter is applied, so this
                    // command always applies something.
                    ProjectManager.ApplySitesFilter(_notAppliedSitesFilter);

                    IsFilterAppliedToProject = true;

                    // Tells the sites view model, under its token, that this filter is now
                    // applied. The reply callback does nothing.
                    Messenger.Default.Send(new NotificationMessageAction<SitesFilter>(_notAppliedSitesFilter, "appliedActualSiteFilter", messageFromRecipient2 =>
                    {
                    }), "SitesVM_SITES_FILTER");

                    _notAppliedSitesFilter = null;

                    IsInfoProVerVisible = true;
                }));
            }
        }


        private int _activeProjectsCount;

        #endregion

        #region Projects Limit

        /// <summary>
        /// Not cached: each read queries the data service for projects with IsActive true. The
        /// project add and delete hooks raise this name explicitly, because nothing else signals a
        /// change.
        /// </summary>
        public int ActiveProjectsCount
        {
            get
            {
                return GetActiveProjectsCount();
            }
        }

        private int GetActiveProjectsCount()
        {
            return _dataService.GetEntities<Project>(p => p.IsActive == true).Count();
        }

        public bool IsProjectsLimitExceed
        {
            get
            {
                // The limit is three active projects. With 2 this is false and a project can be
                // added; after that add the count is 3, this becomes true and OnCanAddItemCommand
                // blocks further adds. Deleting one marks it inactive, the count drops to 2 and
                // adding is possible again.
                return ActiveProjectsCount >= 3;
            }
        }
        #endregion

        #region Construct

        /// <summary>
        /// Hook order matters here: every manager and hook is created first, and only then does the
        /// code make the initial group selection, since that selection sets off hooks that use
        /// other managers.
        /// </summary>
        public ViewProjectsViewModel(IDataService dataService)
        {
            _dataService = dataService;

            _categories = new ObservableCollection<Category>();
            _filteredCategories = new ObservableCollection<Category>();

            _projectDescriptionEditorDocument = new TextDocument();
            _projectTitleEditorDocument = new TextDocument();
            _projectFormFieldGroupUserCreatedTextEditorDocument = new TextDocument();

            _selectionItemMethods = new ObservableCollection<ComboBoxIconItemInt>
            {
                new ComboBoxIconItemInt {Id = (long)SelectionItemMethodId.Random, Description = "LNG_SELECTION_ITEM_METHOD/RANDOM", IconName = "IconMediacontrol42"},
                new ComboBoxIconItemInt {Id = (long)SelectionItemMethodId.Sequential, Description = "LNG_SELECTION_ITEM_METHOD/SEQUENTIAL", IconName = "IconMediacontrol39"}
            };

            _urlProtocols = new ObservableCollection<ComboBoxIconItemBool>
            {
                new ComboBoxIconItemBool {Id = false, Description = "http://", IconName = "IconLock19"},
                new ComboBoxIconItemBool {Id = true, Description = "https://", IconName = "IconLock1"}
            };

            #region ListItemsManager

            // Category manager over the project's own categories. It is the only manager given the
            // two extra batch delegates, UpdateEntities and AddEntities, for multi-item
            // operations.
            ProjectCategoriesListItemsManager = new ListItemsManager<ProjectCategory>(ProjectManager.ProjectCategories,
                                                                                      _dataService.AddEntity<ProjectCategory>,
                                                                                      _dataService.UpdateEntity<ProjectCategory>,
                                                                                      _dataService.RemoveEntity<ProjectCategory>,
                                                                                      _dataService.UpdateEntities<ProjectCategory>,
                                                                                      _dataService.AddEntities<ProjectCategory>);

            #region ListItemsManager > Buttons Functions

            #region Category (Not In Project)

            // Turns the categories picked in the catalog list into new ProjectCategory rows for
            // the selected project. Each row copies the catalog name and gets the next OrderNo
            // after the current maximum (0 when the list is empty). For example, with existing
            // OrderNo 1, 2 and 5, two picked categories get 6 and 7.
            ProjectCategoriesListItemsManager.OnBeforeAddItemsCommand = ((selectedItems, newItem, itemsToAdd) =>
            {
                var maxOrderNo = (ProjectCategoriesListItemsManager.Items.Count == 0)
                    ? 0
                    : ProjectCategoriesListItemsManager.Items.MaxBy(x => x.OrderNo).OrderNo;



                var selectedCategories = selectedItems != null ? selectedItems.Cast<Category>().ToList() : null;
                foreach (var selectedItem in selectedCategories)
                {
                    var projectCategory = new ProjectCategory();
                    projectCategory.Name = selectedItem.Name;
                    projectCategory.ProjectId = ProjectManager.SelectedProject.ProjectId;
                    projectCategory.IsEnabled = true;
                    projectCategory.IsActive = true;

                    maxOrderNo++;
                    projectCategory.OrderNo = (maxOrderNo);

                    itemsToAdd.Add(projectCategory);
                }

            });
            // After the rows are added, the picker is rebuilt so the newly assigned categories
            // leave the available list.
            ProjectCategoriesListItemsManager.OnAfterAddItemsCommand = ((selectedItems, newItem, itemsToAdd) =>
            {
                GetCategories();
            });
            ProjectCategoriesListItemsManager.OnAfterDeleteItemCommand = ((deletedItem) =>
            {
                // The available list is rebuilt so a deleted category returns to it.
                GetCategories();
            });

            ProjectCategoriesListItemsManager.OnCanAddItemsCommand = ((selectedItems, newItem) =>
            {
                // Batch add needs a non-null newItem and at least one picked catalog category.
                return newItem != null && selectedItems != null && selectedItems.Count > 0;
            });

            #endregion

            #region ProjectCategory

            // Single add for a typed-in category. The item is tied to the selected project and
            // placed last, with OrderNo equal to the current maximum plus 1 (or 1 when the list is
            // empty).
            ProjectCategoriesListItemsManager.OnBeforeAddItemCommand = ((newItem) =>
            {
                newItem.ProjectId = ProjectManager.SelectedProject.ProjectId;
                newItem.IsEnabled = true;
                newItem.IsActive = true;

                var maxOrderNo = (ProjectCategoriesListItemsManager.Items.Count == 0)
                    ? 0
                    : ProjectCategoriesListItemsManager.Items.MaxBy(x => x.OrderNo).OrderNo;

                newItem.OrderNo = maxOrderNo + 1;

            });
            ProjectCategoriesListItemsManager.OnCanAddItemCommand = ((newItem) =>
            {
                return newItem != null && !String.IsNullOrWhiteSpace(newItem.Name);
            });

            ProjectCategoriesListItemsManager.OnCanSaveItemCommand = ((modifyItem) =>
            {
                return modifyItem != null && !String.IsNullOrWhiteSpace(modifyItem.Name);
            });

            // Before a move up, the selection is ordered by ascending OrderNo. With items 4 and 3
            // selected, the list becomes [3, 4].
            ProjectCategoriesListItemsManager.OnBeforeMoveUpItemsCommand = ((itemsToMove) =>
            {
                itemsToMove.Sort((a,
                   b) => a.OrderNo.CompareTo(b.OrderNo));
            });

            // A single step up swaps OrderNo with the item it passes. For example, an item at 3
            // moving above the item at 2 takes 2, and the other item takes 3.
            ProjectCategoriesListItemsManager.OnBeforeMoveUpItemCommand = ((itemToMove, itemNowAtDestinationPlace) =>
            {
                var tmpOrderNo = itemToMove.OrderNo;
                itemToMove.OrderNo = itemNowAtDestinationPlace.OrderNo;
                itemNowAtDestinationPlace.OrderNo = tmpOrderNo;
            });

            // Before a move down, the selection is ordered by descending OrderNo. With items 3 and
            // 4 selected, the list becomes [4, 3].
            ProjectCategoriesListItemsManager.OnBeforeMoveDownItemsCommand = ((itemsToMove) =>
            {
                itemsToMove.Sort((a, b) => b.OrderNo.CompareTo(a.OrderNo));

            });

            ProjectCategoriesListItemsManager.OnBeforeMoveDownItemCommand = ((itemToMove, itemNowAtDestinationPlace) =>
            {
                var tmpOrderNo = itemToMove.OrderNo;
                itemToMove.OrderNo = itemNowAtDestinationPlace.OrderNo;
                itemNowAtDestinationPlace.OrderNo = tmpOrderNo;
            });

            // Before a move to the top, the selection is put in ascending OrderNo order. That
            // order is the one the after-move hook follows when it numbers the items.
            ProjectCategoriesListItemsManager.OnBeforeMoveTopItemsCommand = ((itemsToMove) =>
            {
                itemsToMove.Sort((a, b) => a.OrderNo.CompareTo(b.OrderNo));
            });

            // Numbers the moved items 1, 2, 3 and so on, in the order given. Three items moved to
            // the top get 1, 2 and 3. Items that were not moved keep their numbers.
            ProjectCategoriesListItemsManager.OnAfterMoveTopItemsCommand = ((itemsMoved) =>
            {
                long nextProjectSortValue = 1;
                foreach (var item in itemsMoved)
                {
                    item.OrderNo = (nextProjectSortValue++);
                }
            });

            ProjectCategoriesListItemsManager.OnBeforeMoveBottomItemsCommand = ((itemsToMove) =>
            {
                itemsToMove.Sort((a, b) => b.OrderNo.CompareTo(a.OrderNo));
            });

            // Numbering continues from the OrderNo of lastOrderedItem, so the first moved item
            // takes that same number. For example, if lastOrderedItem has 7, two moved items get 7
            // and 8.
            ProjectCategoriesListItemsManager.OnAfterMoveBottomItemsCommand = ((itemsMoved, lastOrderedItem) =>
            {
                var nextProjectSortValue = lastOrderedItem.OrderNo;
                foreach (var item in itemsMoved)
                {
                    item.OrderNo = (nextProjectSortValue++);
                }
            });

            #endregion

            #endregion

            // Fills the category picker for whatever project ProjectManager holds at this point.
            // Project changes call it again.
            GetCategories();

            #endregion

            // Group manager over ProjectManager.ProjectGroups. The fourth delegate is UpdateEntity
            // rather than RemoveEntity, so a delete stores the inactive flag and stamps set by
            // OnBeforeDeleteItemCommand.
            ProjectGroupsListItemsManager = new ListItemsManager<ProjectGroup>(ProjectManager.ProjectGroups,
                                                                               _dataService.AddEntity<ProjectGroup>,
                                                                               _dataService.UpdateEntity<ProjectGroup>,
                                                                               _dataService.UpdateEntity<ProjectGroup>);

            #region ListItemsManager > Buttons Functions

            ProjectGroupsListItemsManager.OnBeforeAddItemCommand = ((newItem) =>
            {
                newItem.CreateUserId = AppConfig.User.UserId;
                newItem.CreateDate = DateTime.Now;
                newItem.IsActive = true;
                newItem.IsEnabled = true;
            });

            // A newly added group becomes ProjectManager's current group, with null passed as the
            // second argument.
            ProjectGroupsListItemsManager.OnAfterAddItemCommand = ((newItem) =>
            {
                ProjectManager.ChangeProjectGroup(newItem, null);
            });

            // Add and save both require a non-blank Name and Color. The Color choices come from
            // the Colors list.
            ProjectGroupsListItemsManager.OnCanAddItemCommand = ((newItem) =>
            {
                return newItem != null && !String.IsNullOrWhiteSpace(newItem.Name) && !String.IsNullOrWhiteSpace(newItem.Color);
            });

            ProjectGroupsListItemsManager.OnBeforeSaveItemCommand = ((modifyItem, oldItem) =>
            {
                modifyItem.ModifyUserId = AppConfig.User.UserId;
                modifyItem.ModifyDate = DateTime.Now;
            });

            ProjectGroupsListItemsManager.OnCanSaveItemCommand = ((modifyItem) =>
            {
                return modifyItem != null && !String.IsNullOrWhiteSpace(modifyItem.Name) && !String.IsNullOrWhiteSpace(modifyItem.Color);
            });

            // Soft delete: the group keeps its row, gains the deleting user and time, and is
            // marked inactive.
            ProjectGroupsListItemsManager.OnBeforeDeleteItemCommand = ((deleteItem) =>
            {
                deleteItem.DeleteUserId = AppConfig.User.UserId;
                deleteItem.DeleteDate = DateTime.Now;
                deleteItem.IsActive = false;
            });

            // When the group changes, ProjectManager switches first. Then the project to show is
            // chosen: the parked nextProjectToSelect if there is one, otherwise
            // ProjectManager.GetLastProject for the new group. Assigning it to the projects
            // manager sets off that manager's own after-change hook. The parked value is cleared
            // last, so a later plain group switch falls back to the last project again.
            ProjectGroupsListItemsManager.OnAfterChangeSelectedItemCommand = ((oldSelectedItem, newSelectedItem) =>
            {
                ProjectManager.ChangeProjectGroup(newSelectedItem, null);

                var newSelectedProject = nextProjectToSelect ?? ProjectManager.GetLastProject(newSelectedItem);
                
                this.ProjectsListItemsManager.SelectedItem = newSelectedProject;


                nextProjectToSelect = null;

            });

            #endregion

            #region ProjectsListItemsManager

            // Project manager over ProjectManager.Projects. Like the group manager, it deletes
            // through UpdateEntity, so deleted projects remain stored as inactive rows.
            ProjectsListItemsManager = new ListItemsManager<Project>(ProjectManager.Projects,
                                                                          _dataService.AddEntity<Project>,
                                                                          _dataService.UpdateEntity<Project>,
                                                                          _dataService.UpdateEntity<Project>);


            #region ListItemsManager > Buttons Functions

            // A new project joins the currently selected group, so a group must be selected before
            // adding. It gets creation stamps, the Random selection method for all four kinds of
            // text, and a report status picked from its URL.
            ProjectsListItemsManager.OnBeforeAddItemCommand = ((newItem) =>
            {
                newItem.ProjectGroupId = ProjectGroupsListItemsManager.SelectedItem.ProjectGroupId;

                newItem.CreateUserId = AppConfig.User.UserId;
                newItem.CreateDate = DateTime.Now;
                newItem.IsActive = true;
                newItem.IsEnabled = true;
                // New projects start with selection method 1 for titles, descriptions,
                // description groups and own texts. That is the first entry in SelectionItemMethods.
                newItem.SelectionItemMethodIdProjectDescription = (long)SelectionItemMethodId.Random;
                newItem.SelectionItemMethodIdProjectDescriptionGroup = (long)SelectionItemMethodId.Random;
                newItem.SelectionItemMethodIdProjectTitle = (long)SelectionItemMethodId.Random;
                newItem.SelectionItemMethodIdProjectFormFieldGroupUserCreatedText = (long)SelectionItemMethodId.Random;
                // A URL that passes the one-argument Url.IsValid check is marked NotSended. Any
                // other URL is marked NotSendedBecauseDataError.
                if (Url.IsValid(newItem.Url))
                {
                    newItem.ServerReportSendStatus = (long)ServerReportSendStatus.NotSended;
                }
                else
                {
                    newItem.ServerReportSendStatus = (long)ServerReportSendStatus.NotSendedBecauseDataError;
                }
            });

            // After adding, the favicon is fetched and the active count and limit flag are
            // re-announced, since both are computed on read.
            ProjectsListItemsManager.OnAfterAddItemCommand = ((newItem) =>
            {
                Favicon.GetPngIcon(newItem.Url);

                RaisePropertyChanged("ActiveProjectsCount");
                RaisePropertyChanged("IsProjectsLimitExceed");
            });

            ProjectsListItemsManager.OnCanAddItemCommand = ((newItem) =>
            {
                // Adding needs a non-blank URL that passes Url.IsValid with false as its second
                // argument, and fewer than three active projects.
                return newItem != null && !String.IsNullOrWhiteSpace(newItem.Url) && Url.IsValid(newItem.Url, false) && !IsProjectsLimitExceed;
            });

            // Stamps the modifier and resets the report status. It becomes NotSendedDataChanged
            // only when the new URL is valid and differs from oldItem.Url. Every other save,
            // including one that keeps the same valid URL, gets NotSendedBecauseDataError. The
            // favicon is fetched again for the saved URL.
            ProjectsListItemsManager.OnBeforeSaveItemCommand = ((modifyItem, oldItem) =>
            {
                modifyItem.ModifyUserId = AppConfig.User.UserId;
                modifyItem.ModifyDate = DateTime.Now;

                if (Url.IsValid(modifyItem.Url) && modifyItem.Url != oldItem.Url)
                {
                    modifyItem.ServerReportSendStatus = (long)ServerReportSendStatus.NotSendedDataChanged;
                }
                else
                {
                    modifyItem.ServerReportSendStatus = (long)ServerReportSendStatus.NotSendedBecauseDataError;
                }

                Favicon.GetPngIcon(modifyItem.Url);
            });

            ProjectsListItemsManager.OnAfterSaveItemCommand = ((modifyItem) =>
            {
            });

            ProjectsListItemsManager.OnCanSaveItemCommand = ((modifyItem) =>
            {
                return modifyItem != null && !String.IsNullOrWhiteSpace(modifyItem.Url) && Url.IsValid(modifyItem.Url, false);
            });

            ProjectsListItemsManager.OnBeforeDeleteItemCommand = ((deleteItem) =>
            {
                deleteItem.DeleteUserId = AppConfig.User.UserId;
                deleteItem.DeleteDate = DateTime.Now;
                deleteItem.IsActive = false;
            });

            ProjectsListItemsManager.OnAfterDeleteItemCommand = ((deletedItem) =>
            {
                RaisePropertyChanged("ActiveProjectsCount");
                RaisePropertyChanged("IsProjectsLimitExceed");
            });

            // Runs when another project is selected. The info panel is hidden and ProjectManager
            // moves from the old project to the new one. The catalog picker is rebuilt to exclude
            // the new project's categories. The fill-form selector is then aligned with the group
            // ProjectManager reports for that project. This is why the fill-form manager must
            // exist before the first project is selected.
            ProjectsListItemsManager.OnAfterChangeSelectedItemCommand = ((oldSelectedItem, newSelectedItem) =>
            {

                IsInfoProVerVisible = false;

                ProjectManager.ChangeProject(oldSelectedItem, newSelectedItem);

                GetCategories();

                ProjectDescriptionGroupsToFillFormListItemsManager.SelectedItem = this.ProjectManager.ProjectDescriptionGroupSelectedToFillForm;

            });

            #endregion

            #endregion

            #region ProjectTitlesListItemsManager

            ProjectTitlesListItemsManager = new ListItemsManager<ProjectTitle>(ProjectManager.ProjectTitles,
                                                                          _dataService.AddEntity<ProjectTitle>,
                                                                          _dataService.UpdateEntity<ProjectTitle>,
                                                                          _dataService.UpdateEntity<ProjectTitle>);

            #region ListItemsManager > Buttons Functions

            // A title takes its text from the title editor, not from the bound new item. It starts
            // with UseCount 0 and belongs to the selected project.
            ProjectTitlesListItemsManager.OnBeforeAddItemCommand = ((newItem) =>
            {
                newItem.UseCount = 0;
                newItem.ProjectId = ProjectManager.SelectedProject.ProjectId;
                newItem.CreateUserId = AppConfig.User.UserId;
                newItem.CreateDate = DateTime.Now;
                newItem.IsEnabled = true;
                newItem.IsActive = true;
                newItem.Text = ProjectTitleEditorDocument.Text;
            });

            // Clearing the editor after an add also disables the next add until new text is typed,
            // because OnCanAddItemCommand checks TextLength.
            ProjectTitlesListItemsManager.OnAfterAddItemCommand = ((newItem) =>
            {
                ProjectTitleEditorDocument.Text = String.Empty;
            });

            // Any non-empty editor content is enough, including text that is only whitespace.
            ProjectTitlesListItemsManager.OnCanAddItemCommand = ((newItem) =>
            {
                return newItem != null && ProjectTitleEditorDocument.TextLength > 0;
            });

            ProjectTitlesListItemsManager.OnCanSaveItemCommand = ((modifyItem) =>
            {
                return modifyItem != null && !String.IsNullOrWhiteSpace(modifyItem.Text);
            });

            // A save overwrites the item's text with the editor's text, which
            // OnBeforeEditItemCommand loaded when editing began.
            ProjectTitlesListItemsManager.OnBeforeSaveItemCommand = ((modifyItem, oldItem) =>
            {
                modifyItem.ModifyUserId = AppConfig.User.UserId;
                modifyItem.ModifyDate = DateTime.Now;
                modifyItem.Text = ProjectTitleEditorDocument.Text;
            });

            // This assignment is the one in force: saving is allowed once the title editor holds
            // any text.
            ProjectTitlesListItemsManager.OnCanSaveItemCommand = ((modifyItem) =>
            {
                return modifyItem != null && ProjectTitleEditorDocument.TextLength > 0;
            });

            ProjectTitlesListItemsManager.OnAfterSaveItemCommand = ((newItem) =>
            {
                ProjectTitleEditorDocument.Text = String.Empty;
            });

            // Soft delete: the title keeps its row, gains the deleting user and time, and is
            // marked inactive.
            ProjectTitlesListItemsManager.OnBeforeDeleteItemCommand = ((deleteItem) =>
            {
                deleteItem.DeleteUserId = AppConfig.User.UserId;
                deleteItem.DeleteDate = DateTime.Now;
                deleteItem.IsActive = false;

            });

            // Starting an edit copies the title into the editor, where the user changes it before
            // saving.
            ProjectTitlesListItemsManager.OnBeforeEditItemCommand = ((modifyItem) =>
            {
                ProjectTitleEditorDocument.Text = modifyItem.Text;
            });

            ProjectTitlesListItemsManager.OnCancelEditItemCommand = (() =>
            {
                ProjectTitleEditorDocument.Text = String.Empty;
            });

            #endregion

            #endregion

            #region ProjectAddressesListItemsManager

            ProjectAddressesListItemsManager = new ListItemsManager<ProjectAddress>(ProjectManager.ProjectAddresses,
                                                                          _dataService.AddEntity<ProjectAddress>,
                                                                          _dataService.UpdateEntity<ProjectAddress>,
                                                                          _dataService.UpdateEntity<ProjectAddress>);

            #region ListItemsManager > Buttons Functions

            // New addresses get no preset values.
            ProjectAddressesListItemsManager.NewItemDefaultProperties = ((newItem) =>
            {

            });
            // A new address is tied to the selected project and stamped with its creator and date.
            // Add and save only require a non-blank Url, without the Url.IsValid check that
            // projects use.
            ProjectAddressesListItemsManager.OnBeforeAddItemCommand = ((newItem) =>
            {
                newItem.ProjectId = ProjectManager.SelectedProject.ProjectId;
                newItem.CreateUserId = AppConfig.User.UserId;
                newItem.CreateDate = DateTime.Now;

                newItem.IsEnabled = true;
                newItem.IsActive = true;
            });

            ProjectAddressesListItemsManager.OnCanAddItemCommand = ((newItem) =>
            {
                return newItem != null && !String.IsNullOrWhiteSpace(newItem.Url);
            });

            ProjectAddressesListItemsManager.OnCanSaveItemCommand = ((modifyItem) =>
            {
                return modifyItem != null && !String.IsNullOrWhiteSpace(modifyItem.Url);
            });

            ProjectAddressesListItemsManager.OnBeforeSaveItemCommand = ((modifyItem, oldItem) =>
            {
                modifyItem.ModifyUserId = AppConfig.User.UserId;
                modifyItem.ModifyDate = DateTime.Now;
            });



            // Soft delete: the address keeps its row, gains the deleting user and time, and is
            // marked inactive.
            ProjectAddressesListItemsManager.OnBeforeDeleteItemCommand = ((deleteItem) =>
            {
                deleteItem.DeleteUserId = AppConfig.User.UserId;
                deleteItem.DeleteDate = DateTime.Now;
                deleteItem.IsActive = false;
            });

            #endregion

            #endregion

            // All three data-service delegates are null, so this manager only tracks a selection.
            // It shares the ProjectDescriptionGroups collection with the editing manager created
            // below.
            ProjectDescriptionGroupsToFillFormListItemsManager = new ListItemsManager<ProjectDescriptionGroup>(ProjectManager.ProjectDescriptionGroups,
                                                                  null,
                                                                  null,
                                                                  null);


            // Records the chosen fill-form group in ProjectManager and broadcasts
            // CHANGED_SETTINGS_CURRENT_PROJECT so listeners can react.
            ProjectDescriptionGroupsToFillFormListItemsManager.OnAfterChangeSelectedItemCommand = ((oldSelectedItem, newSelectedItem) =>
            {
                ProjectManager.ChangeProjectDescriptionGroupSelectedToFillForm(newSelectedItem);

                Messenger.Default.Send(new NotificationMessage("CHANGED_SETTINGS_CURRENT_PROJECT"));

            });

            #region ProjectDescriptionGroupsListItemsManager

            ProjectDescriptionGroupsListItemsManager =
                new ListItemsManager<ProjectDescriptionGroup>(ProjectManager.ProjectDescriptionGroups,
                                                              _dataService.AddEntity<ProjectDescriptionGroup>,
                                                              _dataService.UpdateEntity<ProjectDescriptionGroup>,
                                                              _dataService.UpdateEntity<ProjectDescriptionGroup>);

            #region ListItemsManager > Buttons Functions

            // A new description group belongs to the selected project and gets creation stamps.
            // Adding and saving require a non-blank Name.
            ProjectDescriptionGroupsListItemsManager.OnBeforeAddItemCommand = ((newItem) =>
            {
                newItem.ProjectId = ProjectManager.SelectedProject.ProjectId;
                newItem.CreateUserId = AppConfig.User.UserId;
                newItem.CreateDate = DateTime.Now;
                newItem.IsActive = true;
                newItem.IsEnabled = true;
            });

            // Right after a group is added, its descriptions are loaded, which for a new group
            // gives its empty list.
            ProjectDescriptionGroupsListItemsManager.OnAfterAddItemCommand = ((newItem) =>
            {
                ProjectManager.GetProjectDescriptions(newItem);
            });

            ProjectDescriptionGroupsListItemsManager.OnCanAddItemCommand = ((newItem) =>
            {
                return newItem != null && !String.IsNullOrWhiteSpace(newItem.Name);
            });

            ProjectDescriptionGroupsListItemsManager.OnBeforeSaveItemCommand = ((modifyItem, oldItem) =>
            {
                modifyItem.ModifyUserId = AppConfig.User.UserId;
                modifyItem.ModifyDate = DateTime.Now;
            });

            ProjectDescriptionGroupsListItemsManager.OnCanSaveItemCommand = ((modifyItem) =>
            {
                return modifyItem != null && !String.IsNullOrWhiteSpace(modifyItem.Name);
            });

            ProjectDescriptionGroupsListItemsManager.OnBeforeDeleteItemCommand = ((deleteItem) =>
            {
                deleteItem.DeleteUserId = AppConfig.User.UserId;
                deleteItem.DeleteDate = DateTime.Now;
                deleteItem.IsActive = false;
            });

            // If no fill-form group is chosen after a delete, the first remaining group becomes
            // the choice. When none remain, FirstOrDefault gives null and the selection stays
            // empty.
            ProjectDescriptionGroupsListItemsManager.OnAfterDeleteItemCommand = ((deletedItem) =>
            {
                if (ProjectDescriptionGroupsToFillFormListItemsManager.SelectedItem == null)
                    ProjectDescriptionGroupsToFillFormListItemsManager.SelectedItem =
                    ProjectDescriptionGroupsListItemsManager.Items.FirstOrDefault();
            });

            // Selecting a group loads its descriptions into ProjectManager.ProjectDescriptions,
            // the collection wrapped by the descriptions manager.
            ProjectDescriptionGroupsListItemsManager.OnAfterChangeSelectedItemCommand = ((oldSelectedItem, newSelectedItem) =>
            {
                ProjectManager.GetProjectDescriptions(newSelectedItem);

            });

            #endregion

            #endregion

            #region ProjectDescriptionsListItemsManager

            ProjectDescriptionsListItemsManager = new ListItemsManager<ProjectDescription>(ProjectManager.ProjectDescriptions,
                                                                                      _dataService.AddEntity<ProjectDescription>,
                                                                                      _dataService.UpdateEntity<ProjectDescription>,
                                                                                      _dataService.UpdateEntity<ProjectDescription>);

            #region ListItemsManager > Buttons Functions


            // A new description belongs to the selected description group, starts with UseCount 0,
            // and takes its text from the description editor.
            ProjectDescriptionsListItemsManager.OnBeforeAddItemCommand = ((newItem) =>
            {
                newItem.ProjectDescriptionGroupId = ProjectDescriptionGroupsListItemsManager.SelectedItem.ProjectDescriptionGroupId;
                newItem.CreateUserId = AppConfig.User.UserId;
                newItem.CreateDate = DateTime.Now;
                newItem.UseCount = 0;
                newItem.IsActive = true;
                newItem.IsEnabled = true;
                newItem.Text = ProjectDescriptionEditorDocument.Text;
            });

            // After the editor is cleared, the fill-form group may be set. If none is chosen yet
            // and this description is now the only item in the list, the group it was added to
            // becomes the fill-form group. For example, the first description typed into the first
            // group makes that group the one used for forms.
            ProjectDescriptionsListItemsManager.OnAfterAddItemCommand = ((newItem) =>
            {
                ProjectDescriptionEditorDocument.Text = String.Empty;

                if (ProjectDescriptionGroupsToFillFormListItemsManager.SelectedItem == null && ProjectDescriptionsListItemsManager.Items.Count == 1)
                    ProjectDescriptionGroupsToFillFormListItemsManager.SelectedItem = ProjectDescriptionGroupsListItemsManager.SelectedItem;

            });

            ProjectDescriptionsListItemsManager.OnCanAddItemCommand = ((newItem) =>
            {
                return newItem != null && ProjectDescriptionEditorDocument.TextLength > 0;
            });

            // A save takes the description's text from the editor, which OnBeforeEditItemCommand
            // loaded when editing began. Both add and save need non-empty editor text.
            ProjectDescriptionsListItemsManager.OnBeforeSaveItemCommand = ((modifyItem, oldItem) =>
            {
                modifyItem.ModifyUserId = AppConfig.User.UserId;
                modifyItem.ModifyDate = DateTime.Now;
                modifyItem.Text = ProjectDescriptionEditorDocument.Text;
            });

            ProjectDescriptionsListItemsManager.OnCanSaveItemCommand = ((modifyItem) =>
            {
                return modifyItem != null && ProjectDescriptionEditorDocument.TextLength > 0;
            });

            ProjectDescriptionsListItemsManager.OnAfterSaveItemCommand = ((newItem) =>
            {
                ProjectDescriptionEditorDocument.Text = String.Empty;
            });

            // Soft delete: the description keeps its row, gains the deleting user and time, and is
            // marked inactive.
            ProjectDescriptionsListItemsManager.OnBeforeDeleteItemCommand = ((deleteItem) =>
            {
                deleteItem.DeleteUserId = AppConfig.User.UserId;
                deleteItem.DeleteDate = DateTime.Now;
                deleteItem.IsActive = false;

            });

            ProjectDescriptionsListItemsManager.OnBeforeEditItemCommand = ((modifyItem) =>
            {
                ProjectDescriptionEditorDocument.Text = modifyItem.Text;
            });

            ProjectDescriptionsListItemsManager.OnCancelEditItemCommand = (() =>
            {
                ProjectDescriptionEditorDocument.Text = String.Empty;
            });

            #endregion

            #endregion


            #region ProjectUserCreatedFormFieldGroupListItemsManager

            // Manager for the form-field groups linked to the selected project. Unlike most
            // managers, its fourth delegate is RemoveEntity, so deleting a link goes to the data
            // service's remove call after the before-delete stamps.
            ProjectUserCreatedFormFieldGroupListItemsManager =
                new ListItemsManager<ProjectUserCreatedFormFieldGroup>(
                    ProjectManager.ProjectUserCreatedFormFieldGroups,
                    _dataService.AddEntity<ProjectUserCreatedFormFieldGroup>,
                    _dataService.UpdateEntity<ProjectUserCreatedFormFieldGroup>,
                    _dataService.RemoveEntity<ProjectUserCreatedFormFieldGroup>);

            #region ListItemsManager > Buttons Functions

            #region FormFieldGroup (Not In Project)

            // Creates one link row for each FormFieldGroup picked from the list of groups not yet
            // in the project. Each row carries the FormFieldGroupId, the selected project and
            // creation stamps.
            ProjectUserCreatedFormFieldGroupListItemsManager.OnBeforeAddItemsCommand = ((selectedItems, newItem, itemsToAdd) =>
            {
                var selectedFormFieldGroups = selectedItems != null ? selectedItems.Cast<FormFieldGroup>().ToList() : null;
                foreach (var selectedItem in selectedFormFieldGroups)
                {
                    var projectUserCreatedFormFieldGroup = new ProjectUserCreatedFormFieldGroup();
                    projectUserCreatedFormFieldGroup.FormFieldGroupId = (selectedItem.FormFieldGroupId);
                    projectUserCreatedFormFieldGroup.ProjectId = ProjectManager.SelectedProject.ProjectId;
                    projectUserCreatedFormFieldGroup.CreateUserId = AppConfig.User.UserId;
                    projectUserCreatedFormFieldGroup.CreateDate = DateTime.Now;
                    projectUserCreatedFormFieldGroup.IsActive = true;
                    projectUserCreatedFormFieldGroup.IsEnabled = true;

                    itemsToAdd.Add(projectUserCreatedFormFieldGroup);
                }

            });

            // After links are added or deleted, ProjectManager reloads the groups not yet in the
            // project, so the picker only offers unlinked groups.
            ProjectUserCreatedFormFieldGroupListItemsManager.OnAfterAddItemsCommand = ((selectedItems, newItem, itemsToAdd) =>
            {
                ProjectManager.GetProjectUserCreatedFormFieldGroupsNotInProject();
            });

            ProjectUserCreatedFormFieldGroupListItemsManager.OnCanAddItemsCommand = ((selectedItems, newItem) =>
            {
                // Batch add needs a non-null newItem and at least one picked group.
                return newItem != null && selectedItems != null && selectedItems.Count > 0;
            });

            ProjectUserCreatedFormFieldGroupListItemsManager.OnBeforeDeleteItemCommand = ((deleteItem) =>
            {
                deleteItem.DeleteUserId = AppConfig.User.UserId;
                deleteItem.DeleteDate = DateTime.Now;
                deleteItem.IsActive = false;
            });

            ProjectUserCreatedFormFieldGroupListItemsManager.OnAfterDeleteItemCommand = ((deleteItem) =>
            {
                ProjectManager.GetProjectUserCreatedFormFieldGroupsNotInProject();
            });

            // Selecting a linked group loads its texts into
            // ProjectManager.ProjectUserCreatedFormFieldTexts, the collection wrapped by the text
            // manager.
            ProjectUserCreatedFormFieldGroupListItemsManager.OnAfterChangeSelectedItemCommand =
                ((oldSelectedItem, newSelectedItem) =>
                {
                    ProjectManager.GetProjectUserCreatedFormFieldTexts(newSelectedItem);

                });

            #endregion

            #endregion

            #endregion


            #region ProjectUserCreatedFormFieldTextsListItemsManager

            // Manager for the texts of the selected form-field group. It also removes entries
            // through RemoveEntity.
            ProjectUserCreatedFormFieldTextsListItemsManager =
                new ListItemsManager<ProjectUserCreatedFormFieldText>(ProjectManager.ProjectUserCreatedFormFieldTexts,
                                                                      _dataService.AddEntity<ProjectUserCreatedFormFieldText>,
                                                                      _dataService.UpdateEntity<ProjectUserCreatedFormFieldText>,
                                                                      _dataService.RemoveEntity<ProjectUserCreatedFormFieldText>);

            #region ListItemsManager > Buttons Functions

            // A new text belongs to the form-field group selected in the group manager, starts
            // with UseCount 0, and takes its text from the form-field editor.
            ProjectUserCreatedFormFieldTextsListItemsManager.OnBeforeAddItemCommand = ((newItem) =>
            {
                newItem.ProjectUserCreatedFormFieldGroupId =
                    ProjectUserCreatedFormFieldGroupListItemsManager.SelectedItem.ProjectUserCreatedFormFieldGroupId;
                newItem.CreateUserId = AppConfig.User.UserId;
                newItem.CreateDate = DateTime.Now;
                newItem.UseCount = 0;
                newItem.IsActive = true;
                newItem.IsEnabled = true;
                newItem.Text = ProjectUserCreatedFormFieldTextEditorDocument.Text;
            });

            ProjectUserCreatedFormFieldTextsListItemsManager.OnAfterAddItemCommand = ((newItem) =>
            {
                ProjectUserCreatedFormFieldTextEditorDocument.Text = String.Empty;
            });

            ProjectUserCreatedFormFieldTextsListItemsManager.OnCanAddItemCommand = ((newItem) =>
            {
                return newItem != null && ProjectUserCreatedFormFieldTextEditorDocument.TextLength > 0;
            });

            // A save takes the text from the editor, and both add and save need non-empty editor
            // text. The editor is cleared after add, after save and on cancel.
            ProjectUserCreatedFormFieldTextsListItemsManager.OnBeforeSaveItemCommand = ((modifyItem, oldItem) =>
            {
                modifyItem.ModifyUserId = AppConfig.User.UserId;
                modifyItem.ModifyDate = DateTime.Now;
                modifyItem.Text = ProjectUserCreatedFormFieldTextEditorDocument.Text;
            });

            ProjectUserCreatedFormFieldTextsListItemsManager.OnCanSaveItemCommand = ((modifyItem) =>
            {
                return modifyItem != null && ProjectUserCreatedFormFieldTextEditorDocument.TextLength > 0;
            });

            ProjectUserCreatedFormFieldTextsListItemsManager.OnAfterSaveItemCommand = ((newItem) =>
            {
                ProjectUserCreatedFormFieldTextEditorDocument.Text = String.Empty;
            });

            ProjectUserCreatedFormFieldTextsListItemsManager.OnBeforeDeleteItemCommand = ((deleteItem) =>
            {
                deleteItem.DeleteUserId = AppConfig.User.UserId;
                deleteItem.DeleteDate = DateTime.Now;
                deleteItem.IsActive = false;

            });

            // Starting an edit loads the item's text into the editor.
            ProjectUserCreatedFormFieldTextsListItemsManager.OnBeforeEditItemCommand = ((modifyItem) =>
            {
                ProjectUserCreatedFormFieldTextEditorDocument.Text = modifyItem.Text;
            });

            ProjectUserCreatedFormFieldTextsListItemsManager.OnCancelEditItemCommand = (() =>
            {
                ProjectUserCreatedFormFieldTextEditorDocument.Text = String.Empty;
            });

            #endregion

            #endregion


            // This is the first selection of the session and runs after all hooks are attached.
            // Selecting the last group switches ProjectManager to it, and the group hook selects
            // that group's last project, which starts the project hook. Done any earlier, those
            // hooks would reach managers that do not exist yet.
            ProjectGroupsListItemsManager.SelectedItem = ProjectManager.GetLastProjectGroup();

            // SelectFirst's result is passed to ProjectManager.GetProjectDescriptions, so the
            // descriptions list matches the first group in the editing manager.
            ProjectManager.GetProjectDescriptions(ProjectDescriptionGroupsListItemsManager.SelectFirst());

            // RECEIVE FILTER

            Messenger.Default.Register<MessageSitesFilter>(this, "ACTUAL_SITES_FILTER", message =>
            {
                // A filter sent under ACTUAL_SITES_FILTER is only stored. IsFilterAppliedToProject
                // turns false until FilterApplyToProject applies it to the project.
                _notAppliedSitesFilter = message.SitesFilterMsg;
                IsFilterAppliedToProject = false;
            });
        }

        #endregion
    }
}
