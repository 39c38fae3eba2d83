using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using CefSharp.Wpf.Example.Enums;
using CefSharp.Wpf.Example.Helpers;
using CefSharp.Wpf.Example.Models;
using Xunit;

namespace CefSharp.Wpf.Example.Tests
{
    /// <summary>
    /// The sites window's filter (the data service's GetSites), a project's site lists by status (ProjectSitesManager)
    /// and the lists' column visibility (SettingsColumns), on the shipped data.
    /// </summary>
    public class SitesTests
    {
        private static SqliteDataService ShippedData()
        {
            var ds = TestDatabase.Fresh();
            TestDatabase.ImportBundledData(ds);
            return ds;
        }

        private static string[] Hosts(IEnumerable<Site> sites)
        {
            // The host is the part before the first dot: "directory-one.example" gives
            // "directory-one". The hosts are sorted so the asserts do not depend on query order.
            return sites.Select(s => s.UrlUnified.Split('.')[0]).OrderBy(h => h).ToArray();
        }

        [Fact]
        public void FilterGivesTheWorkingSitesThatMatchEachKindOfCondition()
        {
            var ds = ShippedData();
            var one = ds.GetSite("directory-one.example");
            // Only this site gets a GoogleSite value of 500, so the "from 100" filter below
            // matches it alone.
            one.GoogleSite = 500;
            ds.UpdateEntity(one);
            // As the sites window's FilterSites asks for them: working sites only.
            Func<SitesFilter, string[]> filtered = filter => Hosts(ds.GetSites(filter, false));

            // An empty filter gives all 9 working sites in the shipped data.
            Assert.Equal(9, filtered(new SitesFilter()).Length);
            Assert.Equal(new[] { "articles-three", "directory-four" }, filtered(new SitesFilter { IsPaid = true }));
            Assert.Equal(new[] { "articles-one", "directory-five" }, filtered(new SitesFilter { IsLoginRequired = true, IsModerated = true, IsPaid = false }));
            Assert.Equal(new[] { "directory-one" }, filtered(new SitesFilter { GoogleSiteFrom = "100" }));
            Assert.Equal(new[] { "firms-one", "firms-two" }, filtered(new SitesFilter { IsAllScripts = false, Scripts = { "firm-script" } }));
            Assert.Equal(new[] { "articles-three", "directory-six" }, filtered(new SitesFilter { IsAllThemes = false, Themes = { "Turystyka" } }));
            // Leaving "all themes" off without naming any theme matches no site.
            Assert.Empty(filtered(new SitesFilter { IsAllThemes = false }));
        }

