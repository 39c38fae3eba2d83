namespace CefSharp.Wpf.Example.Models
{
    /// <summary>
    /// The edition, licence and install-source values every server report carries, read from where
    /// the program keeps them.
    /// </summary>
    public static class Config
    {
        public static bool AppVerIsFree => AppVer.IsFree;
        public static string LicenseKey1 => AppLicense.LicensedTo?.Key1;
        public static long? id_software_license_key => AppLicense.LicensedTo?.id_software_license_key;
        public static string LicenseOwner => AppLicense.LicensedTo?.Owner;
        public static string MelverenEidep => AppVariables.MelverenEidep;
    }
}
