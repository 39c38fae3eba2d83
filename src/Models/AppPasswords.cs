namespace CefSharp.Wpf.Example.Models
{
    /// <summary>
    /// Passwords the program uses. The database password is not part of this source.
    /// </summary>
    public static class AppPasswords
    {
        public static string DbApp { get; } = string.Empty;
    }
}
