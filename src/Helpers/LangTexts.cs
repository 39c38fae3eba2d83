/*
 * Looks up a display text by its symbol in the shared AppTexts table and fills the placeholders of
 * two known texts with edition names from AppName.AppTypeNames.
 */
using CefSharp.Wpf.Example.Enums;
using CefSharp.Wpf.Example.Models;
using System;
using System.Windows.Annotations;

namespace CefSharp.Wpf.Example.Helpers
{
	public static class LangTexts
	{
		public static string GetTranslateText(string textSymbol)
		{
			string resultText;
			if (AppTexts.Texts.TryGetValue(textSymbol, out resultText))
			{
				switch (textSymbol)
				{
					case "LNG_VERSION_LIMIT/LIMITED_NUMBER_OF_DIRECTORIES_BETTER_VERSION":
						resultText = String.Format(resultText, AppName.AppTypeNames[(int)AppTypeId.growth], AppName.AppTypeNames[(int)AppTypeId.professional]);
						break;
					case "LNG_VERSION_LIMIT/LIMITED_NUMBER_OF_POSITIONING_SITES_BETTER_VERSION":
						resultText = String.Format(resultText, AppName.AppTypeNames[(int)AppTypeId.professional]);
						break;
				}
			}
			else
			{
				// An unknown symbol is returned unchanged, so a missing text shows its key rather
				// than null.
				resultText = textSymbol;
			}
			return resultText;
		}
	}
}
