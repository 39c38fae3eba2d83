using System;
using System.Collections.Generic;

namespace CefSharp.Wpf.Example.Models
{
    /// <summary>
    /// Counts from one import run. Errors is keyed by the item that failed, so a second failure of
    /// the same item under Add would throw on the duplicate key.
    /// </summary>
    public class DataImportStats<T>
    {
        /// <summary>
        /// Total records count
        /// </summary>
        public int TotalRecordsCount { get; set; }
        /// <summary>
        /// New records count
        /// </summary>
        public int NewRecordsCount { get; set; }
        /// <summary>
        /// Updated records count
        /// </summary>
        public int UpdatedRecordsCount { get; set; }
        /// <summary>
        /// Error messages
        /// </summary>
        public Dictionary<T, Exception> Errors = new Dictionary<T, Exception>();
    }

    /// <summary>
    /// Import statistics for sites. BrokenCount is kept apart from the generic counts, and errors
    /// are keyed by SitesFilter.
    /// </summary>
    public class SitesImportStats
    {
        /// <summary>
        /// Broken sites records count
        /// </summary>
        public int BrokenCount { get; set; }
        /// <summary>
        /// Data import statistics
        /// </summary>
        public DataImportStats<SitesFilter> DataImportStats = new DataImportStats<SitesFilter>();
    }
}
