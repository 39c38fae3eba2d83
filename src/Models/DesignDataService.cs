/*
 * Implements IDataService, so an instance can be passed wherever that interface is expected, but
 * every method body throws NotImplementedException. No call returns data, saves anything or
 * changes any state. What the class does fix is its signatures: default parameter values, generic
 * constraints and overloads decide how a call compiles and which member it binds to before the
 * throw happens. There are no fields and no required call order. Each method fails the same way on
 * its first call, whatever the arguments, including null, empty or out-of-range ones.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;

namespace CefSharp.Wpf.Example.Models
{
    public class DesignDataService : IDataService
    {
        /// <summary>
        /// AddEntities&lt;T&gt; has no class constraint, unlike AddEntity&lt;T&gt; below, so it
        /// compiles for lists of value types too. The throw comes before items is read, so a null
        /// list and an empty list behave alike.
        /// </summary>
        public long AddEntities<T>(List<T> items)
        {
            throw new NotImplementedException();
        }

        public long AddEntity<T>(T item) where T : class
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Both AddOrUpdate methods for last project and last project group throw before reading
        /// their argument, so a null argument gives the same NotImplementedException as a real one.
        /// </summary>
        public long AddOrUpdateLastProject(LastProject NewLastProject)
        {
            throw new NotImplementedException();
        }

        public long AddOrUpdateLastProjectGroup(LastProjectGroup NewLastProjectGroup)
        {
            throw new NotImplementedException();
        }

        public long AddOrUpdateLicense(License license)
        {
            throw new NotImplementedException();
        }

        public long AddOrUpdateSite(Site site)
        {
            throw new NotImplementedException();
        }

        public void AddOrUpdateSiteColVisibilityForUser(SiteColVisibility siteColVisibility, User user, string siteVisualListSymbol)
        {
            throw new NotImplementedException();
        }

        public long AddOrUpdateVariable(string symbol, string value)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// A call that passes only a list and a table name binds to this overload with
        /// excludePrimaryKey set to true, because the other AddRecordsBulk overload has no optional
        /// third parameter.
        /// </summary>
        public DataImportStats<T> AddRecordsBulk<T>(List<T> recordsToAdd, string tableName, bool excludePrimaryKey = true)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Passing a literal null as the third argument binds here, since null cannot convert to
        /// bool; passing true or false binds to the overload above.
        /// </summary>
        public DataImportStats<T> AddRecordsBulk<T>(List<T> recordsToAdd, string tableName, IEnumerable<string> propertiesNames)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// saveChangesAfterAdd defaults to true, so AddSite(site) compiles as AddSite(site, true).
        /// </summary>
        public long AddSite(Site site, bool saveChangesAfterAdd = true)
        {
            throw new NotImplementedException();
        }

        public long AddSitesBulk(List<Site> sites)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// DisableAutoDetectChanges and EnableAutoDetectChanges both throw, so code that brackets a
        /// batch between them stops at the first call and never reaches the batch.
        /// </summary>
        public void DisableAutoDetectChanges()
        {
            throw new NotImplementedException();
        }

        public void EnableAutoDetectChanges()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The IsActive = true default is taken at the call site from the static type. A call
        /// through an IDataService reference uses the interface's default, and a call through a
        /// DesignDataService reference uses this one.
        /// </summary>
        public ObservableCollection<Category> GetCategories(bool IsActive = true)
        {
            throw new NotImplementedException();
        }

        public Country GetCountry(string symbol)
        {
            throw new NotImplementedException();
        }

        public int GetDataDatabaseUpdatesCount(long dataDatabaseUpdateTypeId)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// predicate defaults to null, so GetEntities&lt;T&gt;() compiles without an argument; it
        /// still throws before any filtering.
        /// </summary>
        public IQueryable<T> GetEntities<T>(Expression<Func<T, bool>> predicate = null) where T : class
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// GetEntitiesCount&lt;T&gt; and GetEntity&lt;T&gt; share the class constraint, so
        /// GetEntitiesCount&lt;int&gt;() does not compile.
        /// </summary>
        public int GetEntitiesCount<T>() where T : class
        {
            throw new NotImplementedException();
        }

        public T GetEntity<T>(Expression<Func<T, bool>> predicate) where T : class
        {
            throw new NotImplementedException();
        }

        public IQueryable<FavouritePage> GetFavouritePages(bool isActive = true)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// isUserCreated is a nullable bool that defaults to null, giving three possible argument
        /// values (null, true, false), while isActive defaults to true.
        /// </summary>
        public IQueryable<FormFieldGroup> GetFormFieldGroups(bool isActive = true, bool? isUserCreated = default(bool?))
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The return type maps each FormFieldGroup key to a list, but the throw comes before any
        /// dictionary is built, so callers get neither an empty nor a null dictionary.
        /// </summary>
        public Dictionary<FormFieldGroup, List<ProjectUserCreatedFormFieldText>> GetFormFieldGroupsUserCreatedWithTexts(Project project)
        {
            throw new NotImplementedException();
        }

        public IQueryable<FormField> GetFormFields(FormFieldGroup formFieldGroup, bool isActive = true)
        {
            throw new NotImplementedException();
        }

        public Dictionary<FormFieldGroup, string> GetFormFieldsCSSSelectors()
        {
            throw new NotImplementedException();
        }

        public IQueryable<HighlightTextGroup> GetHighlightTextGroups(bool isActive = true)
        {
            throw new NotImplementedException();
        }

        public IQueryable<HighlightText> GetHighlightTexts(HighlightTextGroup highlightTextGroup, bool isActive = true)
        {
            throw new NotImplementedException();
        }

        public AppUpdate GetLastAppUpdate()
        {
            throw new NotImplementedException();
        }

        public DatabaseSchemaUpdate GetLastDatabaseSchemaUpdate()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// dataDatabaseUpdateTypeId is an ordinary long here, with no range check before the throw;
        /// 0 and negative ids fail the same way as valid ones.
        /// </summary>
        public DataDatabaseUpdate GetLastFinishedDataDatabaseUpdate(long dataDatabaseUpdateTypeId)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Usr and PrjGrp are not checked for null; the throw happens first regardless.
        /// </summary>
        public LastProject GetLastProject(User Usr, ProjectGroup PrjGrp)
        {
            throw new NotImplementedException();
        }

        public LastProjectGroup GetLastProjectGroup(User Usr)
        {
            throw new NotImplementedException();
        }

        public License GetLicense(User usr)
        {
            throw new NotImplementedException();
        }

        public IQueryable<ProjectAddress> GetProjectAddresses(Project project, bool isActive = true)
        {
            throw new NotImplementedException();
        }

        public IQueryable<ProjectCategory> GetProjectCategories(Project project)
        {
            throw new NotImplementedException();
        }

        public ProjectDescription GetProjectDescription(long projectDescriptionId)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// IsActive here is a nullable bool that defaults to null, unlike the plain bool defaults
        /// of the list getters around it.
        /// </summary>
        public ProjectDescriptionGroup GetProjectDescriptionGroup(long projectDescriptionGroupId, bool? IsActive = default(bool?))
        {
            throw new NotImplementedException();
        }

        public IQueryable<ProjectDescriptionGroup> GetProjectDescriptionGroups(Project project, bool isActive = true)
        {
            throw new NotImplementedException();
        }

        public IQueryable<ProjectDescription> GetProjectDescriptions(ProjectDescriptionGroup projectDescriptionGroup, bool isActive = true)
        {
            throw new NotImplementedException();
        }

        public ProjectGroup GetProjectGroup(long ProjectGroupId)
        {
            throw new NotImplementedException();
        }

        public IQueryable<ProjectGroup> GetProjectGroups(bool isActive = true)
        {
            throw new NotImplementedException();
        }

        public IQueryable<Project> GetProjects(ProjectGroup projectGroup, bool isActive = true)
        {
            throw new NotImplementedException();
        }

        public IQueryable<Project> GetProjectsToSendAsServerReportProjects()
        {
            throw new NotImplementedException();
        }

        public IQueryable<ProjectTitle> GetProjectTitles(Project project, bool isActive = true)
        {
            throw new NotImplementedException();
        }

        public IQueryable<ProjectUserCreatedFormFieldGroup> GetProjectUserCreatedFormFieldGroups(Project project, bool isActive = true)
        {
            throw new NotImplementedException();
        }

        public IQueryable<ProjectUserCreatedFormFieldText> GetProjectUserCreatedFormFieldTexts(ProjectUserCreatedFormFieldGroup projectUserCreatedFormFieldGroup, bool isActive = true)
        {
            throw new NotImplementedException();
        }

        public ObservableCollection<string> GetScripts()
        {
            throw new NotImplementedException();
        }

        public IQueryable<ServerMelverenReport> GetServerMelverenReports(bool isActive = true)
        {
            throw new NotImplementedException();
        }

        public IQueryable<ServerMelverenReport> GetServerMelverenReportsToSend()
        {
            throw new NotImplementedException();
        }

        public Setting GetSetting(long userId)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// GetSite has two overloads. GetSite(5) binds to the long overload through the implicit
        /// int-to-long conversion, and GetSite(null) binds to this string overload, since null does
        /// not convert to long.
        /// </summary>
        public Site GetSite(string urlUnified)
        {
            throw new NotImplementedException();
        }

        public Site GetSite(long siteId)
        {
            throw new NotImplementedException();
        }

        public SiteAtProject GetSiteAtProject(Site site, Project project)
        {
            throw new NotImplementedException();
        }

        public IQueryable<SiteBrokenReason> GetSiteBrokenReasons(bool isActive = true)
        {
            throw new NotImplementedException();
        }

        public SiteColVisibility GetSiteColVisibilityForCountry(Country country)
        {
            throw new NotImplementedException();
        }

        public SiteColVisibility GetSiteColVisibilityForUser(User user, string siteVisualListSymbol)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// A call to GetSites() with no arguments binds to this parameterless overload. C# prefers
        /// a candidate that needs no default arguments over one that does.
        /// </summary>
        public IQueryable<Site> GetSites()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// isBroken defaults to null. Callers must pass a SitesFilter or null explicitly, because
        /// that parameter has no default.
        /// </summary>
        public IQueryable<Site> GetSites(SitesFilter sitesFilter, bool? isBroken = default(bool?))
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// projectSiteStatusId is a plain long with no range check; any value reaches the same
        /// throw.
        /// </summary>
        public ObservableCollection<SiteAtProject> GetSitesAtProject(Project Prj, long projectSiteStatusId)
        {
            throw new NotImplementedException();
        }

        public ObservableCollection<SiteAtProject> GetSitesAtProjectToAdd(Project Prj)
        {
            throw new NotImplementedException();
        }

        public ObservableCollection<SiteAtProject> GetSitesBrokenAtProject(Project Prj)
        {
            throw new NotImplementedException();
        }

        public SiteVisualList GetSiteVisualList(string symbol)
        {
            throw new NotImplementedException();
        }

        public IQueryable<SiteVisualList> GetSiteVisualLists()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The return type maps names to Type objects; nothing is built before the throw.
        /// </summary>
        public Dictionary<string, Type> GetTableNames()
        {
            throw new NotImplementedException();
        }

        public ObservableCollection<string> GetThemes()
        {
            throw new NotImplementedException();
        }

        public User GetUser(string UserHash)
        {
            throw new NotImplementedException();
        }

        public Variable GetVariable(string symbol)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// RemoveEntity&lt;T&gt; carries no class constraint, while UpdateEntity&lt;T&gt; and
        /// UpdateEntities&lt;T&gt; do, so only RemoveEntity accepts a value-type argument at
        /// compile time.
        /// </summary>
        public void RemoveEntity<T>(T entity)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// SaveChanges throws, so a call sequence of UpdateEntity followed by SaveChanges fails at
        /// the update and never reaches this method.
        /// </summary>
        public void SaveChanges()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The class constraint matches UpdateEntity&lt;T&gt;, so a list of structs does not
        /// compile here.
        /// </summary>
        public void UpdateEntities<T>(List<T> entities) where T : class
        {
            throw new NotImplementedException();
        }

        public void UpdateEntity<T>(T entity) where T : class
        {
            throw new NotImplementedException();
        }
    }
}
