using CefSharp.Wpf.Example.Extensions;
using CefSharp.Wpf.Example.Enums;
using CefSharp.Wpf.Example.Helpers;
using CommonServiceLocator;
using Newtonsoft.Json;
using System;
using System.Data.SQLite;
using System.Data.Entity;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Core.EntityClient;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.Entity.Core.Objects;
using System.IO;
using System.Threading.Tasks;
using System.Data;
using Newtonsoft.Json.Linq;
using System.Reflection;
using System.Data.Common;
using System.Windows;

namespace CefSharp.Wpf.Example.Models
{
    public class SqliteDataService : IDataService
    {
        private dbSqlite context;
        string _providerConnectionString;
        private AppConfig _appConfig;
        public AppConfig AppConfig
        {
            get
            {
                return _appConfig ?? (_appConfig = ServiceLocator.Current.GetInstance<AppConfig>());
            }
        }

        public SqliteDataService()
        {
            string dbPath = Paths.FileDataBase;
            string dbPassword = "";

            if (!File.Exists(dbPath))
            {
                File.Copy(Paths.FileInitializeEmptyDataBase, dbPath);
            }

            dbPassword = AppPasswords.DbApp;
            if (!File.Exists(dbPath))
            {
                throw new FileNotFoundException(string.Format("File not found: {0}", dbPath));
            }

            // No password key: no SQLite build to be had encrypts, and the provider throws on any password= key.
            _providerConnectionString = string.Format(@"data source={0};Version=3;datetime format=UnixEpoch;datetime kind=Utc;foreign keys=True;", dbPath, dbPassword);
            string entityConnectionString = string.Format(@"metadata = res://*/Models.Sqlite.csdl|res://*/Models.Sqlite.ssdl|res://*/Models.Sqlite.msl;provider=System.Data.SQLite.EF6;provider connection string=""{0}"";", _providerConnectionString);
            context = new dbSqlite(entityConnectionString);
            DbSchemaMigrateToNewestVersion(new DbSchemaUpdates());
        }


        private void DbSchemaMigrateToNewestVersion(DbSchemaUpdates dbVersionsMigrations)
        {
            int dbSchemaVersion = 0;
            if (context.DatabaseSchemaUpdates.Count() > 0)
            {
                dbSchemaVersion = context.DatabaseSchemaUpdates.Max(x => x.Version);
            }

            while (dbSchemaVersion < AppVer.RequiredDataBaseSchemaVersion)
            {
                dbSchemaVersion++;
                foreach (string step in dbVersionsMigrations.GetSteps(dbSchemaVersion))
                {
                    string sqlCommand = ResourcesManager.GetTextFromEmbededTextFile(step);
#if DEBUG
                    context.Database.ExecuteSqlCommand(sqlCommand);
#else
                    try
                    {
                        context.Database.ExecuteSqlCommand(sqlCommand);
                    }
                    catch {
                        // The script's transaction is rolled back and its version is not recorded,
                        // so the next start runs it again.
                        throw;
                    }
#endif
                }

                context.DatabaseSchemaUpdates.Add(new DatabaseSchemaUpdate { Version = dbSchemaVersion, CreateDate = DateTime.Now, IsFinished = true });
                context.SaveChanges();
            }
        }
        public void SaveChanges()
        {
            context.SaveChanges();
        }
        public void DisableAutoDetectChanges()
        {
            context.Configuration.AutoDetectChangesEnabled = false;
        }
        public void EnableAutoDetectChanges()
        {
            context.Configuration.AutoDetectChangesEnabled = true;
            context.ChangeTracker.DetectChanges();
        }

        public ProjectGroup GetProjectGroup(long ProjectGroupId)
        {
            return context.ProjectGroups.Where(p => p.ProjectGroupId == ProjectGroupId).FirstOrDefault();
        }
        public IQueryable<ProjectGroup> GetProjectGroups(bool isActive = true)
        {
            return context.ProjectGroups.Where(p => p.IsActive == isActive);
        }

        public IQueryable<Project> GetProjects(ProjectGroup projectGroup, bool isActive = true)
        {
            return context.Projects.Where(p => p.ProjectGroupId == projectGroup.ProjectGroupId && p.IsActive == isActive);
        }

