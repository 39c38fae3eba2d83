/*
 * Builds the application's web addresses, most of them from
 * AppConfig.MistrzPozycjonowaniaWwwMainUrl. Each property is worked out again on every read, so a
 * change to the main URL shows up at once. UrlNoHttp is the main URL, lowercased and passed
 * through RemoveProtocol. It feeds the names of the version, sites and settings JSON files, and
 * the check URLs join a folder with those names. AddParamsToUrl adds the pst-eidep parameter for
 * the two public methods.
 */
using CefSharp.Wpf.Example.Helpers;
using System;

namespace CefSharp.Wpf.Example.Models
{
    public static class AppUrl
    {
        static string AppNewVersionFileName
        {
            get
            {
                // If UrlNoHttp is "abc", the name is "_abc_.json".
                return string.Format("_{0}.json", UrlNoHttp + "_" ?? "");
            }
        }
        public static string UrlCheckAppNewVersion
        {
            get
            {
                // Joins the download folder with the version file name: for main URL M and
                // UrlNoHttp "abc" this gives "M/z/_download_/_abc_.json".
                return string.Format("{0}{1}", UrlDownloadAppNewVersion, AppNewVersionFileName);
            }
        }
        public static string UrlDownloadAppNewVersion
        {
            get
            {
                // Ends with a slash so a file name can be appended straight after it, as
                // UrlCheckAppNewVersion does.
                return string.Format("{0}/z/_download_/", AppConfig.MistrzPozycjonowaniaWwwMainUrl);
            }
        }

        public static string SitesNewVersionFileName
        {
            get
            {
                // Takes its case from UrlNoHttp, so "abc" gives "abc.sites.json" whatever the case
                // of the configured URL.
                return string.Format("{0}.sites.json", UrlNoHttp);
            }
        }
        public static string SettingsNewVersionFileName
        {
            get
            {
                return string.Format("{0}.settings.json", UrlNoHttp);
            }
        }

        public static string UrlCheckSitesNewVersion
        {
            get
            {
                // Uses the same export folder as UrlDownloadSitesNewVersion, followed by the sites
                // file name.
                return string.Format("{0}/_sitesDatabase/y/_files/export/{1}", AppConfig.MistrzPozycjonowaniaWwwMainUrl, SitesNewVersionFileName);
            }
        }
        public static string UrlCheckSettingsNewVersion
        {
            get
            {
                return string.Format("{0}/_sitesDatabase/y/_files/export/{1}", AppConfig.MistrzPozycjonowaniaWwwMainUrl, SettingsNewVersionFileName);
            }
        }
        public static string UrlDownloadSitesNewVersion
        {
            get
            {
                return string.Format("{0}/_sitesDatabase/y/_files/export/", AppConfig.MistrzPozycjonowaniaWwwMainUrl);
            }
        }
        public static string UrlReports
        {
            get
            {
                return string.Format("{0}/_sitesDatabase/y/public_api.php", AppConfig.MistrzPozycjonowaniaWwwMainUrl);
            }
        }
        public static string UrlMelverenReports
        {
            get
            {                
                // Decoded from a ROT47 string on every read, and unlike the other addresses it
                // does not depend on the main URL.
                return Crypto.Rot47AllChars("9EEADi^^AD@E6<]4@>^I^96==@]A9A");
            }
        }
        public static string UrlNoHttp
        {
            get
            {
                return CefSharp.Wpf.Example.Helpers.Url.RemoveProtocol(AppConfig.MistrzPozycjonowaniaWwwMainUrl).ToLower();
            }
        }

        /// <summary>
        /// Adds a query string only when melverenEidep is not empty; a null or empty value returns
        /// the URL unchanged. It always starts with "?", so the URL passed in must not already have
        /// a query.
        /// </summary>
        static string AddParamsToUrl(string url, string melverenEidep)
        {
            string urlParams = string.Empty;
            if (!string.IsNullOrEmpty(melverenEidep))
            {
                urlParams += string.Format("pst-eidep={0}", melverenEidep);
            }
            if (!string.IsNullOrEmpty(urlParams))
            {
                url += string.Format("?{0}", urlParams);
            }
            return url;
        }

        /// <summary>
        /// Gives the main URL M, plus "?pst-eidep=x" when melverenEidep is "x".
        /// </summary>
        public static string GetUrlWithParams(string melverenEidep)
        {
            return AddParamsToUrl(AppConfig.MistrzPozycjonowaniaWwwMainUrl, melverenEidep);
        }
        /// <summary>
        /// Reads the current AppVariables.MelverenEidep. The parameter goes after "/#pro", so it ends
        /// up inside the fragment.
        /// </summary>
        public static string GetUrlUpgradeInfoWithParams()
        {
            string melverenEidep = AppVariables.MelverenEidep;
            return AddParamsToUrl(AppConfig.MistrzPozycjonowaniaWwwMainUrl + "/#pro", melverenEidep);
        }
    }
}
