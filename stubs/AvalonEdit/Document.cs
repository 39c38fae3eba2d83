// A small stand-in for AvalonEdit's document types, not the real library: a text document
// holding one string, with the members the program calls.
using System;

namespace ICSharpCode.AvalonEdit.Document
{
    /// <summary>
    /// A piece of a document; the program only names it.
    /// </summary>
    public interface ISegment
    {
    }

    /// <summary>
    /// The text a TextEditor edits; tells of each change by TextChanged.
    /// </summary>
    public class TextDocument
    {
        private string _text = string.Empty;

        public string Text
        {
            get { return _text; }
            set
            {
                value = value ?? string.Empty;
                if (_text == value)
                {
                    return;
                }

                _text = value;

                TextChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public int TextLength
        {
            get { return _text.Length; }
        }

        public event EventHandler TextChanged;
    }
}
