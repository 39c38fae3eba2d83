namespace ICSharpCode.AvalonEdit.AddIn
{
	/// <summary>
	/// Describes the location of a pair of brackets.
	/// </summary>
	public class BracketSearchResult
	{
		/// <summary>
		/// Gets the start offset of the opening bracket.
		/// </summary>
		public int OpeningBracketOffset {
			// The setters are private, so a result stays fixed once constructed.
			get;
			private set;
		}
		
		/// <summary>
		/// Gets the length of the opening bracket.
		/// </summary>
		public int OpeningBracketLength {
			get;
			private set;
		}
		
		/// <summary>
		/// Gets the start offset of the closing bracket.
		/// </summary>
		public int ClosingBracketOffset {
			get;
			private set;
		}
		
		/// <summary>
		/// Gets the length of the closing bracket.
		/// </summary>
		public int ClosingBracketLength {
			get;
			private set;
		}
		
		/// <summary>
		/// Creates a bracket search result.
		/// </summary>
		public BracketSearchResult(int openingBracketOffset, int openingBracketLength, int closingBracketOffset, int closingBracketLength)
		{
			// Values are stored as given, with no check on order or range; the lengths allow
			// brackets longer than one character.
			this.OpeningBracketOffset = openingBracketOffset;
			this.OpeningBracketLength = openingBracketLength;
			this.ClosingBracketOffset = closingBracketOffset;
			this.ClosingBracketLength = closingBracketLength;
		}
	}
}
