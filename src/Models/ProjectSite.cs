/*
 * A plain record that links a project to a site with a status id, optional title and description
 * ids, and optional dates; its auto-properties store values without checks and raise no change
 * notifications.
 */
using System;

namespace CefSharp.Wpf.Example.Models
{
    public class ProjectSite
    {
        public long ProjectSiteId { get; set; }

        public long ProjectId { get; set; }

        public long SiteId { get; set; }

        public long ProjectSiteStatusId { get; set; }

        public long? ProjectTitleId { get; set; }

        public long? ProjectDescriptionId { get; set; }

        public DateTime? CreateDate { get; set; }

        public DateTime? ListAddedDate { get; set; }

        public DateTime? ListLaterDate { get; set; }

        public DateTime? ListUselessDate { get; set; }

        public DateTime? StatusChangeDate { get; set; }
    }
}
