/*
 * Report payload carrying an array of URLs; the constructor fixes ReportSymbol.
 */
namespace CefSharp.Wpf.Example.Models
{
    public class ServerReportProjects : ServerReport
    {
        public ServerReportProjects(){ ReportSymbol = "ReportProjects";}
        public string[] Urls { get; set; } 
    }
}