        public IQueryable<Project> GetProjectsToSendAsServerReportProjects()
        {
            return context.Projects.Where(p => (p.ServerReportSendStatus == (long)ServerReportSendStatus.NotSended || p.ServerReportSendStatus == (long)ServerReportSendStatus.SendedButConnectionError || p.ServerReportSendStatus == (long)ServerReportSendStatus.NotSendedDataChanged) && p.IsActive == true);
        }

        public User GetUser(string UserHash)
        {
            return context.Users.Where(p => p.UserHash == UserHash).FirstOrDefault();
        }

        public LastProjectGroup GetLastProjectGroup(User Usr)
        {
            return context.LastProjectGroups.Where(p => p.UserId == Usr.UserId).FirstOrDefault();
        }

        public long AddOrUpdateLastProjectGroup(LastProjectGroup NewLastProjectGroup)
        {
            if (NewLastProjectGroup.LastProjectGroupId != 0)
            {
                context.LastProjectGroups.Attach(NewLastProjectGroup);
                context.Entry(NewLastProjectGroup).State = EntityState.Modified;
            }
            else
            {
                context.LastProjectGroups.Add(NewLastProjectGroup);
            }

            context.SaveChanges();

            return NewLastProjectGroup.LastProjectGroupId;
        }

        public LastProject GetLastProject(User Usr, ProjectGroup PrjGrp)
        {
            return context.LastProjects.Where(p => p.ProjectGroupId == PrjGrp.ProjectGroupId && p.UserId == Usr.UserId).FirstOrDefault();
        }

        public long AddOrUpdateLastProject(LastProject NewLastProject)
        {
            if (NewLastProject.LastProjectId != 0)
            {
                context.LastProjects.Attach(NewLastProject);
                context.Entry(NewLastProject).State = EntityState.Modified;
            }
            else
            {
                context.LastProjects.Add(NewLastProject);
            }

            context.SaveChanges();

            return NewLastProject.LastProjectId;
        }

        public IQueryable<HighlightTextGroup> GetHighlightTextGroups(bool isActive = true)
        {
            return context.HighlightTextGroups.Where(p => p.IsActive == isActive);
        }

        public IQueryable<HighlightText> GetHighlightTexts(HighlightTextGroup highlightTextGroup, bool isActive = true)
        {
            return context.HighlightTexts.Where(p => p.HighlightTextGroupId == highlightTextGroup.HighlightTextGroupId && p.IsActive == isActive);
        }

        public IQueryable<FormFieldGroup> GetFormFieldGroups(bool isActive = true, bool? isUserCreated = null)
        {
            var qry = context.FormFieldGroups.Where(p => p.IsActive == isActive);
            if (isUserCreated.HasValue)
            {
                qry = qry.Where(p => p.IsUserCreated == isUserCreated);
            }

            qry = qry.OrderBy(e => e.IsUserCreated).ThenBy(x => x.Order).ThenBy(x => x.FormFieldGroupId);

            return qry;
        }

        public Dictionary<FormFieldGroup, List<ProjectUserCreatedFormFieldText>> GetFormFieldGroupsUserCreatedWithTexts(Project project)
        {
            if (context.ProjectUserCreatedFormFieldTexts.Count() > 0)
            {
                var queryUct = from uct in context.ProjectUserCreatedFormFieldTexts
                               where uct.IsActive == true && uct.ProjectUserCreatedFormFieldGroup.IsActive == true && uct.ProjectUserCreatedFormFieldGroup.FormFieldGroup.IsActive == true && uct.ProjectUserCreatedFormFieldGroup.ProjectId == project.ProjectId
                               group uct by uct.ProjectUserCreatedFormFieldGroup.FormFieldGroup into g
                               select new { ffg = g.Key, Texts = g.ToList() };


                return queryUct.AsEnumerable()
                              .Select(x => x)
                              .ToDictionary(x => x.ffg, x => x.Texts);
            }
            return new Dictionary<FormFieldGroup, List<ProjectUserCreatedFormFieldText>>();
        }

        public Dictionary<FormFieldGroup, string> GetFormFieldsCSSSelectors()
        {
            var query = context.FormFields
                        .Join(context.FormFieldGroups,
                                ff => ff.FormFieldGroupId,
                                ffg => ffg.FormFieldGroupId,
                                (ff, ffg) => new { ff, ffg })
                        .Where(h => h.ff.IsActive == true && h.ff.IsEnabled == true && (h.ffg.IsActive == true && h.ffg.IsEnabled == true))
                    .GroupBy(p => p.ffg, p => p.ff);

            var query2 = from q in query.AsEnumerable()
                         select new { ffg = q.Key, CSSSelectors = q.Select(si => si.CSSSelector) };

            return query2.AsEnumerable()
                              .Select(x => Tuple.Create(x.ffg, string.Join(",", x.CSSSelectors)))
                              .ToDictionary(x => x.Item1, x => x.Item2);
        }

