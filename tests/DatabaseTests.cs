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

        private static Project AddProject(SqliteDataService ds)
        {
            var group = new ProjectGroup { Name = "Klienci", IsActive = true, IsEnabled = true, CreateDate = DateTime.Now };
            ds.AddEntity(group);
            var project = new Project
            {
                ProjectGroupId = group.ProjectGroupId,
                Url = "http://www.example.pl",
                CreateDate = DateTime.Now,
                IsActive = true,
                IsEnabled = true,
                SelectionItemMethodIdProjectTitle = 1,
            };
            ds.AddEntity(project);
            return project;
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
            Assert.True(File.Exists(Paths.FileInitializeEmptyDataBase));

            SqliteDataService ds = TestDatabase.Fresh();

            Assert.True(File.Exists(Paths.FileDataBase));
            Assert.Equal(1, ds.GetLastDatabaseSchemaUpdate().Version);
            Assert.Equal(1, ds.GetEntitiesCount<DatabaseSchemaUpdate>());
            Assert.Equal("pl-PL", ds.GetCountry("PL").CultureInfoName);

            var again = new SqliteDataService();

            Assert.Equal(1, again.GetEntitiesCount<DatabaseSchemaUpdate>());
        }

        [Fact]
        public void ProjectIsAddedChangedAndSoftDeleted()
        {
            SqliteDataService ds = TestDatabase.Fresh();
            Project project = AddProject(ds);
            ProjectGroup group = ds.GetProjectGroup(project.ProjectGroupId);

            Assert.NotEqual(0, project.ProjectId);
            Assert.Equal(project.ProjectId, ds.GetProjects(group).Single().ProjectId);

            project.Url = "http://www.example.com.pl";
            ds.UpdateEntity(project);
            Assert.Equal("http://www.example.com.pl", new SqliteDataService().GetProjects(group).Single().Url);

            project.IsActive = false;
            project.DeleteDate = DateTime.Now;
            ds.UpdateEntity(project);
            var reread = new SqliteDataService();
            Assert.Empty(reread.GetProjects(group));
            Assert.Equal(project.ProjectId, reread.GetProjects(group, false).Single().ProjectId);
            Assert.Equal(0, reread.GetEntities<Project>(p => p.IsActive == true).Count());
        }

        [Fact]
        public void SitesToAddAreTheFreeEditionsFirstSitesLeavingOutTheUsedOnes()
        {
            SqliteDataService ds = TestDatabase.Fresh();
            Project project = AddProject(ds);
            Site notFree = AddSite(ds, 0, isAvailableInFreeApp: false);
            var free = Enumerable.Range(1, AppVer.SitesCountAvailableInFreeVersion + 2).Select(n => AddSite(ds, n)).ToList();
            SetStatus(ds, project, free[3], ProjectSiteStatusId.Added);
            SetStatus(ds, project, free[4], ProjectSiteStatusId.Later);

            var toAdd = ds.GetSitesAtProjectToAdd(project).Select(s => s.Site.SiteId).ToList();

            var expected = free.Take(AppVer.SitesCountAvailableInFreeVersion).Select(s => s.SiteId)
                .Except(new[] { free[3].SiteId, free[4].SiteId });
            Assert.Equal(expected, toAdd);
            Assert.DoesNotContain(notFree.SiteId, toAdd);
        }

        [Fact]
        public void SitesAtProjectByStatusBrokenAndOne()
        {
            SqliteDataService ds = TestDatabase.Fresh();
            Project project = AddProject(ds);
            Site added = AddSite(ds, 1);
            Site addedBroken = AddSite(ds, 2, isBroken: true);
            Site later = AddSite(ds, 3);
            Site laterBroken = AddSite(ds, 4, isBroken: true);
            Site brokenFreeWithoutStatus = AddSite(ds, 5, isBroken: true);
            Site brokenNotFree = AddSite(ds, 6, isAvailableInFreeApp: false, isBroken: true);
            SetStatus(ds, project, added, ProjectSiteStatusId.Added);
            SetStatus(ds, project, addedBroken, ProjectSiteStatusId.Added);
            SetStatus(ds, project, later, ProjectSiteStatusId.Later);
            SetStatus(ds, project, laterBroken, ProjectSiteStatusId.Later);

            var addedList = ds.GetSitesAtProject(project, (long)ProjectSiteStatusId.Added);
            Assert.Equal(new[] { added.SiteId, addedBroken.SiteId }, addedList.Select(s => s.Site.SiteId));
            Assert.All(addedList, s => Assert.Equal((long)ProjectSiteStatusId.Added, s.ProjectSiteStatus.ProjectSiteStatusId));
            Assert.Equal(new[] { later.SiteId }, ds.GetSitesAtProject(project, (long)ProjectSiteStatusId.Later).Select(s => s.Site.SiteId));
            Assert.Empty(ds.GetSitesAtProject(project, (long)ProjectSiteStatusId.Useless));

            var broken = ds.GetSitesBrokenAtProject(project);
            Assert.Equal(new[] { addedBroken.SiteId, laterBroken.SiteId, brokenFreeWithoutStatus.SiteId }, broken.Select(s => s.Site.SiteId));
            Assert.Null(broken.Last().ProjectSite);

            SiteAtProject one = ds.GetSiteAtProject(later, project);
            Assert.Equal((long)ProjectSiteStatusId.Later, one.ProjectSite.ProjectSiteStatusId);
            Assert.Equal((long)ProjectSiteStatusId.Later, one.ProjectSiteStatus.ProjectSiteStatusId);
            SiteAtProject none = ds.GetSiteAtProject(brokenNotFree, project);
            Assert.Null(none.ProjectSite);
            Assert.Null(none.ProjectSiteStatus);
        }

        [Fact]
        public void ColumnVisibilityForAUserIsNullUntilStoredThenStored()
        {
            SqliteDataService ds = TestDatabase.Fresh();
            User user = ds.GetUser("113");
            string toAdd = SiteVisualListSymbol.PROJECT_TO_ADD.ToString();
            Assert.All(Enum.GetNames(typeof(SiteVisualListSymbol)), symbol => Assert.NotNull(ds.GetSiteVisualList(symbol)));
            SiteColVisibility countryDefaults = ds.GetSiteColVisibilityForCountry(ds.GetCountry("PL"));
            Assert.NotNull(countryDefaults);
            Assert.Null(ds.GetSiteColVisibilityForUser(user, toAdd));

            var own = new SiteColVisibility();
            ObjectTools.CopyProperties(countryDefaults, own, new[] { "SiteColVisibilityId" });
            own.Theme = !countryDefaults.Theme;
            ds.AddOrUpdateSiteColVisibilityForUser(own, user, toAdd);

            SiteColVisibility stored = new SqliteDataService().GetSiteColVisibilityForUser(user, toAdd);
            Assert.Equal(!countryDefaults.Theme, stored.Theme);
            Assert.Null(ds.GetSiteColVisibilityForUser(user, SiteVisualListSymbol.PROJECT_ADDED.ToString()));

            own.Script = !own.Script;
            ds.AddOrUpdateSiteColVisibilityForUser(own, user, toAdd);
            var reread = new SqliteDataService();
            Assert.Equal(own.Script, reread.GetSiteColVisibilityForUser(user, toAdd).Script);
            Assert.Equal(2, reread.GetEntitiesCount<SiteColVisibility>());
            Assert.Equal(countryDefaults.Script, reread.GetSiteColVisibilityForCountry(reread.GetCountry("PL")).Script);
        }

        [Fact]
        public void LicenceIsAddedThenUpdated()
        {
            SqliteDataService ds = TestDatabase.Fresh();
            User user = ds.GetUser("113");
            Assert.Null(ds.GetLicense(user));

            long id = ds.AddOrUpdateLicense(new License { UserId = user.UserId, Owner = "Jan Kowalski", Key1 = "not-a-key" });
            License saved = new SqliteDataService().GetLicense(user);
            Assert.Equal(id, saved.LicenseId);
            Assert.Equal("Jan Kowalski", saved.Owner);
            Assert.NotNull(saved.CreateDate);

            License license = ds.GetLicense(user);
            license.Owner = "Anna Nowak";
            Assert.Equal(id, ds.AddOrUpdateLicense(license));
            var reread = new SqliteDataService();
            Assert.Equal("Anna Nowak", reread.GetLicense(user).Owner);
            Assert.NotNull(reread.GetLicense(user).ModifyDate);
            Assert.Equal(1, reread.GetEntitiesCount<License>());
        }

        [Fact]
        public void LastProjectGroupAndProjectAreRemembered()
        {
            SqliteDataService ds = TestDatabase.Fresh();
            User user = ds.GetUser("113");
            Project first = AddProject(ds);
            Project second = AddProject(ds);
            ProjectGroup group = ds.GetProjectGroup(first.ProjectGroupId);
            Assert.Null(ds.GetLastProjectGroup(user));
            Assert.Null(ds.GetLastProject(user, group));

            ds.AddOrUpdateLastProjectGroup(new LastProjectGroup { UserId = user.UserId, LastSelectedProjectGroupId = group.ProjectGroupId, ChangeDate = DateTime.Now });
            ds.AddOrUpdateLastProject(new LastProject { UserId = user.UserId, ProjectGroupId = group.ProjectGroupId, LastSelectedProjectId = first.ProjectId, ChangeDate = DateTime.Now });
            LastProjectGroup lastGroup = ds.GetLastProjectGroup(user);
            lastGroup.LastSelectedProjectGroupId = second.ProjectGroupId;
            ds.AddOrUpdateLastProjectGroup(lastGroup);

            var reread = new SqliteDataService();
            Assert.Equal(second.ProjectGroupId, reread.GetLastProjectGroup(user).LastSelectedProjectGroupId);
            Assert.Equal(first.ProjectId, reread.GetLastProject(user, group).LastSelectedProjectId);
            Assert.Null(reread.GetLastProject(user, ds.GetProjectGroup(second.ProjectGroupId)));
            Assert.Equal(1, reread.GetEntitiesCount<LastProjectGroup>());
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

            Assert.Equal(site.SiteId, ds.AddOrUpdateSite(edited));
            Assert.NotEqual(site.SiteId, ds.AddOrUpdateSite(new Site { SiteTypeId = 1, Url = "http://nowy.example.pl", UrlUnified = "nowy.example.pl" }));

            var reread = new SqliteDataService();
            Assert.Equal(2, reread.GetEntitiesCount<Site>());
            Site stored = reread.GetSite(site.SiteId);
            Assert.Equal("Tylko firmy", stored.Comment);
            Assert.Equal((long)SiteTypeId.FirmDirectory, stored.SiteTypeId);
        }
    }
}
