/*
 * Backs one browser tab. It mirrors the address, title and status of an embedded Chromium browser,
 * runs page scripts that highlight configured texts and fill form fields, and records which page
 * elements were filled from which project text. Most project data arrives through the MvvmLight
 * Messenger: getters and commands send NotificationMessageAction requests under string tokens and
 * take the answer in a callback, and the constructor registers for site and favourite-page
 * broadcasts. When the main frame finishes loading, the fill and highlight libraries are injected,
 * configured texts are highlighted and, for a project site with a type, the form is filled
 * automatically. Each fill goes through executeFillFormJsCustomScript, whose JSON reply updates
 * FormElementsFilled, and the fill context menu and ChangeSiteStatusIdCommand later read that
 * record.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using CefSharp;
using CefSharp.Example;
using CefSharp.Wpf.Example.Enums;
using CefSharp.Wpf.Example.Helpers;
using CefSharp.Wpf.Example.MessageInfrastructure;
using CefSharp.Wpf.Example.Models;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using CommonServiceLocator;
using Newtonsoft.Json;

namespace CefSharp.Wpf.Example.ViewModels
{
    /// <summary>
    /// Tab Header View Model
    /// </summary>
    public class BrowserTabViewModel : ViewModelBase
    {
        // backing fields for properties
        private string address;
        private string addressEditable;
        private string outputMessage;
        private string statusMessage;
        private string title;
        /// <summary>
        /// These fields back the fill context menu that ShowFillFormContextMenu prepares. The
        /// selected tab index there is 0, 1, 2 or 3.
        /// </summary>
        private bool _fillElementContextMenuIsOpen;
        private int _fillElementContextMenuSelectedTabIndex;
        private FormFieldGroup _fillElementContextMenuSelectedFormFieldGroupFillAs;
        private ProjectTitle _fillElementContextMenuSelectedProjectTitle;
        private ProjectDescriptionGroup _fillElementContextMenuSelectedProjectDescriptionGroup;
        private ProjectDescription _fillElementContextMenuSelectedProjectDescription;
        private ProjectUserCreatedFormFieldGroup _fillElementContextMenuSelectedProjectUserCreatedFormFieldGroup;
        private ProjectUserCreatedFormFieldText _fillElementContextMenuSelectedProjectUserCreatedFormFieldText;
        private RelayCommand<ProjectDescriptionGroup> _fillElementContextMenuChangeSelectedProjectDescriptionGroupCommand;

        /// <summary>
        /// The project site shown in this tab. It is null for a plain URL; TitleTab then falls back
        /// to Title and both site commands are disabled.
        /// </summary>
        private SiteAtProject _currentSiteAtProject;
        /// <summary>
        /// Values chosen in selection elements, keyed by "id_name" of the element (see
        /// FormCategorySelectionChanged). clearDataForAddressDomain empties it when another address
        /// opens.
        /// </summary>
        private Dictionary<string, string[]> CategoriesSelectedOnSite;
        private UserSettings _userSettings;
        private FavouritePage _currentFavouritePage;

        /// <summary>
        /// The comparison is ordinal, so an address that differs only in case still counts as new.
        /// The value must not be null, because Contains is called on it after the set.
        /// </summary>
        public string Address
        {
            get { return address; }
            set
            {
                if (string.Equals(address, value, StringComparison.Ordinal))
                    return;

                // Set raises PropertyChanged, and once the constructor has subscribed,
                // OnPropertyChanged copies the value into AddressEditable before the favourite
                // lookup below runs.
                Set(ref address, value);
                // The favourite is cleared first so that a page without an answer shows none.
                // checkIsAddressFavouritPage sets it again if a recipient replies.
                CurrentFavouritePage = null;
                // Only addresses holding a scheme separator are looked up. Text typed without
                // "://" skips the request entirely.
                if (address.Contains("://"))
                {
                    checkIsAddressFavouritPage();
                }
                // IsExternalPageUrl is computed from Address and has no backing field, so its
                // change must be raised by hand.
                RaisePropertyChanged("IsExternalPageUrl");
            }
        }

        public string AddressEditable
        {
            get { return addressEditable; }
            set
            {
                if (string.Equals(addressEditable, value, StringComparison.Ordinal))
                    return;

                Set(ref addressEditable, value);
            }
        }

        public string OutputMessage
        {
            get { return outputMessage; }
            set
            {
                if (string.Equals(outputMessage, value, StringComparison.Ordinal))
                    return;

                Set(ref outputMessage, value);
            }
        }

        public string StatusMessage
        {
            get { return statusMessage; }
            set
            {
                if (string.Equals(statusMessage, value, StringComparison.Ordinal))
                    return;

                Set(ref statusMessage, value);
            }
        }

        public string Title
        {
            get { return title; }
            set
            {
                if (string.Equals(title, value, StringComparison.Ordinal))
                    return;

                Set(ref title, value);
                // TitleTab derives from Title while no project site is open, so it is refreshed
                // along with it.
                RaisePropertyChanged("TitleTab");
            }
        }

        public bool IsExternalPageUrl
        {
            get { return IsExternalUrl(Address); }
        }

        public bool FillElementContextMenuIsOpen
        {
            get { return _fillElementContextMenuIsOpen; }
            set
            {
                if (_fillElementContextMenuIsOpen == value)
                    return;
                Set(ref _fillElementContextMenuIsOpen, value);
                // Closing the fill menu returns the view to the default context-menu resource.
                // ShowFillFormContextMenu switches to the fill resource before it opens the menu.
                if (!_fillElementContextMenuIsOpen)
                {
                    ContextMenuResourceName = "DefaultContextMenu";
                }
            }
        }

        /// <summary>
        /// ShowFillFormContextMenu sets 1 for titles, 2 for descriptions, 3 for user-created fields
        /// and 0 otherwise.
        /// </summary>
        public int FillElementContextMenuSelectedTabIndex
        {
            get { return _fillElementContextMenuSelectedTabIndex; }
            set
            {
                if (_fillElementContextMenuSelectedTabIndex == value)
                    return;
                Set(ref _fillElementContextMenuSelectedTabIndex, value);
            }
        }

        /// <summary>
        /// The group the active element was filled as, looked up in ShowFillFormContextMenu. It is
        /// null when no group with texts matches the element.
        /// </summary>
        public FormFieldGroup FillElementContextMenuSelectedFormFieldGroupFillAs
        {
            get { return _fillElementContextMenuSelectedFormFieldGroupFillAs; }
            set
            {
                if (Equals(_fillElementContextMenuSelectedFormFieldGroupFillAs, value))
                    return;
                Set(ref _fillElementContextMenuSelectedFormFieldGroupFillAs, value);
            }
        }

        public ProjectTitle FillElementContextMenuSelectedProjectTitle
        {
            get { return _fillElementContextMenuSelectedProjectTitle; }
            set
            {
                if (Equals(_fillElementContextMenuSelectedProjectTitle, value))
                    return;
                Set(ref _fillElementContextMenuSelectedProjectTitle, value);
            }
        }

        public ProjectDescriptionGroup FillElementContextMenuSelectedProjectDescriptionGroup
        {
            get { return _fillElementContextMenuSelectedProjectDescriptionGroup; }
            set
            {
                if (Equals(_fillElementContextMenuSelectedProjectDescriptionGroup, value))
                    return;
                Set(ref _fillElementContextMenuSelectedProjectDescriptionGroup, value);
            }
        }
        public ProjectDescription FillElementContextMenuSelectedProjectDescription
        {
            get { return _fillElementContextMenuSelectedProjectDescription; }
            set
            {
                if (Equals(_fillElementContextMenuSelectedProjectDescription, value))
                    return;
                Set(ref _fillElementContextMenuSelectedProjectDescription, value);
            }
        }

        public ProjectUserCreatedFormFieldGroup FillElementContextMenuSelectedProjectUserCreatedFormFieldGroup
        {
            get { return _fillElementContextMenuSelectedProjectUserCreatedFormFieldGroup; }
            set
            {
                if (Equals(_fillElementContextMenuSelectedProjectUserCreatedFormFieldGroup, value))
                    return;
                Set(ref _fillElementContextMenuSelectedProjectUserCreatedFormFieldGroup, value);
            }
        }

        public ProjectUserCreatedFormFieldText FillElementContextMenuSelectedProjectUserCreatedFormFieldText
        {
            get { return _fillElementContextMenuSelectedProjectUserCreatedFormFieldText; }
            set
            {
                if (Equals(_fillElementContextMenuSelectedProjectUserCreatedFormFieldText, value))
                    return;
                Set(ref _fillElementContextMenuSelectedProjectUserCreatedFormFieldText, value);
            }
        }

        /// <summary>
        /// Created on first read and reused afterwards. It switches the description group shown in
        /// the menu and is disabled for a null group.
        /// </summary>
        public RelayCommand<ProjectDescriptionGroup> FillElementContextMenuChangeSelectedProjectDescriptionGroupCommand
        {
            get
            {
                return _fillElementContextMenuChangeSelectedProjectDescriptionGroupCommand = _fillElementContextMenuChangeSelectedProjectDescriptionGroupCommand
                ?? new RelayCommand<ProjectDescriptionGroup>((projectDescriptionGroup) =>
                {
                    FillElementContextMenuSelectedProjectDescriptionGroup = projectDescriptionGroup;
                },
                    (projectDescriptionGroup) =>
                    {
                        return projectDescriptionGroup != null;
                    });
            }
        }

        /// <summary>
        /// Name of the context-menu resource the view uses. It switches between the default menu
        /// and the fill menu.
        /// </summary>
        private string _contextMenuResourceName = "DefaultContextMenu";
        public string ContextMenuResourceName
        {
            get { return _contextMenuResourceName; }
            set
            {
                if (string.Equals(_contextMenuResourceName, value, StringComparison.Ordinal))
                    return;
                Set(ref _contextMenuResourceName, value);
            }
        }

        /// <summary>
        /// With a project site open, the tab shows the site's URL instead of the page title. For
        /// example, if a site is set this returns Site.Url, and otherwise Title.
        /// </summary>
        public string TitleTab
        {
            get
            {
                if (CurrentSiteAtProject == null)
                {
                    return Title;
                }
                return CurrentSiteAtProject.Site.Url;

            }
        }

        public SiteAtProject CurrentSiteAtProject
        {
            get { return _currentSiteAtProject; }
            set
            {
                if (Equals(_currentSiteAtProject, value))
                    return;
                // TitleTab and both site commands depend on the site, so TitleTab's change and the
                // commands' CanExecute state are raised after the set.
                Set(ref _currentSiteAtProject, value);
                RaisePropertyChanged("TitleTab");
                ChangeSiteStatusIdCommand.RaiseCanExecuteChanged();
                ChangeSiteIsBrokenCommand.RaiseCanExecuteChanged();
            }
        }


        /// <summary>
        /// Resolved from the service locator on the first read and cached, so every later read
        /// returns the same instance.
        /// </summary>
        public UserSettings UserSettings
        {
            get
            {
                return _userSettings ??
                       (_userSettings =
                           ServiceLocator.Current.GetInstance<UserSettings>());
            }
        }

        public FavouritePage CurrentFavouritePage
        {
            get { return _currentFavouritePage; }
            set
            {
                if (Equals(_currentFavouritePage, value))
                    return;
                Set(ref _currentFavouritePage, value);
            }
        }

        /// <summary>
        /// FrameLoadStart of a main frame sets this false, and the FrameLoadEnd handler sets it
        /// true after injecting scripts. Script injection therefore runs once per main-frame load.
        /// </summary>
        public bool IsMainFramelLoaded
        {
            get { return isMainFramelLoaded; }
            set
            {
                if (isMainFramelLoaded == value) return;
                Set(ref isMainFramelLoaded, value);
            }
        }

        public string DefaultBrowserIconName
        {
            get { return _defaultBrowserIconName; }
            set
            {
                if (string.Equals(_defaultBrowserIconName, value, StringComparison.Ordinal))
                    return;

                Set(ref _defaultBrowserIconName, value);
            }
        }

        /// <summary>
        /// Each change runs a search at once, so WebBrowser must already be set. An empty value
        /// stops the current find instead.
        /// </summary>
        public string TextToSearch
        {
            get { return textToSearch; }
            set
            {
                if (string.Equals(textToSearch, value, StringComparison.Ordinal))
                    return;

                Set(ref textToSearch, value);
                SearchText();
            }
        }

        /// <summary>
        /// Assigning a browser also triggers OnPropertyChanged, which subscribes this view model to
        /// the new browser's events.
        /// </summary>
        public IWpfWebBrowser WebBrowser
        {
            get { return webBrowser; }
            set
            {
                if (Equals(webBrowser, value))
                    return;

                Set(ref webBrowser, value);
                InsertLinkIntoFormElementCommand.RaiseCanExecuteChanged();
            }
        }

        public object EvaluateJavaScriptResult
        {
            get { return evaluateJavaScriptResult; }
            set
            {
                if (object.Equals(evaluateJavaScriptResult, value))
                    return;

                Set(ref evaluateJavaScriptResult, value);
            }
        }

        public bool ShowSidebar
        {
            get { return showSidebar; }
            set
            {
                if (showSidebar == value)
                    return;

                Set(ref showSidebar, value);
            }
        }

        public bool ShowDownloadInfo
        {
            get { return showDownloadInfo; }
            set
            {
                if (showDownloadInfo == value)
                    return;
                Set(ref showDownloadInfo, value);
            }
        }

        public bool ShowSearchText
        {
            get { return showSearchText; }
            set
            {
                if (showSearchText == value)
                    return;
                Set(ref showSearchText, value);
            }
        }

        /// <summary>
        /// The element the fill menu acts on. Every command that reads it has its CanExecute
        /// re-evaluated after a change.
        /// </summary>
        public HtmlFormElementInfo ActiveHtmlElementInfo
        {
            get { return _activeHtmlElementInfo; }
            set
            {
                if (Equals(_activeHtmlElementInfo, value))
                    return;
                Set(ref _activeHtmlElementInfo, value);
                InsertLinkIntoFormElementCommand.RaiseCanExecuteChanged();
                ClearInputCommand.RaiseCanExecuteChanged();
                FillSelectedFormElementCommand.RaiseCanExecuteChanged();
                FillSelectedFormElementTitleCommand.RaiseCanExecuteChanged();
                FillSelectedFormElementDescriptionCommand.RaiseCanExecuteChanged();
                FillSelectedFormElementUserCreatedFormFieldTextCommand.RaiseCanExecuteChanged();
            }
        }

        public string LastDownloadAction
        {
            get { return lastDownloadAction; }
            set
            {
                if (string.Equals(lastDownloadAction, value, StringComparison.Ordinal))
                    return;
                Set(ref lastDownloadAction, value);
            }
        }

        public DownloadItem DownloadItem
        {
            get { return downloadItem; }
            set
            {
                if (Equals(downloadItem, value))
                    return;
                Set(ref downloadItem, value);
            }
        }

        private string _highlightTextJsLibrary;
        private string _highlightTextJsCustomScript;

        private string _formFillJsLibrary;
        private string _formFillJsCustomScript;
        private string _formFillInsertTextAtCursorJsCustomScript;

        /// <summary>
        /// Maps each form field group to the project text chosen for it, as a pair of the source
        /// record and the text.
        /// </summary>
        private Dictionary<FormFieldGroup, Tuple<ITextSeletableItem, string>> _textsToFormFill = null;
        public Dictionary<FormFieldGroup, Tuple<ITextSeletableItem, string>> TextsToFormFill
        {
            get
            {
                // Stays null until a recipient of FORM_FILL_TOKEN runs the callback. The fresh
                // value is returned here only if that happens before Send returns. ProjectChanged
                // and OpenSite set it back to null, so the next read asks again.
                if (_textsToFormFill == null)
                {
                    Messenger.Default.Send(
                        new NotificationMessageAction<MessageFormFill>("AllTexts",
                            (messageFromRecipient) =>
                            {
                                // The callback goes through the setter, so bound views receive
                                // PropertyChanged for the new map.
                                TextsToFormFill =
                                    messageFromRecipient.InputsToFill;
                            }), "FORM_FILL_TOKEN");
                }
                return _textsToFormFill;
            }

            set
            {
                if (Equals(_textsToFormFill, value))
                    return;
                Set(ref _textsToFormFill, value);
            }
        }

        public Dictionary<string, HtmlFormFilledElement> FormElementsFilled
        {
            get
            {
                return _formElementsFilled;
            }
            set
            {
                if (Equals(_formElementsFilled, value))
                    return;
                Set(ref _formElementsFilled, value);
                ChangeSiteStatusIdCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Cached category texts for highlighting. Null means they are requested again on the next
        /// read.
        /// </summary>
        private List<string> _projectCategoriesToHighlight = null;

        public List<string> ProjectCategoriesToHighlight
        {
            get
            {
                if (_projectCategoriesToHighlight == null)
                {
                    Messenger.Default.Send(
                        new NotificationMessageAction
                            <MessageProjectTextsToHighlight>("AllTexts",
                            (messageFromRecipient) =>
                            {
                                // Unlike TextsToFormFill, the answer is written straight to the
                                // field, so no PropertyChanged is raised for it.
                                _projectCategoriesToHighlight =
                                    messageFromRecipient.CategoriesToHighlight;
                            }), "PROJECT_CATEGORIES_TO_HIGHLIGHT_TOKEN");
                }
                return _projectCategoriesToHighlight;
            }

            set
            {
                if (Equals(_projectCategoriesToHighlight, value))
                    return;
                Set(ref _projectCategoriesToHighlight, value);
            }
        }


        /// <summary>
        /// These commands are created in the constructor. The commands further down are created
        /// lazily by their getters.
        /// </summary>
        public ICommand GoCommand { get; private set; }
        public ICommand HomeCommand { get; private set; }
        public ICommand ExecuteJavaScriptCommand { get; private set; }
        public ICommand EvaluateJavaScriptCommand { get; private set; }
        public ICommand ShowDevToolsCommand { get; private set; }
        public ICommand CloseDevToolsCommand { get; private set; }
        public ICommand SearchTextCommand { get; private set; }
        public ICommand SearchTextNextCommand { get; private set; }
        public ICommand SearchTextPreviousCommand { get; private set; }
        public ICommand HighlightTextCommand { get; private set; }

        /// <summary>
        /// Open the current URL in the default OS browser
        /// Only valid for External URLs
        /// </summary>
        public ICommand OpenInDefaultBrowserCommand { get; private set; }

        private bool isMainFramelLoaded;

        private string _defaultBrowserIconName;

        /// <summary>
        /// True when the last finished frame was the main frame. Only then is the current search
        /// repeated after a load.
        /// </summary>
        private bool isSearchEnabled;

        private string textToSearch;

        private IWpfWebBrowser webBrowser;

        private object evaluateJavaScriptResult;

        private bool showSidebar;

        private bool showDownloadInfo;

        private bool showSearchText;

        private HtmlFormElementInfo _activeHtmlElementInfo;

        private string lastDownloadAction;

        private DownloadItem downloadItem;

        /// <summary>
        /// Fill records keyed by each element's DataElementIdCSSSelector. fillFormElement adds or
        /// updates entries, and clearFillFormElement removes them.
        /// </summary>
        private Dictionary<string, HtmlFormFilledElement> _formElementsFilled;

        private RelayCommand<ProjectSiteStatusId> _changeSiteStatusIdCommand;
        /// <summary>
        /// Changes the project status of the current site. For Added it first reports manual fill
        /// overrides. For every status it then asks for the sites open in tabs and broadcasts the
        /// change together with them.
        /// </summary>
        public RelayCommand<ProjectSiteStatusId> ChangeSiteStatusIdCommand
        {
            get
            {
                return _changeSiteStatusIdCommand = _changeSiteStatusIdCommand
                 ?? new RelayCommand<ProjectSiteStatusId>(
                 (newSiteStatusId) =>
                 {
                     // Only marking the site Added sends the report. Any other status goes
                     // straight to the broadcast.
                     if (newSiteStatusId == ProjectSiteStatusId.Added)
                     {
                         // Picks elements the user filled by hand with a group other than the one
                         // the settings chose, leaving out user-created groups. A null
                         // UsedFormFieldGroup also drops out, because null == false is false.
                         var formElementsFilled = from p in FormElementsFilled
                                                  where p.Value.IsFilledByUser
                                                  where (p.Value.FormFieldGroupFromSettings != p.Value.UsedFormFieldGroup)
                                                  where (p.Value.UsedFormFieldGroup?.IsUserCreated == false)
                                                      select new
                                                      {
                                                          DataElementId = p.Value.HtmlElementInfo.Id,
                                                          DataElementName = p.Value.HtmlElementInfo.Name,
                                                          FormFieldGroupSelectedByUser = p.Value.UsedFormFieldGroup,
                                                          FormFieldGroupSelectedBySettings = p.Value.FormFieldGroupFromSettings
                                                      };

                         // The settings group is null for an element that was never filled
                         // automatically. Such an element is reported with a null settings id.
                         var serverReportManualFillFormElements = (from i in formElementsFilled
                                                                   select new ServerReportManualFillFormElement()
                                                                   {
                                                                       ElementName = i.DataElementName,
                                                                       ElementId = i.DataElementId,
                                                                       FormFieldGroupIdSelectedBySettings = i.FormFieldGroupSelectedBySettings == null ? (long?)null : i.FormFieldGroupSelectedBySettings.FormFieldGroupId,
                                                                       FormFieldGroupIdSelectedByUser = i.FormFieldGroupSelectedByUser.FormFieldGroupId
                                                                   }).ToList();
                         // Nothing is sent when no element was overridden. For example, a field
                         // auto-filled with group A and refilled by hand with group B yields one
                         // entry holding A's and B's ids.
                         if (serverReportManualFillFormElements.Count() > 0)
                         {
                             ServerReportSender.Send(
                                 new ServerReportManualFillForm()
                                 {
                                     External_id_site = CurrentSiteAtProject.Site.ext_id_site,
                                     UrlUnified = CurrentSiteAtProject.Site.UrlUnified,
                                     FilledElements = serverReportManualFillFormElements

                                 });
                         }
                     }

                     // The recipient of GET_SITES_AT_PROJECT_IN_TABS supplies the open sites. If
                     // none calls back, nothing is broadcast.
                     Messenger.Default.Send(
    new NotificationMessageAction<MessageSiteAtProject>("get_sites_at_project_in_tabs",
        (messageFromRecipient) =>
        {
            var sitesAtProject = messageFromRecipient.SitesAtProjectMsg;

            // The text records used on this page are gathered from every fill record that has one.
            // They are stored on the site before the broadcast, so receivers see them.
            var usedFormFillTextsElements = (from p in FormElementsFilled.Values
                                             where p.UsedTextSource != null
                                             select p.UsedTextSource).ToList();

            CurrentSiteAtProject.UsedFormFillTextsElements = usedFormFillTextsElements;

            Messenger.Default.Send(new MessageSiteAtProject()
            {
                SitesAtProjectMsg = sitesAtProject,
                SiteAtProjectMsg = CurrentSiteAtProject,
                ProjectSiteStatusIdMsg = newSiteStatusId
            }, "SITE_PROJECT_STATUS_IN_TAB_CHANGED");
        }), "GET_SITES_AT_PROJECT_IN_TABS");
                 },
                 (newSiteStatusId) =>
                 {
                     // Disabled without a site or for a broken site, and enabled when the site has
                     // no project entry yet. Otherwise it is disabled for the status the site
                     // already has and for Later once the site is Added. For example, with the
                     // current status Added, Later and Added are both rejected and any other
                     // status is allowed.
                     if (CurrentSiteAtProject == null)
                     {
                         return false;
                     }
                     if ((CurrentSiteAtProject != null)
                     && (CurrentSiteAtProject.Site != null)
                     && (CurrentSiteAtProject.Site.IsBroken == true))
                     {
                         return false;
                     }

                     // A site not yet in the project accepts any status.
                     if (CurrentSiteAtProject.ProjectSite == null) return true;

                     if (CurrentSiteAtProject.ProjectSite.ProjectSiteStatusId == (long)newSiteStatusId)
                         return false;
                         bool retval = true;
                         if (newSiteStatusId == ProjectSiteStatusId.Later)
                         {
                             retval = CurrentSiteAtProject.ProjectSite.ProjectSiteStatusId != (long)ProjectSiteStatusId.Added;
                         }
                         return retval;
                 });
            }
        }

        /// <summary>
        /// Changes in site is broken state
        /// </summary>
        private RelayCommand<bool> _changeSiteIsBrokenCommand;
        /// <summary>
        /// The parameter is forwarded as SiteIsBroken. CanExecute allows the command only while the
        /// site is known and not yet marked broken.
        /// </summary>
        public RelayCommand<bool> ChangeSiteIsBrokenCommand
        {
            get
            {
                return _changeSiteIsBrokenCommand = _changeSiteIsBrokenCommand
                 ?? new RelayCommand<bool>(
                 (newIsBroken) =>
                 {
                     // Uses the same round trip as the status command: ask for the tab sites, then
                     // broadcast the current site with the new broken flag.
                     Messenger.Default.Send(
                         new NotificationMessageAction<MessageSiteAtProject>("get_sites_at_project_in_tabs",
                             (messageFromRecipient) =>
                             {
                                 var sitesAtProject = messageFromRecipient.SitesAtProjectMsg;
                                 Messenger.Default.Send(new MessageSiteAtProject()
                                 {
                                     SitesAtProjectMsg = sitesAtProject,
                                     SiteAtProjectMsg = CurrentSiteAtProject,
                                     SiteIsBroken = newIsBroken
                                 }, "SITE_PROJECT_IS_BROKEN_IN_TAB_CHANGED");
                             }), "GET_SITES_AT_PROJECT_IN_TABS");
                 },
                 (newIsBroken) =>
                 {
                     if ((CurrentSiteAtProject != null) &&
                     (CurrentSiteAtProject.Site != null) &&
                     (CurrentSiteAtProject.Site.IsBroken != true))
                     {
                         return true;
                     }
                     return false;

                 });
            }
        }

        private RelayCommand<ProjectAddress> _insertLinkIntoFormElementCommand;
        /// <summary>
        /// Inserts a link to the given project address at the cursor of the active element, then
        /// closes the fill menu. The link is built from the address and the element's selected
        /// text. There is no CanExecute, so ActiveHtmlElementInfo must be set when it runs.
        /// </summary>
        public RelayCommand<ProjectAddress> InsertLinkIntoFormElementCommand
        {
            get
            {
                return _insertLinkIntoFormElementCommand = _insertLinkIntoFormElementCommand
                ?? new RelayCommand<ProjectAddress>(
                (projectAddress) =>
                {
                    var cssSelector = ActiveHtmlElementInfo.DataElementIdCSSSelector;
                    var text = ProjectAddress2aHref.GetLink(projectAddress, ActiveHtmlElementInfo.SelectedText);
                    executeFillInsertTextAtCursorJsCustomScript(cssSelector, text);
                    FillElementContextMenuIsOpen = false;
                });
            }
        }

        private RelayCommand<SiteType> _formFillCommand;

        /// <summary>
        /// Runs the automatic fill for the given site type. FillForm is async void, so the command
        /// returns before the fill finishes.
        /// </summary>
        public RelayCommand<SiteType> FormFillCommand
        {
            get
            {
                return _formFillCommand = _formFillCommand
                ?? new RelayCommand<SiteType>(
                (siteType) =>
                {
                    FillForm(siteType);
                });
            }
        }

        private RelayCommand<ProjectTitle> _formFillProjectTitleCommand;

        public RelayCommand<ProjectTitle> FormFillProjectTitleCommand
        {
            get
            {
                return _formFillProjectTitleCommand = _formFillProjectTitleCommand
                ?? new RelayCommand<ProjectTitle>(
                (projectTitle) =>
                {

                },
                (projectTitle) =>
                {
                    return true;
                });
            }
        }

        private RelayCommand<ProjectDescription> _formFillProjectDescriptionCommand;

        public RelayCommand<ProjectDescription> FormFillProjectDescriptionCommand
        {
            get
            {
                return _formFillProjectDescriptionCommand = _formFillProjectDescriptionCommand
                ?? new RelayCommand<ProjectDescription>(
                (projectDescription) =>
                {

                },
                (projectDescription) =>
                {
                    return projectDescription != null;
                });
            }
        }

        private RelayCommand _clearInputCommand;
        /// <summary>
        /// Empties the active element and drops its fill records. It is enabled only for an element
        /// that accepts text, and the async lambda leaves the caller nothing to wait on.
        /// </summary>
        public RelayCommand ClearInputCommand
        {
            get
            {
                return _clearInputCommand = _clearInputCommand
                ?? new RelayCommand(
                async () =>
                {
                    var cssSelector = ActiveHtmlElementInfo.DataElementIdCSSSelector;
                    await clearFillFormElement(cssSelector);
                },
                () =>
                {
                    return (ActiveHtmlElementInfo != null) && (ActiveHtmlElementInfo.IsTextAccept == true);
                });
            }
        }

        private RelayCommand<FormFieldGroup> _fillSelectedFormElementCommand;
        /// <summary>
        /// Fills the active element with the text TextsToFormFill holds for the chosen group and
        /// marks the fill as the user's. This is how the manual overrides reported by
        /// ChangeSiteStatusIdCommand arise.
        /// </summary>
        public RelayCommand<FormFieldGroup> FillSelectedFormElementCommand
        {
            get
            {
                return _fillSelectedFormElementCommand = _fillSelectedFormElementCommand
                ?? new RelayCommand<FormFieldGroup>(
                async (formFieldGroup) =>
                {
                    Tuple<ITextSeletableItem, string> textToFormFill;
                    TextsToFormFill.TryGetValue(formFieldGroup, out textToFormFill);
                    // The selector is read and the menu closed before the await, so the script
                    // targets the element that was active when the command ran.
                    string cssSelector = ActiveHtmlElementInfo.DataElementIdCSSSelector;
                    FillElementContextMenuIsOpen = false;
                    await fillFormElement(
                        cssSelector,
                        isFilledByUser: true,
                        formFieldGroup: formFieldGroup,
                        formFieldGroupId: formFieldGroup.FormFieldGroupId,
                        textInfo: textToFormFill);
                },
                (formElementType) =>
                {
                    return (formElementType != null) && (ActiveHtmlElementInfo != null) && (ActiveHtmlElementInfo.IsTextAccept == true);
                });
            }
        }

        private RelayCommand<ProjectTitle> _fillSelectedFormElementTitleCommand;
        public RelayCommand<ProjectTitle> FillSelectedFormElementTitleCommand
        {
            get
            {
                return _fillSelectedFormElementTitleCommand = _fillSelectedFormElementTitleCommand
                ?? new RelayCommand<ProjectTitle>(
                async (projectTitle) =>
                {
                    string text = projectTitle.Text;
                    string cssSelector = ActiveHtmlElementInfo.DataElementIdCSSSelector;
                    FillElementContextMenuIsOpen = false;
                    // Finds the title group for the current site's type among the groups that have
                    // texts. The first match wins.
                    var formFieldGroup = (
                        from p
                            in TextsToFormFill
                            where (p.Key.ext_id_form_field_group == (long)Id_form_field_group.Title) 
                            where (p.Key.SiteTypeId == CurrentSiteTypeId) 
                            select p.Key).FirstOrDefault();
                    // Without a title group for the site type the text is filled without a group
                    // (-1 on the page, as for a cleared element).
                    await fillFormElement(
                        cssSelector,
                        isFilledByUser: true,
                        formFieldGroup: formFieldGroup,
                        formFieldGroupId: formFieldGroup?.FormFieldGroupId ?? -1,
                        textInfo: Tuple.Create<ITextSeletableItem, string>(projectTitle, text));
                },
                (projectTitle) =>
                {
                    return (projectTitle != null) && ((ActiveHtmlElementInfo != null) && (ActiveHtmlElementInfo.IsTextAccept == true));
                });
            }
        }

        private RelayCommand<ProjectDescription> _fillSelectedFormElementDescriptionCommand;
        public RelayCommand<ProjectDescription> FillSelectedFormElementDescriptionCommand
        {
            get
            {
                return _fillSelectedFormElementDescriptionCommand = _fillSelectedFormElementDescriptionCommand
                ?? new RelayCommand<ProjectDescription>(
                async (projectDescription) =>
                {
                    long? siteTypeId;
                    string text = projectDescription.Text;
                    string cssSelector = ActiveHtmlElementInfo.DataElementIdCSSSelector;
                    FillElementContextMenuIsOpen = false;
                    // Uses the same fallback as CurrentSiteTypeId: the site's type when a site is
                    // known, otherwise the site-directory type.
                    if ((CurrentSiteAtProject != null) && (CurrentSiteAtProject.Site != null))
                    {
                        siteTypeId = CurrentSiteAtProject.Site.SiteTypeId;
                    }
                    else
                    {
                        siteTypeId = (long)SiteTypeId.SiteDirectory;
                    }
                    var formFieldGroup = (
                        from p
                            in TextsToFormFill
                        where (p.Key.ext_id_form_field_group == (long)Id_form_field_group.Description)
                        where (p.Key.SiteTypeId == siteTypeId)
                        select p.Key).FirstOrDefault();
                    // Without a description group for the site type the text is filled without a
                    // group (-1 on the page, as for a cleared element).
                    await fillFormElement(
                        cssSelector,
                        isFilledByUser: true,
                        formFieldGroup: formFieldGroup,
                        formFieldGroupId: formFieldGroup?.FormFieldGroupId ?? -1,
                        textInfo: Tuple.Create<ITextSeletableItem, string>(projectDescription, text));
                },
                (projectDescription) =>
                {
                    return (projectDescription != null) && ((ActiveHtmlElementInfo != null) && (ActiveHtmlElementInfo.IsTextAccept == true));
                });
            }
        }

        private RelayCommand<ProjectUserCreatedFormFieldText> _fillSelectedFormElementUserCreatedFormFieldTextCommand;
        public RelayCommand<ProjectUserCreatedFormFieldText> FillSelectedFormElementUserCreatedFormFieldTextCommand
        {
            get
            {
                return _fillSelectedFormElementUserCreatedFormFieldTextCommand = _fillSelectedFormElementUserCreatedFormFieldTextCommand
                ?? new RelayCommand<ProjectUserCreatedFormFieldText>(
                async (projectUserCreatedFormFieldText) =>
                {
                    string text = projectUserCreatedFormFieldText.Text;
                    string cssSelector = ActiveHtmlElementInfo.DataElementIdCSSSelector;
                    FillElementContextMenuIsOpen = false;
                    // The group is found by the id of the text's own group. The selected text is
                    // filled in, not the text the map holds for that group.
                    var formFieldGroupId =
                        projectUserCreatedFormFieldText.ProjectUserCreatedFormFieldGroup.FormFieldGroupId;
                    var formFieldGroup = (
                        from p
                            in TextsToFormFill
                        where (p.Key.FormFieldGroupId == formFieldGroupId)
                        select p.Key).FirstOrDefault();
                    await fillFormElement(
                        cssSelector,
                        isFilledByUser: true,
                        formFieldGroup: formFieldGroup,
                        formFieldGroupId: formFieldGroup.FormFieldGroupId,
                        textInfo: Tuple.Create<ITextSeletableItem, string>(projectUserCreatedFormFieldText, text));
                },
                (projectDescription) =>
                {
                    return (projectDescription != null) && ((ActiveHtmlElementInfo != null) && (ActiveHtmlElementInfo.IsTextAccept == true));
                });
            }
        }

        private RelayCommand<ProjectTitle> _fillFormTitleCommand;
        /// <summary>
        /// Fills every element the settings' title selector matches for the current site type, not
        /// only the active element. When the settings hold no such selector, nothing happens.
        /// </summary>
        public RelayCommand<ProjectTitle> FillFormTitleCommand
        {
            get
            {
                return _fillFormTitleCommand = _fillFormTitleCommand
                ?? new RelayCommand<ProjectTitle>(
                async (projectTitle) =>
                {
                    string text = projectTitle.Text;
                    var cssSelector = GetFormFieldGroupSelector(
                        Id_form_field_group.Title);

                    if (cssSelector != null)
                    {
                        long? siteTypeId;
                        if ((CurrentSiteAtProject != null) && (CurrentSiteAtProject.Site != null))
                        {
                            siteTypeId = CurrentSiteAtProject.Site.SiteTypeId;
                        }
                        else
                        {
                            siteTypeId = (long)SiteTypeId.SiteDirectory;
                        }
                        // The group recorded with the fill comes from TextsToFormFill, matched by
                        // the same ext id and site type as the selector lookup.
                        var formFieldGroup = (
                            from p
                                in TextsToFormFill
                            where (p.Key.ext_id_form_field_group == (long)Id_form_field_group.Title)
                            where (p.Key.SiteTypeId == siteTypeId)
                            select p.Key).FirstOrDefault();
                        await fillFormElement(
                            cssSelector,
                            isFilledByUser: true,
                            formFieldGroup: formFieldGroup,
                            formFieldGroupId: formFieldGroup.FormFieldGroupId,
                            textInfo: Tuple.Create<ITextSeletableItem, string>(projectTitle, text));
                    }
                },
                (projectTitle) =>
                {
                    return projectTitle != null;
                });
            }
        }

        private RelayCommand<ProjectDescription> _fillFormDescriptionCommand;
        /// <summary>
        /// Description counterpart of FillFormTitleCommand. It takes the settings selector for the
        /// current site type, then the matching group from TextsToFormFill.
        /// </summary>
        public RelayCommand<ProjectDescription> FillFormDescriptionCommand
        {
            get
            {
                return _fillFormDescriptionCommand = _fillFormDescriptionCommand
                ?? new RelayCommand<ProjectDescription>(
                async (projectDescription) =>
                {
                    string text = projectDescription.Text;
                    var cssSelector = GetFormFieldGroupSelector(
                        Id_form_field_group.Description);

                    if (cssSelector != null)
                    {
                        long? siteTypeId;
                        if ((CurrentSiteAtProject != null) && (CurrentSiteAtProject.Site != null))
                        {
                            siteTypeId = CurrentSiteAtProject.Site.SiteTypeId;
                        }
                        else
                        {
                            siteTypeId = (long)SiteTypeId.SiteDirectory;
                        }
                        var formFieldGroup = (
                            from p
                                in TextsToFormFill
                            where (p.Key.ext_id_form_field_group == (long)Id_form_field_group.Description)
                            where (p.Key.SiteTypeId == siteTypeId)
                            select p.Key).FirstOrDefault();
                        await fillFormElement(
                            cssSelector,
                            isFilledByUser: true,
                            formFieldGroup: formFieldGroup,
                            formFieldGroupId: formFieldGroup.FormFieldGroupId,
                            textInfo: Tuple.Create<ITextSeletableItem, string>(projectDescription, text));
                    }
                },
                (projectDescription) =>
                {
                    return projectDescription != null;
                });
            }
        }

        private RelayCommand<ProjectUserCreatedFormFieldText> _fillFormUserCreatedFormFieldTextCommand;
        /// <summary>
        /// Finds the text's group in TextsToFormFill, then that group's selector in the settings.
        /// Without a selector nothing is filled.
        /// </summary>
        public RelayCommand<ProjectUserCreatedFormFieldText> FillFormUserCreatedFormFieldTextCommand
        {
            get
            {
                return _fillFormUserCreatedFormFieldTextCommand = _fillFormUserCreatedFormFieldTextCommand
                ?? new RelayCommand<ProjectUserCreatedFormFieldText>(
                async (projectUserCreatedFormFieldText) =>
                {
                    string text = projectUserCreatedFormFieldText.Text;
                    var formFieldGroupId =
                        projectUserCreatedFormFieldText.ProjectUserCreatedFormFieldGroup.FormFieldGroupId;

                    var formFieldGroup = (
                        from p
                            in TextsToFormFill
                        where (p.Key.FormFieldGroupId == formFieldGroupId)
                        select p.Key).FirstOrDefault();
                    var cssSelector = GetFormFieldGroupSelector(formFieldGroup);

                    if (cssSelector != null)
                    {
                        await fillFormElement(cssSelector,
                            isFilledByUser: true,
                            formFieldGroup: formFieldGroup,
                            formFieldGroupId: formFieldGroup.FormFieldGroupId,
                            textInfo: Tuple.Create<ITextSeletableItem, string>(projectUserCreatedFormFieldText, text));
                    }
                },
                (projectUserCreatedFormFieldText) =>
                {
                    return projectUserCreatedFormFieldText != null;
                });
            }
        }

        private RelayCommand<string> _openLinkInNewTabCommand;
        /// <summary>
        /// Sends the open request without a token, so it reaches recipients registered for
        /// MessageOpenUrl without one. Null or empty URLs disable the command.
        /// </summary>
        public RelayCommand<string> OpenLinkInNewTabCommand
        {
            get
            {
                return _openLinkInNewTabCommand = _openLinkInNewTabCommand
                ?? new RelayCommand<string>(
                (url) =>
                {
                    Messenger.Default.Send(new MessageOpenUrl() { Url = url, NewTab = true });
                },
                (url) =>
                {
                    return !string.IsNullOrEmpty(url);
                });
            }
        }

        private RelayCommand<string> _copyLinkToClipboardCommand;
        /// <summary>
        /// Copies the URL as plain text. The command is disabled for null or empty input, so
        /// Clipboard.SetText is never given null.
        /// </summary>
        public RelayCommand<string> CopyLinkToClipboardCommand
        {
            get
            {
                return _copyLinkToClipboardCommand = _copyLinkToClipboardCommand
                ?? new RelayCommand<string>(
                (url) =>
                {
                    Clipboard.SetText(url);
                },
                (url) =>
                {
                    return !string.IsNullOrEmpty(url);
                });
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BrowserTabViewModel"/> class.
        /// </summary>
        /// <param name="address">The address.</param>
        public BrowserTabViewModel(string address)
        {
            // Both fields are already null, so these setters return early without raising any
            // event.
            CurrentSiteAtProject = null;
            CurrentFavouritePage = null;
            // Both dictionaries exist before any address opens. clearDataForAddressDomain later
            // clears them in place.
            CategoriesSelectedOnSite = new Dictionary<string, string[]>();
            FormElementsFilled = new Dictionary<string, HtmlFormFilledElement>();

            // PropertyChanged is not subscribed yet, so the handler does not copy this address.
            // The next line does that instead.
            this.Address = address;

            AddressEditable = Address;

            // Go is enabled only while the edit box holds non-whitespace text.
            GoCommand = new RelayCommand(Go, () => !string.IsNullOrWhiteSpace(AddressEditable));
            HomeCommand = new RelayCommand(() =>
            {
                // Setting both values makes the edit box show the start page address as well.
                this.AddressEditable = this.Address = "info://i/start.html";

            });

            ExecuteJavaScriptCommand = new RelayCommand<string>(ExecuteJavaScript, (s) => !string.IsNullOrWhiteSpace(s));
            EvaluateJavaScriptCommand = new RelayCommand<string>(EvaluateJavaScript, (s) => !string.IsNullOrWhiteSpace(s));
            SearchTextCommand = new RelayCommand(SearchText);
            // Next and previous repeat the search forwards or backwards with findNext set to true.
            // Case is ignored in both.
            SearchTextNextCommand = new RelayCommand(() => webBrowser.Find(1, TextToSearch, true, false, true));
            SearchTextPreviousCommand = new RelayCommand(() => webBrowser.Find(1, TextToSearch, false, false, true));
            HighlightTextCommand = new RelayCommand(HighlightText);
            // Hands the address to the shell, so the system's default browser opens it. The
            // command is offered only for http and https addresses.
            OpenInDefaultBrowserCommand = new RelayCommand(() => Process.Start(Address), () => IsExternalUrl(Address));

            // Subscribed after the first Address set, so every later change to Address or
            // WebBrowser passes through OnPropertyChanged.
            PropertyChanged += OnPropertyChanged;

            OutputMessage = "";
            DefaultBrowserIconName = "IconChrome1";
            DefaultBrowserIconName = CefSharp.Wpf.Example.Helpers.DefaultBrowser.GetIconName();

            // A broadcast replaces the tab's site only when it is the same site, matched by
            // UrlUnified. The new object is taken over so that status and flags stay current. The
            // message's site must carry a Site.
            Messenger.Default.Register<MessageSiteAtProject>(this, "SITE_AT_PROJECT_CHANGED", (MessageSiteAtProject messageOpenSite) =>
            {
                if ((CurrentSiteAtProject != null) && (messageOpenSite.SiteAtProjectMsg != null)
                        && (messageOpenSite.SiteAtProjectMsg.Site.UrlUnified == CurrentSiteAtProject.Site.UrlUnified))
                {
                    CurrentSiteAtProject = messageOpenSite.SiteAtProjectMsg;
                }
            });

            Messenger.Default.Register<NotificationMessage<MessageFavouritePage>>(
                 this, "FAVOURITE_PAGE_TOKEN", (message) =>
                 {
                     var favouritePage = message.Content.FavouritePageMsg;
                     // Other notifications are ignored. Only the tab showing the page takes it.
                     switch (message.Notification)
                     {
                         case "AddedFavouritePage":
                             // Matched by ordinal string equality with this tab's address, so a
                             // favourite added for another page is ignored here.
                             if (favouritePage.Url == Address)
                             {
                                 CurrentFavouritePage = favouritePage;
                             }
                             break;
                         case "DeletedFavouritePage":
                             if (Equals(favouritePage, CurrentFavouritePage))
                             {
                                 CurrentFavouritePage = null;
                             }
                             break;
                     }
                 });


        }

        private bool IsExternalUrl(string url)
        {
            return url.StartsWith("http://") || url.StartsWith("https://");
        }

        private int ZoomLevelToPercentage(double zoomLevel)
        {
            return (int)Math.Pow(zoomLevel, 1.2);
        }

        private double PercentageToToZoomLevel(int percentage)
        {
            return Math.Log(1.2, percentage);
        }

        /// <summary>
        /// Evaluates a script and stores the outcome in EvaluateJavaScriptResult: the result, the
        /// text "null" for a null result, or the failure message. If the result is a JavaScript
        /// function, it is called once with a fixed string and that call's response is shown
        /// instead. Exceptions go to a message box, because async void gives the caller nothing to
        /// await.
        /// </summary>
        private async void EvaluateJavaScript(string s)
        {
            try
            {
                var response = await webBrowser.EvaluateScriptAsync(s);

                if (response.Success && response.Result is IJavascriptCallback)
                {
                    response =
                        await ((IJavascriptCallback)response.Result).ExecuteAsync("This is a callback from EvaluateJavaScript");
                }

                EvaluateJavaScriptResult = response.Success ? (response.Result ?? "null") : response.Message;
            }
            catch (Exception e)
            {
                MessageBox.Show("Error while evaluating Javascript: " + e.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Runs the script without waiting for a result, and only when the main frame can run
        /// JavaScript; otherwise the script is silently dropped. The libraries, highlight scripts
        /// and insert-at-cursor script all go through here.
        /// </summary>
        private void ExecuteJavaScript(string s)
        {
            if (webBrowser.CanExecuteJavascriptInMainFrame)
            {
                try
                {
                    webBrowser.ExecuteScriptAsync(s);
                }
                catch (Exception e)
                {
                    MessageBox.Show("Error while executing Javascript: " + e.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }

        /// <summary>
        /// Reacts to this object's own property changes. It keeps the edit box in step with Address
        /// and wires up each newly set browser.
        /// </summary>
        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "Address":
                    AddressEditable = Address;
                    break;
                case "WebBrowser":
                    // Handlers are attached to each new non-null browser. A null browser is
                    // ignored.
                    if (this.WebBrowser != null)
                    {
                        this.WebBrowser.ConsoleMessage += OnWebBrowserConsoleMessage;
                        this.WebBrowser.StatusMessage += OnWebBrowserStatusMessage;
                        WebBrowser.LoadError += OnWebBrowserLoadError;
                        this.WebBrowser.LoadingStateChanged += OnWebBrowserLoadingStateChanged;

                        // CefSharp raises FrameLoadEnd on its own thread, not on the WPF
                        // dispatcher, so work on the control is posted through the browser's
                        // Dispatcher.
                        this.WebBrowser.FrameLoadEnd += (s, args) =>
                        {
                            var browser = s as ChromiumWebBrowser;
                            // The browser may already be disposed when the event arrives, so focus
                            // is posted only to a live control.
                            if ((browser != null) && !browser.IsDisposed)
                            {
                                browser.Dispatcher.BeginInvoke(new Action(() => { browser.Focus(); }));
                            }
                            //Wait for the MainFrame to finish loading
                            if (args.Frame.IsMain && !IsMainFramelLoaded)
                            {
                                // The libraries go in first, before the highlight and fill scripts
                                // run. A new page starts without them, so they are injected on
                                // every main-frame load.
                                LoadAndExecuteFormFillJsLibrary();
                                LoadAndExecuteHighlightTextJsLibrary();
                                // Automatic highlight and fill run only for a project site, and
                                // the fill also needs the site's type.
                                if((CurrentSiteAtProject != null) && (CurrentSiteAtProject.Site != null))
                                {
                                    HighlightText();
                                    if (CurrentSiteAtProject.Site.SiteType != null)
                                    {
                                        FillForm(CurrentSiteAtProject.Site.SiteType);
                                    }
                                }
                                // Marks the load as handled, so a second main-frame end without a
                                // new start does not inject again.
                                IsMainFramelLoaded = true;
                            }

                            //Reset the search
                            isSearchEnabled = args.Frame.IsMain;
                            // After a main-frame load the current search runs again as a fresh
                            // find, with findNext false, so matches on the new page are found.
                            if ((browser != null) && !browser.IsDisposed && isSearchEnabled && !string.IsNullOrEmpty(TextToSearch))
                            {
                                browser.Dispatcher.BeginInvoke(new Action(() => { browser.Find(1, TextToSearch, true, false, false); }));
                            }
                        };

                        // Each new main-frame load clears the flag so that the next FrameLoadEnd
                        // injects again. Sub-frame starts leave the flag alone.
                        WebBrowser.FrameLoadStart += (s, args) =>
                        {
                            if (args.Frame.IsMain)
                            {
                                IsMainFramelLoaded = false;
                            }
                        };
                    }
                    break;
            }

        }

        private void OnWebBrowserLoadingStateChanged(object sender, LoadingStateChangedEventArgs e)
        {

        }

        /// <summary>
        /// Only the latest console line is kept; each message replaces the previous one.
        /// </summary>
        private void OnWebBrowserConsoleMessage(object sender, ConsoleMessageEventArgs e)
        {
            OutputMessage = e.Message;
        }

        private void OnWebBrowserStatusMessage(object sender, StatusMessageEventArgs e)
        {
            StatusMessage = e.Value;
        }

        private void OnWebBrowserLoadError(object sender, LoadErrorEventArgs args)
        {
            // An aborted load shows no error page and leaves the frame as it is.
            if (args.ErrorCode == CefErrorCode.Aborted)
            {
                return;
            }

            // The error page is loaded into the failed frame under the failed URL, so the address
            // still shows what was requested and a failed sub-frame leaves the page around it.
            args.Frame.LoadStringForUrl(
                CefSharp.Wpf.Example.Helpers.HtmlSite.GetOpenUrlErrorSite(
                    args.FailedUrl,
                    args.ErrorText,
                    args.ErrorCode.ToString()), 
                args.FailedUrl);
        }

        private void Go()
        {
            // The Address setter finds the new address's favourite; the site is cleared, then the
            // site list is asked for a site matching the new address. The answer sets
            // CurrentSiteAtProject if the recipient calls back.
            Address = AddressEditable;
            CurrentSiteAtProject = null;
            checkIsAddressSiteAtProject();
            // Clears keyboard focus, for example from the address box the user just typed in.
            Keyboard.ClearFocus();
        }

        /// <summary>
        /// Asks the site list for the project site at this address, passing the address as the
        /// notification. Without a reply, CurrentSiteAtProject stays as it was, which is null after
        /// Go.
        /// </summary>
        private void checkIsAddressSiteAtProject()
        {
            Messenger.Default.Send(
                new NotificationMessageAction<MessageSiteAtProject>(Address,
                    (messageFromRecipient) =>
                    {
                        CurrentSiteAtProject = messageFromRecipient.SiteAtProjectMsg;
                    }), "GET_SITEATPROJECT_FOR_ADDRESS");
        }

        /// <summary>
        /// Uses the same request pattern for the favourite list. The Address setter calls it only
        /// for addresses containing "://".
        /// </summary>
        private void checkIsAddressFavouritPage()
        {
            Messenger.Default.Send(
                new NotificationMessageAction<MessageFavouritePage>(Address,
                    (messageFromRecipient) =>
                    {
                        CurrentFavouritePage = messageFromRecipient.FavouritePageMsg;
                    }), "GET_FAVOURITEPAGE_FOR_ADDRESS");
        }

        /// <summary>
        /// An empty search stops finding and clears the selection. Otherwise a fresh,
        /// case-insensitive forward search starts, using identifier 1 like the next and previous
        /// commands.
        /// </summary>
        private void SearchText()
        {
            if (string.IsNullOrEmpty(TextToSearch))
            {
                webBrowser.StopFinding(true);
                return;
            }

            webBrowser.Find(1, TextToSearch, true, false, false);
        }

        void HighlightText()
        {
            // Each entry of TextsToHighlight pairs a colour key with its texts, and one mark
            // script runs per colour.
            foreach(var highlight in UserSettings.TextsToHighlight)
            {
                string color = highlight.Key;
                var texts =  from x in highlight.Value
                             select x.Text;
                executeMarkTextJsCustomScript(color, texts);
            }

            // Category highlighting runs only when the setting is true, and uses its own
            // configured colour.
            if(UserSettings.Setting.HighlightProjectCategories == true)
            {
                string color = UserSettings.Setting.ProjectCategoriesHighlightColor;
                // The property asks the project for its categories when none are cached. A null
                // list is skipped by executeMarkTextJsCustomScript.
                executeMarkTextJsCustomScript(color, ProjectCategoriesToHighlight);
            }
        }

        /// <summary>
        /// Fills the two placeholders of the highlight template and runs the result. A null or
        /// empty text list does nothing, so no script runs for a colour without texts.
        /// </summary>
        void executeMarkTextJsCustomScript(string color, IEnumerable<string> texts)
        {
            if ((texts == null) || (texts.Count() == 0))
            {
                return;
            }
            LoadHighlightTextJsCustomScript();
            var customScript = new StringBuilder(_highlightTextJsCustomScript);
            // Backslashes are escaped before quotes, so the backslash added for a quote is not
            // doubled. Null texts become empty strings. For example, the texts a"b and c give
            // "a\"b", "c" for the placeholder.
            var escapedTexts = texts.Select(t => (t ?? "").Replace("\\", "\\\\").Replace("\"", "\\\""));
            var textsString = "\"" + string.Join("\", \"", escapedTexts) + "\"";
            // The colour is inserted exactly as given, without escaping.
            customScript.Replace("{%COLOR%}", color);
            customScript.Replace("{%TEXT_TO_HIGHLIGHT%}", textsString);

            ExecuteJavaScript(customScript.ToString());
        }

        void LoadAndExecuteHighlightTextJsLibrary()
        {
            // The library is read from the embedded resource once and cached, but it is executed
            // on every main-frame load.
            if (string.IsNullOrEmpty(_highlightTextJsLibrary))
            {
                _highlightTextJsLibrary = ResourcesManager.GetTextFromEmbededTextFile("Js/mark.es6.js");
            }
            ExecuteJavaScript(_highlightTextJsLibrary);
        }

        void LoadHighlightTextJsCustomScript()
        {
            // This only loads the template. executeMarkTextJsCustomScript fills in a copy, so the
            // cached text keeps its placeholders.
            if (string.IsNullOrEmpty(_highlightTextJsCustomScript))
            {
                _highlightTextJsCustomScript = ResourcesManager.GetTextFromEmbededTextFile("Js/highlightCustom.js");
            }
        }

        void LoadAndExecuteFormFillJsLibrary()
        {
            if (string.IsNullOrEmpty(_formFillJsLibrary))
            {
                _formFillJsLibrary = ResourcesManager.GetTextFromEmbededTextFile("Js/fill.js");
            }
            ExecuteJavaScript(_formFillJsLibrary);
        }

        void LoadFormFillJsCustomScript()
        {
            // Must run before executeFillFormJsCustomScript, which reads this field. Every fill
            // and clear path calls it first.
            if (string.IsNullOrEmpty(_formFillJsCustomScript))
            {
                _formFillJsCustomScript = ResourcesManager.GetTextFromEmbededTextFile("Js/fillCustom.js");
            }
        }

        void LoadFormFillInsertTextAtCursorJsCustomScript()
        {
            // Loads the insert-at-cursor template once.
            // executeFillInsertTextAtCursorJsCustomScript fills in a copy on each use.
            if (string.IsNullOrEmpty(_formFillInsertTextAtCursorJsCustomScript))
            {
                _formFillInsertTextAtCursorJsCustomScript = ResourcesManager.GetTextFromEmbededTextFile("Js/fillInsertTextAtCursorCustom.js");
            }
        }

        /// <summary>
        /// The automatic fill. For each settings selector whose group belongs to the site type and
        /// has a text in TextsToFormFill, it fills the matched elements one group after another.
        /// Groups without a text are skipped. The fill is marked as not done by the user, so the
        /// records keep the settings' group and selector.
        /// </summary>
        private async void FillForm(SiteType siteType)
        {
            LoadFormFillJsCustomScript();
            var selectors = UserSettings.FormFieldsCSSSelectors;
            var siteTypeSelectors = from p in selectors
                                where p.Key.SiteType.SiteTypeId == siteType.SiteTypeId
                                select p;
            foreach (var groupSelector in siteTypeSelectors)
            {
                var id = groupSelector.Key.FormFieldGroupId;
                Tuple<ITextSeletableItem, string> textInfo;
                // The settings group is the lookup key, so TextsToFormFill must hold a group equal
                // to it for the fill to happen.
                if (TextsToFormFill.TryGetValue(groupSelector.Key, out textInfo))
                {
                    await fillFormElement(
                        groupSelector.Value,
                        isFilledByUser: false,
                        formFieldGroup: groupSelector.Key,
                        formFieldGroupId: id,
                        textInfo: textInfo);
                }
            }
        }
        /// <summary>
        /// The current site's type, or 1 when no site is open.
        /// </summary>
        private long? CurrentSiteTypeId
        {
            get { return ((CurrentSiteAtProject != null) && (CurrentSiteAtProject.Site != null)) ? CurrentSiteAtProject.Site.SiteTypeId : (long)SiteTypeId.SiteDirectory; }
        }

        /// <summary>
        /// Returns the selector the settings store for exactly this group, or null when there is
        /// none. The group must not be null, because a Dictionary key lookup rejects null.
        /// </summary>
        private string GetFormFieldGroupSelector
            (FormFieldGroup formFieldGroup)
        {
            string cssSelector = null;
            UserSettings.FormFieldsCSSSelectors.TryGetValue(formFieldGroup, out cssSelector);
            return cssSelector;
        }

        private string GetFormFieldGroupSelector
            (Id_form_field_group id_form_field_group)
        {
            // Finds the settings group with this ext id for the current site type and returns its
            // selector. It returns null when there is no such group.
            string cssSelector = null;
            // FirstOrDefault on key-value pairs yields a default pair whose Key is null when
            // nothing matches, hence the check. The first group with that ext id of the current
            // site's type wins.
            var formFieldGroup = (from p in UserSettings.FormFieldsCSSSelectors
                                  where p.Key.ext_id_form_field_group == (long)id_form_field_group
                                  where p.Key.SiteTypeId == CurrentSiteTypeId
                                  select p).FirstOrDefault().Key;
            if (formFieldGroup != null)
            {
                cssSelector = GetFormFieldGroupSelector(formFieldGroup);
            }
            return cssSelector;
        }

        /// <summary>
        /// Fills the elements matched by cssSelector and records each element the script reports in
        /// FormElementsFilled. The id of the text record is taken from the source's type and passed
        /// into the script together with the group id.
        /// </summary>
        private async Task fillFormElement(
            string cssSelector,
            bool isFilledByUser,
            FormFieldGroup formFieldGroup,
            long formFieldGroupId,
            Tuple<ITextSeletableItem, string> textInfo)
        {
            LoadFormFillJsCustomScript();
            string text = textInfo.Item2;
            var formFieldTextSource = textInfo.Item1;
            long id = -1;
            // For example, a ProjectDescription source sends its ProjectDescriptionId. A source of
            // any other type sends -1.
            if (formFieldTextSource is ProjectTitle)
            {
                id = ((ProjectTitle)formFieldTextSource).ProjectTitleId;
            }
            else if (formFieldTextSource is ProjectDescription)
            {
                id = ((ProjectDescription)formFieldTextSource).ProjectDescriptionId;
            }
            else if (formFieldTextSource is ProjectUserCreatedFormFieldText)
            {
                id = ((ProjectUserCreatedFormFieldText)formFieldTextSource).ProjectUserCreatedFormFieldTextId;
            }
            // The page receives the output of GetRandomizedText, while the record below keeps the
            // original text from textInfo.
            text = new RandomSynonymsText().GetRandomizedText(text);
            List<HtmlFormElementInfo> filledElementsInfo =
                await executeFillFormJsCustomScript(
                        cssSelector,
                        text,
                        formFieldGroupId,
                        id);
            // A null reply, from a failed evaluation or null result, records nothing.
            if (filledElementsInfo != null)
            {
                foreach (var filledElementInfo in filledElementsInfo)
                {
                        HtmlFormFilledElement formElementFilled = null;
                        FormElementsFilled.TryGetValue(filledElementInfo.DataElementIdCSSSelector, out formElementFilled);
                        // An element filled earlier keeps its record, so its settings group
                        // survives a later manual fill.
                        if (formElementFilled == null)
                        {
                            formElementFilled = new HtmlFormFilledElement();
                        }

                        formElementFilled.IsFilledByUser = isFilledByUser;

                        // Only automatic fills set the settings fields, and
                        // ChangeSiteStatusIdCommand compares them with UsedFormFieldGroup to spot
                        // manual overrides. For example, an auto-fill with group A sets both to A;
                        // a later manual fill with B leaves the settings group A and makes the
                        // used group B.
                        if (isFilledByUser == false)
                            {
                                formElementFilled.FormFieldGroupFromSettings = formFieldGroup;
                                formElementFilled.CssSelectorFromSettings = cssSelector;
                            }

                        formElementFilled.HtmlElementInfo = filledElementInfo;
                        formElementFilled.UsedTextSource = textInfo.Item1;
                        formElementFilled.UsedText = textInfo.Item2;
                        formElementFilled.UsedFormFieldGroup = formFieldGroup;

                        // Indexer assignment adds or replaces, so refilling the same element never
                        // fails on a duplicate key.
                        FormElementsFilled[filledElementInfo.DataElementIdCSSSelector] = formElementFilled;
                    
                }
            }
        }

        /// <summary>
        /// Clears an element by running the fill script with empty text and -1 for both the group
        /// and the text record. It then forgets the records of every element the script reports.
        /// </summary>
        private async Task clearFillFormElement(string cssSelector)
        {
            LoadFormFillJsCustomScript();
            var filledElementsInfo = await
                executeFillFormJsCustomScript(cssSelector, "", -1, -1);
            if (filledElementsInfo == null)
            {
                return;
            }
            foreach (var filledElementInfo in filledElementsInfo)
            {
                var key = filledElementInfo.DataElementIdCSSSelector;
                if (FormElementsFilled.ContainsKey(key))
                {
                    FormElementsFilled.Remove(key);
                }
            }
        }

        private async Task<List<HtmlFormElementInfo>>
            executeFillFormJsCustomScript
        (string cssSelector,
         string text,
         long formFieldGroupId,
         long idUsedTextRecord = -1
        )
        {
            // Backslashes are escaped first so that the backslashes added next are not doubled,
            // then CR, LF and single quotes. For example, it's followed by a line break becomes
            // it\'s\n, with a literal backslash before the n.
            var textValue = new StringBuilder(text);
            textValue.Replace("\\", "\\\\");
            textValue.Replace("\r", "\\r");
            textValue.Replace("\n", "\\n");
            textValue.Replace("'", "\\'");
            var customScript = new StringBuilder(_formFillJsCustomScript);
            customScript.Replace("{%TEXT%}", textValue.ToString());
            // The selector and the numbers are inserted unescaped. The ids appear in decimal form,
            // and -1 means unused.
            customScript.Replace("{%CSS_SELECTOR%}", cssSelector);
            customScript.Replace("{%FORM_FIELD_GROUP_ID%}", formFieldGroupId.ToString());
            customScript.Replace("{%ID_USED_TEXT_RECORD%}", idUsedTextRecord.ToString());
            string script = customScript.ToString();

            // Null means the evaluation failed or returned null. An empty list means the reply
            // could not be parsed, because the parse error is swallowed after the list is created.
            List<HtmlFormElementInfo> filledElementsInfo = null;
            {
                var response = await webBrowser.EvaluateScriptAsync(script);

                if (response.Success && response.Result != null)
                {
                    filledElementsInfo = new List<HtmlFormElementInfo>();
                    // The script's result is expected to be a JSON string listing the affected
                    // elements.
                    string responseData = (string)response.Result;
                    try
                    {
                        filledElementsInfo =
                                JsonConvert.DeserializeObject<List<HtmlFormElementInfo>>(responseData);
                    }
                    catch (Exception)
                    {
                    }
                }
            }

            return filledElementsInfo;
        }

        /// <summary>
        /// Inserts the text at the cursor of the element matched by cssSelector. It returns no
        /// result and, like ExecuteJavaScript, does nothing if the main frame cannot run scripts.
        /// </summary>
        private void executeFillInsertTextAtCursorJsCustomScript(string cssSelector, string text)
        {
            LoadFormFillInsertTextAtCursorJsCustomScript();
            var customScript = new StringBuilder(_formFillInsertTextAtCursorJsCustomScript);
            // The text goes in as a JavaScript string literal, whatever quotes or line breaks it holds.
            customScript.Replace("{%TEXT%}", JsonConvert.ToString(text));
            customScript.Replace("{%CSS_SELECTOR%}", cssSelector);

            ExecuteJavaScript(customScript.ToString());
        }

        public void OpenSite(SiteAtProject siteAtProject)
        {
            // Requires siteAtProject.Site. The site is set before the address so TitleTab and the
            // command states match the new page. The new site's fill chooses its texts anew.
            CurrentSiteAtProject = siteAtProject;
            TextsToFormFill = null;
            OpenAddress(CurrentSiteAtProject.Site.Url);
        }
        /// <summary>
        /// Clears the site and leaves TextsToFormFill alone, so automatic fill and the site
        /// commands do not apply to this URL.
        /// </summary>
        public void OpenUrl(string url)
        {
            CurrentSiteAtProject = null;
            OpenAddress(url);
        }
        /// <summary>
        /// The favourite is cleared here and again by the Address setter, which then looks up the
        /// new one. If url equals the current Address, the setter returns early but the per-page
        /// records are still cleared.
        /// </summary>
        private void OpenAddress(string url)
        {
            CurrentFavouritePage = null;
            clearDataForAddressDomain();
            Address = url;
        }
        
        /// <summary>
        /// Clears in place, so FormElementsFilled raises no PropertyChanged and the status
        /// command's state is not refreshed here.
        /// </summary>
        private void clearDataForAddressDomain()
        {
            CategoriesSelectedOnSite.Clear();
            FormElementsFilled.Clear();
        }
        /// <summary>
        /// Loads a POST request with fixed form data into the main frame. WebBrowser must already
        /// be set.
        /// </summary>
        public void LoadCustomRequestExample()
        {
            var browser = WebBrowser;

            IFrame frame = browser.GetMainFrame();

            var request = frame.CreateRequest();
            request.Method = "POST";
            request.Url = "custom://cefsharp/PostDataTest.html";
            request.PostData.AddData("test=123&data=456");

            frame.LoadRequest(request);
        }

        /// <summary>
        /// Runs the embedded active-element script, which is read again on each call, then parses
        /// its JSON reply into ActiveHtmlElementInfo and returns it. A failed evaluation throws
        /// with the script's error message, and a JSON null leaves ActiveHtmlElementInfo null.
        /// </summary>
        public async Task<HtmlFormElementInfo> GetActiveHtmlElementInfo()
        {
            var script = ResourcesManager.GetTextFromEmbededTextFile("Js/activeElementInfo.js");
            var response = await webBrowser.EvaluateScriptAsync(script);
            if(!response.Success)
            {
                throw new Exception(response.Message);
            }
            var responseData = (string)(response.Result);
            ActiveHtmlElementInfo =
                    JsonConvert.DeserializeObject<HtmlFormElementInfo>(responseData);
            return ActiveHtmlElementInfo;
        }

        /// <summary>
        /// Prepares and opens the fill menu for an element. It clears earlier picks, finds the
        /// group the element was filled as, chooses the tab and preselects the text already used
        /// there.
        /// </summary>
        public void ShowFillFormContextMenu(HtmlFormElementInfo formElement)
        {
            ActiveHtmlElementInfo = formElement;
            FillElementContextMenuSelectedProjectTitle = null;
            FillElementContextMenuSelectedProjectDescription = null;
            FillElementContextMenuSelectedProjectDescriptionGroup = null;
            FillElementContextMenuSelectedProjectUserCreatedFormFieldGroup = null;
            FillElementContextMenuSelectedProjectUserCreatedFormFieldText = null;

            // The element's DataElementFormFieldGroupId is matched against the groups that have
            // texts. FirstOrDefault on pairs yields a null Key when nothing matches, which selects
            // tab 0.
            long elementFormFieldGroupId = ActiveHtmlElementInfo.DataElementFormFieldGroupId;
            var textFromSettings = (from p in TextsToFormFill
                                                              where p.Key.FormFieldGroupId == elementFormFieldGroupId
                                                              select p).FirstOrDefault();
            FillElementContextMenuSelectedFormFieldGroupFillAs = textFromSettings.Key;
            HtmlFormFilledElement formElementFilled;
            // The existing fill record, if any, tells which text was used last. Its source is cast
            // to the type implied by the group's kind.
            FormElementsFilled.TryGetValue(ActiveHtmlElementInfo.DataElementIdCSSSelector, out formElementFilled);
            if (FillElementContextMenuSelectedFormFieldGroupFillAs != null)
            {
                // Title kinds open tab 1, and description kinds open tab 2 with the description's
                // group. User-created fields open tab 3 with their group, and anything else opens
                // tab 0.
                switch (FillElementContextMenuSelectedFormFieldGroupFillAs.ext_id_form_field_group_site_type)
                {
                    case (long)id_form_field_group_site_type.SiteDirectory_Title:
                    case (long)id_form_field_group_site_type.FirmDirectory_Title:
                        if ((formElementFilled != null) && (formElementFilled.UsedTextSource != null))
                        {
                            FillElementContextMenuSelectedProjectTitle = (ProjectTitle)formElementFilled.UsedTextSource;
                        }
                        FillElementContextMenuSelectedTabIndex = 1;
                        break;
                    case (long)id_form_field_group_site_type.SiteDirectory_Description:
                    case (long)id_form_field_group_site_type.FirmDirectory_Description:
                        if ((formElementFilled != null) && (formElementFilled.UsedTextSource != null))
                        {
                            FillElementContextMenuSelectedProjectDescription = (ProjectDescription)formElementFilled.UsedTextSource;
                            FillElementContextMenuSelectedProjectDescriptionGroup = ((ProjectDescription)formElementFilled.UsedTextSource).ProjectDescriptionGroup;
                        }
                        FillElementContextMenuSelectedTabIndex = 2;
                        break;
                    case (long)id_form_field_group_site_type.UserCreated:
                        if ((formElementFilled != null) && (formElementFilled.UsedTextSource != null))
                        {
                            FillElementContextMenuSelectedProjectUserCreatedFormFieldText = (ProjectUserCreatedFormFieldText)formElementFilled.UsedTextSource;
                            FillElementContextMenuSelectedProjectUserCreatedFormFieldGroup = ((ProjectUserCreatedFormFieldText)formElementFilled.UsedTextSource).ProjectUserCreatedFormFieldGroup;
                        }
                        FillElementContextMenuSelectedTabIndex = 3;
                        break;
                    default:
                        FillElementContextMenuSelectedTabIndex = 0;
                        break;
                }
            }
            else
            {
                FillElementContextMenuSelectedTabIndex = 0;
            }
                // When the record gave no description group, the first description entry in
                // TextsToFormFill supplies one, so the description tab still opens on a group.
                if (FillElementContextMenuSelectedProjectDescriptionGroup == null)
                {
                    var pair =
                        TextsToFormFill.Where(k => k.Key.ext_id_form_field_group == (long)Id_form_field_group.Description).FirstOrDefault();
                    if ((pair.Value != null) && (pair.Value.Item1 != null))
                    {
                        FillElementContextMenuSelectedProjectDescriptionGroup = ((ProjectDescription)pair.Value.Item1).ProjectDescriptionGroup;
                    }
                }
                // Applies the same default to the user-created group, taken from the first
                // user-created entry that has a text.
                if (FillElementContextMenuSelectedProjectUserCreatedFormFieldGroup == null)
                {
                    var pair = TextsToFormFill.Where(k => k.Key.ext_id_form_field_group == (long)Id_form_field_group.UserCreated).FirstOrDefault();
                    if ((pair.Value != null) && (pair.Value.Item1 != null))
                    {
                        FillElementContextMenuSelectedProjectUserCreatedFormFieldGroup = ((ProjectUserCreatedFormFieldText)pair.Value.Item1).ProjectUserCreatedFormFieldGroup;
                    }
                }
                // The resource is switched before the menu opens so the view shows the fill menu.
                // Closing switches it back through the IsOpen setter.
                ContextMenuResourceName = "FillElementContextMenu";
                FillElementContextMenuIsOpen = true;
        }

        /// <summary>
        /// Remembers the values chosen in a selection element, keyed by its id and name. For
        /// example, id cat and name c1 give the key cat_c1, and a second change to the same element
        /// replaces the stored values.
        /// </summary>
        public void FormCategorySelectionChanged(HtmlFormElementInfo changedFormElement)
        {
            var id = changedFormElement.Id;
            var name = changedFormElement.Name;
            var key = string.Format("{0}_{1}", id, name);
            var selectionValues = changedFormElement.SelectedValues;
            if (CategoriesSelectedOnSite.ContainsKey(key))
            {
                CategoriesSelectedOnSite[key] = selectionValues;
            }
            else
            {
                CategoriesSelectedOnSite.Add(key, selectionValues);
            }

        }

        /// <summary>
        /// Drops cached project data so the next read asks the project again. Resetting
        /// TextsToFormFill raises PropertyChanged; resetting the categories field does not.
        /// </summary>
        public void ProjectChanged()
        {
            TextsToFormFill = null;
            _projectCategoriesToHighlight = null;
        }

    }
}
