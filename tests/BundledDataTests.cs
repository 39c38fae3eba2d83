using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CefSharp.Wpf.Example.Enums;
using CefSharp.Wpf.Example.Helpers;
using CefSharp.Wpf.Example.Models;
using Ionic.Zip;
using Xunit;

namespace CefSharp.Wpf.Example.Tests
{
    /// <summary>
    /// The data shipped in Init/ (sites and settings) imported through the program's loaders.
    /// </summary>
    public class BundledDataTests
    {
        /// <summary>
        /// Reads one entry of Init/localhost.sites.zip as lines. Only '\n' splits, and empty
        /// entries are dropped, so a trailing newline adds no line.
        /// </summary>
        private static string[] ShippedLines(string entryName)
        {
            using (var zip = ZipFile.Read(Path.Combine(Paths.DirInitialize, "localhost.sites.zip")))
            using (var reader = new StreamReader(zip[entryName].OpenReader()))
            {
                return reader.ReadToEnd().Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            }
        }

        [Fact]
        public void SitesImportStoresTheShippedSitesOnceAndRecordsTheUpdate()
        {
            SqliteDataService ds = TestDatabase.Fresh();

            new SitesLoadFromFile(ds, ds.AppConfig).Start();

            // The first line of sites.map lists the column names, comma-separated. col finds a
            // field of a sites.txt line by that column's position in the map.
            List<string> map = ShippedLines("sites.map")[0].Split(',').ToList();
            string[] lines = ShippedLines("sites.txt");
            Assert.Equal(lines.Length, ds.GetSites().Count());
            foreach (string line in lines)
            {
                string[] f = line.Split('|');
                Func<string, string> col = name => f[map.IndexOf(name)];
                string unified = col("url_unified");
                Site site = ds.GetSites().Single(s => s.UrlUnified == unified);
                Assert.Equal(col("url").Replace("https://", "").Replace("http://", "").TrimEnd('/'), site.Url);
                Assert.Equal(long.Parse(col("id_site")), site.ext_id_site);
                Assert.Equal(long.Parse(col("id_site_type")), site.SiteTypeId);
                // Status "0" is what marks a site broken; any other value leaves it working.
                Assert.Equal(col("id_site_status") == "0", site.IsBroken);
                Assert.Equal(col("is_available_in_free_app") == "1", site.IsAvailableInFreeApp);
                Assert.Equal(col("is_paid") == "1", site.IsPaid);
                Assert.Equal(col("script_name"), site.Script);
                Assert.Equal(col("site_theme_description_symbol"), site.Theme);
            }
            // The shipped sites use exactly site types 1, 2 and 3.
            Assert.Equal(new long?[] { 1, 2, 3 }, ds.GetSites().Select(s => s.SiteTypeId).Distinct().OrderBy(t => t).ToArray());

            DataDatabaseUpdate update = ds.GetLastFinishedDataDatabaseUpdate((long)DataDatabaseUpdateTypeId.Sites);
            Assert.NotNull(update);
            Assert.NotNull(update.EndUpdateDate);
            Assert.Equal("1.0.0.0", update.VersionChanges);
            Assert.Equal(lines.Length, update.NewRecordsCount);
            Assert.Equal(lines.Length, update.TotalRecordsCount);

            // The same version again, then a recorded update newer than the file: nothing more.
            new SitesLoadFromFile(ds, ds.AppConfig).Start();
            // Once the recorded version is above the file's, the next start must import nothing.
            // The site count and the single update row below prove it.
            update.VersionChanges = "9.0.0.0";
            ds.UpdateEntity(update);
            new SitesLoadFromFile(ds, ds.AppConfig).Start();

            Assert.Equal(lines.Length, ds.GetSites().Count());
            Assert.Equal(1, ds.GetDataDatabaseUpdatesCount((long)DataDatabaseUpdateTypeId.Sites));
        }

