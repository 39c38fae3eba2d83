/*
 * Downloads a site's icon from a remote favicon service into the favicons folder as a PNG, and
 * checks for or deletes that stored file. Every path comes from MakeFilePath, so saving, checking
 * and deleting one domain all meet at the same file. The async download reports success as a bool,
 * while the blocking one returns nothing.
 */
using CefSharp.Wpf.Example.Extensions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Threading.Tasks;

namespace CefSharp.Wpf.Example.Helpers
{
    static class Favicon
    {
        const string urlFaviconService = @"https://www.google.com/s2/favicons?domain=";

        public static string MakeFileName(string domain)
        {
            return Url.FileSystemValidFileName(domain) + ".png";
        }

        public static string MakeFilePath(string domain)
        {
            return Path.Combine(Paths.DirFavicons, MakeFileName(domain));
		}

        public static async Task<bool> GetPngIconAsync(string domain)
        {
            return await GetPngIconAsync(domain, MakeFilePath(domain));
        }

        public static async Task<bool> GetPngIconAsync(string domain, string destinationPath)
        {
            // With no network interface up, no request is made and the result is false.
            if (NetworkInterface.GetIsNetworkAvailable())
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(urlFaviconService + domain);
                // A null proxy sends the request straight to the service instead of through the
                // system proxy.
                request.Proxy = null;
                request.Method = WebRequestMethods.Http.Get;
                try
                {
                    // The file is opened only after a response arrives, and FileMode.Create
                    // overwrites any earlier icon. A failed request therefore leaves an existing
                    // file alone, while a failure during the copy can leave it partly written.
                    using (WebResponse response = await request.GetResponseAsync())
                    using (FileStream fileToDownload = new FileStream(destinationPath, FileMode.Create, FileAccess.ReadWrite))
                    using (Stream responseStream = response.GetResponseStream())
                    {
                        await responseStream.CopyToAsync(fileToDownload);
                        return true;
                    }
                }
                catch
                {
                    // HttpWebRequest throws for error statuses as well as for network faults, so
                    // both end here as false.
                    return false;
                }
            }
            return false;
        }

        public static void GetPngIcon(string domain)
        {
            GetPngIcon(domain, MakeFilePath(domain));
        }

        /// <summary>
        /// Blocking twin of the async overload. Every exception is swallowed, so a caller can only
        /// learn the outcome by checking for the file.
        /// </summary>
        static void GetPngIcon(string domain, string destinationPath)
        {
            if (NetworkInterface.GetIsNetworkAvailable())
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(urlFaviconService + domain);
                request.Proxy = null;
                request.Method = WebRequestMethods.Http.Get;
                try
                {
                    using (WebResponse response = request.GetResponse())
                    using (Stream responseStream = response.GetResponseStream())
                    using (FileStream fileToDownload = new FileStream(destinationPath, FileMode.Create, FileAccess.ReadWrite))
                    {
                        responseStream.CopyTo(fileToDownload);
                    }
                }
                catch
                {
                }
            }
        }

        public static void DeleteIcon(string domain)
        {
            string filePath = MakeFilePath(domain);
            if (File.Exists(filePath))
            {
                File.Delete(filePath);
            }
        }

        public static bool IsIconExist(string domain)
        {
            return File.Exists(MakeFilePath(domain));
        }
    }
}
