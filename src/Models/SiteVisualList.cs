/*
 * Pairs a SiteVisualListId with a string Symbol.
 */
namespace CefSharp.Wpf.Example.Models
{
    public class SiteVisualList
    {
        public long SiteVisualListId { get; set; }
        public string Symbol { get; set; }
    }
}