        public IQueryable<FormField> GetFormFields(FormFieldGroup formFieldGroup, bool isActive = true)
        {
            return context.FormFields.Where(p => p.FormFieldGroupId == formFieldGroup.FormFieldGroupId && p.IsActive == isActive);
        }

        public ObservableCollection<string> GetScripts()
        {
            ObservableCollection<string> oScripts = new ObservableCollection<string>();

            List<string> scripts = context.Sites.Select(p => p.Script).Distinct().ToList();
            scripts.Sort(StringComparer.OrdinalIgnoreCase);
            foreach (string script in scripts)
            {
                oScripts.Add(script);
            }

            return oScripts;
        }

        public ObservableCollection<string> GetThemes()
        {
            ObservableCollection<string> oThemes = new ObservableCollection<string>();

            List<string> themes = context.Sites.Select(p => p.Theme).Distinct().ToList();
            themes.Sort(StringComparer.OrdinalIgnoreCase);
            foreach (string theme in themes)
            {
                oThemes.Add(theme);
            }

            return oThemes;
        }

        private IQueryable<Site> SitesFilter2Query(string sitesFilterJSON, bool? isBroken= null)
        {
            SitesFilter sitesFilter;
            if (sitesFilterJSON != null)
            {
                sitesFilter = JsonConvert.DeserializeObject<SitesFilter>(sitesFilterJSON);
            }
            else
            {
                sitesFilter = new SitesFilter();
            }

            return SitesFilter2Query(sitesFilter, isBroken);
        }

        private IQueryable<Site> SitesFilter2Query(SitesFilter sitesFilter, bool? isBroken = null)
        {
            IQueryable<Site> qry = context.Sites.Where(p => true);
            if (sitesFilter.IsPaid != null)
            {
                qry = qry.Where(p => p.IsPaid == sitesFilter.IsPaid);
            }

            if (sitesFilter.IsModerated != null)
            {
                qry = qry.Where(p => p.IsModerated == sitesFilter.IsModerated);
            }

            if (sitesFilter.IsBacklinkRequired != null)
            {
                qry = qry.Where(p => p.IsBacklinkRequired == sitesFilter.IsBacklinkRequired);
            }

            if (sitesFilter.IsEroticAccept != null)
            {
                qry = qry.Where(p => p.IsEroticAccept == sitesFilter.IsEroticAccept);
            }
            if (sitesFilter.IsUniqueTextRequired != null)
            {
                qry = qry.Where(p => p.IsUniqueTextRequired == sitesFilter.IsUniqueTextRequired);
            }
            if (sitesFilter.IsLoginRequired != null)
            {
                qry = qry.Where(p => p.IsLoginRequired == sitesFilter.IsLoginRequired);
            }
            if (isBroken != null)
            {
                qry = qry.Where(p => p.IsBroken == isBroken);
            }


            int googleSiteFrom = 0;
            if (int.TryParse(sitesFilter.GoogleSiteFrom, out googleSiteFrom))
            {
                if (googleSiteFrom > 0)
                {
                    qry = qry.Where(p => p.GoogleSite >= googleSiteFrom);
                }
            }

            int googleBacklinksFrom = 0;
            if (int.TryParse(sitesFilter.GoogleBacklinksFrom, out googleBacklinksFrom))
            {
                if (googleBacklinksFrom > 0)
                {
                    qry = qry.Where(p => p.GoogleBacklinks >= googleBacklinksFrom);
                }
            }

            int domainAuthorityFrom = 0;
            if (int.TryParse(sitesFilter.DomainAuthorityFrom, out domainAuthorityFrom))
            {
                if (domainAuthorityFrom > 0)
                {
                    qry = qry.Where(p => p.DomainAuthority >= domainAuthorityFrom);
                }
            }

            int userRankFrom = 0;
            if (int.TryParse(sitesFilter.UserRankFrom, out userRankFrom))
            {
                if (userRankFrom > 0)
                {
                    qry = qry.Where(p => p.UserRank >= userRankFrom);
                }
            }

            if (sitesFilter.IsAllThemes == false)
            {
                if (sitesFilter.Themes.Count > 0)
                {
                    qry = qry.Where(p => sitesFilter.Themes.Contains(p.Theme));
                }
                else
                {
                    qry = qry.Where(p => false);
                }
            }

            if (sitesFilter.IsAllScripts == false)
            {
                if (sitesFilter.Scripts.Count > 0)
                {
                    qry = qry.Where(p => sitesFilter.Scripts.Contains(p.Script));
                }
                else
                {
                    qry = qry.Where(p => false);
                }
            }

            return qry;
        }

