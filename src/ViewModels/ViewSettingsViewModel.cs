using System.Collections.ObjectModel;
using System.Windows;
using CefSharp.Wpf.Example.Models;
using CefSharp.Wpf.Example.Enums;
using CefSharp.Wpf.Example.Helpers;
using CefSharp.Wpf.Example.Views;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using System.ComponentModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;
using System.Windows.Input;
using CommonServiceLocator;

namespace CefSharp.Wpf.Example.ViewModels
{
    public class ViewSettingsViewModel : ViewModelBase
    {
        private ViewSettings window;

        private readonly IDataService _dataService;

        private AppConfig _appConfig;
        public AppConfig AppConfig { get { return _appConfig ?? (_appConfig = ServiceLocator.Current.GetInstance<AppConfig>()); } }

        private UserSettings _userSettings;
        public UserSettings UserSettings { get { return _userSettings ?? (_userSettings = ServiceLocator.Current.GetInstance<UserSettings>()); } }

        public bool IsDebugMode
        {
            get
            {
#if DEBUG
                return true;
#endif
                return false;
            }
        }

        public bool IsDebugOrDebugProdMode
        {
            get
            {
#if DebugOrDebugProd
                return true;
#endif
                return false;
            }
        }

        private void SettingSaveChanges()
        {
            UserSettings.Setting.ModifyDate = DateTime.Now;
            if (UserSettings.Setting.SettingId != 0)
                _dataService.UpdateEntity(UserSettings.Setting);
            else
                _dataService.AddEntity(UserSettings.Setting);
        }

        private Settings _settings;
        public Settings Settings { get { return _settings; } }

        private ObservableCollection<string> _colors;
        public ObservableCollection<string> Colors { get { return _colors ?? (_colors = new ObservableCollection<string>(AppColors.GetSimpleColors())); } }

        private ListItemsManager<HighlightTextGroup> _higlightTextGroupsItemsManager;
        public ListItemsManager<HighlightTextGroup> HiglightTextGroupsItemsManager
        {
            get { return _higlightTextGroupsItemsManager; }
            set
            {
                if (Equals(_higlightTextGroupsItemsManager, value)) return;
                Set(() => HiglightTextGroupsItemsManager, ref _higlightTextGroupsItemsManager, value);
                RaisePropertyChanged(() => HiglightTextGroupsItemsManager);
            }
        }

        private ObservableCollection<HighlightTextGroup> _highlightTextGroups;

        public ObservableCollection<HighlightTextGroup> HighlightTextGroups
        {
            get { return _highlightTextGroups; }
            set
            {
                if (Equals(_highlightTextGroups, value)) return;
                _highlightTextGroups = value;
                RaisePropertyChanged(() => HighlightTextGroups);
            }
        }

        private void GetHighlightTextGroups()
        {
            HighlightTextGroups.Clear();
            var highlightTextGroups = _dataService.GetHighlightTextGroups();
            foreach (var highlightTextGroup in highlightTextGroups) HighlightTextGroups.Add(highlightTextGroup);
        }

        private void ChangeHighlightTextGroup(HighlightTextGroup NewHighlightTextGroup)
        {
            if (NewHighlightTextGroup != null) GetHighlightTexts(NewHighlightTextGroup);
        }


        public ListItemsManager<HighlightText> HiglightTextsItemsManager
        {
            get { return _higlightTextsItemsManager; }
            set
            {
                if (Equals(_higlightTextsItemsManager, value)) return;
                Set(() => HiglightTextsItemsManager, ref _higlightTextsItemsManager, value);
                RaisePropertyChanged(() => HiglightTextsItemsManager);
            }
        }

        private ListItemsManager<HighlightText> _higlightTextsItemsManager;
        private ObservableCollection<HighlightText> _highlightTexts;

        public ObservableCollection<HighlightText> HighlightTexts
        {
            get { return _highlightTexts; }
            set
            {
                if (Equals(_highlightTexts, value)) return;
                _highlightTexts = value;
                RaisePropertyChanged(() => HighlightTexts);
            }
        }

