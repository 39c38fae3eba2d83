using CefSharp.Wpf.Example.Enums;

namespace CefSharp.Wpf.Example.Models
{
    /// <summary>
    /// Display names of the program and of its editions; AppTypeNames is indexed by AppTypeId.
    /// </summary>
    public static class AppName
    {
        public static string[] AppTypeNames { get; } = { "Standard", "Growth", "Professional" };

        public static string FullNameDisplay => string.Format("{0} {1} {2}", AppVer.ApplicationName, AppTypeNames[(int)AppTypeId.standard], AppVer.ApplicationVersion);
    }
}
