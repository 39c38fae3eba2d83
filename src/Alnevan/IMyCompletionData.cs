/*
 * Declares a completion item whose Complete receives the selected items and the triggering event
 * arguments along with the segment.
 */
using ICSharpCode.AvalonEdit.CodeCompletion;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Editing;
using System.Collections;

namespace Alnevan
{
	public interface IMyCompletionData : ICompletionData
	{
		void Complete(TextArea textArea, ISegment completionSegment, IList selectedItems, System.EventArgs insertionRequestEventArgs);
	}
}
