using CefSharp.Wpf.Example.Models;
using System;

namespace CefSharp.Wpf.Example.Helpers
{
    public static class ProjectAddress2aHref
    {
        /// <summary>
        /// Url, title and anchor text are inserted without HTML encoding, so quotes or markup pass
        /// through into the link.
        /// </summary>
        public static string GetLink(ProjectAddress projectAddress, string anhor)
        {
            return String.Format(@"<a href=""{0}"" title=""{1}"">{2}</a>", projectAddress.Url, projectAddress.Title, anhor);
        }
    }
}
