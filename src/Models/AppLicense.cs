namespace CefSharp.Wpf.Example.Models
{
    /// <summary>
    /// The licence the program runs under; null while none is saved and valid.
    /// </summary>
    public static class AppLicense
    {
        public static License LicensedTo { get; set; }
    }
}
