/*
 * An item for an icon combo box whose value is a nullable bool.
 */
namespace CefSharp.Wpf.Example.Models
{
    public class ComboBoxIconItemBool
    {
        public bool? Id { get; set; }
        public string Description { get; set; }
        public string IconName { get; set; }
    }
}
