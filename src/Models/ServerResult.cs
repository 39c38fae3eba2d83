/*
 * Abstract base recording whether a connection succeeded, together with its error text.
 */
namespace CefSharp.Wpf.Example.Models
{
    public abstract class ServerResult
    {
        public bool IsConnectionSuccess { get; set; }
        public string ConnectionError { get; set; }
    }
}
