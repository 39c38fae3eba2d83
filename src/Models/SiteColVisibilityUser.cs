/*
 * Row tying a UserId to a SiteColVisibilityId and a SiteVisualListId.
 */
namespace CefSharp.Wpf.Example.Models
{
    public class SiteColVisibilityUser
    {
        public long SiteColVisibilityUserId { get; set; }
        public long UserId { get; set; }
        public long SiteColVisibilityId { get; set; }
        public long SiteVisualListId { get; set; }
    }
}
