/*
 * Row pairing a CountryId with a SiteColVisibilityId; three long ids, no logic.
 */
namespace CefSharp.Wpf.Example.Models
{
    public class SiteColVisibilityCountry
    {
        public long SiteColVisibilityCountryId { get; set; }
        public long CountryId { get; set; }
        public long SiteColVisibilityId { get; set; }
    }
}
