/*
 * Holds one saved page: its URL, display name, use counter, last-use time, nullable create and
 * modify stamps, and an active flag. The properties are plain auto-properties with no logic, so
 * UseCount starts at 0 and IsActive at false.
 */
namespace CefSharp.Wpf.Example.Models
{
    using System;

    public class FavouritePage
    {
        public long FavouritePageId { get; set; }

        public string Url { get; set; }

        public string Name { get; set; }

        public DateTime? CreateDate { get; set; }

        public long? CreateUserId { get; set; }

        public DateTime? ModifyDate { get; set; }

        public long? ModifyUserId { get; set; }

        public long UseCount { get; set; }

        public DateTime? LastUseDate { get; set; }

        public bool IsActive { get; set; }
    }
}
