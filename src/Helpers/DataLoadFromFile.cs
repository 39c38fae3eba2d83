using System;
using Ionic.Zip;
using Newtonsoft.Json.Linq;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows;
using CefSharp.Wpf.Example.Enums;
using CefSharp.Wpf.Example.Models;

namespace CefSharp.Wpf.Example.Helpers {
	/*
	 * Class: DataLoadFromFile
	 * Description: Abstract class for loading data from file. 
	 * Loads data from a zip file into the database.
	 * Properties:
	 * - abstract: string FileInfoPath
	 * - abstract: DataDatabaseUpdateTypeId
	 * Methods:
	 * - Start(): Every object derived from this class needs to call Start method so the loading and update proccess begins
	 * - Ctor(dataService, appConfig)
	 */
	public abstract class DataLoadFromFile {
		protected readonly IDataService _dataService;
		protected readonly AppConfig _appConfig;

		protected DataDatabaseUpdate _lastDataDatabaseUpdate;
		protected string _zipDataFileName = null;
		protected string _zipDataFilePath = null;
		protected string _zipExtractDirectory = null;

		protected JObject _settingsInfoJson = null;
        protected string _versionAtFile;
		protected Version _versionChangesAtFile = null;
		protected Version _versionlLastDataDatabaseUpdate = null;
		protected long? _parentDataDatabaseUpdateId = null;
		protected DataDatabaseUpdate _curentDataDatabaseUpdate = null;
		protected bool _isEncrypted = false;

		protected abstract string FileInfoPath { get; }
        protected abstract string VersionAtFileJsonPropertyName { get; }
		protected abstract DataDatabaseUpdateTypeId DataDatabaseUpdateTypeId { get; }

		public abstract void Start();

		public Version MinAppVer { get; set; } // Property needs to be public to access from DataLoadFromFile class objects

		

		public DataLoadFromFile(IDataService dataService, AppConfig appConfig) {
			this._dataService = dataService;
			this._appConfig = appConfig;

			// Runs in the constructor and calls the abstract DataDatabaseUpdateTypeId, so a
			// derived class must not depend on its own constructor having run to return that id.
			_lastDataDatabaseUpdate = GetLastDataDatabaseUpdate(DataDatabaseUpdateTypeId);
			// Only parses when a finished update exists; otherwise _versionlLastDataDatabaseUpdate
			// stays null and the first-import branch is taken.
			GetLastDataDatabaseUpdateVersion();
		}

		/// <summary>
		/// Creates new DataDatabaseUpdate Object.
		/// </summary>
		/// <returns>DataDatabaseUpdate</returns>
		private DataDatabaseUpdate NewDataDatabaseUpdate() {
			DataDatabaseUpdate dataDatabaseUpdate = new DataDatabaseUpdate {
				CreateDate = DateTime.Now,
			    Version = _versionAtFile,
                VersionChanges = _versionChangesAtFile.ToString(),
                UpdateUserId = _appConfig.User.UserId,
				DataDatabaseUpdateTypeId = (long)DataDatabaseUpdateTypeId,
				IsFinished = false,
				UpdateFilePath = this._zipDataFilePath,
				UpdateUncompresedFilesDir = _zipExtractDirectory,

				ParentDataDatabaseUpdateId = _parentDataDatabaseUpdateId
			};

			_dataService.AddEntity(dataDatabaseUpdate);

			return dataDatabaseUpdate;
		}

		protected void FinishDataDatabaseUpdate(DataDatabaseUpdate dataDatabaseUpdate) {
			dataDatabaseUpdate.EndUpdateDate = DateTime.Now;
			dataDatabaseUpdate.IsFinished = true;
			_dataService.UpdateEntity(dataDatabaseUpdate);
		}

		/// <summary>
		/// Reads the info file from FileInfoPath and forwards it; returns false when that file is
		/// missing.
		/// </summary>
		public bool IsNewVersion(Action onlyAddNewData, Action updateData) {
			if (File.Exists(FileInfoPath) == false) {
				ShowError(String.Format(LangTexts.GetTranslateText("LNG_INFO/FILE_NOT_FOUND"), FileInfoPath), LangTexts.GetTranslateText("LNG_INFO/ERROR"));
				return false;
			}

			
			JObject jObject = GetJsonObjectFromFile(FileInfoPath);

			return IsNewVersion(onlyAddNewData, updateData, jObject);
		}

		

