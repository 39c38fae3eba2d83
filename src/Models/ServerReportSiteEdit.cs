/*
 * Report payload for a site edit. The constructor fixes ReportSymbol, and EditedProperties is a
 * public field rather than a property.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace CefSharp.Wpf.Example.Models
{
    public class ServerReportSiteEdit : ServerReport
    {
        public ServerReportSiteEdit(){ ReportSymbol = "ReportSiteEdit";}
        public long? External_id_site { get; set; } 
        public string UrlUnified { get; set; }
        public Dictionary<string, string> EditedProperties;
    }
}
