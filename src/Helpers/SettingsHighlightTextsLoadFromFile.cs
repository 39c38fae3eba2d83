/*
 * Imports highlight-text groups and their texts from an extracted settings archive. Start stores
 * the settings JSON and passes two callbacks to the base class's IsNewVersion routine. The
 * onlyAddNewData callback parses HighlightTexts.txt into groups and texts linked by local group id
 * and bulk-adds both lists. It then writes the summed counts onto the current update record. The
 * updateData callback is empty. The overridden properties give the base class the highlight-texts
 * version property name and update type.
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
    public class SettingsHighlightTextsLoadFromFile : SettingsLoadFromFile
    {
        /// <summary>
        /// Version property name the base class looks up for highlight texts.
        /// </summary>
        override protected string VersionAtFileJsonPropertyName
        {
            get { return "verHighlightTexts"; }
        }
        override protected DataDatabaseUpdateTypeId DataDatabaseUpdateTypeId
        {
            get { return DataDatabaseUpdateTypeId.HighlightTexts; }
        }

        public SettingsHighlightTextsLoadFromFile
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
            // Only the JSON is stored here; the parent id goes solely onto the current update
            // record inside the callback.
            _settingsInfoJson = settingsInfoJson;

            this.IsNewVersion
            (
                onlyAddNewData: () =>
                {
                    _curentDataDatabaseUpdate.ParentDataDatabaseUpdateId = parentDataDatabaseUpdateId;

                    string highlightTextsJsonFilePath = Path.Combine(_zipExtractDirectory, "HighlightTexts.txt");
                    Tuple<DataImportStats<HighlightTextGroup>, DataImportStats<HighlightText>> _highlightTextsImportStats = this.AddHighlightTextsFromFile(highlightTextsJsonFilePath);
                    DataImportStats<HighlightTextGroup> highlightTextGroupImportStats = _highlightTextsImportStats.Item1;
                    DataImportStats<HighlightText> highlightTextImportStats = _highlightTextsImportStats.Item2;

                    // Group and text counts are summed, e.g. 1 updated group and 4 updated texts
                    // give 5 updated records.
                    long newRecordsCount = highlightTextGroupImportStats.NewRecordsCount + highlightTextImportStats.NewRecordsCount;
                    long updatedRecordsCount = highlightTextGroupImportStats.UpdatedRecordsCount + highlightTextImportStats.UpdatedRecordsCount;
                    long totalRecordsCount = highlightTextGroupImportStats.TotalRecordsCount + highlightTextImportStats.TotalRecordsCount;

                    _curentDataDatabaseUpdate.NewRecordsCount = newRecordsCount;
                    _curentDataDatabaseUpdate.UpdatedRecordsCount = updatedRecordsCount;
                    _curentDataDatabaseUpdate.TotalRecordsCount = totalRecordsCount;
                },
                updateData: () => { },
                settingsInfoJson: settingsInfoJson);
        }



        /// <summary>
        /// Each top-level entry is a group holding its texts under items; both id counters run over
        /// the whole file from 1.
        /// </summary>
        public Tuple<DataImportStats<HighlightTextGroup>, DataImportStats<HighlightText>> AddHighlightTextsFromFile(string filePath)
        {
            JToken highlightTextJsonFile = this.GetJsonObjectFromFile(filePath).SelectToken("HighlightTexts");

            var highlightTextGroups = new List<HighlightTextGroup>();
            var highlightTexts = new List<HighlightText>();
            long highlightTextGroupId = 0;
            long highlightTextId = 0;

            foreach (JToken highlightTextGroupJson in highlightTextJsonFile)
            {
                // The group id is advanced before its items are read, so each text below points at
                // the group added just before it.
                highlightTextGroupId += 1;

                // highlightTextGroup
                highlightTextGroups.Add(new HighlightTextGroup()
                {
                    HighlightTextGroupId = highlightTextGroupId,
                    ext_id_highlight_text_group = highlightTextGroupJson.Value<long>("id_highlight_text_group"),
                    Color = highlightTextGroupJson.Value<string>("color"),
                    Name = highlightTextGroupJson.Value<string>("name"),
                    LangId = highlightTextGroupJson.Value<long>("id_lang"),
                    TimestampUpdate = highlightTextGroupJson.Value<string>("timestamp_update"),
                    CreateDate = DateTime.Now,
                    CreateUserId = _appConfig.User.UserId,
                    IsUserCreated = false,
                    IsEnabled = true,
                    IsActive = true
                });


                // highlight texts

                foreach (JToken highlightTextJson in highlightTextGroupJson.SelectToken("items"))
                {
                    // Not reset per group: a first group with 3 texts and a second with 2 give
                    // text ids 1–5, with group ids 1, 1, 1, 2, 2.
                    highlightTextId += 1;

                    highlightTexts.Add(new HighlightText()
                    {
                        HighlightTextGroupId = highlightTextGroupId,
                        HiglightTextId = highlightTextId,
                        Text = highlightTextJson.Value<string>("text"),
                        ext_id_highlight_text = highlightTextJson.Value<long>("id_highlight_text"),
                        TimestampUpdate = highlightTextJson.Value<string>("timestamp_update"),
                        CreateDate = DateTime.Now,
                        CreateUserId = _appConfig.User.UserId,
                        IsUserCreated = false,
                        IsEnabled = true,
                        IsActive = true
                    });
                }

            }

            // Groups are inserted before texts, each list in one bulk call to its own table; both
            // stats are returned as a pair.
            DataImportStats<HighlightTextGroup> _highlightTextGroupImportStats = _dataService.AddRecordsBulk<HighlightTextGroup>(highlightTextGroups, "HighlightTextGroups", false);
            DataImportStats<HighlightText> _highlightTextImportStats = _dataService.AddRecordsBulk<HighlightText>(highlightTexts, "HighlightTexts", false);

            return Tuple.Create(_highlightTextGroupImportStats, _highlightTextImportStats);
        }

    }
}