        public IQueryable<Site> GetSites()
        {
            return context.Sites;
        }
        public IQueryable<Site> GetSites(SitesFilter sitesFilter, bool? isBroken = null)
        {
            return SitesFilter2Query(sitesFilter, isBroken);
        }
        /// <summary>
        /// The sites of the free edition: the first ones marked available in it.
        /// </summary>
        private IQueryable<Site> SitesAvailableInFreeApp()
        {
            return context.Sites.Where(site => site.IsAvailableInFreeApp == true)
                .OrderBy(site => site.SiteId)
                .Take(AppVer.SitesCountAvailableInFreeVersion);
        }

        public ObservableCollection<SiteAtProject> GetSitesAtProjectToAdd(Project Prj)
        {
            IQueryable<Site> qry;
            qry = SitesAvailableInFreeApp();

            qry = qry.Where(site => site.IsBroken != true && !(context.ProjectSites
                                .Where(ps => ps.ProjectId == Prj.ProjectId)
                                .Select(ps => ps.SiteId)
            .Contains(site.SiteId)));

            ObservableCollection<SiteAtProject> Sites = new ObservableCollection<SiteAtProject>();
            foreach (var item in qry)
            {
                Sites.Add(new SiteAtProject { Site = item });
            }

            return Sites;
        }

        /// <summary>
        /// The project's sites with that status. A broken site leaves every status list but Added.
        /// </summary>
        public ObservableCollection<SiteAtProject> GetSitesAtProject(Project Prj, long projectSiteStatusId)
        {
            var qry = from ps in context.ProjectSites
                      join site in context.Sites on ps.SiteId equals site.SiteId
                      join pss in context.ProjectSiteStatuses on ps.ProjectSiteStatusId equals pss.ProjectSiteStatusId
                      where ps.ProjectId == Prj.ProjectId && ps.ProjectSiteStatusId == projectSiteStatusId
                            && (site.IsBroken != true || projectSiteStatusId == (long)ProjectSiteStatusId.Added)
                      orderby site.SiteId
                      select new { site, ps, pss };

            return new ObservableCollection<SiteAtProject>(qry.AsEnumerable()
                .Select(x => new SiteAtProject { Site = x.site, ProjectSite = x.ps, ProjectSiteStatus = x.pss }));
        }

        /// <summary>
        /// The broken sites the project has a status for, and those of the free edition's sites it
        /// has none for.
        /// </summary>
        public ObservableCollection<SiteAtProject> GetSitesBrokenAtProject(Project Prj)
        {
            var freeSiteIds = SitesAvailableInFreeApp().Select(site => site.SiteId);

            var qry = from site in context.Sites
                      join ps in context.ProjectSites.Where(p => p.ProjectId == Prj.ProjectId) on site.SiteId equals ps.SiteId into projectSites
                      from ps in projectSites.DefaultIfEmpty()
                      where site.IsBroken == true && (ps != null || freeSiteIds.Contains(site.SiteId))
                      orderby site.SiteId
                      select new { site, ps };

            return new ObservableCollection<SiteAtProject>(qry.AsEnumerable()
                .Select(x => new SiteAtProject { Site = x.site, ProjectSite = x.ps }));
        }

        /// <summary>
        /// The site with the project's status for it; ProjectSite stays null while it has none.
        /// </summary>
        public SiteAtProject GetSiteAtProject(Site site, Project project)
        {
            ProjectSite projectSite = context.ProjectSites.FirstOrDefault(ps => ps.ProjectId == project.ProjectId && ps.SiteId == site.SiteId);
            return new SiteAtProject
            {
                Site = site,
                ProjectSite = projectSite,
                ProjectSiteStatus = projectSite == null ? null : context.ProjectSiteStatuses.FirstOrDefault(pss => pss.ProjectSiteStatusId == projectSite.ProjectSiteStatusId)
            };
        }

