// A small stand-in for AvalonEdit's document types, not the real library: a text document
// holding one string, with the members the program calls.
using System;
using System.ComponentModel;

namespace ICSharpCode.AvalonEdit.Document
{
    /// <summary>
    /// A piece of a document: where it starts and how long it is.
    /// </summary>
    public interface ISegment
    {
        int Offset { get; }
        int Length { get; }
        int EndOffset { get; }
    }

    /// <summary>
    /// The text a TextEditor edits; tells of each change by TextChanged and PropertyChanged.
    /// </summary>
    public class TextDocument : INotifyPropertyChanged
    {
        private string _text = string.Empty;

        public TextDocument()
        {
        }

        public TextDocument(string text)
        {
            _text = text ?? string.Empty;
        }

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
                OnPropertyChanged("Text");
                OnPropertyChanged("TextLength");
            }
        }

        public int TextLength
        {
            get { return _text.Length; }
        }

        public event EventHandler TextChanged;

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