        private void GetHighlightTexts(HighlightTextGroup highlightTextGroup)
        {
            HighlightTexts.Clear();
            if (highlightTextGroup == null) return;
            var highlightTexts = _dataService.GetHighlightTexts(highlightTextGroup);
            foreach (var highlightText in highlightTexts) HighlightTexts.Add(highlightText);
        }


        public ListItemsManager<FormFieldGroup> FormFieldGroupsItemsManager
        {
            get { return _formFieldGroupsItemsManager; }
            set
            {
                if (Equals(_formFieldGroupsItemsManager, value)) return;
                Set(() => FormFieldGroupsItemsManager, ref _formFieldGroupsItemsManager, value);
                RaisePropertyChanged(() => FormFieldGroupsItemsManager);
            }
        }

        private ListItemsManager<FormFieldGroup> _formFieldGroupsItemsManager;
        private ObservableCollection<FormFieldGroup> _formFieldGroups;
        public ObservableCollection<FormFieldGroup> FormFieldGroups
        {
            get { return _formFieldGroups; }
            set
            {
                if (Equals(_formFieldGroups, value)) return;
                _formFieldGroups = value;
                RaisePropertyChanged(() => FormFieldGroups);
            }
        }

        private ObservableCollection<FormFieldGroup> _formFieldGroupsBuildIn;
        public ObservableCollection<FormFieldGroup> FormFieldGroupsBuildIn
        {
            get { return _formFieldGroupsBuildIn; }
            set
            {
                if (Equals(_formFieldGroupsBuildIn, value)) return;
                _formFieldGroupsBuildIn = value;
                RaisePropertyChanged(() => FormFieldGroupsBuildIn);
            }
        }

        private ObservableCollection<FormFieldGroup> _formFieldGroupsUserCreated;
        public ObservableCollection<FormFieldGroup> FormFieldGroupsUserCreated
        {
            get { return _formFieldGroupsUserCreated; }
            set
            {
                if (Equals(_formFieldGroupsUserCreated, value)) return;
                _formFieldGroupsUserCreated = value;
                RaisePropertyChanged(() => FormFieldGroupsUserCreated);
            }
        }

        private void GetFormFieldGroups(SiteType siteType)
        {
            FormFieldGroups.Clear();
            var formFieldGroups = _dataService.GetFormFieldGroups().Where(p => p.SiteTypeId == siteType.SiteTypeId);
            foreach (var formFieldGroup in formFieldGroups) FormFieldGroups.Add(formFieldGroup);
        }

        private void GetFormFieldGroupsBuildIn()
        {
            FormFieldGroupsBuildIn = new ObservableCollection<FormFieldGroup>(FormFieldGroups.Where(p => !p.IsUserCreated));
        }

        private void GetFormFieldGroupsUserCreated()
        {
            FormFieldGroupsUserCreated = new ObservableCollection<FormFieldGroup>(FormFieldGroups.Where(p => p.IsUserCreated));
        }

        private void ChangeFormFieldGroup(FormFieldGroup newFormFieldGroup)
        {
            if (newFormFieldGroup != null) GetFormFields(newFormFieldGroup);
        }


        public ListItemsManager<FormField> FormFieldsItemsManager
        {
            get { return _formFieldsItemsManager; }
            set
            {
                if (Equals(_formFieldsItemsManager, value)) return;
                Set(() => FormFieldsItemsManager, ref _formFieldsItemsManager, value);
                RaisePropertyChanged(() => FormFieldsItemsManager);
            }
        }

        private ListItemsManager<FormField> _formFieldsItemsManager;
        private ObservableCollection<FormField> _formFields;
        public ObservableCollection<FormField> FormFields
        {
            get { return _formFields; }
            set
            {
                if (Equals(_formFields, value)) return;
                _formFields = value;
                RaisePropertyChanged(() => FormFields);
            }
        }