        public Site GetSite(long siteId)
        {
            return context.Sites.Where(p => p.SiteId == siteId).SingleOrDefault();
        }

        public Site GetSite(string urlUnified)
        {
            return context.Sites.Where(p => p.UrlUnified == urlUnified).FirstOrDefault();
        }

        public long AddSite(Site site, bool saveChangesAfterAdd = true)
        {
            context.Sites.Add(site);
            if (saveChangesAfterAdd)
            {
                context.SaveChanges();
            }

            return site.SiteId;
        }

        public long AddOrUpdateSite(Site site)
        {
            Site dbSite = context.Sites.FirstOrDefault(e => e.UrlUnified == site.UrlUnified);

            if (dbSite != null)
            {
                site.SiteId = dbSite.SiteId;
                // The tracked dbSite takes the values: attaching a second Site with its key throws.
                context.Entry(dbSite).CurrentValues.SetValues(site);
                context.SaveChanges();
            }
            else
            {
                AddEntity(site);
            }

            return site.SiteId;
        }

        public ObservableCollection<Category> GetCategories(bool IsActive = true)
        {
            ObservableCollection<Category> oCategories = new ObservableCollection<Category>();

            var qry = context.Categories.Where(p => p.IsActive == IsActive);
            foreach (var item in qry)
            {
                oCategories.Add(item);
            }

            return oCategories;
        }
        public IQueryable<ProjectCategory> GetProjectCategories(Project project)
        {
            var qry = context.ProjectCategories.Where(p => p.ProjectId == project.ProjectId);
            qry = qry.OrderBy(p => p.OrderNo);
            return qry;
        }

        public IQueryable<ProjectTitle> GetProjectTitles(Project project, bool isActive = true)
        {
            return context.ProjectTitles.Where(p => p.ProjectId == project.ProjectId && p.IsActive == isActive);
        }

        public IQueryable<ProjectAddress> GetProjectAddresses(Project project, bool isActive = true)
        {
            return context.ProjectAddresses.Where(p => p.ProjectId == project.ProjectId && p.IsActive == isActive);
        }

        public IQueryable<ProjectDescriptionGroup> GetProjectDescriptionGroups(Project project, bool isActive = true)
        {
            return context.ProjectDescriptionGroups.Where(p => p.ProjectId == project.ProjectId && p.IsActive == isActive);
        }

        public ProjectDescriptionGroup GetProjectDescriptionGroup(long projectDescriptionGroupId, bool? IsActive = null)
        {
            var query = context.ProjectDescriptionGroups.Where(p => p.ProjectDescriptionGroupId == projectDescriptionGroupId);
            if (IsActive != null)
            {
                query = query.Where(p => p.IsActive == IsActive);
            }

            return query.SingleOrDefault();
        }
   
        public IQueryable<ProjectDescription> GetProjectDescriptions(ProjectDescriptionGroup projectDescriptionGroup, bool isActive = true)
        {
            return context.ProjectDescriptions.Where(p => p.ProjectDescriptionGroupId == projectDescriptionGroup.ProjectDescriptionGroupId && p.IsActive == isActive);
        }
        public ProjectDescription GetProjectDescription(long projectDescriptionId)
        {
            return context.ProjectDescriptions.Where(p => p.ProjectDescriptionId == projectDescriptionId).SingleOrDefault();
        }

        public IQueryable<ProjectUserCreatedFormFieldGroup> GetProjectUserCreatedFormFieldGroups(Project project, bool isActive = true)
        {
            return context.ProjectUserCreatedFormFieldGroups.Where(p => p.ProjectId == project.ProjectId && p.IsActive == isActive);
        }

        public IQueryable<ProjectUserCreatedFormFieldText> GetProjectUserCreatedFormFieldTexts(ProjectUserCreatedFormFieldGroup projectUserCreatedFormFieldGroup, bool isActive = true)
        {
            return context.ProjectUserCreatedFormFieldTexts.Where(p => p.ProjectUserCreatedFormFieldGroupId == projectUserCreatedFormFieldGroup.ProjectUserCreatedFormFieldGroupId && p.IsActive == isActive);
        }

        public long AddProjectUserCreatedFormFieldText(ProjectUserCreatedFormFieldText projectUserCreatedFormFieldText)
        {
            context.ProjectUserCreatedFormFieldTexts.Add(projectUserCreatedFormFieldText);
            context.SaveChanges();
            return projectUserCreatedFormFieldText.ProjectUserCreatedFormFieldTextId;
        }

