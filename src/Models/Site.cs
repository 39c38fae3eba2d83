/*
 * Plain data record for one site: its URLs, nullable flags and limits, rank metrics, broken-state
 * fields and create/modify audit fields, plus three related objects. The constructor only sets
 * FormFields to an empty set, so a new Site can have fields added without a null check. All other
 * reference and nullable members start as null, and the two non-nullable bools start as false.
 */
using System;
using System.Collections.Generic;

namespace CefSharp.Wpf.Example.Models
{
    public class Site
    {
        public Site()
        {
            // A HashSet keeps a FormField once even if it is added twice, with "twice" judged by
            // FormField's own Equals and GetHashCode.
            FormFields = new HashSet<FormField>();
        }

        public long SiteId { get; set; }
        /// <summary>
        /// SiteTypeId and the SiteType navigation are set separately; nothing in this class keeps
        /// the two in step.
        /// </summary>
        public long? SiteTypeId { get; set; }
        public long? SiteBrokenReasonId { get; set; }
        public string Url { get; set; }
        public string UrlUnified { get; set; }
        public string UrlAdd { get; set; }
        public string UrlEdit { get; set; }
        public string UrlSearch { get; set; }
        public string UrlLogin { get; set; }
        public string UrlRegister { get; set; }
        public bool IsNewSiteUrlProtocolRequired { get; set; }
        public bool? IsPaid { get; set; }
        public bool? IsModerated { get; set; }
        public bool? IsBacklinkRequired { get; set; }
        public bool? IsEroticAccept { get; set; }
        public bool? IsUniqueTextRequired { get; set; }
        public bool? IsLoginRequired { get; set; }
        public bool? IsDeepLinkingAccept { get; set; }
        public bool? IsAvailableInFreeApp { get; set; }
        public bool? IsFriend { get; set; }
        public bool? HasOwnFormFieldsSelectors { get; set; }
        public long? MinDescriptionLength { get; set; }
        public long? MaxDescriptionLength { get; set; }
        public double? EntryPrice { get; set; }
        public string Script { get; set; }
        public string Theme { get; set; }
        public string Comment { get; set; }
        public DateTime? SpecificationDate { get; set; }
        public long? GoogleSite { get; set; }
        public long? GoogleBacklinks { get; set; }
        public long? DomainAuthority { get; set; }
        public DateTime? RankDate { get; set; }
        public long? ext_id_site { get; set; }
        public string UserComment { get; set; }
        public long? UserRank { get; set; }
        public bool IsBroken { get; set; }
        public DateTime? BrokenDate { get; set; }
        public string BrokenComment { get; set; }
        public bool? IsBrokenSetByUser { get; set; }
        public DateTime? BrokenDateSetByUser { get; set; }
        public bool? IsUnbrokenSetByUser { get; set; }
        public DateTime? UnbrokenDateSetByUser { get; set; }
        public bool? IsCreatedByUser { get; set; }
        public string TimestampUpdate { get; set; }
        public DateTime? CreateDate { get; set; }
        public long? CreateUserId { get; set; }
        public bool? IsModifiedByUser { get; set; }
        public DateTime? ModifyDate { get; set; }
        public long? ModifyUserId { get; set; }

        /// <summary>
        /// These members are virtual, so a subclass may override them; as plain auto-properties
        /// they only store what is assigned.
        /// </summary>
        public virtual ICollection<FormField> FormFields { get; set; }
        public virtual SiteBrokenReason SiteBrokenReason { get; set; }
        public virtual SiteType SiteType { get; set; }
    }
}
