using System;
using System.IO;
using System.Linq;
using CefSharp.Wpf.Example.Enums;
using CefSharp.Wpf.Example.Helpers;
using CefSharp.Wpf.Example.Models;
using Xunit;

namespace CefSharp.Wpf.Example.Tests
{
    public class DatabaseTests
    {
        /// <summary>
        /// The Url keeps its scheme here. Lookups by address go through UrlUnified.
        /// </summary>
        private static Site AddSite(SqliteDataService ds, int n, bool isAvailableInFreeApp = true, bool isBroken = false)
        {
            var site = new Site
            {
                SiteTypeId = (long)SiteTypeId.SiteDirectory,
                Url = "http://katalog" + n + ".example.pl",
                UrlUnified = "katalog" + n + ".example.pl",
                IsAvailableInFreeApp = isAvailableInFreeApp,
                IsBroken = isBroken,
                CreateDate = DateTime.Now,
            };
            ds.AddSite(site);
            return site;
        }

        private static ProjectSite SetStatus(SqliteDataService ds, Project project, Site site, ProjectSiteStatusId status)
        {
            var projectSite = new ProjectSite { ProjectId = project.ProjectId, SiteId = site.SiteId, ProjectSiteStatusId = (long)status, CreateDate = DateTime.Now };
            ds.AddEntity(projectSite);
            return projectSite;
        }

        [Fact]
        public void FirstStartCreatesTheDatabaseFromInitAndRunsTheSchemaOnce()
        {
            // The empty database file must be shipped in Init before the first start can copy it.
            Assert.True(File.Exists(Paths.FileInitializeEmptyDataBase));

            SqliteDataService ds = TestDatabase.Fresh();

            Assert.True(File.Exists(Paths.FileDataBase));
            Assert.Equal(1, ds.GetLastDatabaseSchemaUpdate().Version);
            Assert.Equal(1, ds.GetEntitiesCount<DatabaseSchemaUpdate>());
            Assert.Equal("pl-PL", ds.GetCountry("PL").CultureInfoName);

            // A second service on the same file must not run the schema again, so the count stays
            // 1.
            var again = new SqliteDataService();

            Assert.Equal(1, again.GetEntitiesCount<DatabaseSchemaUpdate>());
        }

        [Fact]
        public void SitesToAddAreTheFreeEditionsFirstSitesLeavingOutTheUsedOnes()
        {
            SqliteDataService ds = TestDatabase.Fresh();
            Project project = TestDatabase.AddProject(ds, "http://www.example.pl");
            Site notFree = AddSite(ds, 0, isAvailableInFreeApp: false);
            // Two free sites more than the free edition offers, so some lie past the limit.
            var free = Enumerable.Range(1, AppVer.SitesCountAvailableInFreeVersion + 2).Select(n => AddSite(ds, n)).ToList();
            free[6].IsBroken = true;
            ds.UpdateEntity(free[6]);
            SetStatus(ds, project, free[3], ProjectSiteStatusId.Added);
            SetStatus(ds, project, free[4], ProjectSiteStatusId.Later);

            var toAdd = ds.GetSitesAtProjectToAdd(project).Select(s => s.Site.SiteId).ToList();

            // The expected ids are the first limit's worth of free sites, in insertion order,
            // minus those already Added or Later and the broken one. Assert.Equal compares the
            // sequence, so the order counts.
            var expected = free.Take(AppVer.SitesCountAvailableInFreeVersion).Select(s => s.SiteId)
                .Except(new[] { free[3].SiteId, free[4].SiteId, free[6].SiteId });
            Assert.Equal(expected, toAdd);
            // The not-free site was added first, and it still must not appear.
            Assert.DoesNotContain(notFree.SiteId, toAdd);
        }

        [Fact]
        public void SitesAtProjectByStatusBrokenAndOne()
        {
            SqliteDataService ds = TestDatabase.Fresh();
            Project project = TestDatabase.AddProject(ds, "http://www.example.pl");
            Site added = AddSite(ds, 1);
            Site addedBroken = AddSite(ds, 2, isBroken: true);
            Site later = AddSite(ds, 3);
            Site laterBroken = AddSite(ds, 4, isBroken: true);
            // It is broken and free with no status row. It still belongs in the broken list, with
            // a null ProjectSite.
            Site brokenFreeWithoutStatus = AddSite(ds, 5, isBroken: true);
            Site brokenNotFree = AddSite(ds, 6, isAvailableInFreeApp: false, isBroken: true);
            SetStatus(ds, project, added, ProjectSiteStatusId.Added);
            SetStatus(ds, project, addedBroken, ProjectSiteStatusId.Added);
            SetStatus(ds, project, later, ProjectSiteStatusId.Later);
            SetStatus(ds, project, laterBroken, ProjectSiteStatusId.Later);

            var addedList = ds.GetSitesAtProject(project, (long)ProjectSiteStatusId.Added);
            Assert.Equal(new[] { added.SiteId, addedBroken.SiteId }, addedList.Select(s => s.Site.SiteId));
            Assert.All(addedList, s => Assert.Equal((long)ProjectSiteStatusId.Added, s.ProjectSiteStatus.ProjectSiteStatusId));
            // laterBroken is missing from Later, while addedBroken stays in Added.
            Assert.Equal(new[] { later.SiteId }, ds.GetSitesAtProject(project, (long)ProjectSiteStatusId.Later).Select(s => s.Site.SiteId));
            Assert.Empty(ds.GetSitesAtProject(project, (long)ProjectSiteStatusId.Useless));

            var broken = ds.GetSitesBrokenAtProject(project);
            Assert.Equal(new[] { addedBroken.SiteId, laterBroken.SiteId, brokenFreeWithoutStatus.SiteId }, broken.Select(s => s.Site.SiteId));
            Assert.Null(broken.Last().ProjectSite);

            SiteAtProject one = ds.GetSiteAtProject(later, project);
            Assert.Equal((long)ProjectSiteStatusId.Later, one.ProjectSite.ProjectSiteStatusId);
            Assert.Equal((long)ProjectSiteStatusId.Later, one.ProjectSiteStatus.ProjectSiteStatusId);
            // With no status row the result is still an object whose status parts are null.
            SiteAtProject none = ds.GetSiteAtProject(brokenNotFree, project);
            Assert.Null(none.ProjectSite);
            Assert.Null(none.ProjectSiteStatus);
        }

        [Fact]
        public void AddOrUpdateSiteUpdatesTheSiteWithTheSameUnifiedUrl()
        {
            SqliteDataService ds = TestDatabase.Fresh();
            Site site = AddSite(ds, 1);
            var edited = new Site
            {
                SiteTypeId = (long)SiteTypeId.FirmDirectory,
                Url = site.Url,
                UrlUnified = site.UrlUnified,
                Comment = "Tylko firmy",
                IsAvailableInFreeApp = true,
            };

            // A site with the same UrlUnified is updated and keeps its id. A new unified address
            // gets a new id.
            Assert.Equal(site.SiteId, ds.AddOrUpdateSite(edited));
            Assert.NotEqual(site.SiteId, ds.AddOrUpdateSite(new Site { SiteTypeId = 1, Url = "http://nowy.example.pl", UrlUnified = "nowy.example.pl" }));

            // A new service reads the file, so only stored values can pass.
            var reread = new SqliteDataService();
            Assert.Equal(2, reread.GetEntitiesCount<Site>());
            Site stored = reread.GetSite(site.SiteId);
            Assert.Equal("Tylko firmy", stored.Comment);
            Assert.Equal((long)SiteTypeId.FirmDirectory, stored.SiteTypeId);
        }
    }
}