        public void UpdateProjectUserCreatedFormFieldText(ProjectUserCreatedFormFieldText projectUserCreatedFormFieldText)
        {
            if (projectUserCreatedFormFieldText.ProjectUserCreatedFormFieldTextId != 0)
            {
                context.ProjectUserCreatedFormFieldTexts.Attach(projectUserCreatedFormFieldText);
                context.Entry(projectUserCreatedFormFieldText).State = EntityState.Modified;
                context.SaveChanges();
            }
            else
            {
                throw new ArgumentException("Parameter cannot be null", "projectUserCreatedFormFieldText.ProjectUserCreatedFormFieldTextId");
            }
        }

        public void DeleteProjectUserCreatedFormFieldText(ProjectUserCreatedFormFieldText projectUserCreatedFormFieldText)
        {
            context.ProjectUserCreatedFormFieldTexts.Attach(projectUserCreatedFormFieldText);
            context.ProjectUserCreatedFormFieldTexts.Remove(projectUserCreatedFormFieldText);
            context.SaveChanges();
        }

        public Country GetCountry(string symbol)
        {
            return context.Countries.Where(p => p.Symbol == symbol).SingleOrDefault();
        }

        public SiteColVisibility GetSiteColVisibilityForCountry(Country country)
        {
            var query = from scv in context.SiteColVisibilities
                        join scvc in context.SiteColVisibilityCountries on scv.SiteColVisibilityId equals scvc.SiteColVisibilityId
                        where scvc.CountryId == country.CountryId
                        select scv;


            return query.SingleOrDefault();
        }



        public void AddOrUpdateSiteColVisibilityForUser(SiteColVisibility siteColVisibility, User user, string siteVisualListSymbol)
        {
            if (siteColVisibility.SiteColVisibilityId == 0)
            {
                SiteVisualList siteVisualList = this.GetSiteVisualList(siteVisualListSymbol);
                long insertedId = AddEntity(siteColVisibility);
                SiteColVisibilityUser scu = new SiteColVisibilityUser { 
                    SiteColVisibilityId = insertedId, 
                    SiteVisualListId = siteVisualList.SiteVisualListId, 
                    UserId= user.UserId 
                                };
                AddEntity(scu);
                
            }
            else
            {
                UpdateEntity(siteColVisibility);
            }           
        }


        /// <summary>
        /// The user's own column visibility for that list; null while none is stored.
        /// </summary>
        public SiteColVisibility GetSiteColVisibilityForUser(User user, string siteVisualListSymbol)
        {
            var query = from scv in context.SiteColVisibilities
                        join scvu in context.SiteColVisibilityUsers on scv.SiteColVisibilityId equals scvu.SiteColVisibilityId
                        join svl in context.SiteVisualLists on scvu.SiteVisualListId equals svl.SiteVisualListId
                        where scvu.UserId == user.UserId && svl.Symbol == siteVisualListSymbol
                        select scv;

            return query.FirstOrDefault();
        }

    public IQueryable<SiteVisualList> GetSiteVisualLists()
        {
            return context.SiteVisualLists;
        }

        public SiteVisualList GetSiteVisualList(string symbol)
        {
            return context.SiteVisualLists.Where(p => p.Symbol == symbol).SingleOrDefault();
        }
        public Setting GetSetting(long userId)
        {
            return context.Settings.Where(p => p.UserId == userId).SingleOrDefault();
        }
        public License GetLicense(User usr)
        {
            return context.Licenses.Where(p => p.UserId == usr.UserId).FirstOrDefault();
        }
        public long AddOrUpdateLicense(License license)
        {
            if (license.LicenseId != 0)
            {
                license.ModifyDate = DateTime.Now;
                UpdateEntity(license);
            }
            else
            {
                license.CreateDate = DateTime.Now;
                AddEntity(license);
            }

            return license.LicenseId;
        }

        public DataDatabaseUpdate GetLastFinishedDataDatabaseUpdate(long dataDatabaseUpdateTypeId)
        {
            var qry = context.DataDatabaseUpdates.Where(x => x.DataDatabaseUpdateTypeId == dataDatabaseUpdateTypeId && x.IsFinished == true);
            if (qry.Count() > 0)
            {
                return qry.MaxBy(x => x.DataDatabaseUpdateId);
            }
            else
            {
                return null;
            }
        }

