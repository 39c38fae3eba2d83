/*
 * Lists internet access types, and value 2 is left undefined.
 */
namespace CefSharp.Wpf.Example._CefSharp.Proxy
{
    public enum InternetOpenType
    {
        PreConfig = 0,
        Direct = 1,
        Proxy = 3,
        PreConfigWithNoAutoProxy = 4
    }
}
