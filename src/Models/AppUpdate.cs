/*
 * Holds one application update record: its version and free flag, who ran it and when, the updater
 * file and log paths, and whether and when it finished.
 */
using System;

namespace CefSharp.Wpf.Example.Models
{
    public class AppUpdate
    {
        public long AppUpdateId { get; set; }
        public long UpdateUserId { get; set; }
        public DateTime CreateDate { get; set; }
        public string Version { get; set; }
        public bool IsFreeVersion { get; set; }

        public bool IsUpdatedByUpdater { get; set; }
        public string UpdaterFilePath { get; set; }
        public string UpdaterLogFilePath { get; set; }
        public bool IsFinished { get; set; }
        /// <summary>
        /// Nullable, so a record can exist without an end date.
        /// </summary>
        public DateTime? EndUpdateDate { get; set; }
    }
}