        private void GetFormFields(FormFieldGroup formFieldGroup)
        {
            FormFields.Clear();
            if (formFieldGroup == null) return;
            var formFields = _dataService.GetFormFields(formFieldGroup);
            foreach (var formField in formFields) FormFields.Add(formField);
        }

        private Dictionary<FormFieldGroup, string> _allFormFieldsToFill;
        public Dictionary<FormFieldGroup, string> AllFormFieldsToFill
        {
            get { return _allFormFieldsToFill ?? (_allFormFieldsToFill = GetAllFormFieldsToFill()); }
            set
            {
                if (Equals(_allFormFieldsToFill, value)) return;
                _allFormFieldsToFill = value;
                RaisePropertyChanged(() => AllFormFieldsToFill);
            }
        }

        public Dictionary<FormFieldGroup, string> GetAllFormFieldsToFill()
        {
            return _dataService.GetFormFieldsCSSSelectors();
        }


        public ListItemsManager<SiteType> SiteTypesItemsManager
        {
            get { return _siteTypesItemsManager; }
            set
            {
                if (Equals(_siteTypesItemsManager, value)) return;
                Set(() => SiteTypesItemsManager, ref _siteTypesItemsManager, value);
                RaisePropertyChanged(() => ShowViewCommand);
                RaisePropertyChanged(() => SiteTypesItemsManager);
            }
        }

        private ListItemsManager<SiteType> _siteTypesItemsManager;

        private ObservableCollection<SiteType> _siteTypes;
        public ObservableCollection<SiteType> SiteTypes
        {
            get { return _siteTypes; }
            set
            {
                if (Equals(_siteTypes, value)) return;
                _siteTypes = value;
                RaisePropertyChanged(() => SiteTypes);
            }
        }

        private void GetSiteTypes()
        {
            SiteTypes.Clear();
            var siteTypes = _dataService.GetEntities<SiteType>(s => s.IsActive == true);
            foreach (var siteType in siteTypes) SiteTypes.Add(siteType);
        }


        private ICommand _loadSettingsCommand;
        public ICommand LoadSettingsCommand
        {
            get { return _loadSettingsCommand; }
            private set
            {
                if (Equals(_loadSettingsCommand, value)) return;
                _loadSettingsCommand = value;
                RaisePropertyChanged(() => LoadSettingsCommand);
            }
        }

        private ICommand _saveSettingsCommand;
        public ICommand SaveSettingsCommand
        {
            get { return _saveSettingsCommand; }
            private set
            {
                if (Equals(_saveSettingsCommand, value)) return;
                _saveSettingsCommand = value;
                RaisePropertyChanged(() => SaveSettingsCommand);
            }
        }


        private RelayCommand _showViewCommand;
        public RelayCommand ShowViewCommand
        {
            get
            {
                return _showViewCommand ?? (_showViewCommand = new RelayCommand(
                           () =>
                           {
                               window = new ViewSettings();
                               if (SiteTypesItemsManager.SelectedItem == null) SiteTypesItemsManager.SelectFirst();
                               window.ShowDialog();
                           }));
            }
        }

        private RelayCommand _changeSkinCommand;
        public RelayCommand ChangeSkinCommand
        {
            get
            {
                return _changeSkinCommand ?? (_changeSkinCommand = new RelayCommand(
                           () =>
                           {
                               UserSettings.Setting.SkinName = Skin.ApplyNext(UserSettings.Setting.SkinName);
                               SettingSaveChanges();
                           }));
            }
        }

        private RelayCommand _closeViewCommand;
        public RelayCommand CloseViewCommand
        {
            get
            {
                return _closeViewCommand ?? (_closeViewCommand = new RelayCommand(
                           () =>
                           {
                               window.Close();
                           }));
            }
        }

