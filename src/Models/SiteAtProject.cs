/*
 * Groups a Site with its ProjectSite and ProjectSiteStatus, plus a list of form text items that
 * starts empty, never null.
 */
using System.Collections.Generic;

namespace CefSharp.Wpf.Example.Models
{
    public class SiteAtProject
    {
        public Site Site { get; set; }
        public ProjectSite ProjectSite { get; set; }
        public ProjectSiteStatus ProjectSiteStatus { get; set; }
        public List<ITextSeletableItem> UsedFormFillTextsElements { get; set; } = new List<ITextSeletableItem>();
    }
}