        /// <summary>
        /// ProjectSitesManager as the program builds it, less its lists' views (SitesListItemsManager needs
        /// WPF's CollectionViewSource): a list and a view-less list manager for every status.
        /// </summary>
        internal static ProjectSitesManager SitesManager(IDataService ds)
        {
            // GetUninitializedObject skips the constructor, which builds WPF views. Every field
            // the tested methods use must therefore be set below, and any other field stays null.
            var manager = (ProjectSitesManager)FormatterServices.GetUninitializedObject(typeof(ProjectSitesManager));
            var lists = new Dictionary<ProjectSiteStatusId, ObservableCollection<SiteAtProject>>();
            var views = new Dictionary<ProjectSiteStatusId, ProjectSitesListItemsManager<SiteAtProject>>();
            // There is one list and one manager for every status value, so a lookup by any status
            // finds an entry.
            foreach (ProjectSiteStatusId status in Enum.GetValues(typeof(ProjectSiteStatusId)))
            {
                lists[status] = new ObservableCollection<SiteAtProject>();
                views[status] = (ProjectSitesListItemsManager<SiteAtProject>)FormatterServices.GetUninitializedObject(typeof(ProjectSitesListItemsManager<SiteAtProject>));
            }
            foreach (var field in new Dictionary<string, object> { ["_dataService"] = ds, ["_sitesListsByStatus"] = lists, ["_viewListItemsManager"] = views })
            {
                // If a field is renamed, GetField returns null and the test fails here with a null
                // reference.
                typeof(ProjectSitesManager).GetField(field.Key, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(manager, field.Value);
            }
            return manager;
        }

        private static void Call(ProjectSitesManager manager, string method, ProjectSiteStatusId list, string host, object value)
        {
            // Single also checks that the site is in the given list exactly once before the call.
            SiteAtProject site = manager.SitesListsByStatus[list].Single(s => s.Site.UrlUnified == host + ".example");
            typeof(ProjectSitesManager).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(manager, new[] { site, value });
        }

        private static Dictionary<ProjectSiteStatusId, string[]> Lists(ProjectSitesManager manager)
        {
            return manager.SitesListsByStatus.ToDictionary(l => l.Key, l => Hosts(l.Value.Select(s => s.Site)));
        }

        [Fact]
        public void StatusChangesAndBrokenMarksAreStoredAndTheListsAreAsAReloadShowsThem()
        {
            var ds = ShippedData();
            var project = TestDatabase.AddProject(ds, "http://www.example.pl");
            var manager = SitesManager(ds);
            manager.GetSites(project);
            // A second manager over a new data service shows the lists as loaded from storage.
            Func<Dictionary<ProjectSiteStatusId, string[]>> reload = () =>
            {
                var other = SitesManager(new SqliteDataService());
                other.GetSites(project);
                return Lists(other);
            };
            Assert.Equal(new[] { "articles-one", "directory-five", "directory-one", "directory-two", "firms-one", "firms-two" }, Lists(manager)[ProjectSiteStatusId.ToAdd]);
            Assert.Equal(new[] { "articles-two", "directory-three" }, Lists(manager)[ProjectSiteStatusId.Broken]);

            Call(manager, "MoveSiteToOtherList", ProjectSiteStatusId.ToAdd, "directory-one", ProjectSiteStatusId.Added);
            Call(manager, "MoveSiteToOtherList", ProjectSiteStatusId.ToAdd, "directory-two", ProjectSiteStatusId.Later);
            Call(manager, "MoveSiteToOtherList", ProjectSiteStatusId.ToAdd, "directory-five", ProjectSiteStatusId.Useless);
            Call(manager, "ChangeSiteIsBrokenList", ProjectSiteStatusId.Added, "directory-one", true);
            // A site marked broken leaves its status list, whichever it is, and goes to Broken.
            Call(manager, "ChangeSiteIsBrokenList", ProjectSiteStatusId.Later, "directory-two", true);
            Call(manager, "ChangeSiteIsBrokenList", ProjectSiteStatusId.ToAdd, "firms-one", true);
            var lists = Lists(manager);
            Assert.Equal(new[] { "directory-one" }, lists[ProjectSiteStatusId.Added]);
            Assert.Empty(lists[ProjectSiteStatusId.Later]);
            Assert.Equal(new[] { "directory-five" }, lists[ProjectSiteStatusId.Useless]);
            Assert.Equal(new[] { "articles-two", "directory-one", "directory-three", "directory-two", "firms-one" }, lists[ProjectSiteStatusId.Broken]);
            Assert.Equal(reload(), lists);
            // Only directory-one was moved to Added, so today's added count is 1.
            Assert.Equal(1, project.TodaySitesAddedCount);

            foreach (var host in new[] { "directory-one", "directory-two", "firms-one", "directory-three" })
            {
                // Un-breaking a site returns it to its stored status list: directory-two goes back
                // to Later, and directory-three, broken in the shipped data, goes to ToAdd.
                Call(manager, "ChangeSiteIsBrokenList", ProjectSiteStatusId.Broken, host, false);
            }
            lists = Lists(manager);
            Assert.Equal(new[] { "articles-two" }, lists[ProjectSiteStatusId.Broken]);
            Assert.Equal(new[] { "directory-two" }, lists[ProjectSiteStatusId.Later]);
            Assert.Contains("directory-three", lists[ProjectSiteStatusId.ToAdd]);
            Assert.Equal(reload(), lists);
            Site unbroken = new SqliteDataService().GetSite("directory-three.example");
            Assert.False(unbroken.IsBroken);
            // The site records that the user cleared the broken mark.
            Assert.True(unbroken.IsUnbrokenSetByUser);
        }

        [Fact]
        public void ColumnVisibilityIsStoredPerUserAndListShowAllRestoresTheCountrysDefaultsHideAllHidesAll()
        {
            var ds = ShippedData();
            // Column visibility is stored for each list symbol.
            var columns = new SettingsColumns(ds, SiteVisualListSymbol.PROJECT_ADDED);
            SiteColVisibility defaults = columns.SiteColVisibilityCountry;
            // The bool properties are read by reflection and compared as arrays, so a newly added
            // column is covered without changing the test.
            Func<SiteColVisibility, bool[]> flags = v => typeof(SiteColVisibility).GetProperties().Where(p => p.PropertyType == typeof(bool)).Select(p => (bool)p.GetValue(v)).ToArray();

            // A column's menu item changes the flag, then ChangeVisibilityColumnsCommand stores it.
            columns.ColVisibility.Theme = !defaults.Theme;
            columns.UpdateSitesColVisibilities();
            var reread = new SettingsColumns(new SqliteDataService(), SiteVisualListSymbol.PROJECT_ADDED);
            Assert.Equal(!defaults.Theme, reread.ColVisibility.Theme);
            // Another list keeps its default, so the change was stored for PROJECT_ADDED only.
            Assert.Equal(defaults.Theme, new SettingsColumns(new SqliteDataService(), SiteVisualListSymbol.PROJECT_LATER).ColVisibility.Theme);

            reread.HideSitesAllColumns();
            Assert.All(flags(new SettingsColumns(new SqliteDataService(), SiteVisualListSymbol.PROJECT_ADDED).ColVisibility), b => Assert.False(b));

            // "Show all" restores the country's defaults, not every flag set to true.
            reread.ShowSitesAllColumns();
            Assert.Equal(flags(defaults), flags(new SettingsColumns(new SqliteDataService(), SiteVisualListSymbol.PROJECT_ADDED).ColVisibility));
        }

        /// <summary>
        /// The get-only properties have no setter. Setting them by reflection would throw, so the
        /// helpers must skip them.
        /// </summary>
        private class ComputedColumns
        {
            public bool Theme { get; set; }
            public bool IsAllHidden => !Theme;
            public string Name { get; set; }
            public string Title => Name;
        }

        [Fact]
        public void HideAllAndClearingLeaveComputedPropertiesAlone()
        {
            var columns = new ComputedColumns { Theme = true, Name = "Katalogi" };

            ObjectTools.SetAllBooleanProperties(columns, newValue: false);
            ObjectTools.ClearAllProperties(columns);

            Assert.False(columns.Theme);
            // Clearing sets a string property to null.
            Assert.Null(columns.Name);
        }
    }
}
