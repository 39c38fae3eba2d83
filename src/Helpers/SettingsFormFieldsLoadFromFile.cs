/*
 * Imports form-field groups and their fields from an extracted settings archive. Start stores the
 * settings JSON and parent update id, then passes two callbacks to the base class's IsNewVersion
 * routine. The onlyAddNewData callback parses FormFields.txt into two linked lists and bulk-adds
 * both. It then writes the summed counts onto the current update record. The updateData callback
 * is empty. The overridden properties give the base class the form-fields version property name
 * and update type.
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
    public class SettingsFormFieldsLoadFromFile : SettingsLoadFromFile
    {
        /// <summary>
        /// Version property name the base class looks up for form fields.
        /// </summary>
        override protected string VersionAtFileJsonPropertyName
        {
            get { return "verFormFields"; }
        }
        override protected DataDatabaseUpdateTypeId DataDatabaseUpdateTypeId
        {
            get { return DataDatabaseUpdateTypeId.FormFields; }
        }

        public SettingsFormFieldsLoadFromFile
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
            _settingsInfoJson = settingsInfoJson;
            // Unlike the categories loader, the parent id is also kept in a base-class field
            // besides being set on the update record below.
            _parentDataDatabaseUpdateId = parentDataDatabaseUpdateId;
            
            this.IsNewVersion
            (
                onlyAddNewData: () =>
                {
                    _curentDataDatabaseUpdate.ParentDataDatabaseUpdateId = parentDataDatabaseUpdateId;

                    string formFieldsJsonFilePath = Path.Combine(_zipExtractDirectory, "FormFields.txt");
                    Tuple<DataImportStats<FormFieldGroup>, DataImportStats<FormField>> _formFieldsImportStats = this.AddFormFieldsFromFile(formFieldsJsonFilePath);
                    DataImportStats<FormFieldGroup> formFieldGroupImportStats = _formFieldsImportStats.Item1;
                    DataImportStats<FormField> formFieldImportStats = _formFieldsImportStats.Item2;

                    // Counts from both tables are added together, e.g. 2 new groups and 5 new
                    // fields give 7 new records for this update.
                    long newRecordsCount = formFieldGroupImportStats.NewRecordsCount + formFieldImportStats.NewRecordsCount;
                    long updatedRecordsCount = formFieldGroupImportStats.UpdatedRecordsCount + formFieldImportStats.UpdatedRecordsCount;
                    long totalRecordsCount = formFieldGroupImportStats.TotalRecordsCount + formFieldImportStats.TotalRecordsCount;

                    _curentDataDatabaseUpdate.NewRecordsCount = newRecordsCount;
                    _curentDataDatabaseUpdate.UpdatedRecordsCount = updatedRecordsCount;
                    _curentDataDatabaseUpdate.TotalRecordsCount = totalRecordsCount;
                },
                updateData: () => { },
                settingsInfoJson: settingsInfoJson);
        }



        /// <summary>
        /// Each top-level entry is a group whose items array holds its fields. Group and field ids
        /// are separate counters that run over the whole file, not per group.
        /// </summary>
        public Tuple<DataImportStats<FormFieldGroup>, DataImportStats<FormField>> AddFormFieldsFromFile(string filePath)
        {
            JToken formFieldJsonFile = this.GetJsonObjectFromFile(filePath).SelectToken("FormFields");

            var formFieldGroups = new List<FormFieldGroup>();
            var formFields = new List<FormField>();
            long formFieldGroupId = 0;
            long formFieldId = 0;

            foreach (JToken formFieldGroupJson in formFieldJsonFile)
            {
                // FormFieldGroupId is advanced before its items are read, so every field built
                // below is linked to the group just added.
                formFieldGroupId += 1;

                // formFieldGroup
                formFieldGroups.Add(new FormFieldGroup()
                {
                    FormFieldGroupId = formFieldGroupId,
                    ext_id_form_field_group = formFieldGroupJson.Value<long>("id_form_field_group"),
                    ext_id_form_field_group_site_type = formFieldGroupJson.Value<long>("id_form_field_group_site_type"),
                    ext_id_site_type = formFieldGroupJson.Value<long>("id_site_type"),
                    Order = formFieldGroupJson.Value<int>("order"),
                    Name = formFieldGroupJson.Value<string>("form_field_group_description_symbol"),
                    SiteTypeId = formFieldGroupJson.Value<long>("id_site_type"),
                    TimestampUpdate = formFieldGroupJson.Value<string>("timestamp_update"),
                    CreateDate = DateTime.Now,
                    CreateUserId = _appConfig.User.UserId,
                    IsUserCreated = false,
                    IsEnabled = true,
                    IsActive = true
                });


                // form field

                foreach (JToken formFieldJson in formFieldGroupJson.SelectToken("items"))
                {
                    // This counter is not reset per group: groups with 2 and 3 items give fields
                    // 1–5, with group ids 1, 1, 2, 2, 2.
                    formFieldId += 1;

                    formFields.Add(new FormField()
                    {
                        FormFieldGroupId = formFieldGroupId,
                        FormFieldId = formFieldId,
                        ext_id_form_field = formFieldJson.Value<long>("id_form_field"),
                        ext_id_form_field_group_site_type = formFieldJson.Value<long>("id_form_field_group_site_type"),
                        ext_id_site = formFieldJson.Value<long?>("id_site"),
                        CSSSelector = formFieldJson.Value<string>("css_selector"),
                        TimestampUpdate = formFieldJson.Value<string>("timestamp_update"),
                        CreateDate = DateTime.Now,
                        CreateUserId = _appConfig.User.UserId,
                        IsUserCreated = false,
                        IsEnabled = true, 
                        IsActive = true
                    });
                }

            }

            // Groups are inserted before fields, each list in one bulk call to its own table.
            DataImportStats<FormFieldGroup> _formFieldGroupImportStats = _dataService.AddRecordsBulk<FormFieldGroup>(formFieldGroups, "FormFieldGroups", false);
            DataImportStats<FormField> _formFieldImportStats = _dataService.AddRecordsBulk<FormField>(formFields, "FormFields", false);

            return Tuple.Create(_formFieldGroupImportStats, _formFieldImportStats);
        }

    }
}