        private RelayCommand<CancelEventArgs> _windowClosingCommand;
        public RelayCommand<CancelEventArgs> WindowClosingCommand
        {
            get
            {
                return _windowClosingCommand ?? (_windowClosingCommand = new RelayCommand<CancelEventArgs>(
                           args =>
                           {
                               if (BindingOperations.GetSourceUpdatingBindings(window).Count > 0)
                               {
                                   foreach (BindingExpressionBase r in BindingOperations.GetSourceUpdatingBindings(window))
                                   {
                                       BindingExpression bindingExpression = BindingOperations.GetBindingExpression(r.Target, r.TargetProperty);
                                       Object source = bindingExpression.ResolvedSource;
                                       String sourcePropertyName = bindingExpression.ResolvedSourcePropertyName;
                                       r.UpdateSource();
                                   }
                                   SettingSaveChanges();
                               }
                           }));
            }
        }


        #region Constructors and Deconstructors

        public ViewSettingsViewModel(IDataService dataService)
        {
            _dataService = dataService;
            //Apply my skin
            if (UserSettings.Setting.SkinName != InterfaceSkin.SkinLight.ToString())
                Skin.Apply(UserSettings.Setting.SkinName);

            new SettingsLoadFromFile(_dataService, AppConfig).Start();
            _siteTypes = new ObservableCollection<SiteType>();
            GetSiteTypes();

            _highlightTextGroups = new ObservableCollection<HighlightTextGroup>();
            _highlightTexts = new ObservableCollection<HighlightText>();
            GetHighlightTextGroups();

            _formFieldGroups = new ObservableCollection<FormFieldGroup>();
            _formFieldGroupsBuildIn = new ObservableCollection<FormFieldGroup>();
            _formFieldGroupsUserCreated = new ObservableCollection<FormFieldGroup>();
            _formFields = new ObservableCollection<FormField>();
            GetFormFieldGroupsBuildIn();
            GetFormFieldGroupsUserCreated();

            _settings = new Settings();

            SiteTypesItemsManager = new ListItemsManager<SiteType>(SiteTypes, null, null, null);
            SiteTypesItemsManager.OnAfterChangeSelectedItemCommand = (oldSelectedItem, newSelectedItem) =>
            {
                GetFormFieldGroups(newSelectedItem);
                GetFormFieldGroupsBuildIn();
                GetFormFieldGroupsUserCreated();
                FormFieldGroupsItemsManager.SelectFirst();
            };


            #region HighlightTextGroup

            HiglightTextGroupsItemsManager = new ListItemsManager<HighlightTextGroup>(HighlightTextGroups,
                newItem =>
                {
                    return _dataService.AddEntity(newItem);
                },
                modifyItem =>
                {
                    _dataService.UpdateEntity(modifyItem);
                },
                deleteItem =>
                {
                    _dataService.UpdateEntity(deleteItem);
                }
                );

            HiglightTextGroupsItemsManager.OnBeforeAddItemCommand = newItem =>
            {
                newItem.CreateUserId = AppConfig.User.UserId;
                newItem.IsUserCreated = true;
                newItem.CreateDate = DateTime.Now;
                newItem.IsEnabled = true;
                newItem.IsActive = true;
            };

            HiglightTextGroupsItemsManager.OnAfterAddItemCommand = newItem =>
            {
                GetHighlightTexts(newItem);
            };

            HiglightTextGroupsItemsManager.OnCanAddItemCommand = newItem => newItem != null && !String.IsNullOrWhiteSpace(newItem.Name) && !String.IsNullOrWhiteSpace(newItem.Color);

            HiglightTextGroupsItemsManager.OnBeforeSaveItemCommand = (modifyItem, oldItem) =>
            {
                modifyItem.ModifyUserId = AppConfig.User.UserId;
                modifyItem.ModifyDate = DateTime.Now;
            };

            HiglightTextGroupsItemsManager.OnCanSaveItemCommand = modifyItem => modifyItem != null && !String.IsNullOrWhiteSpace(modifyItem.Name) && !String.IsNullOrWhiteSpace(modifyItem.Color);

            HiglightTextGroupsItemsManager.OnBeforeDeleteItemCommand = deleteItem =>
            {
                deleteItem.DeleteUserId = AppConfig.User.UserId;
                deleteItem.DeleteDate = DateTime.Now;
                deleteItem.IsActive = false;
            };

            HiglightTextGroupsItemsManager.OnAfterChangeSelectedItemCommand = (oldSelectedItem, newSelectedItem) =>
            {
                if (HiglightTextsItemsManager.IsItemInEditMode) HiglightTextsItemsManager.DisableEditModeSelectedItem();
                GetHighlightTexts(newSelectedItem);
                HiglightTextsItemsManager.SelectFirst();
            };

            HiglightTextGroupsItemsManager.OnAfterChangeItemsCollectionCommand = () =>
            {
                UserSettings.TextsToHighlightChanged();
            };

            #endregion HighlightTextGroup

            #region HighlightText

            HiglightTextsItemsManager = new ListItemsManager<HighlightText>(HighlightTexts,
                newItem =>
                {
                    return _dataService.AddEntity(newItem);
                },
                modifyItem =>
                {
                    _dataService.UpdateEntity(modifyItem);
                },
                deleteItem =>
                {
                    _dataService.UpdateEntity(deleteItem);
                }
                );

            HiglightTextsItemsManager.OnBeforeAddItemCommand = newItem =>
            {
                newItem.HighlightTextGroupId = HiglightTextGroupsItemsManager.SelectedItem.HighlightTextGroupId;
                newItem.CreateUserId = AppConfig.User.UserId;
                newItem.CreateDate = DateTime.Now;
                newItem.IsUserCreated = true;
                newItem.IsEnabled = true;
                newItem.IsActive = true;
            };

            HiglightTextsItemsManager.OnCanAddItemCommand = newItem => newItem != null && !String.IsNullOrWhiteSpace(newItem.Text);

            HiglightTextsItemsManager.OnBeforeSaveItemCommand = (modifyItem, oldItem) =>
            {
                modifyItem.ModifyUserId = AppConfig.User.UserId;
                modifyItem.ModifyDate = DateTime.Now;
            };

            HiglightTextsItemsManager.OnCanSaveItemCommand = modifyItem => modifyItem != null && !String.IsNullOrWhiteSpace(modifyItem.Text);

            HiglightTextsItemsManager.OnBeforeDeleteItemCommand = deleteItem =>
            {
                deleteItem.DeleteUserId = AppConfig.User.UserId;
                deleteItem.DeleteDate = DateTime.Now;
                deleteItem.IsActive = false;
            };

            HiglightTextsItemsManager.OnAfterChangeItemsCollectionCommand = () =>
            {
                UserSettings.TextsToHighlightChanged();
            };

            #endregion HighlightText

            #region FormFieldGroup

            FormFieldGroupsItemsManager = new ListItemsManager<FormFieldGroup>(FormFieldGroups,
                newItem =>
                {
                    return _dataService.AddEntity(newItem);
                },
                modifyItem =>
                {
                    _dataService.UpdateEntity(modifyItem);
                },
                deleteItem =>
                {
                    _dataService.UpdateEntity(deleteItem);
                }
                );

            FormFieldGroupsItemsManager.OnBeforeAddItemCommand = newItem =>
            {
                newItem.SiteTypeId = SiteTypesItemsManager.SelectedItem.SiteTypeId;
                newItem.IsUserCreated = true;
                newItem.CreateUserId = AppConfig.User.UserId;
                newItem.CreateDate = DateTime.Now;
                newItem.IsEnabled = true;
                newItem.IsActive = true;
            };

            FormFieldGroupsItemsManager.OnAfterAddItemCommand = newItem =>
            {
                GetFormFields(newItem);
                GetFormFieldGroupsUserCreated();
            };

            FormFieldGroupsItemsManager.OnCanAddItemCommand = newItem => newItem != null && !String.IsNullOrWhiteSpace(newItem.Name);

            FormFieldGroupsItemsManager.OnBeforeSaveItemCommand = (modifyItem, oldItem) =>
            {
                modifyItem.ModifyUserId = AppConfig.User.UserId;
                modifyItem.ModifyDate = DateTime.Now;
            };

            FormFieldGroupsItemsManager.OnCanSaveItemCommand = modifyItem => modifyItem != null && !String.IsNullOrWhiteSpace(modifyItem.Name);

            FormFieldGroupsItemsManager.OnBeforeDeleteItemCommand = deleteItem =>
            {
                deleteItem.DeleteUserId = AppConfig.User.UserId;
                deleteItem.DeleteDate = DateTime.Now;
                deleteItem.IsActive = false;
            };

            FormFieldGroupsItemsManager.OnAfterDeleteItemCommand = deletedItem =>
            {
                GetFormFieldGroupsUserCreated();
            };

            FormFieldGroupsItemsManager.OnAfterChangeSelectedItemCommand = (oldSelectedItem, newSelectedItem) =>
            {
                if (FormFieldsItemsManager.IsItemInEditMode) FormFieldsItemsManager.DisableEditModeSelectedItem();
                GetFormFields(newSelectedItem);
                FormFieldsItemsManager.SelectFirst();
            };

            FormFieldGroupsItemsManager.OnAfterChangeItemsCollectionCommand = () =>
            {
                AllFormFieldsToFill = null;
                UserSettings.FormFieldsCSSSelectorsChanged();
            };

            FormFieldGroupsItemsManager.OnCanDeleteItemCommand = selectedItem => selectedItem != null && selectedItem.IsUserCreated;

            FormFieldGroupsItemsManager.OnCanEditItemCommand = modifyItem => modifyItem != null && modifyItem.IsUserCreated;

            #endregion FormFieldGroup

            #region FormField

            FormFieldsItemsManager = new ListItemsManager<FormField>(FormFields,
                newItem =>
                {
                    return _dataService.AddEntity(newItem);
                },
                modifyItem =>
                {
                    _dataService.UpdateEntity(modifyItem);
                },
                deleteItem =>
                {
                    _dataService.UpdateEntity(deleteItem);
                }
                );

            FormFieldsItemsManager.OnBeforeAddItemCommand = newItem =>
            {
                newItem.FormFieldGroupId = FormFieldGroupsItemsManager.SelectedItem.FormFieldGroupId;
                newItem.IsUserCreated = true;
                newItem.CreateUserId = AppConfig.User.UserId;
                newItem.CreateDate = DateTime.Now;
                newItem.IsEnabled = true;
                newItem.IsActive = true;
            };

            FormFieldsItemsManager.OnCanAddItemCommand = newItem => newItem != null && !String.IsNullOrWhiteSpace(newItem.CSSSelector);

            FormFieldsItemsManager.OnBeforeSaveItemCommand = (modifyItem, oldItem) =>
            {
                modifyItem.ModifyUserId = AppConfig.User.UserId;
                modifyItem.ModifyDate = DateTime.Now;
            };

            FormFieldsItemsManager.OnCanSaveItemCommand = modifyItem => modifyItem != null && !String.IsNullOrWhiteSpace(modifyItem.CSSSelector);

            FormFieldsItemsManager.OnBeforeDeleteItemCommand = deleteItem =>
            {
                deleteItem.DeleteUserId = AppConfig.User.UserId;
                deleteItem.DeleteDate = DateTime.Now;
                deleteItem.IsActive = false;
            };

            FormFieldsItemsManager.OnAfterChangeItemsCollectionCommand = () =>
            {
                AllFormFieldsToFill = null;
                UserSettings.FormFieldsCSSSelectorsChanged();
            };

            #endregion FormField

            ChangeFormFieldGroup(FormFieldGroupsItemsManager.SelectFirst());
            ChangeHighlightTextGroup(HiglightTextGroupsItemsManager.SelectFirst());
        }

        #endregion Constructors and Deconstructors

    }
}
