/*
 * Records a user's last selected project group, by id, with an optional change date.
 */
using System;

namespace CefSharp.Wpf.Example.Models
{
    public class LastProjectGroup
    {
        public long LastProjectGroupId { get; set; }
        public long UserId { get; set; }
        public long LastSelectedProjectGroupId { get; set; }
        public DateTime? ChangeDate { get; set; }
    }
}