        public int GetDataDatabaseUpdatesCount(long dataDatabaseUpdateTypeId)
        {
            return context.DataDatabaseUpdates.Where(x => x.DataDatabaseUpdateTypeId == dataDatabaseUpdateTypeId).Count();
        }

        public AppUpdate GetLastAppUpdate()
        {
            if (context.AppUpdates.Count() > 0)
            {
                return context.AppUpdates.MaxBy(x => x.AppUpdateId);
            }
            else
            {
                return null;
            }
        }

        public DatabaseSchemaUpdate GetLastDatabaseSchemaUpdate()
        {
            if (context.DatabaseSchemaUpdates.Count() > 0)
            {
                return context.DatabaseSchemaUpdates.MaxBy(x => x.DatabaseSchemaUpdateId);
            }
            else
            {
                return null;
            }
        }
        public IQueryable<SiteBrokenReason> GetSiteBrokenReasons(bool isActive = true)
        {
            var qry = context.SiteBrokenReasons.Where(p => p.IsActive == isActive);
            qry = qry.OrderBy(p => p.ShowOrder);
            return qry;
        }

        public IQueryable<FavouritePage> GetFavouritePages(bool isActive = true)
        {
            return context.FavouritePages.Where(p => p.IsActive == isActive);
        }

        public Variable GetVariable(string symbol)
        {
            return context.Variables.Where(p => p.Symbol == symbol).FirstOrDefault();
        }
        public long AddOrUpdateVariable(string symbol, string value)
        {
            Variable dbVariable = GetVariable(symbol);
            if (dbVariable == null)
            {
                dbVariable = new Variable();
                dbVariable.Symbol = symbol;
                dbVariable.Value = value;
                dbVariable.CreateDate = DateTime.Now;
                dbVariable.CreateUserId = AppConfig.User.UserId;
                dbVariable.IsActive = true;

                return AddEntity(dbVariable);
            }
            else
            {
                if (dbVariable.Value != value)
                {
                    dbVariable.Value = value;
                    dbVariable.ModifyDate = DateTime.Now;
                    dbVariable.ModifyUserId = AppConfig.User.UserId;
                    UpdateEntity(dbVariable);
                }
            }

            return dbVariable.VariableId;
        }

        public IQueryable<ServerMelverenReport> GetServerMelverenReports(bool isActive = true)
        {
            IQueryable<ServerMelverenReport> qry = context.ServerMelverenReports;
            qry = qry.Where(p => p.IsActive == isActive);
            return qry;
        }

        public IQueryable<ServerMelverenReport> GetServerMelverenReportsToSend()
        {
            IQueryable<ServerMelverenReport> qry = context.ServerMelverenReports;
            qry = qry.Where(p => (p.ServerReportSendStatus == (long)ServerReportSendStatus.NotSended || p.ServerReportSendStatus == (long)ServerReportSendStatus.SendedButConnectionError) && p.IsActive == true);
            return qry;
        }

        public long AddEntity<T>(T entity)
                               where T : class
        {
            context.Set(typeof(T)).Add(entity);
            context.SaveChanges();
            return _getEntityKeyValue(entity);
        }

        public Task<long> AddEntityAsync<T>(T entity)
                                                 where T : class
        {
            return Task.Run(() =>
            {
                return AddEntity(entity);
            });
        }

        public long AddEntities<T>(List<T> entities)
        {
            context.Set(typeof(T)).AddRange(entities);
            context.SaveChanges();
            return entities.Count;
        }

        public void UpdateEntity<T>(T entity)
                        where T : class
        {
            if (_getEntityKeyValue(entity) == 0)
            {
                throw new ArgumentException("Primary Key cannot be null", "UpdateItem");
            }

            context.Set(typeof(T)).Attach(entity);
            context.Entry(entity).State = EntityState.Modified;
            context.SaveChanges();
        }

        public void UpdateEntities<T>(List<T> entities)
                                        where T : class
        {

            context.Configuration.ValidateOnSaveEnabled = false;

            foreach (var entity in entities)
            {
                if (_getEntityKeyValue(entity) != 0)
                {
                    context.Set(typeof(T)).Attach(entity);
                    context.Entry(entity).State = EntityState.Modified;
                }
                else
                {
                    context.Configuration.ValidateOnSaveEnabled = true;
                    throw new ArgumentException("Primary Key cannot be null", "UpdateItem");
                }
            }

            context.SaveChanges();
            context.Configuration.ValidateOnSaveEnabled = true;
        }

