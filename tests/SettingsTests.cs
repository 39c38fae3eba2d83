using System;
using System.Linq;
using CefSharp.Wpf.Example.Enums;
using CefSharp.Wpf.Example.Models;
using CommonServiceLocator;
using Xunit;

namespace CefSharp.Wpf.Example.Tests
{
    /// <summary>
    /// The settings window's work below its view: ViewSettingsViewModel's list managers call the data
    /// service as done here (add with AddEntity, save with UpdateEntity, delete by IsActive = false and
    /// UpdateEntity), then tell UserSettings that highlight texts or CSS selectors changed.
    /// </summary>
    public class SettingsTests
    {
        /// <summary>
        /// This user id fills the created-by and deleted-by fields, as the settings window does.
        /// </summary>
        private static long UserId => ServiceLocator.Current.GetInstance<AppConfig>().User.UserId;

        private static SiteType FirstSiteType(SqliteDataService ds)
        {
            return ds.GetEntities<SiteType>(s => s.IsActive == true).First();
        }

        [Fact]
        public void GeneralSettingsAreSavedAndReadBackByUserSettings()
        {
            var ds = TestDatabase.Fresh();
            var userSettings = new UserSettings(ds);
            // Id 0 means there is no stored row yet. The first save therefore uses AddEntity and
            // later saves use UpdateEntity.
            Assert.Equal(0, userSettings.Setting.SettingId);

            // The settings window's SettingSaveChanges, first time (add) and later (update).
            userSettings.Setting.ShowTips = true;
            userSettings.Setting.ProjectCategoriesHighlightColor = "#22B14C";
            userSettings.Setting.ModifyDate = DateTime.Now;
            ds.AddEntity(userSettings.Setting);
            userSettings.Setting.SkinName = InterfaceSkin.SkinLight.ToString();
            userSettings.Setting.AppAutoUpdates = false;
            userSettings.Setting.ModifyDate = DateTime.Now;
            ds.UpdateEntity(userSettings.Setting);

            // A new UserSettings over a new data service reads the stored row, not the object
            // changed above.
            var readBack = new UserSettings(new SqliteDataService()).Setting;
            Assert.NotEqual(0, readBack.SettingId);
            Assert.True(readBack.ShowTips);
            Assert.Equal("#22B14C", readBack.ProjectCategoriesHighlightColor);
            Assert.Equal("SkinLight", readBack.SkinName);
            Assert.False(readBack.AppAutoUpdates);
            // SitesAutoUpdates was never set, so this checks its stored default.
            Assert.True(readBack.SitesAutoUpdates);
        }

        [Fact]
        public void FormFieldGroupsAndFieldsAreAddedChangedAndSoftDeletedAndSeenByUserSettings()
        {
            var ds = TestDatabase.Fresh();
            var userSettings = new UserSettings(ds);
            var siteType = FirstSiteType(ds);
            int selectorsBefore = userSettings.FormFieldsCSSSelectors.Count;

            var group = new FormFieldGroup { Name = "Numer GG", SiteTypeId = siteType.SiteTypeId, IsUserCreated = true, CreateUserId = UserId, CreateDate = DateTime.Now, IsEnabled = true, IsActive = true };
            // AddEntity must write the new id into the object, because the next line uses
            // group.FormFieldGroupId.
            Assert.NotEqual(0, ds.AddEntity(group));
            var field = new FormField { FormFieldGroupId = group.FormFieldGroupId, CSSSelector = "input[name=gg]", IsUserCreated = true, CreateUserId = UserId, CreateDate = DateTime.Now, IsEnabled = true, IsActive = true };
            Assert.NotEqual(0, ds.AddEntity(field));
            // FormFieldsCSSSelectors is cached and rebuilt only when this is called.
            userSettings.FormFieldsCSSSelectorsChanged();

            // As the view model lists them: the groups of the chosen site type, the fields of a group.
            Assert.Contains(ds.GetFormFieldGroups().Where(p => p.SiteTypeId == siteType.SiteTypeId), g => g.Name == "Numer GG");
            Assert.Equal(selectorsBefore + 1, userSettings.FormFieldsCSSSelectors.Count);
            Assert.Equal("input[name=gg]", userSettings.FormFieldsCSSSelectors[group]);

            group.Name = "Komunikator";
            group.ModifyDate = DateTime.Now;
            ds.UpdateEntity(group);
            field.CSSSelector = "#gg";
            ds.UpdateEntity(field);
            // The field is added without a creator or a creation date.
            var field2 = new FormField { FormFieldGroupId = group.FormFieldGroupId, CSSSelector = "#im", IsUserCreated = true, IsEnabled = true, IsActive = true };
            ds.AddEntity(field2);
            userSettings.FormFieldsCSSSelectorsChanged();
            // The active selectors of one group are joined with commas under that group's key.
            Assert.Equal("#gg,#im", userSettings.FormFieldsCSSSelectors[group]);

            var other = new SqliteDataService();
            Assert.Equal("Komunikator", other.GetFormFieldGroups(true, true).Single().Name);
            // The selectors are sorted because the read order is not part of what is checked.
            Assert.Equal(new[] { "#gg", "#im" }, other.GetFormFields(group).Select(f => f.CSSSelector).OrderBy(s => s).ToArray());

            field2.IsActive = false;
            field2.DeleteDate = DateTime.Now;
            ds.UpdateEntity(field2);
            userSettings.FormFieldsCSSSelectorsChanged();
            Assert.Equal("#gg", userSettings.FormFieldsCSSSelectors[group]);
            Assert.Single(ds.GetFormFields(group));
            Assert.Single(ds.GetFormFields(group, false));

            group.IsActive = false;
            group.DeleteUserId = UserId;
            ds.UpdateEntity(group);
            userSettings.FormFieldsCSSSelectorsChanged();
            // A group with IsActive false drops out of the selector map altogether.
            Assert.DoesNotContain(group, userSettings.FormFieldsCSSSelectors.Keys);
            // The soft-deleted group is still stored. The first flag of GetFormFieldGroups decides
            // whether it is listed.
            Assert.Empty(ds.GetFormFieldGroups(true, true));
            Assert.Single(new SqliteDataService().GetFormFieldGroups(false, true));
        }

