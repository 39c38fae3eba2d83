using System;

namespace CefSharp.Wpf.Example.Models
{
    /// <summary>
    /// Site type
    /// </summary>
    public class SiteType
    {
        /// <summary>
        /// Site type Id
        /// </summary>
        public long SiteTypeId { get; set; }
        /// <summary>
        /// Description
        /// </summary>
        public string Description { get; set; }
        /// <summary>
        /// Id in external original DB
        /// </summary>
        public long? id_site_type { get; set; }
        /// <summary>
        /// Is user create site type
        /// </summary>
        public bool IsUserCreated { get; set; }
        /// <summary>
        /// Create date
        /// </summary>
        public DateTime? CreateDate { get; set; }
        /// <summary>
        /// User Id who have created record
        /// </summary>
        public long? CreateUserId { get; set; }
        /// <summary>
        /// Modify date
        /// </summary>
        public DateTime? ModifyDate { get; set; }
        /// <summary>
        /// User Id who have modified record
        /// </summary>
        public long? ModifyUserId { get; set; }
        /// <summary>
        /// Delete date
        /// </summary>
        public DateTime? DeleteDate { get; set; }
        /// <summary>
        /// User Id who have deleted record
        /// </summary>
        public long? DeleteUserId { get; set; }
        /// <summary>
        /// Is enabled
        /// </summary>
        public bool IsEnabled { get; set; }
        /// <summary>
        /// Is active
        /// </summary>
        public bool IsActive { get; set; }
    }
}
