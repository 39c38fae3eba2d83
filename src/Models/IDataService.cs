/*
 * Declares the data-access contract for projects, sites, form fields, highlight texts, user state,
 * settings, licenses and update records. Many reads return IQueryable, so a caller can add further
 * LINQ filtering or paging before the query runs. Other reads return ObservableCollection,
 * dictionaries or single entities. A generic region at the end covers add, update, remove, count,
 * query and bulk import for any entity type. SaveChanges and the auto-detect switches show that
 * writes are tracked and then committed by a separate call.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace CefSharp.Wpf.Example.Models
{
    public interface IDataService
    {
        void SaveChanges();
        /// <summary>
        /// Disable and Enable form a pair, so a caller that turns off automatic change detection
        /// for a batch of edits must turn it back on afterwards.
        /// </summary>
        void DisableAutoDetectChanges();
        void EnableAutoDetectChanges();
        /// <summary>
        /// Every isActive parameter here and below defaults to true, so leaving it out is the same
        /// as passing true.
        /// </summary>
        IQueryable<ProjectGroup> GetProjectGroups(bool isActive = true);
        ProjectGroup GetProjectGroup(long ProjectGroupId);
        IQueryable<Project> GetProjects(ProjectGroup projectGroup, bool isActive = true);
        IQueryable<Project> GetProjectsToSendAsServerReportProjects();
        User GetUser(string UserHash);
        LastProjectGroup GetLastProjectGroup(User Usr);
        long AddOrUpdateLastProjectGroup(LastProjectGroup NewLastProjectGroup);
        LastProject GetLastProject(User Usr, ProjectGroup PrjGrp);
        long AddOrUpdateLastProject(LastProject NewLastProject);
        IQueryable<HighlightTextGroup> GetHighlightTextGroups(bool isActive = true);
        IQueryable<HighlightText> GetHighlightTexts(HighlightTextGroup highlightTextGroup, bool isActive = true);
        /// <summary>
        /// isUserCreated is nullable and defaults to null, which gives callers a third, unset state
        /// besides true and false.
        /// </summary>
        IQueryable<FormFieldGroup> GetFormFieldGroups(bool isActive = true, bool? isUserCreated = null);
        Dictionary<FormFieldGroup, List<ProjectUserCreatedFormFieldText>> GetFormFieldGroupsUserCreatedWithTexts(Project project);
        Dictionary<FormFieldGroup, string> GetFormFieldsCSSSelectors();
        IQueryable<FormField> GetFormFields(FormFieldGroup formFieldGroup, bool isActive = true);
        IQueryable<Site> GetSites();
        /// <summary>
        /// Like isUserCreated, isBroken is nullable with a null default.
        /// </summary>
        IQueryable<Site> GetSites(SitesFilter sitesFilter, bool? isBroken = null);
        ObservableCollection<SiteAtProject> GetSitesAtProject(Project Prj, long projectSiteStatusId);
        ObservableCollection<SiteAtProject> GetSitesBrokenAtProject(Project Prj);
        SiteAtProject GetSiteAtProject(Site site, Project project);
        ObservableCollection<SiteAtProject> GetSitesAtProjectToAdd(Project Prj);
        ObservableCollection<string> GetScripts();
        ObservableCollection<string> GetThemes();
        Site GetSite(long siteId);
        Site GetSite(string urlUnified);
        /// <summary>
        /// saveChangesAfterAdd defaults to true, and passing false lets a caller add several sites
        /// and then call SaveChanges once.
        /// </summary>
        long AddSite(Site site, bool saveChangesAfterAdd = true);
        long AddOrUpdateSite(Site site);
        ObservableCollection<Category> GetCategories(bool IsActive = true);
        IQueryable<ProjectCategory> GetProjectCategories(Project project);
        IQueryable<ProjectTitle> GetProjectTitles(Project project, bool isActive = true);
        IQueryable<ProjectAddress> GetProjectAddresses(Project project, bool isActive = true);
        IQueryable<ProjectDescriptionGroup> GetProjectDescriptionGroups(Project project, bool isActive = true);
        /// <summary>
        /// Unlike the isActive parameters, IsActive here is nullable and defaults to null rather
        /// than true.
        /// </summary>
        ProjectDescriptionGroup GetProjectDescriptionGroup(long projectDescriptionGroupId, bool? IsActive = null);
        IQueryable<ProjectDescription> GetProjectDescriptions(ProjectDescriptionGroup projectDescriptionGroup, bool isActive = true);
        ProjectDescription GetProjectDescription(long projectDescriptionId);
        IQueryable<ProjectUserCreatedFormFieldGroup> GetProjectUserCreatedFormFieldGroups(Project project, bool isActive = true);
        IQueryable<ProjectUserCreatedFormFieldText> GetProjectUserCreatedFormFieldTexts(ProjectUserCreatedFormFieldGroup projectUserCreatedFormFieldGroup, bool isActive = true);
        Country GetCountry(string symbol);
        SiteColVisibility GetSiteColVisibilityForCountry(Country country);
        SiteColVisibility GetSiteColVisibilityForUser(User user, string siteVisualListSymbol);
        /// <summary>
        /// Unlike the other AddOrUpdate methods, this one returns nothing.
        /// </summary>
        void AddOrUpdateSiteColVisibilityForUser(SiteColVisibility siteColVisibility, User user, string siteVisualListSymbol);
        IQueryable<SiteVisualList> GetSiteVisualLists();
        SiteVisualList GetSiteVisualList(string symbol);
        Setting GetSetting(long userId);
        License GetLicense(User usr);
        long AddOrUpdateLicense(License license);
        DataDatabaseUpdate GetLastFinishedDataDatabaseUpdate(long dataDatabaseUpdateTypeId);
        int GetDataDatabaseUpdatesCount(long dataDatabaseUpdateTypeId);
        AppUpdate GetLastAppUpdate();
        DatabaseSchemaUpdate GetLastDatabaseSchemaUpdate();
        IQueryable<SiteBrokenReason> GetSiteBrokenReasons(bool isActive = true);
        IQueryable<FavouritePage> GetFavouritePages(bool isActive = true);
        Variable GetVariable(string symbol);
        long AddOrUpdateVariable(string symbol, string value);
        IQueryable<ServerMelverenReport> GetServerMelverenReports(bool isActive = true);
        IQueryable<ServerMelverenReport> GetServerMelverenReportsToSend();
        #region Generic
        /// <summary>
        /// AddEntity and UpdateEntity require T to be a class, but AddEntities and RemoveEntity put
        /// no constraint on T.
        /// </summary>
        long AddEntity<T>(T item) where T : class;
        long AddEntities<T>(List<T> items);
        void UpdateEntity<T>(T entity) where T : class;
        void UpdateEntities<T>(List<T> entities) where T : class;
        void RemoveEntity<T>(T entity);
        int GetEntitiesCount<T>() where T : class;
        /// <summary>
        /// The predicate defaults to null, so GetEntities can be called with no filter, while
        /// GetEntity below always needs one.
        /// </summary>
        IQueryable<T> GetEntities<T>(System.Linq.Expressions.Expression<Func<T, bool>> predicate = null) where T : class;
        T GetEntity<T>(System.Linq.Expressions.Expression<Func<T, bool>> predicate) where T : class;
        /// <summary>
        /// This overload takes the property names to import explicitly, while the next one only
        /// decides whether to exclude the primary key, which it does by default.
        /// </summary>
        DataImportStats<T> AddRecordsBulk<T>(List<T> recordsToAdd, string tableName, IEnumerable<string> propertiesNames);
        DataImportStats<T> AddRecordsBulk<T>(List<T> recordsToAdd, string tableName, bool excludePrimaryKey = true);
        #endregion
    }
}
