/*
 * Fixed build facts for this edition: its version, the database schema version it requires, its
 * app type, free flag and site limits, plus the names and URLs the app shows.
 */
using CefSharp.Wpf.Example.Enums;
using System;

namespace CefSharp.Wpf.Example.Models
{
    public static class AppVer
    {
        public const string Version = "2.0.3.0";
        public const int RequiredDataBaseSchemaVersion = 1;
        public const ApplicationType AppType = ApplicationType.Standard;
        public const bool IsFree = true;
        public const int MaxSitesToPositioning = 3;
        public static int SitesCountAvailableInFreeVersion
        {
            get
            {
                return 25;
            }
        }
        public static DataDatabaseUpdate SiteBuildinDatabase
        {
            get; set;
        }
        /// <summary>
        /// Get-only, with no initializer and an empty static constructor, so it stays false.
        /// </summary>
        public static bool IsNoLogo { get; }
        public static string ApplicationVersion => Version;
        public static string ApplicationName => "SEO Browser";
        public static string ApplicationWebsiteUrl => AppConfig.MistrzPozycjonowaniaWwwMainUrl;
        /// <summary>
        /// Worked out again on each read, so it picks up the current AppVariables.MelverenEidep.
        /// </summary>
        public static string ApplicationUngradeInfoUrl => AppUrl.GetUrlUpgradeInfoWithParams();

        static AppVer()
        {
        }
    }
}
