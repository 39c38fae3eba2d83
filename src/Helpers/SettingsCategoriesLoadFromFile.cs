/*
 * Imports categories from a settings archive that has already been extracted. Start stores the
 * settings JSON and passes two callbacks to the base class's IsNewVersion routine. The
 * onlyAddNewData callback links the current update record to its parent, reads Categories.txt from
 * the extract directory, bulk-adds the parsed rows and copies the import counts onto that record.
 * The updateData callback is empty. The two overridden properties give the base class the
 * categories version property name and update type.
 */
#region

using System;
using System.Collections.Generic;
using System.IO;
using CefSharp.Wpf.Example.Enums;
using CefSharp.Wpf.Example.Models;
using Newtonsoft.Json.Linq;

#endregion

namespace CefSharp.Wpf.Example.Helpers
{
    public class SettingsCategoriesLoadFromFile : SettingsLoadFromFile
    {
        /// <summary>
        /// Version property name the base class looks up for categories.
        /// </summary>
        override protected string VersionAtFileJsonPropertyName
        {
            get { return "verCategories"; }
        }
        override protected DataDatabaseUpdateTypeId DataDatabaseUpdateTypeId
        {
            get { return DataDatabaseUpdateTypeId.Categories; }
        }

        public SettingsCategoriesLoadFromFile
        (
            IDataService dataService,
            AppConfig appConfig
        ) : base(dataService, appConfig)
        {
        }


        public void Start(
            JObject settingsInfoJson,
            long? parentDataDatabaseUpdateId)
        {
            // Stored before IsNewVersion runs, so base-class code that reads _settingsInfoJson
            // sees this call's JSON.
            _settingsInfoJson = settingsInfoJson;

            this.IsNewVersion
            (
                onlyAddNewData: () =>
                {
                    // The parent id is written only to the current update record here, not to a
                    // class field.
                    _curentDataDatabaseUpdate.ParentDataDatabaseUpdateId = parentDataDatabaseUpdateId;

                    string categoriesJsonFilePath = Path.Combine(_zipExtractDirectory, "Categories.txt");
                    DataImportStats<Category> categoryImportStats = this.AddCategoriesFromFile(categoriesJsonFilePath);

                    long newRecordsCount = categoryImportStats.NewRecordsCount;
                    long updatedRecordsCount = categoryImportStats.UpdatedRecordsCount;
                    long totalRecordsCount = categoryImportStats.TotalRecordsCount;

                    _curentDataDatabaseUpdate.NewRecordsCount = newRecordsCount;
                    _curentDataDatabaseUpdate.UpdatedRecordsCount = updatedRecordsCount;
                    _curentDataDatabaseUpdate.TotalRecordsCount = totalRecordsCount;
                },
                updateData: () => { },
                settingsInfoJson: settingsInfoJson);
        }



        /// <summary>
        /// Local ids are numbered from 1 in file order, whatever id_category holds, so three
        /// entries become CategoryId 1, 2 and 3; id_lang and id_category use long? and become null
        /// when absent.
        /// </summary>
        public DataImportStats<Category> AddCategoriesFromFile(string filePath)
        {
            // If the file has no Categories property, SelectToken yields null and the foreach
            // below throws.
            JToken categoriesJson = this.GetJsonObjectFromFile(filePath).SelectToken("Categories");

            var categories = new List<Category>();

            long categoryId = 0;
            foreach (JToken categoryJson in categoriesJson)
            {
                categoryId += 1;

                categories.Add(new Category()
                {
                    CategoryId = categoryId,
                    LangId = categoryJson.Value<long?>("id_lang"),
                    Name = categoryJson.Value<string>("name"),
                    id_category = categoryJson.Value<long?>("id_category"),
                    TimestampUpdate = categoryJson.Value<string>("timestamp_update"),
                    CreateDate = DateTime.Now,
                    CreateUserId = _appConfig.User.UserId,
                    IsUserCreated = false,
                    IsActive = true
                });
            }

            // All rows are built first and inserted in one bulk call into "Categories"; the
            // returned stats feed the counts in Start.
            return _dataService.AddRecordsBulk<Category>(categories, "Categories", false);
        }


    }
}
