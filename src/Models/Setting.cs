using System;

namespace CefSharp.Wpf.Example.Models
{
    /// <summary>
    /// Application settings for user
    /// </summary>
    public class Setting
    {
        /// <summary>
        /// Settings Id
        /// </summary>
        public long SettingId { get; set; }
        /// <summary>
        /// User Id
        /// </summary>
        public long? UserId { get; set; }
        /// <summary>
        /// Date of create/modify settings
        /// </summary>
        public DateTime? ModifyDate { get; set; }
        /// <summary>
        /// Interface skin
        /// </summary>
        public string SkinName { get; set; }
        /// <summary>
        /// Is showing tips
        /// </summary>
        public bool ShowTips { get; set; }
        /// <summary>
        /// Is auto application updating
        /// </summary>
        public bool AppAutoUpdates { get; set; }
        /// <summary>
        /// Is auto sites updating
        /// </summary>
        public bool SitesAutoUpdates { get; set; }
        /// <summary>
        /// Is highlighting project categories
        /// </summary>
        public bool HighlightProjectCategories { get; set; }
        /// <summary>
        /// Color of project categories highlighting
        /// </summary>
        public string ProjectCategoriesHighlightColor { get; set; }
        /// <summary>
        /// User
        /// </summary>
        public virtual User User { get; set; }
    }
}
