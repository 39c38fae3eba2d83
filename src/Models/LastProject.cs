/*
 * Records a user's last selected project within a project group, by id, with an optional change
 * date.
 */
using System;

namespace CefSharp.Wpf.Example.Models
{
    public class LastProject
    {
        public long LastProjectId { get; set; }
        public long UserId { get; set; }
        public long ProjectGroupId { get; set; }
        public long LastSelectedProjectId { get; set; }
        public DateTime? ChangeDate { get; set; }
    }
}
