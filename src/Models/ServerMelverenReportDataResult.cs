/*
 * Plain result record: a validity flag with details, counts of accepted and failed data items,
 * per-error detail strings and free-text info.
 */
namespace CefSharp.Wpf.Example.Models
{
    public class ServerMelverenReportDataResult
    {
        public bool IsValid { get; set; }
        public string ValidDetails { get; set; }
        public int DataOKCount { get; set; }
        public int DataErrorsCount { get; set; }
        public string[] DataErrorsDetails { get; set; }
        public string Info { get; set; }
    }
}
