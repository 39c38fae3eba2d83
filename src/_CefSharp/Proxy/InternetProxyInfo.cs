/*
 * Pairs an access type with the proxy address and bypass strings.
 */
namespace CefSharp.Wpf.Example._CefSharp.Proxy
{
    public struct InternetProxyInfo
    {
        public InternetOpenType AccessType;
        public string ProxyAddress;
        public string ProxyBypass;
    }
}
