using System.Collections.Generic;

namespace CefSharp.Wpf.Example.Models
{
    /// <summary>
    /// Entity for one reason a site is marked broken. Each reason can be linked to many sites
    /// through the Sites collection.
    /// </summary>
    public class SiteBrokenReason
    {
        /// <summary>
        /// SiteBrokenReason constructor
        /// </summary>
        public SiteBrokenReason()
        {
            // The collection starts empty so callers can add sites without a null check before the
            // reason is ever saved.
            Sites = new HashSet<Site>();
        }
        /// <summary>
        /// SiteBrokenReasonId
        /// </summary>
        public long SiteBrokenReasonId { get; set; }
        /// <summary>
        /// ShowOrder
        /// </summary>
        public long ShowOrder { get; set; }
        /// <summary>
        /// Description
        /// </summary>
        public string Description { get; set; }
        /// <summary>
        /// IsActive
        /// </summary>
        public bool IsActive { get; set; }
        /// <summary>
        /// Sites
        /// </summary>
        public virtual ICollection<Site> Sites { get; set; }
    }
}
