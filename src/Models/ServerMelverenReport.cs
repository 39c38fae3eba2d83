/*
 * Plain record of one report action, with its details, creation time, optional send time, numeric
 * send status and error text, and no change notification.
 */
using System;

namespace CefSharp.Wpf.Example.Models
{
    public class ServerMelverenReport
    {
        public long ServerMelverenReportId { get; set; }
        public string Eidep { get; set; }
        public string ActionName { get; set; }
        public string ActionDetails { get; set; }
        public DateTime CreateDate { get; set; }
        public DateTime? SendDate { get; set; }
        public long ServerReportSendStatus { get; set; }
        public string SendError { get; set; }
        public bool IsActive { get; set; }
    }
}
