/*
 * One filled form element: its id and name, plus nullable form field group ids chosen by the user
 * and by settings.
 */
namespace CefSharp.Wpf.Example.Models
{
    public class ServerReportManualFillFormElement
    {
        public string ElementId { get; set; }
        public string ElementName { get; set; }
        public long? FormFieldGroupIdSelectedByUser { get; set; }
        public long? FormFieldGroupIdSelectedBySettings { get; set; }
    }
}
