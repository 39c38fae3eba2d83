/*
 * Expands spin text, where {a|b|c} stands for one option picked at random by a shared generator.
 * GetRandomizedTextInsideOutside resolves innermost groups first and repeats until none remain.
 * GetRandomizedText resolves whole outer groups, nested parts included, then repeats on the chosen
 * text. GetTextWithInfo removes the groups instead of choosing, and IsValid looks for a balanced
 * group.
 */
using GalaSoft.MvvmLight;
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace CefSharp.Wpf.Example.Helpers
{
    public class RandomSynonymsText: ViewModelBase
    {
        // One generator for all calls: generators made in quick succession share a clock seed and
        // would choose the same options.
        private static readonly Random random = new Random();

        public RandomSynonymsText()
        {
        }

        public string GetTextWithInfo(string textToRandom)
        {
            // The pattern matches only groups with no braces inside, so each pass clears the
            // innermost level and the loop moves outward; for example, x{a|{b|cc}} becomes x{a|}
            // and then x.
            Regex randomizeRegex = new Regex(@"{([^{}]+)}");
            int minTextLength = 0;
            int maxTextLength = 0;
            int defaultTextLength = 0;
            bool isTextReplaced = true;
            // Each replacement drops a pair of braces, so the loop ends. An unmatched brace, as in
            // {a, is never matched and stays in the text.
            while (isTextReplaced)
            {
                isTextReplaced = false;

                textToRandom = randomizeRegex.Replace(textToRandom, match => ReplaceMatch(match, ref minTextLength, ref maxTextLength, ref isTextReplaced));
            }
            defaultTextLength = textToRandom.Length;
            // The totals add the remaining text length to the summed shortest and longest option
            // lengths. In the x{a|{b|cc}} example, the minimum is 1 + 1 + 0 = 2 and the maximum is
            // 1 + 2 + 1 = 4.
            minTextLength = minTextLength + defaultTextLength;
            maxTextLength = maxTextLength + defaultTextLength;

            return textToRandom;
        }

        private string ReplaceMatch(Match m, ref int minTextLength, ref int maxTextLength, ref bool isTextReplaced)
        {
            string[] set = m.Groups[1].Value.Split('|');

            minTextLength = minTextLength + set.Min(p => p.Length);
            maxTextLength = maxTextLength + set.Max(p => p.Length);

            isTextReplaced = true;
            return string.Empty;
        }

        public string GetRandomizedTextInsideOutside(string textToRandom)
        {
            if (string.IsNullOrEmpty(textToRandom))
            {
                return textToRandom;
            }

            Regex randomizeRegex = new Regex(@"{([^{}]+)}");

            string tempTextToRandom = textToRandom;
            bool isTextReplaced = true;
            int replaceCount = 0;
            
            while (isTextReplaced)
            {
                isTextReplaced = false;
                tempTextToRandom = randomizeRegex.Replace(tempTextToRandom, m =>
                {
                    // Split keeps empty options, so {a||b} can choose an empty text here, unlike
                    // GetRandomizedText. A group with nothing between its braces, {}, is not
                    // matched and stays.
                    string[] set = m.Groups[1].Value.Split('|');
                  string chosenOption = set[random.Next(0, set.Length)];
                    isTextReplaced = true;
                            replaceCount++;
                  return chosenOption;
                    
            }); 
            }
            return tempTextToRandom;
        }

        

        public string GetRandomizedText(string textToRandom)
        {
            if (string.IsNullOrEmpty(textToRandom))
            {
                return textToRandom;
            }

            // With the balance check disabled, the match runs from a brace through as many nested
            // pairs as it can, so {x|{y|z}} is taken whole rather than its inner group first.
            Regex randomizeRegex = new Regex(@"
                        {                    # Match {
                          (
                            [^{}]+           # all chars except {}
                            | (?<Level>{)    # or if { then Level += 1, For every { push Level on capture stack
                            | (?<-Level>})   # or if } then Level -= 1, For every } pop Level from capture stack
                          )+                 # Repeat (to go from inside to outside)
                       #  (?(Level)(?!))        # zero-width negative lookahead assertion, If Level exists on stack then fail (?!) #zakomentowane dzieki temu dziala nawet gdy niezgodna jest ilosc nawiasow otwierajacych i zamykajacych
                        }                    # Match }", RegexOptions.IgnorePatternWhitespace);

            string tempTextToRandom = textToRandom;
            bool isTextReplaced = true;
            long replaceCount = 0;
            while (isTextReplaced)
            {
                isTextReplaced = false;
                tempTextToRandom = randomizeRegex.Replace(tempTextToRandom, match =>
                {
                    // The outer braces are stripped and the text is split on pipes outside nested
                    // groups. For example, x|{y|z} gives x and {y|z}, and if {y|z} is chosen, the
                    // next pass resolves it.
                    string[] set = Regex
                            .Matches(match.Value.Substring(1, match.Value.Length - 2),
                                "(?:(?:{(?>[^{}]+|{(?<number>)|}(?<-number>))*(?(number)(?!))})|[^|])+")
                            .OfType<Match>()
                            .Select(m => m.Groups[0].Value)
                            .ToArray();
                    // Only options with at least one character are produced, so "{a||b}" chooses
                    // between "a" and "b", and "{||}" gives an empty text. A group with no
                    // characters inside is not matched at all.
                    string chosenOption = set.Length == 0 ? "" : set[random.Next(0, set.Length)];
                    isTextReplaced = true;
                    replaceCount++;
                    return chosenOption;

                });
            }
            return tempTextToRandom;
        }

        public bool IsValid(string textToRandom)
        {
            Regex isRegexValidRegex = new Regex(@" 
                              {                  # Match {
                              (?>                
                                [^{}]+           # all chars except {}
                                | {(?<Level>)    # For every { push Level on capture stack
                                | }(?<-Level>)   # For every } pop Level from capture stack
                              )*                 
                              (?(Level)(?!))     # If Level exists on stack then fail (?!)                  
                            }                    # Match }", RegexOptions.IgnorePatternWhitespace);

            // The search is not anchored, so any single balanced group anywhere makes the text
            // valid, as in abc {x} {. Text without a closed group, such as {a, is not valid.
            return isRegexValidRegex.IsMatch(textToRandom);
        }
    }
}
