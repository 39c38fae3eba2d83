using System.Collections.Generic;
using System.Linq;
using CefSharp.Wpf.Example.Enums;
using GalaSoft.MvvmLight;
using CommonServiceLocator;

namespace CefSharp.Wpf.Example.Models
{
    /// <summary>
    /// Runtime object for keeping user settings
    /// </summary>
    public class UserSettings : ObservableObject
    {
        #region Private fields

        /// <summary>
        /// Set once in the constructor and used for every lazy load below.
        /// </summary>
        private readonly IDataService _dataService;
        /// <summary>
        /// Filled on the first read of AppConfig from the service locator, then reused.
        /// </summary>
        private AppConfig _appConfig;
        private Setting _setting;
        private Dictionary<FormFieldGroup, string> _formFieldsToFill;
        private Dictionary<string, List<HighlightText>> _textsToHighlight;

        #endregion

        #region Public properties

        /// <summary>
        /// App config
        /// </summary>
        public AppConfig AppConfig => _appConfig ?? (_appConfig = ServiceLocator.Current.GetInstance<AppConfig>());
        /// <summary>
        /// Settings
        /// </summary>
        public Setting Setting
        {
            get
            {
                return _setting;
            }
            set
            {
                // Skips the update when the same object is set again, so listeners are not told of
                // a change that did not happen.
                if (Equals(_setting, value)) return;
                // Set already raises PropertyChanged when the value differs, so the next line
                // raises it a second time for the same change.
                Set(() => Setting, ref _setting, value);
                RaisePropertyChanged(() => Setting);
            }
        }
        /// <summary>
        /// Dictionary of form fields to fill as pair of FormFieldGroup and CSS selector of fields
        /// </summary>
        public Dictionary<FormFieldGroup, string> FormFieldsCSSSelectors
        {
            get
            {
                // Loaded from the data service on the first read and cached. After
                // FormFieldsCSSSelectorsChanged clears the cache, the next read loads the
                // dictionary again.
                return _formFieldsToFill ?? (_formFieldsToFill = GetAllFormFieldsToFill());
            }
            private set
            {
                // Comparing with the getter rather than the field can make the getter load the
                // dictionary just before it is cleared.
                if (Equals(FormFieldsCSSSelectors, value)) return;
                _formFieldsToFill = value;
                RaisePropertyChanged(() => FormFieldsCSSSelectors);
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Get all form fields to fill as pair of FormFieldGroup and CSS selector of fields
        /// </summary>
        private Dictionary<FormFieldGroup, string> GetAllFormFieldsToFill()
        {
            // The dictionary is keyed by FormFieldGroup, so each group holds only one CSS selector
            // string.
            return _dataService.GetFormFieldsCSSSelectors();
        }
        /// <summary>
        /// Configuration changed. Refresh after next use.
        /// </summary>
        public void FormFieldsCSSSelectorsChanged()
        {
            // Setting null drops the cache and raises PropertyChanged. The data is read again on
            // the next access, not now.
            FormFieldsCSSSelectors = null;
        }
        /// <summary>
        /// Dictionary of texts to highlight for group as pair Color and list of highlight texts
        /// </summary>
        public Dictionary<string, List<HighlightText>> TextsToHighlight
        {
            get
            {
                // Cached after the first load. It is rebuilt only after TextsToHighlightChanged
                // clears it.
                return _textsToHighlight ?? (_textsToHighlight = GetAllTextsToHighlight());
            }
            private set
            {
                // This is a reference comparison, so only the same dictionary instance, or null
                // set over null, is skipped.
                if (_textsToHighlight == value) return;
                _textsToHighlight = value;
                RaisePropertyChanged(() => TextsToHighlight);
            }
        }

        /// <summary>
        /// Default settings
        /// </summary>
        private Setting SettingDefault()
        {
            // Used only when no setting is stored for the current user. The object is built in
            // memory and the constructor does not save it.
            return new Setting
            {
                UserId = AppConfig.User.UserId,
                AppAutoUpdates = true,
                SitesAutoUpdates = true,
                ShowTips = false,
                SkinName = InterfaceSkin.SkinDark.ToString(),
                HighlightProjectCategories = true,
                ProjectCategoriesHighlightColor = "#FF00DC"
            };
        }
        /// <summary>
        /// Get all texts to highlight and change to dictionary by pair color and list of highlight texts
        /// </summary>
        private Dictionary<string, List<HighlightText>> GetAllTextsToHighlight()
        {
            // Only texts that are active and enabled, in a group that is also active and enabled,
            // are kept. ToList loads them before grouping so the grouping runs in memory. The key
            // is the group color, so groups that share a color are merged into one list.
            return _dataService.GetEntities<HighlightText>(
                t =>
                    t.IsActive == true && t.IsEnabled == true && t.HighlightTextGroup.IsActive == true &&
                    t.HighlightTextGroup.IsEnabled == true).ToList().GroupBy(u => u.HighlightTextGroup.Color)
                .ToDictionary(u => u.Key, u => u.ToList());
        }

        /// <summary>
        /// Configuration changed. Refresh after next use.
        /// </summary>
        public void TextsToHighlightChanged()
        {
            // The next read of TextsToHighlight queries the data service again.
            TextsToHighlight = null;
        }

        #endregion

        /// <summary>
        /// UserSettings constructor
        /// </summary>
        public UserSettings(IDataService dataService)
        {
            // This must be assigned before the next line, which uses the data service. AppConfig
            // is also resolved there on first use.
            _dataService = dataService;
            // Writes the field directly, so no PropertyChanged is raised during construction.
            _setting = _dataService.GetSetting(AppConfig.User.UserId) ?? SettingDefault();
        }

    }
}
