/*
 * Holds one bool per Site column, named after Site's properties, so each column gets its own
 * true/false flag. All flags default to false. SiteColVisibilityId is the only non-bool member.
 */
namespace CefSharp.Wpf.Example.Models
{
    public class SiteColVisibility
    {
        public long SiteColVisibilityId { get; set; }
        /// <summary>
        /// Unlike Site.SiteTypeId, which is a long?, this is a bool flag for that column and not an
        /// id.
        /// </summary>
        public bool SiteTypeId { get; set; }
        public bool IsPaid { get; set; }
        public bool IsModerated { get; set; }
        public bool IsBacklinkRequired { get; set; }
        public bool IsEroticAccept { get; set; }
        public bool IsUniqueTextRequired { get; set; }
        public bool IsLoginRequired { get; set; }
        public bool IsDeepLinkingAccept { get; set; }
        public bool IsNewSiteUrlProtocolRequired { get; set; }
        public bool MinDescriptionLength { get; set; }
        public bool MaxDescriptionLength { get; set; }
        public bool EntryPrice { get; set; }
        public bool Script { get; set; }
        public bool Theme { get; set; }
        public bool Comment { get; set; }
        public bool GoogleSite { get; set; }
        public bool GoogleBacklinks { get; set; }
        public bool DomainAuthority { get; set; }
        public bool UserComment { get; set; }
        public bool UserRank { get; set; }
    }
}
