/*
 * Accepts only the exact strings "1" and "0". Anything else, null included, returns false with
 * converted set to false.
 */
namespace CefSharp.Wpf.Example.Helpers
{
	public static class ParseBool
	{
		public static bool TryParse(string str, out bool converted)
		{
			bool isParsed = true;
			switch (str)
			{
				case "1": converted = true; break;
				case "0": converted = false; break;
				default: converted = false; isParsed = false; break;
			}
			return isParsed;
		}
	}
}
