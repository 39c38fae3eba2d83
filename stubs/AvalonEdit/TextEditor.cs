// A small stand-in for AvalonEdit's editor control, not the real library: a TextEditor that edits
// its Document through a plain TextBox, plus the TextArea and ICompletionData types the program names.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using ICSharpCode.AvalonEdit.Document;

[assembly: XmlnsDefinition("http://icsharpcode.net/sharpdevelop/avalonedit", "ICSharpCode.AvalonEdit")]

namespace ICSharpCode.AvalonEdit
{
    /// <summary>
    /// Edits the text of its Document; the Document can be bound.
    /// </summary>
    public class TextEditor : ContentControl
    {
        public static readonly DependencyProperty DocumentProperty =
            DependencyProperty.Register("Document", typeof(TextDocument), typeof(TextEditor),
                new FrameworkPropertyMetadata(null, OnDocumentChanged));

        private readonly TextBox _textBox;
        private bool _isSyncing;

        public TextEditor()
        {
            _textBox = new TextBox
            {
                AcceptsReturn = true,
                AcceptsTab = true,
                TextWrapping = TextWrapping.Wrap,
                VerticalScrollBarVisibility = ScrollBarVisibility.Auto
            };
            _textBox.TextChanged += TextBox_TextChanged;
            Content = _textBox;
            SetCurrentValue(DocumentProperty, new TextDocument());
        }

        public TextDocument Document
        {
            get { return (TextDocument)GetValue(DocumentProperty); }
            set { SetValue(DocumentProperty, value); }
        }

        private static void OnDocumentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var editor = (TextEditor)d;
            var oldDocument = e.OldValue as TextDocument;
            var newDocument = e.NewValue as TextDocument;

            if (oldDocument != null)
            {
                oldDocument.TextChanged -= editor.Document_TextChanged;
            }

            if (newDocument != null)
            {
                newDocument.TextChanged += editor.Document_TextChanged;
            }

            editor.ShowDocumentText();
        }

        private void Document_TextChanged(object sender, EventArgs e)
        {
            ShowDocumentText();
        }

        private void ShowDocumentText()
        {
            if (_isSyncing)
            {
                return;
            }

            _isSyncing = true;
            _textBox.Text = Document != null ? Document.Text : string.Empty;
            _isSyncing = false;
        }

        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (_isSyncing || Document == null)
            {
                return;
            }

            _isSyncing = true;
            Document.Text = _textBox.Text;
            _isSyncing = false;
        }
    }
}

namespace ICSharpCode.AvalonEdit.Editing
{
    /// <summary>
    /// The editing area a completion is made in; the program only passes it along.
    /// </summary>
    public class TextArea
    {
    }
}

namespace ICSharpCode.AvalonEdit.CodeCompletion
{
    /// <summary>
    /// One entry of a completion list; the program only names it.
    /// </summary>
    public interface ICompletionData
    {
    }
}
