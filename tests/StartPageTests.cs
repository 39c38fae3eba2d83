using CefSharp.Wpf.Example._CefSharp;
using CefSharp.Wpf.Example.Models;
using Xunit;

namespace CefSharp.Wpf.Example.Tests
{
    public class StartPageTests
    {
        private static string Serve(string url)
        {
            var handler = new CefSharpSchemeHandlerFactory().Create(null, null, CefSharpSchemeHandlerFactory.SchemeName, new Request { Url = url });
            // Null when the factory returns no handler or a handler that is not a ResourceHandler,
            // so an unknown path yields null.
            return (handler as ResourceHandler)?.Text;
        }

        [Fact]
        public void StartPageIsServedWithItsPlaceholdersFilledAndShowsTheUnlicensedTextWithoutALicence()
        {
            // LicensedTo is process-wide static state, so it is cleared here rather than assumed
            // from an earlier test.
            AppLicense.LicensedTo = null;

            string page = Serve("info://i/start.html");

            Assert.NotNull(page);
            // "{%" marks a template placeholder that was left unfilled.
            Assert.DoesNotContain("{%", page);
            Assert.Contains(AppVer.Version, page);
            Assert.Contains("var isLicensed = false;", page);
            Assert.Contains("var isUnlicensed = true;", page);
            Assert.Contains("Professional", page);
        }

        [Fact]
        public void StartPageShowsTheSavedLicenceOwner()
        {
            AppLicense.LicensedTo = new License { Owner = "Jan Kowalski" };
            try
            {
                string page = Serve("info://i/start.html");

                Assert.Contains("Jan Kowalski", page);
                Assert.Contains("var isLicensed = true;", page);
            }
            finally
            {
                // Restored even on failure so later tests start unlicensed.
                AppLicense.LicensedTo = null;
            }
        }

        [Fact]
        public void UnknownPathGetsNoHandler()
        {
            Assert.Null(Serve("info://i/other.html"));
        }
    }
}
