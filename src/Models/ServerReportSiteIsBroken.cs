/*
 * Report type for a site marked broken or unbroken, which adds site identifiers, a reason, a
 * comment and user-set flags to the base ServerReport.
 */
using System;

namespace CefSharp.Wpf.Example.Models
{
    public class ServerReportSiteIsBroken : ServerReport
    {
        public long? External_id_site { get; set; }
        public string UrlUnified { get; set; }
        public long? SiteBrokenReasonId { get; set; }

        public string BrokenComment { get; set; }
        public bool? IsBrokenSetByUser { get; set; }
        public DateTime? BrokenDateSetByUser { get; set; }
        public bool? IsUnbrokenSetByUser { get; set; }
        public DateTime? UnbrokenDateSetByUser { get; set; }

        public ServerReportSiteIsBroken()
        {
            // Base constructors run first, so this fixed symbol overwrites any value the
            // ServerReport constructor assigned.
            ReportSymbol = "ReportSiteIsBroken";
        }
    }
}
