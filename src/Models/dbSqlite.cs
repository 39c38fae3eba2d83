/*
 * Entity Framework context with one DbSet per entity type. Code First does not build its model:
 * the model must come with the connection string, and the parameterless constructor reads that
 * string from the config entry named dbSqlite. OnModelCreating throws, so the context works only
 * when that connection supplies the mapped model, as a database-first entity connection string
 * does.
 */
using System.Data.Entity;
using System.Data.Entity.Infrastructure;

namespace CefSharp.Wpf.Example.Models
{
    public class dbSqlite : DbContext
    {
        /// <summary>
        /// Takes either a full connection string or a "name=..." reference. Whatever is passed must
        /// supply the mapped model, or OnModelCreating is reached and throws.
        /// </summary>
        public dbSqlite(string connectionString)
            : base(connectionString)
        {
        }
        /// <summary>
        /// Looks up the connection string called dbSqlite in the application configuration file.
        /// </summary>
        public dbSqlite()
            : base("name=dbSqlite")
        {
        }
    
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // EF calls this only when it must build the model itself. Throwing
            // UnintentionalCodeFirstException stops it from inferring tables from the classes.
            throw new UnintentionalCodeFirstException();
        }
    
        /// <summary>
        /// Each set is queried and tracked through this context. Changes reach the database only
        /// when SaveChanges is called.
        /// </summary>
        public virtual DbSet<AppUpdate> AppUpdates { get; set; }
        public virtual DbSet<Category> Categories { get; set; }
        public virtual DbSet<Country> Countries { get; set; }
        public virtual DbSet<DataDatabaseUpdateType> DataDatabaseUpdateTypes { get; set; }
        public virtual DbSet<FavouritePage> FavouritePages { get; set; }
        public virtual DbSet<License> Licenses { get; set; }
        public virtual DbSet<ProjectAddress> ProjectAddresses { get; set; }
        public virtual DbSet<ProjectDescription> ProjectDescriptions { get; set; }
        public virtual DbSet<ProjectGroup> ProjectGroups { get; set; }
        public virtual DbSet<ProjectSite> ProjectSites { get; set; }
        public virtual DbSet<ProjectSiteStatus> ProjectSiteStatuses { get; set; }
        public virtual DbSet<ProjectUserCreatedFormFieldGroup> ProjectUserCreatedFormFieldGroups { get; set; }
        public virtual DbSet<ProjectUserCreatedFormFieldText> ProjectUserCreatedFormFieldTexts { get; set; }
        public virtual DbSet<ServerMelverenReport> ServerMelverenReports { get; set; }
        public virtual DbSet<Setting> Settings { get; set; }
        public virtual DbSet<SiteBrokenReason> SiteBrokenReasons { get; set; }
        public virtual DbSet<SiteColVisibilityCountry> SiteColVisibilityCountries { get; set; }
        public virtual DbSet<SiteVisualList> SiteVisualLists { get; set; }
        public virtual DbSet<User> Users { get; set; }
        public virtual DbSet<Variable> Variables { get; set; }

        /// <summary>
        /// These sets follow the same pattern. Each entity type must be part of the mapped model,
        /// or using its set throws.
        /// </summary>
        public virtual DbSet<DatabaseSchemaUpdate> DatabaseSchemaUpdates { get; set; }
        public virtual DbSet<SiteColVisibilityUser> SiteColVisibilityUsers { get; set; }
        public virtual DbSet<ProjectCategory> ProjectCategories { get; set; }
        public virtual DbSet<LastProjectGroup> LastProjectGroups { get; set; }
        public virtual DbSet<LastProject> LastProjects { get; set; }
        public virtual DbSet<SiteColVisibility> SiteColVisibilities { get; set; }
        public virtual DbSet<ProjectDescriptionGroup> ProjectDescriptionGroups { get; set; }
        public virtual DbSet<ProjectTitle> ProjectTitles { get; set; }
        public virtual DbSet<Project> Projects { get; set; }
        public virtual DbSet<FormFieldGroup> FormFieldGroups { get; set; }
        public virtual DbSet<HighlightTextGroup> HighlightTextGroups { get; set; }
        public virtual DbSet<HighlightText> HighlightTexts { get; set; }
        public virtual DbSet<FormField> FormFields { get; set; }
        public virtual DbSet<SiteType> SiteTypes { get; set; }
        public virtual DbSet<Site> Sites { get; set; }
        public virtual DbSet<DataDatabaseUpdate> DataDatabaseUpdates { get; set; }
    }
}
