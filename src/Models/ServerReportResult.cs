namespace CefSharp.Wpf.Example.Models
{
    /// <summary>
    /// Wrapper dla ServerReportDataResult, aby dodać informację o ewentualnym błędzie połączenia
    /// </summary>
    public class ServerReportResult : ServerResult
    {
        /// <summary>
        /// Likely null when IsConnectionSuccess is false.
        /// </summary>
        public ServerReportDataResult ServerReportDataResult { get; set; }
    }
}
