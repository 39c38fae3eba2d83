namespace CefSharp.Wpf.Example.Models
{
    /// <summary>
    /// Wrapper dla ServerMelverenReportDataResult, aby dodać informację o ewentualnym błędzie połączenia
    /// </summary>
    public class ServerMelverenReportResult : ServerResult
    {
        /// <summary>
        /// Reply payload. It may be absent when the connection failed.
        /// </summary>
        public ServerMelverenReportDataResult ServerMelverenReportDataResult { get; set; }
    }
}
