/*
 * Records one update of the data database: its type and optional parent, its version and change
 * notes, the update file and its uncompressed directory, counts of total, new and updated records,
 * and whether and when it finished.
 */
using System;

namespace CefSharp.Wpf.Example.Models
{
    public class DataDatabaseUpdate
    {
        public long DataDatabaseUpdateId { get; set; }
        /// <summary>
        /// Nullable, so an update need not point to a parent update.
        /// </summary>
        public long? ParentDataDatabaseUpdateId { get; set; }
        public long DataDatabaseUpdateTypeId { get; set; }
        public long? UpdateUserId { get; set; }
        public DateTime CreateDate { get; set; }
        public string Version { get; set; }
        public string VersionChanges { get; set; }
        public string UpdateFilePath { get; set; }
        public string UpdateUncompresedFilesDir { get; set; }
        public long TotalRecordsCount { get; set; }
        public long NewRecordsCount { get; set; }
        public long UpdatedRecordsCount { get; set; }
        public bool IsFinished { get; set; }
        public DateTime? EndUpdateDate { get; set; }
    }
}
