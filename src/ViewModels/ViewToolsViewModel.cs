/*
 * Backs the tools dialog as an MVVM Light view model, exposing string and collection properties
 * with change notification and relay commands that are each built once, on first read.
 * ShowViewToolsCommand creates and shows a ViewTools window modally and keeps it in a field, which
 * CloseViewCommand later closes, so closing depends on a show having run first. The config tab
 * reads application paths and opens a folder through the shell. The icons tab lists sorted
 * resource keys and copies a chosen name to the clipboard. Private helpers refill the observable
 * lists from the injected data service.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using CefSharp.Wpf.Example.Helpers;
using CefSharp.Wpf.Example.Models;
using CefSharp.Wpf.Example.Views;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using CommonServiceLocator;

namespace CefSharp.Wpf.Example.ViewModels
{
    public class ViewToolsViewModel : ViewModelBase
    {
        /// <summary>
        /// Created up front so the loaders can clear and refill it in place without a null check.
        /// </summary>
        private ObservableCollection<Variable> _variablesList = new ObservableCollection<Variable>();
        private ObservableCollection<ServerMelverenReport> _serverMelverenReportsList = new ObservableCollection<ServerMelverenReport>();
        /// <summary>
        /// A plain Dictionary raises no change events, so bound views see a change only when a
        /// whole new dictionary is assigned through TablesList.
        /// </summary>
        private Dictionary<string, Type> _tablesList = new Dictionary<string, Type>();

        private string _licensedToName = "aaa";
        private string _textToEncode = "abc";

        /// <summary>
        /// Overwritten each time ShowViewToolsCommand runs, so CloseViewCommand closes only the
        /// most recently created window.
        /// </summary>
        private ViewTools window;
        /// <summary>
        /// Assigned once in the constructor; the private loaders read all their data through it.
        /// </summary>
        private readonly IDataService _dataService;
        private AppConfig _appConfig;
        private RelayCommand _showViewToolsCommand;
        private RelayCommand _closeViewCommand;
        #region TAB LICENSE
        private string _licensedKey;
        private string _textEncoded;
        private RelayCommand _unlockCommand;
        private RelayCommand _encodeTextCommand;
        private RelayCommand<string> _changeSelectedResourceIconNameCommand;
        private RelayCommand<object> _encryptDatabaseCommand;
        #endregion
        #region TAB TEST
        private RelayCommand _testCommand;
        private RelayCommand _refreshDbItemsCommand;
        #endregion
        #region Icons
        private bool _contextMenuIsOpen;
        private string _contextMenuResourceName;
        private ObservableCollection<string> _resourceIconNames;
        private string _selectedResourceIconName;
        #endregion
        #region TAB CONFIG
        private RelayCommand<string> _openDirectoryPathCommand;
        private ObservableCollection<string> _projectGroupColors;
        #endregion


        public AppConfig AppConfig
        {
            get
            {
                // Resolved from the service locator on the first read and cached, so every later
                // read returns that same instance.
                return _appConfig ?? (_appConfig = ServiceLocator.Current.GetInstance<AppConfig>());
            }
        }

        public ObservableCollection<Variable> VariablesList
        {
            get { return _variablesList; }
            set
            {
                // ObservableCollection does not override Equals, so this is a reference check:
                // assigning the same instance is ignored, but a different instance with identical
                // items still raises a notification.
                if (Equals(_variablesList, value)) return;
                _variablesList = value;
                RaisePropertyChanged();
            }
        }

        public ObservableCollection<ServerMelverenReport> ServerMelverenReportsList
        {
            get { return _serverMelverenReportsList; }
            set
            {
                if (Equals(_serverMelverenReportsList, value)) return;
                _serverMelverenReportsList = value;
                RaisePropertyChanged();
            }
        }

        public Dictionary<string, Type> TablesList
        {
            get { return _tablesList; }
            set
            {
                if (Equals(_tablesList, value)) return;
                _tablesList = value;
                RaisePropertyChanged();
            }
        }


        public RelayCommand ShowViewToolsCommand
        {
            get
            {
                // Built on the first read and cached in its field, so bindings share one command;
                // every command below follows this pattern.
                return _showViewToolsCommand ?? (_showViewToolsCommand = new RelayCommand(() =>
                    {
                        // A new window is made on every run, and ShowDialog blocks until that
                        // window closes.
                        window = new ViewTools();
                        window.ShowDialog();
                    }));
            }
        }

        public RelayCommand CloseViewCommand
        {
            get
            {
                return _closeViewCommand ?? (_closeViewCommand = new RelayCommand(() =>
                {
                    // The window kept by ShowViewToolsCommand.
                    window.Close();
                }));
            }
        }


        #region TAB LICENSE

        public string LicensedToName
        {
            get { return _licensedToName; }
            set
            {
                // The ordinal comparison is case-sensitive, so changing "abc" to "ABC" counts as a
                // change and passes through.
                if (string.Equals(_licensedToName, value, StringComparison.Ordinal)) return;
                Set(ref _licensedToName, value);
                RaisePropertyChanged();
            }
        }

        public string LicensedKey
        {
            get { return _licensedKey; }
            set
            {
                if (string.Equals(_licensedKey, value, StringComparison.Ordinal)) return;
                Set(ref _licensedKey, value);
                RaisePropertyChanged();
            }
        }

        public string TextToEncode
        {
            get { return _textToEncode; }
            set
            {
                if (string.Equals(_textToEncode, value, StringComparison.Ordinal)) return;
                Set(ref _textToEncode, value);
                RaisePropertyChanged();
            }
        }

        public string TextEncoded
        {
            get { return _textEncoded; }
            set
            {
                if (string.Equals(_textEncoded, value, StringComparison.Ordinal)) return;
                Set(ref _textEncoded, value);
                RaisePropertyChanged();
            }
        }

        public RelayCommand UnlockCommand
        {
            get
            {
                return _unlockCommand ?? (_unlockCommand = new RelayCommand(() =>
                    {
                    }));
            }
        }

        public RelayCommand EncodeTextCommand
        {
            get
            {
                return _encodeTextCommand ?? (_encodeTextCommand = new RelayCommand(() =>
                    {
                    }));
            }
        }

        public RelayCommand<string> ChangeSelectedResourceIconNameCommand
        {
            get
            {
                return _changeSelectedResourceIconNameCommand ?? (_changeSelectedResourceIconNameCommand = new RelayCommand<string>(selectedText =>
                    {
                        // Clipboard.SetText throws on null, so the command parameter must be a
                        // non-null string.
                        System.Windows.Clipboard.SetText(selectedText);
                    }));
            }
        }

        public RelayCommand<object> EncryptDatabaseCommand
        {
            get
            {
                return _encryptDatabaseCommand ?? (_encryptDatabaseCommand = new RelayCommand<object>(o =>
                    {

                    }));
            }
        }

        #endregion

        #region TAB TEST

        public RelayCommand TestCommand
        {
            get
            {
                return _testCommand ?? (_testCommand = new RelayCommand(() =>
                    {

                    }));
            }
        }

        public RelayCommand RefreshDbItemsCommand
        {
            get
            {
                return _refreshDbItemsCommand ?? (_refreshDbItemsCommand = new RelayCommand(() =>
                    {
                    }));
            }
        }

        #endregion

        #region TAB ICONS

        public bool ContextMenuIsOpen
        {
            get { return _contextMenuIsOpen; }
            set
            {
                // An unchanged value returns early, so re-setting the same state raises no
                // notification.
                if (_contextMenuIsOpen == value) return;
                Set(ref _contextMenuIsOpen, value);
                RaisePropertyChanged();
            }
        }

        public string ContextMenuResourceName
        {
            get { return _contextMenuResourceName; }
            set
            {
                if (string.Equals(_contextMenuResourceName, value, StringComparison.Ordinal)) return;
                Set(ref _contextMenuResourceName, value);
                RaisePropertyChanged();
            }
        }

        public ObservableCollection<string> ResourceIconNames
        {
            get
            {
                // Keys are read from the icons resource file only on the first access, sorted with
                // the default string comparer, and then cached for the life of this view model.
                return _resourceIconNames ?? (_resourceIconNames = new ObservableCollection<string>(
                    from i in ResourcesManager.GetKeysFromResourceFile("Resources/icons.xaml")
                    orderby i
                    select i));
            }
        }

        public string SelectedResourceIconName
        {
            get { return _selectedResourceIconName; }
            set
            {
                if (string.Equals(_selectedResourceIconName, value, StringComparison.Ordinal)) return;
                Set(ref _selectedResourceIconName, value);
                RaisePropertyChanged();
            }
        }

        #endregion

        #region TAB CONFIG

        public string PathDirAppLocation
        {
            // Read through to Paths on every access; the view is not notified if that value
            // changes.
            get { return Paths.DirAppLocation; }
        }

        public string PathFileDataBase
        {
            get { return Paths.FileDataBase; }
        }
        public RelayCommand<string> OpenDirectoryPathCommand
        {
            get
            {
                return _openDirectoryPathCommand ?? (_openDirectoryPathCommand = new RelayCommand<string>(path =>
                {
                    // An existing file path is turned into its containing folder, so passing
                    // PathFileDataBase opens the folder that holds the database. A directory path
                    // passes through unchanged, because File.Exists is false for directories.
                    if (File.Exists(path)) path = Path.GetDirectoryName(path);
                    Process.Start(path);
                }));
            }
        }

        public ObservableCollection<string> ProjectGroupColors
        {
            get
            {
                // The colour list is copied into an observable collection once; later reads reuse
                // that copy.
                return _projectGroupColors ?? (_projectGroupColors = new ObservableCollection<string>(AppColors.GetSimpleColors()));
            }
        }

        #endregion

        private void GetVariables()
        {
            // The list is cleared and refilled rather than replaced, so bound views keep the same
            // collection and receive a change event for each add.
            VariablesList.Clear();
            // Only entities whose IsActive is true are loaded; inactive variables never reach the
            // list.
            var list = _dataService.GetEntities<Variable>(p => p.IsActive == true);
            foreach (var variable in list)
            {
                VariablesList.Add(variable);
            }
        }

        private void GetServerMelverenReports()
        {
            // This uses the same clear-then-add pattern as GetVariables, so any existing binding
            // to the collection stays valid.
            ServerMelverenReportsList.Clear();
            var list = _dataService.GetServerMelverenReports(true);
            foreach (var report in list)
            {
                ServerMelverenReportsList.Add(report);
            }
        }

        /// <summary>
        /// The constructor only stores the service, so the lists stay empty until a loader runs.
        /// </summary>
        public ViewToolsViewModel(IDataService dataService) { _dataService = dataService; }
    }
}
