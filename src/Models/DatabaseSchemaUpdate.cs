/*
 * Records a database schema update: an int version like AppVer.RequiredDataBaseSchemaVersion, the
 * lowest app version it needs, and its finish state.
 */
using System;

namespace CefSharp.Wpf.Example.Models
{
    public class DatabaseSchemaUpdate
    {
        public long DatabaseSchemaUpdateId { get; set; }
        public long? UpdateUserId { get; set; }
        public int Version { get; set; }
        public string MinAppVersion { get; set; }
        public DateTime CreateDate { get; set; }
        public bool IsFinished { get; set; }
        public DateTime? EndUpdateDate { get; set; }
    }
}