        public void RemoveEntity<T>(T entity)
        {
            context.Set(typeof(T)).Remove(entity);
            context.SaveChanges();
        }

        public int GetEntitiesCount<T>() where T : class
        {
            return context.Set<T>().Count();
        }

        public IQueryable<T> GetEntities<T>(System.Linq.Expressions.Expression<Func<T, bool>> predicate = null) where T : class
        {
            var qry = context.Set<T>();
            if (predicate != null)
            {
                return qry.Where(predicate);
            }
            else
            {
                return qry;
            }
        }

        public T GetEntity<T>(System.Linq.Expressions.Expression<Func<T, bool>> predicate)
                                       where T : class
        {
            return context.Set<T>().Where(predicate).FirstOrDefault();
        }

        private long _getEntityKeyValue<T>(T entity)
                                        where T : class
        {
            ObjectStateManager meta = ((IObjectContextAdapter)context).ObjectContext.ObjectStateManager;
            DbEntityEntry<T> entry = context.Entry(entity);
            System.Data.Entity.Core.EntityKey key = meta.GetObjectStateEntry(entry.Entity).EntityKey;

            if (key.EntityKeyValues.Count() == 0)
            {
                throw new ArgumentException("Primary Key not exist", "_getEntityKeyValue");
            }

            return (long)key.EntityKeyValues[0].Value;
        }

        public DataImportStats<T> AddRecordsBulk<T>(List<T> recordsToAdd
                                                           , string tableName
                                                           , IEnumerable<string> propertiesNames)
        {

            string propertiesNamesText = "'" + string.Join("','", propertiesNames) + "'";
            string propertiesValuesText = "@" + string.Join(",@", propertiesNames);
            DataImportStats<T> stats = new DataImportStats<T>();
            string quotedTableName = "\"" + (tableName ?? string.Empty).Replace("\"", "\"\"") + "\"";
            string sqlCommand = string.Format("INSERT INTO {0} ({1}) VALUES ({2});", quotedTableName, propertiesNamesText, propertiesValuesText);

            using (SQLiteConnection conn = new SQLiteConnection(_providerConnectionString))
            {
                conn.Open();
                using (SQLiteTransaction transaction = conn.BeginTransaction())
                {
                    foreach (T record in recordsToAdd)
                    {
                        using (SQLiteCommand cmd = conn.CreateCommand())
                        {
                            cmd.CommandText = sqlCommand;
                            foreach (string property in propertiesNames)
                            {
                                cmd.Parameters.AddWithValue("@" + property, record.GetType().GetProperty(property).GetValue(record, null));
                            }
                            try
                            {
                                stats.NewRecordsCount += cmd.ExecuteNonQuery();
                            }
                            catch (Exception exc)
                            {
                                stats.Errors.Add(record, exc);
                            }
                        }
                    }
                    transaction.Commit();
                }

                conn.Close();
            }

            stats.TotalRecordsCount = recordsToAdd.Count;

            return stats;

        }

        public DataImportStats<T> AddRecordsBulk<T>(List<T> recordsToAdd
                                                                , string tableName
                                                                , bool excludePrimaryKey = true)
        {
            IEnumerable<string> propertiesNames = GetTableColumnsNames(tableName, excludePrimaryKey);

            return AddRecordsBulk(recordsToAdd, tableName, propertiesNames);
        }
        private IEnumerable<string> GetTableColumnsNames(string tableName, bool excludePrimaryKey)
        {
            EntityType entity = ((EntityConnection)((IObjectContextAdapter)context)
                                    .ObjectContext
                                    .Connection)
                                    .GetMetadataWorkspace()
                                    .GetItems(DataSpace.SSpace)
                                    .Where(s => s.BuiltInTypeKind == BuiltInTypeKind.EntityType)
                                    .Select(s => s as EntityType)
                                    .Where(m => m.Name == tableName)
                                    .Single();

            IEnumerable<string> columnsNames = entity.Properties.Select(p => p.Name);

            if (excludePrimaryKey)
            {
                IEnumerable<string> primaryColumnsNames = entity.KeyProperties.Select(p => p.Name);
                columnsNames = columnsNames.Except(primaryColumnsNames);
            };

            return columnsNames;

        }
    }
}