        [Fact]
        public void HighlightTextGroupsAndTextsAreAddedChangedAndSoftDeletedAndSeenByUserSettings()
        {
            var ds = TestDatabase.Fresh();
            var userSettings = new UserSettings(ds);
            // Highlight texts are keyed by their group's colour, and the fresh data has no group
            // with this colour.
            Assert.False(userSettings.TextsToHighlight.ContainsKey("#0094FF"));

            var group = new HighlightTextGroup { Name = "Zakazane", Color = "#0094FF", IsUserCreated = true, CreateUserId = UserId, CreateDate = DateTime.Now, IsEnabled = true, IsActive = true };
            Assert.NotEqual(0, ds.AddEntity(group));
            var text = new HighlightText { HighlightTextGroupId = group.HighlightTextGroupId, Text = "regulamin", IsUserCreated = true, CreateUserId = UserId, CreateDate = DateTime.Now, IsEnabled = true, IsActive = true };
            Assert.NotEqual(0, ds.AddEntity(text));

            // Cached until told of the change.
            Assert.False(userSettings.TextsToHighlight.ContainsKey("#0094FF"));
            userSettings.TextsToHighlightChanged();
            Assert.Equal(new[] { "regulamin" }, userSettings.TextsToHighlight["#0094FF"].Select(t => t.Text));
            Assert.Contains(ds.GetHighlightTextGroups(), g => g.Name == "Zakazane");

            group.Color = "#FF6A00";
            group.ModifyDate = DateTime.Now;
            ds.UpdateEntity(group);
            text.Text = "zasady";
            ds.UpdateEntity(text);
            userSettings.TextsToHighlightChanged();
            // Changing a group's colour moves its texts to the new key and leaves no entry under
            // the old one.
            Assert.False(userSettings.TextsToHighlight.ContainsKey("#0094FF"));
            Assert.Equal(new[] { "zasady" }, userSettings.TextsToHighlight["#FF6A00"].Select(t => t.Text));
            Assert.Equal("zasady", new SqliteDataService().GetHighlightTexts(group).Single().Text);

            text.IsActive = false;
            text.DeleteDate = DateTime.Now;
            ds.UpdateEntity(text);
            userSettings.TextsToHighlightChanged();
            // A colour with no active text is absent from the map, not present with an empty list.
            Assert.False(userSettings.TextsToHighlight.ContainsKey("#FF6A00"));
            Assert.Empty(ds.GetHighlightTexts(group));
            // With false, GetHighlightTexts also returns the soft-deleted text.
            Assert.Single(ds.GetHighlightTexts(group, false));

            group.IsActive = false;
            // TextsToHighlightChanged is not called here, so only the data service's lists are
            // checked.
            ds.UpdateEntity(group);
            Assert.DoesNotContain(ds.GetHighlightTextGroups(), g => g.Name == "Zakazane");
            Assert.Contains(new SqliteDataService().GetHighlightTextGroups(false), g => g.Name == "Zakazane");
        }
    }
}
