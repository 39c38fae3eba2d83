using ICSharpCode.AvalonEdit.Document;

namespace ICSharpCode.AvalonEdit.AddIn
{
	/// <summary>
	/// Interface to search matching searchBracket.
	/// </summary>
	public interface IBracketSearcher
	{
		/// <summary>
		/// Search for brackets.
		/// </summary>
		/// <param name="document">The AvalonEdit document.</param>
		/// <param name="offset">The start offset for the search.</param>
		/// <returns>Returns a BracketSearchResult instance or null if no bracket could be found.</returns>
		BracketSearchResult SearchBracket(TextDocument document, int offset);
	}
}
