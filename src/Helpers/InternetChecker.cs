/*
 * Asks the Windows WinINet library whether the machine has an internet connection, and discards
 * the connection-type flags it also returns.
 */
using System.Runtime.InteropServices;

namespace CefSharp.Wpf.Example.Helpers
{
    public class InternetChecker
    {
        [DllImport("wininet.dll")]
        private static extern bool InternetGetConnectedState(out int Description, int ReservedValue);
        
        public static bool IsInternetAvaliable()
        {
            int description;
            return InternetGetConnectedState(out description, 0);
        }
    }
}