		public bool IsNewVersion(Action onlyAddNewData, Action updateData, JObject settingsInfoJson) {
			_settingsInfoJson = settingsInfoJson;

            // Reads the derived class's property, for example "verChanges" for sites; this is the
            // version compared with the last finished update, not "ver".
            GetVersionAtFile((string)_settingsInfoJson.GetValue(this.VersionAtFileJsonPropertyName));
            

            _versionAtFile = (string)_settingsInfoJson.GetValue("ver");

            // The cast throws if "isEncrypted" is absent, since a missing JSON value cannot be
            // cast to bool.
            _isEncrypted = (bool)_settingsInfoJson.GetValue("isEncrypted");
			_zipDataFileName = (string)_settingsInfoJson.GetValue("fileName");
			_zipDataFilePath = Path.Combine(Paths.DirInitialize, _zipDataFileName);
			_zipExtractDirectory = Path.Combine(Paths.DirTemporary, Path.GetFileNameWithoutExtension((string)_settingsInfoJson.GetValue("fileName")));
			MinAppVer = GetVersion((string)_settingsInfoJson.GetValue("minAppVer"));


			if (GetVersion(AppVer.Version) >= MinAppVer) {
				// data databese versions (first db version is sitesData version. each next version must be greater then last)
				if (_lastDataDatabaseUpdate == null) {
					// The update record is created before the callback so the callback can fill
					// its counters through _curentDataDatabaseUpdate.
					_curentDataDatabaseUpdate = NewDataDatabaseUpdate();
					onlyAddNewData?.Invoke();
					FinishDataDatabaseUpdate(_curentDataDatabaseUpdate);
				}
				else if (_versionChangesAtFile > _versionlLastDataDatabaseUpdate) {
					_curentDataDatabaseUpdate = NewDataDatabaseUpdate();
					updateData?.Invoke();
					FinishDataDatabaseUpdate(_curentDataDatabaseUpdate);
				}
			}

			// True when one of the branches above imported the data.
			return _curentDataDatabaseUpdate != null;
		}

		protected void ExtractDataFile() {
			// A missing zip only shows a message; nothing is extracted.
			if (File.Exists(_zipDataFilePath) == false) {
				ShowError(String.Format(LangTexts.GetTranslateText("LNG_INFO/FILE_NOT_FOUND"), _zipDataFilePath), LangTexts.GetTranslateText("LNG_INFO/ERROR"));
				return;
			}

			UnZipToTemp(_zipDataFilePath, _zipExtractDirectory);
		}

		/// <summary>
		/// Get DataDatabaseUpdate with defined DataDatabaseUpdateTypeId from repository.
		/// </summary>
		/// <param name="dataDatabaseUpdateTypeId">Id in list of types (dbo.DataDatabaseUpdates)</param>
		/// <returns>DataDatabaseUpdate or null if not found</returns>
		protected DataDatabaseUpdate GetLastDataDatabaseUpdate(DataDatabaseUpdateTypeId dataDatabaseUpdateTypeId) {
			// Returns null when no finished update of this type exists; also overwrites the cached
			// field.
			_lastDataDatabaseUpdate = _dataService.GetLastFinishedDataDatabaseUpdate((long)dataDatabaseUpdateTypeId);
			return _lastDataDatabaseUpdate;
		}

		/// <summary>
		/// Get last version in DataDatabaseUpdate (in table dbo.DataDatabaseUpdates) and set it to _versionlLastDataDatabaseUpdate.
		/// </summary>
		protected void GetLastDataDatabaseUpdateVersion() {
			if (_lastDataDatabaseUpdate != null)
				Version.TryParse(_lastDataDatabaseUpdate.VersionChanges, out _versionlLastDataDatabaseUpdate);
		}

        protected void GetVersionAtFile(string versionFromFile) {
            _versionChangesAtFile = GetVersion(versionFromFile);
        }

		protected Version GetVersion(string version) {
			// On a bad or null string this shows an error and returns null, so callers must cope
			// with a null Version.
			if (Version.TryParse(version, out Version versionTemp) == false) {
				ShowError(String.Format(LangTexts.GetTranslateText("LNG_INFO/ERROR_NO"), "2"), LangTexts.GetTranslateText("LNG_UPDATE/APPLICATION"));
			}
			return versionTemp;
		}

		// The only place that names a WPF type, so that the loading runs without WPF (the tests
		// under Mono); not inlined, so WPF is loaded only when an error is shown.
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void ShowError(string text, string caption) {
			MessageBox.Show(text, caption, MessageBoxButton.OK, MessageBoxImage.Error);
		}

		protected JObject GetJsonObjectFromFile(string filePath) {
			string text = File.ReadAllText(filePath);
			return JObject.Parse(text);
		}

		private void UnZipToTemp(string filePath, string destinationDirectory) {
			Directory.CreateDirectory(destinationDirectory);
			// The root is normalised with a trailing separator so the prefix test cannot match a
			// sibling folder such as "data2" for "data".
			string destinationRoot = Path.GetFullPath(destinationDirectory);
			if (destinationRoot.EndsWith(Path.DirectorySeparatorChar.ToString()) == false)
				destinationRoot += Path.DirectorySeparatorChar;
			using (ZipFile zipFile = ZipFile.Read(filePath)) {
				foreach (ZipEntry e in zipFile) {
					// Entries whose resolved path leaves the extract directory, for example
					// through "../", are skipped rather than written.
					string entryPath = Path.GetFullPath(Path.Combine(destinationRoot, e.FileName));
					if (entryPath.StartsWith(destinationRoot, StringComparison.OrdinalIgnoreCase) == false)
						continue;
					// Existing files from an earlier extraction to the same directory are
					// overwritten.
					e.Extract(destinationDirectory, ExtractExistingFileAction.OverwriteSilently);
				}
			}
		}
	}
}
