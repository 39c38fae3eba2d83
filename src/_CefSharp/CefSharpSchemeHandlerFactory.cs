/*
 * Serves in-memory HTML pages for a custom URL scheme: each request path is looked up in a table
 * built once at type load, and a hit is returned as a string resource. For the start page,
 * placeholder tokens are first replaced with license, database-version and URL values read from
 * app-wide static state at request time.
 */
#region

using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using CefSharp.Wpf.Example.Helpers;
using CefSharp.Wpf.Example.Models;

#endregion

namespace CefSharp.Wpf.Example._CefSharp
{
    public class CefSharpSchemeHandlerFactory : ISchemeHandlerFactory
    {
        /// <summary>
        /// Create never checks its schemeName argument against this value.
        /// </summary>
        public const string SchemeName = "info";

        /// <summary>
        /// Maps request paths to page bodies; it is filled only in the static constructor and only
        /// read afterwards.
        /// </summary>
        private static readonly IDictionary<string, string> ResourceDictionary;

        static CefSharpSchemeHandlerFactory()
        {
            ResourceDictionary = new Dictionary<string, string>
            {
                {
                    "/start.html", HtmlSite.GetStartSite()
                }
            };
        }

        public IResourceHandler Create(IBrowser browser, IFrame frame, string schemeName, IRequest request)
        {
            var urlPath = new Uri(request.Url).AbsolutePath;

            if (ResourceDictionary.TryGetValue(urlPath, out string body))
            {
                if (!string.IsNullOrEmpty(body))
                {
                    var sb = new StringBuilder(body);
                    if (urlPath == "/start.html")
                    {
                        // Licensed requires a non-null LicensedTo with a non-empty Owner;
                        // otherwise the owner token becomes empty.
                        var licensed = AppLicense.LicensedTo != null && !string.IsNullOrEmpty(AppLicense.LicensedTo.Owner);
                        sb.Replace("{%APP_LICENSE_OWNER%}", licensed ? AppLicense.LicensedTo.Owner : string.Empty);

                        // Lowercasing turns "True"/"False" into "true"/"false".
                        sb.Replace("{%IS_LICENSED%}", licensed.ToString().ToLower());
                        sb.Replace("{%!IS_LICENSED%}", (!licensed).ToString().ToLower());
                        sb.Replace("{%APP_DATABASE_VER%}", AppVer.SiteBuildinDatabase != null ? AppVer.SiteBuildinDatabase.Version : "?");

                        sb.Replace("{%MELVEREN_EIDEP%}", AppVariables.MelverenEidep);
                        sb.Replace("{%APP_URL_WITH_PARAMS%}", AppUrl.GetUrlWithParams(AppVariables.MelverenEidep));
                        sb.Replace("{%APP_URL_UPGRADE_INFO_WITH_PARAMS%}", AppUrl.GetUrlUpgradeInfoWithParams());
                        
                        sb.Replace("{%APP_SYMBOL%}", "MP");

                        sb.Replace("{%URL_TUTORIAL_VIDEO_1%}", $"https://youtu.be/QuhmTGt_UNE");
                        sb.Replace("{%URL_TUTORIAL_VIDEO_2%}", "#");
                    }

                    // The path's extension, e.g. ".html", selects the response's mime type.
                    return ResourceHandler.FromString(sb.ToString(), Path.GetExtension(urlPath));
                }
            }

            // Unknown paths and empty bodies both end here with no handler.
            return null;
        }
    }
}
