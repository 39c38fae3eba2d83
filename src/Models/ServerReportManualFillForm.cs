/*
 * Report payload for a manually filled form. The constructor fixes ReportSymbol; callers set the
 * site id, the unified URL and the list of filled elements.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace CefSharp.Wpf.Example.Models
{
    public class ServerReportManualFillForm : ServerReport
    {
        public ServerReportManualFillForm() => ReportSymbol = "ReportManualFillForm";
        public long? External_id_site { get; set; }

        public string UrlUnified { get; set; }
        public List<ServerReportManualFillFormElement> FilledElements { get; set; }
    }
}
