/*
 * Abstract base for report payloads. When an instance is constructed, its initializers copy
 * license and version values from Config behind private setters, so a later change to Config does
 * not reach existing instances. ReportSymbol has a protected setter, so a derived constructor
 * names the report kind.
 */
using Newtonsoft.Json;

namespace CefSharp.Wpf.Example.Models
{
    public abstract class ServerReport
    {
        public bool AppVerIsFree { get; private set; } = Config.AppVerIsFree;
        public string LicenseKey1 { get; private set; } = Config.LicenseKey1;
        public long? id_software_license_key { get; private set; } = Config.id_software_license_key;
        public string LicenseOwner { get; private set; } = Config.LicenseOwner;
        public string MelverenEidep { get; private set; } = Config.MelverenEidep;
        public string ReportSymbol { get; protected set; }
    }
}
