/*
 * Plain result holder with three string fields: result, message and id.
 */
namespace CefSharp.Wpf.Example.Models
{
    public class ServerReportDataResult
    {
        public string Result { get; set; }
        public string Message { get; set; }
        public string Id_slk { get; set; }
    }
}