        [Fact]
        public void ASiteLineWithABadSiteTypeIsDroppedAndNotCountedAsNew()
        {
            SqliteDataService ds = TestDatabase.Fresh();
            List<string> map = ShippedLines("sites.map")[0].Split(',').ToList();
            // Builds a line in the map's column order. The site type and host come from the
            // caller, "is_" columns get "0" and every other column "1".
            Func<string, string, string> line = (type, host) => string.Join("|", map.Select(c =>
                c == "id_site_type" ? type : c == "url" ? "http://" + host : c == "url_unified" ? host : c.StartsWith("is_") ? "0" : "1"));
            string file = Path.GetTempFileName();
            // "x" is no number and "9" names no site type. Both lines must be dropped, leaving
            // only the good one.
            File.WriteAllLines(file, new[] { line("1", "good.example"), line("x", "bad-type.example"), line("9", "no-such-type.example") });
            try
            {
                SitesImportStats stats = new SitesLoadFromFile(ds, ds.AppConfig).importFromCSV(file, map, '|', false);

                Assert.Equal(1, stats.DataImportStats.NewRecordsCount);
                Assert.Equal(new[] { "good.example" }, ds.GetSites().Select(s => s.Url).ToArray());
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void SettingsImportStoresCategoriesFormFieldsAndHighlightTexts()
        {
            SqliteDataService ds = TestDatabase.Fresh();

            new SettingsLoadFromFile(ds, ds.AppConfig).Start();

            Assert.Contains(ds.GetCategories(), c => c.Name == "Biznes" && c.id_category == 1 && c.IsUserCreated == false);

            // Each site type has groups with CSS selectors, covering the ids ProjectManager fills.
            List<FormFieldGroup> groups = ds.GetFormFieldGroups().ToList();
            Dictionary<FormFieldGroup, string> selectors = ds.GetFormFieldsCSSSelectors();
            // Indexing throws if a group has no entry in the selector map, so every group needs a
            // non-empty selector.
            Assert.All(groups, g => Assert.False(string.IsNullOrEmpty(selectors[g])));
            Func<long, long[]> ids = siteType => groups.Where(g => g.SiteTypeId == siteType).Select(g => g.ext_id_form_field_group_site_type).OrderBy(i => i).ToArray();
            Assert.Equal(Enumerable.Range(1, 9).Select(i => (long)i), ids(1));
            Assert.Equal(new long[] { 1, 2, 3, 5, 8, 9 }, ids(2));
            // Range(10, 17) yields the ids 10 to 26.
            Assert.Equal(Enumerable.Range(10, 17).Select(i => (long)i), ids(3));
            FormFieldGroup title = groups.Single(g => g.SiteTypeId == 1 && g.ext_id_form_field_group == 1);
            Assert.Equal("LNG_FORM_FIELD_GROUP/TITLE", title.Name);
            Assert.Equal(new[] { "input[name=title]", "input[name=tytul]" }, ds.GetFormFields(title).Select(f => f.CSSSelector).ToArray());

            HighlightTextGroup highlightGroup = ds.GetHighlightTextGroups().Single();
            Assert.Equal(1, highlightGroup.ext_id_highlight_text_group);
            Assert.Equal("#FFFF00", highlightGroup.Color);
            Assert.Contains(ds.GetHighlightTexts(highlightGroup), t => t.Text == "Regulamin");

            DataDatabaseUpdate settings = ds.GetLastFinishedDataDatabaseUpdate((long)DataDatabaseUpdateTypeId.Settings);
            foreach (var part in new[] { DataDatabaseUpdateTypeId.HighlightTexts, DataDatabaseUpdateTypeId.FormFields, DataDatabaseUpdateTypeId.Categories })
            {
                DataDatabaseUpdate update = ds.GetLastFinishedDataDatabaseUpdate((long)part);
                // Each part of the settings import is recorded as a child of the Settings update.
                Assert.Equal(settings.DataDatabaseUpdateId, update.ParentDataDatabaseUpdateId);
                Assert.True(update.NewRecordsCount > 0);
            }
        }
    }
}
