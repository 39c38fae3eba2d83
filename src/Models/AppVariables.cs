/*
 * Holds the current eidep value that AppUrl reads for upgrade links.
 */
using GalaSoft.MvvmLight.Messaging;

namespace CefSharp.Wpf.Example.Models
{
    public static class AppVariables
    {
        public static string MelverenEidep { get; set; }
    }
}
