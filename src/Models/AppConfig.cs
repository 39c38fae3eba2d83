using System.Configuration;
using System.Globalization;
using CommonServiceLocator;

namespace CefSharp.Wpf.Example.Models
{
    /// <summary>
    /// Application configuration
    /// </summary>
    public class AppConfig
    {
        /// <summary>
        /// Used only inside the constructor.
        /// </summary>
        private readonly IDataService _dataService;

        /// <summary>
        /// The maker's web site, from the program's settings; a test may point it elsewhere.
        /// </summary>
        public static string MistrzPozycjonowaniaWwwMainUrl { get; set; } = ConfigurationManager.AppSettings["MistrzPozycjonowaniaWwwMainUrl"];

        /// <summary>
        /// User
        /// </summary>
        public User User { get; }
        /// <summary>
        /// Country
        /// </summary>
        public Country Country { get; }
        /// <summary>
        /// Culture info
        /// </summary>
        public CultureInfo CultureInfo { get; }

        /// <summary>
        /// Application configuration
        /// </summary>
        public AppConfig(IDataService dataService)
        {
            _dataService = dataService;

            // When no country matches this code, CultureInfo stays null.
            Country = _dataService.GetCountry("PL");
            if (Country != null)
            {
                // GetCultureInfo throws when CultureInfoName is not a known culture name.
                CultureInfo = CultureInfo.GetCultureInfo(Country.CultureInfoName);
            }
            // Every run looks up the same user hash, so all runs share one user record.
            string userHash = "113";
            User = _dataService.GetUser(userHash);
            if (User == null)
            {
                User = new User
                {
                    UserHash = userHash
                };
                // On the first run the user is created and stored, so later runs find it through
                // GetUser.
                _dataService.AddEntity(User);
            }
        }
    }
}
