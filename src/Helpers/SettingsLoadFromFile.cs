/*
 * Settings variant of the DataLoadFromFile import, pointing the base class at the Init settings
 * file, the "verChanges" version key and the Settings update type. Start hands IsNewVersion two
 * actions. The first extracts the file, then runs the highlight-text, form-field and category
 * loaders in that order, each given the parsed settings JSON and the current update id. The second
 * only extracts the file.
 */
using System;
using CefSharp.Wpf.Example.Enums;
using CefSharp.Wpf.Example.Models;

namespace CefSharp.Wpf.Example.Helpers
{
	public class SettingsLoadFromFile : DataLoadFromFile
	{
		protected override string FileInfoPath => Paths.FileInitializeSettingsInfo;
		protected override string VersionAtFileJsonPropertyName => "verChanges";
		protected override DataDatabaseUpdateTypeId DataDatabaseUpdateTypeId => DataDatabaseUpdateTypeId.Settings;

		public SettingsLoadFromFile(IDataService dataService, AppConfig appConfig) : base(dataService, appConfig)
		{
		}

		public override void Start()
		{
			IsNewVersion
			(
				new Action(() =>
				{
					ExtractDataFile();
					var settingsHighlightTextsLoadFromFile = new SettingsHighlightTextsLoadFromFile(_dataService, _appConfig);
					settingsHighlightTextsLoadFromFile.Start(_settingsInfoJson, _curentDataDatabaseUpdate.DataDatabaseUpdateId);

					var settingsFormFieldsLoadFromFile = new SettingsFormFieldsLoadFromFile(_dataService, _appConfig);
					settingsFormFieldsLoadFromFile.Start(_settingsInfoJson, _curentDataDatabaseUpdate.DataDatabaseUpdateId);

					var settingsCategoriesLoadFromFile = new SettingsCategoriesLoadFromFile(_dataService, _appConfig);
					settingsCategoriesLoadFromFile.Start(_settingsInfoJson, _curentDataDatabaseUpdate.DataDatabaseUpdateId);
				}),
				new Action(() =>
				{
					ExtractDataFile();
				})
			);
		}
	}
}
