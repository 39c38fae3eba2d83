/*
 * Plain data pair linking an update type's numeric id to its name.
 */
namespace CefSharp.Wpf.Example.Models
{
    public class DataDatabaseUpdateType
    {
        public long DataDatabaseUpdateTypeId { get; set; }
        public string Name { get; set; }
    }
}
