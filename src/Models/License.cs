/*
 * Plain data holder for a license record: owner, two key strings, nullable user link and
 * timestamps, with no validation and no change notification.
 */
using System;

namespace CefSharp.Wpf.Example.Models
{
    public class License
    {
    
        public long LicenseId { get; set; }
        public Nullable<long> UserId { get; set; }
        public string Owner { get; set; }
        public string Key1 { get; set; }
        public string Key2 { get; set; }
        public Nullable<long> id_software_license_key { get; set; }
        public Nullable<System.DateTime> CreateDate { get; set; }
        public Nullable<System.DateTime> ModifyDate { get; set; }
    }
}
