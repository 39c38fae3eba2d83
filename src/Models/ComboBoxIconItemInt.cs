/*
 * An item for an icon combo box whose value is a long id.
 */
namespace CefSharp.Wpf.Example.Models
{
    public class ComboBoxIconItemInt
    {
        public long Id { get; set; }
        public string Description { get; set; }
        public string IconName { get; set; }
    }
}
