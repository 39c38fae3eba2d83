using System;

namespace CefSharp.Wpf.Example.Models
{
    /// <summary>
    /// Category of job
    /// </summary>
    public class Category
    {
        /// <summary>
        /// Category Id
        /// </summary>
        public long CategoryId { get; set; }
        /// <summary>
        /// Language Id
        /// </summary>
        public long? LangId { get; set; }
        /// <summary>
        /// Name of category
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// External original DB Id 
        /// </summary>
        public long? id_category { get; set; }
        /// <summary>
        /// Date of last modification in external original DB
        /// </summary>
        public string TimestampUpdate { get; set; }
        /// <summary>
        /// Category created by user in application
        /// </summary>
        public bool? IsUserCreated { get; set; }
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
        /// Is active
        /// </summary>
        public bool IsActive { get; set; }
    }
}
