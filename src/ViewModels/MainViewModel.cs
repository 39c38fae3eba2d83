/*
 * Main window view model that runs startup work and exposes license-unlock and update state to the
 * UI. The constructor records the installed version in the data service and starts site loading.
 * When the window loads it checks the saved license, sends pending project URLs to a report
 * server, closes the splash screen and looks for a newer version. The update check downloads an
 * installer, verifies its MD5 hash, stores an unfinished AppUpdate row and launches the installer.
 * On the next start, initializeApp marks that row finished.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;

using CefSharp.Wpf.Example.Helpers;
using CefSharp.Wpf.Example.Models;

using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;

using CommonServiceLocator;

using Newtonsoft.Json.Linq;

namespace CefSharp.Wpf.Example.ViewModels {
    using CefSharp.Wpf.Example.Enums;
    using CefSharp.Wpf.Example.MessageInfrastructure;

    public class MainViewModel : ViewModelBase {
        private readonly IDataService _dataService;

        private AppConfig _appConfig;

        /// <summary>
        /// Resolved from the service locator on first access and cached in the field after that.
        /// </summary>
        public AppConfig AppConfig => _appConfig ?? (_appConfig = ServiceLocator.Current.GetInstance<AppConfig>());

        private ProjectManager _browserProjectManager;

        public string WindowTitle => (AppVer.IsNoLogo ? string.Empty :  AppName.FullNameDisplay);

        public bool IsChangeSkinAvailable => true;

        public bool IsNoLogo => AppVer.IsNoLogo;

        public ProjectManager BrowserProjectManager => _browserProjectManager ?? (_browserProjectManager = ServiceLocator.Current.GetInstance<ProjectManager>());

        private RelayCommand _mainWindowLoadedCommand;

        /// <summary>
        /// Steps run in order: variables are initialized before the license check, and the splash
        /// screen closes after the report send starts. sendReportProjects and
        /// checkIsNewAppVerisonAvailable are async void, so both run without being awaited and
        /// their errors are not caught here.
        /// </summary>
        public RelayCommand MainWindowLoadedCommand => _mainWindowLoadedCommand ?? (_mainWindowLoadedCommand = new RelayCommand(
            () => {
                VariablesTable.Init(_dataService);
                AppVer.SiteBuildinDatabase = _dataService.GetLastFinishedDataDatabaseUpdate((long)DataDatabaseUpdateTypeId.Sites);
                // The unlock form is shown only when no saved license matches its generated key.
                IsUnlockFormVisible = !isValidSavedLiceseKey();
                sendReportProjects();
                SplashScreenAnimated.Close();

                checkIsNewAppVerisonAvailable();
            }
        ));
        
        private RelayCommand _updateAppCommand;

        /// <summary>
        /// Passing false skips the Yes/No prompt, so a verified newer installer is launched at
        /// once.
        /// </summary>
        public RelayCommand UpdateAppCommand => _updateAppCommand ?? (_updateAppCommand = new RelayCommand(() => {
                checkIsNewAppVerisonAvailable(false);
            }
        ));
        
        private bool _isAppUpdateAvailable;

        private bool _isSitesDatabaseUpdateAvailable;

        /// <summary>
        /// Computed value with no field; both flag setters raise a change for it so bindings
        /// refresh.
        /// </summary>
        public bool IsUpdateAvailable => IsAppUpdateAvailable || IsSitesDatabaseUpdateAvailable;

        public bool IsAppUpdateAvailable {
            get {
                return _isAppUpdateAvailable;
            }
            set {
                if (_isAppUpdateAvailable == value) {
                    return;
                }

                // Set already raises the change for this property; the next call adds the computed
                // IsUpdateAvailable.
                Set(ref _isAppUpdateAvailable, value);
                RaisePropertyChanged(nameof(IsUpdateAvailable));
                RaisePropertyChanged(nameof(IsAppUpdateAvailable));
            }
        }

        public bool IsSitesDatabaseUpdateAvailable {
            get {
                return _isSitesDatabaseUpdateAvailable;
            }
            set {
                if (_isSitesDatabaseUpdateAvailable == value) {
                    return;
                }

                Set(ref _isSitesDatabaseUpdateAvailable, value);
                RaisePropertyChanged(nameof(IsUpdateAvailable));
                RaisePropertyChanged(nameof(IsSitesDatabaseUpdateAvailable));
            }
        }

        private bool _isUnlockFormVisible;
        public bool IsUnlockFormVisible {
            get {
                return _isUnlockFormVisible;
            }
            set {
                if (_isUnlockFormVisible == value) {
                    return;
                }

                Set(ref _isUnlockFormVisible, value);
                RaisePropertyChanged();
            }
        }

        private License _licenseSaved;

        private string _licenseOwner;

        public string LicenseOwner {
            get {
                return _licenseOwner;
            }
            set {
                if (string.Equals(_licenseOwner, value, StringComparison.Ordinal)) {
                    return;
                }

                Set(ref _licenseOwner, value);
                // Also notifies a change for UnlockCommand, so bindings to the command re-read it
                // after either input field changes.
                RaisePropertyChanged(nameof(UnlockCommand));
                RaisePropertyChanged();
            }
        }

        private string _licenseKey;

        public string LicenseKey {
            get {
                return _licenseKey;
            }
            set {
                if (string.Equals(_licenseKey, value, StringComparison.Ordinal)) {
                    return;
                }

                Set(ref _licenseKey, value);
                RaisePropertyChanged(nameof(UnlockCommand));
                RaisePropertyChanged();
            }
        }

        private RelayCommand _unlockCommand;
        /// <summary>
        /// The key is accepted only if it equals the key generated from the trimmed owner name. A
        /// match reuses the previously loaded license object when there is one, so the saved row is
        /// updated rather than duplicated. The record is stored and the form hidden before
        /// AppLicense is set.
        /// </summary>
        public RelayCommand UnlockCommand => _unlockCommand ?? (_unlockCommand = new RelayCommand(
                () => {
                    var ownerTrimed = LicenseOwner.Trim();
                    var licenseKeyTrimed = LicenseKey.Trim();

                    if (string.IsNullOrEmpty(LicenseOwner) || string.IsNullOrEmpty(LicenseKey)) {
                        return;
                    }

                    var key1 = generateLiceseKey1(ownerTrimed);
                    
                    if (licenseKeyTrimed != key1) {
                        return;
                    }

                    var license = _licenseSaved ?? new License();
                    license.Owner = ownerTrimed;
                    license.Key1 = licenseKeyTrimed;
                    license.UserId = AppConfig.User.UserId;

                    saveLiceseKey(license);

                    IsUnlockFormVisible = false;

                    AppLicense.LicensedTo = license;
                },
                () => !string.IsNullOrEmpty(LicenseOwner) && !string.IsNullOrEmpty(LicenseKey)
            ));

        /// <summary>
        /// Has a side effect: it caches the loaded license in _licenseSaved, which UnlockCommand
        /// later reuses. AppLicense is set only when the stored Key1 matches the key generated from
        /// the stored owner.
        /// </summary>
        private bool isValidSavedLiceseKey() {
            _licenseSaved = _dataService.GetLicense(AppConfig.User);

            if (_licenseSaved == null) {
                return false;
            }

            
            var license = generateLiceseKey1(_licenseSaved.Owner);

            if (_licenseSaved.Key1 == license) {
                AppLicense.LicensedTo = _licenseSaved;

                return true;
            }

            return false;
        }

        /// <summary>
        /// Passes the owner with fixed remaining arguments, so the same owner always yields the
        /// same key.
        /// </summary>
        private string generateLiceseKey1(string owner) {
            var kod = "";
            var major = "";
            var keyVariant = 18;
            var key = RegCodes.CalculateUnblockKey1(owner, kod, major, keyVariant);

            return key;
        }

        private void saveLiceseKey(License license) {
            _dataService.AddOrUpdateLicense(license);
        }

        /// <summary>
        /// Compares the newest stored AppUpdate with the hard-coded version to decide whether to
        /// add a record, finish one, or leave the table unchanged. Either parse failure shows an
        /// error and returns early, so site loading and report sending are skipped.
        /// </summary>
        private void initializeApp() {
            var melveren = new Melveren(_dataService);
            AppVariables.MelverenEidep = melveren.MelverenEidep;

            var lastAppUpdate = _dataService.GetLastAppUpdate();
            var appVersionThis = "2.0.3.0";

            // First run: no update history exists, so a finished record for this version is
            // written and melveren.AppRun is called.
            if (lastAppUpdate == null) {
                _dataService.AddEntity(new AppUpdate {
                    IsUpdatedByUpdater = false,
                    IsFinished = true,
                    Version = appVersionThis,
                    IsFreeVersion = true,
                    EndUpdateDate = DateTime.Now,
                    CreateDate = DateTime.Now,
                    UpdateUserId = AppConfig.User.UserId
                });

                melveren.AppRun();
            } else {
                Version lastAppUpdateVer;
                if (!Version.TryParse(lastAppUpdate.Version, out lastAppUpdateVer)) {
                    MessageBox.Show(string.Format(LangTexts.GetTranslateText("LNG_INFO/ERROR_NO"), "3##"), LangTexts.GetTranslateText("LNG_INFO/ERROR"), MessageBoxButton.OK, MessageBoxImage.Error);

                    return;
                }

                Version appVersion;
                if (!Version.TryParse(appVersionThis, out appVersion)) {
                    MessageBox.Show(string.Format(LangTexts.GetTranslateText("LNG_INFO/ERROR_NO"), "4"), LangTexts.GetTranslateText("LNG_INFO/ERROR"), MessageBoxButton.OK, MessageBoxImage.Error);

                    return;
                }

                if (appVersion == lastAppUpdateVer && lastAppUpdate.IsUpdatedByUpdater && !lastAppUpdate.IsFinished) {
                    lastAppUpdate.EndUpdateDate = DateTime.Now;
                    lastAppUpdate.IsFinished = true;

                    _dataService.UpdateEntity(lastAppUpdate);
                } else if (appVersion > lastAppUpdateVer || (appVersion == lastAppUpdateVer && !lastAppUpdate.IsFreeVersion)) {
                    _dataService.AddEntity(new AppUpdate {
                        IsUpdatedByUpdater = false,
                        IsFinished = true,
                        Version = appVersionThis,
                        IsFreeVersion = true,
                        EndUpdateDate = DateTime.Now,
                        CreateDate = DateTime.Now,
                        UpdateUserId = AppConfig.User.UserId
                    });
                }
            }

            new SitesLoadFromFile(_dataService, AppConfig).Start();

            melveren.SendReportsToSever();
        }

        /// <summary>
        /// Expects JSON with ver, fileName, fileHash and a downloadUrls array. Empty replies and
        /// unparsable JSON return silently, while an unparsable version shows a numbered error.
        /// </summary>
        private async void checkIsNewAppVerisonAvailable(bool showMessageBoxConfirmation = true) {
            var jsonString = await Download.TextFromUrl(AppUrl.UrlCheckAppNewVersion);

            if (string.IsNullOrWhiteSpace(jsonString))
                return;

            dynamic jsonData;
            try {
                jsonData = JObject.Parse(jsonString);
            } catch {
                return;
            }

            Version serverVersion;
            if (!Version.TryParse((string)jsonData.ver, out serverVersion)) {
                MessageBox.Show(string.Format(LangTexts.GetTranslateText("LNG_INFO/ERROR_NO"), "1"), LangTexts.GetTranslateText("LNG_UPDATE/APPLICATION"), MessageBoxButton.OK, MessageBoxImage.Error);

                return;
            }

            Version appVer;
            if (!Version.TryParse(AppVer.Version, out appVer)) {
                MessageBox.Show(string.Format(LangTexts.GetTranslateText("LNG_INFO/ERROR_NO"), "2"), LangTexts.GetTranslateText("LNG_UPDATE/APPLICATION"), MessageBoxButton.OK, MessageBoxImage.Error);

                return;
            }

            if (serverVersion > appVer && jsonData.fileName != null) {
                string fileName = jsonData.fileName;
                string fileHash = jsonData.fileHash;

                // Names holding invalid file-name characters, which include the directory
                // separators, are rejected, as are "." and "..". This keeps the combined path a
                // plain file name inside the temporary directory.
                if (string.IsNullOrWhiteSpace(fileName) || fileName.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || fileName == "." || fileName == "..") {
                    return;
                }

                if (string.IsNullOrWhiteSpace(fileHash)) {
                    return;
                }

                var pathUpdaterFile = Path.Combine(Paths.DirTemporary, fileName);
                var pathLogFile = pathUpdaterFile + ".log.txt";

                // Each URL is used as a prefix and the file name is appended. With three entries,
                // random.Next(3) returns 0 to 2, picking one mirror.
                List<string> fileUrls = jsonData.downloadUrls.ToObject<List<string>>();

                int countFileUrls = fileUrls.Count();
                if (countFileUrls == 0) {
                    return;
                }

                Random random = new Random();

                var updaterFileUrl = fileUrls.ElementAt(random.Next(countFileUrls)).Trim() + fileName;

                // An installer already present with a matching hash is reused without downloading
                // again. The hash comparison ignores case and trims the expected value.
                if (!File.Exists(pathUpdaterFile) || !string.Equals(fileHash.Trim(), Crypto.MD5forFile(pathUpdaterFile), StringComparison.OrdinalIgnoreCase)) {
                    await Download.FileFromUrl(updaterFileUrl, pathUpdaterFile);
                }

                // Rechecks after the download; a missing or mismatched file ends the check without
                // raising the update flag.
                if (!File.Exists(pathUpdaterFile) || !string.Equals(fileHash.Trim(), Crypto.MD5forFile(pathUpdaterFile), StringComparison.OrdinalIgnoreCase)) {
                    return;
                }

                IsAppUpdateAvailable = true;

                var messRes = string.Format(LangTexts.GetTranslateText("LNG_UPDATE/NEW_VERSION_APPLICATION_AVAILABLE"), serverVersion);
                if (!showMessageBoxConfirmation || MessageBox.Show(messRes, LangTexts.GetTranslateText("LNG_UPDATE/APPLICATION"), MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes) {
                    // This row is unfinished and marked as written by the updater. initializeApp
                    // closes it on a later start once the running version equals the server
                    // version.
                    _dataService.AddEntity(new AppUpdate {
                        IsFinished = false,
                        IsUpdatedByUpdater = true,
                        Version = serverVersion.ToString(),
                        IsFreeVersion = true,
                        UpdaterFilePath = pathUpdaterFile,
                        UpdaterLogFilePath = pathLogFile,
                        CreateDate = DateTime.Now,
                        UpdateUserId = AppConfig.User.UserId
                    });

                    System.Diagnostics.ProcessStartInfo sInfo = new System.Diagnostics.ProcessStartInfo();
                    sInfo.FileName = pathUpdaterFile;
                    // The installer gets silent-install switches, the application directory as its
                    // target and the log file path.
                    sInfo.Arguments = string.Format("/SILENT /DIR=\"{0}\" /NORESTART /NOICONS /NOCANCEL /LOG=\"{1}\"", Paths.DirAppLocation, pathLogFile);
                    try {
                        using (System.Diagnostics.Process.Start(sInfo)) {

                            // The main window closes right after the process starts so the
                            // installer can replace the application files. If the start fails, the
                            // exception message is shown and the window stays open.
                            Application.Current.MainWindow.Close();
                        }
                    } catch (Exception e) {
                        MessageBox.Show(e.Message, LangTexts.GetTranslateText("LNG_UPDATE/APPLICATION"), MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
                
            }
        }

        /// <summary>
        /// Only projects whose URL passes Url.IsValid are reported and updated; the rest keep their
        /// current status.
        /// </summary>
        private async void sendReportProjects() {
            var projectsToSend = _dataService.GetProjectsToSendAsServerReportProjects().ToList();

            if (projectsToSend.Count() == 0) {
                return;
            }

            var newValidUrls = projectsToSend.Where(p => Url.IsValid(p.Url)).ToArray();
            if (newValidUrls.Count() == 0) {
                return;
            }

            // Duplicate URLs are sent once, for example two projects with the same address yield
            // one entry.
            var uniqueUrls = newValidUrls.Select(x => x.Url).Distinct().ToArray();

            var serverReportProjects = new ServerReportProjects {
                Urls = uniqueUrls
            };

            var serverReportResult = await ServerReportSender.Send(serverReportProjects);

            // A connection failure still counts as sent, but with its own status, and every valid
            // project gets the same status value.
            var serverReportSendStatus = ServerReportSendStatus.SendedProperly;
            if (!serverReportResult.IsConnectionSuccess) {
                serverReportSendStatus = ServerReportSendStatus.SendedButConnectionError;
            }

            List<Project> projectsToUpdate = newValidUrls.Select(prj => {
                prj.ServerReportSendStatus = (int)serverReportSendStatus;

                return prj;
            }).ToList();

            _dataService.UpdateEntities(projectsToUpdate);
        }

        /// <summary>
        /// initializeApp runs synchronously inside the constructor, before any window event. The
        /// messenger handler saves licenses sent with the "SAVE_LICENSE" token.
        /// </summary>
        public MainViewModel(IDataService dataService) :base() {
            _dataService = dataService;

            initializeApp();

            Messenger.Default.Register<MessageLicense>(this, "SAVE_LICENSE", (message) => {
                var license = message.LicenseMsg;

                saveLiceseKey(license);
            });
        }
    }
}
