/*
 * Describes one HTML element as a flat set of properties: tag, identifiers, link target, selected
 * values and text, data-element ids, and boolean kind flags. The initializers give every string an
 * empty value and SelectedValues an empty array, so none is null unless null is assigned.
 */
namespace CefSharp.Wpf.Example.Models
{
    public class HtmlFormElementInfo
    {
        public string TagName { get; set; } = "";
        public string[] SelectedValues { get; set; } = System.Array.Empty<string>();
        public string SelectedText { get; set; } = "";
        public string Id { get; set; } = "";
        public string Name { get; set; } = "";
        public string Type { get; set; } = "";
        public string Href { get; set; } = "";
        public string DataElementId { get; set; } = "";
        public string DataElementIdCSSSelector { get; set; } = "";
        /// <summary>
        /// Both ids start at -1, not 0, so an instance whose ids were never assigned reads -1.
        /// </summary>
        public long DataElementFormFieldGroupId { get; set; } = -1;
        public long DataElementIdUsedTextRecord { get; set; } = -1;
        public bool IsLink { get; set; } = false;
        public bool IsTextAccept { get; set; } = false;
        public bool IsSelectable { get; set; } = false;
        public bool IsFormElement { get; set; } = false;
        public bool IsNormalElement { get; set; } = false;

    }
}
