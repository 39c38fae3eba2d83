using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text.RegularExpressions;
using Newtonsoft.Json;

namespace CefSharp.Wpf.Example.Extensions
{
    public static class Extensions
    {
        /// <summary>
        /// The element with the largest key, or the default for an empty sequence.
        /// </summary>
        public static TSource MaxBy<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> keySelector)
        {
            return source.OrderByDescending(keySelector).FirstOrDefault();
        }

        /// <summary>
        /// The query form, so the ordering runs in the database.
        /// </summary>
        public static TSource MaxBy<TSource, TKey>(this IQueryable<TSource> source, Expression<Func<TSource, TKey>> keySelector)
        {
            return source.OrderByDescending(keySelector).FirstOrDefault();
        }

        /// <summary>
        /// False and the default value when the text is not JSON of that type.
        /// </summary>
        public static bool TryParseJson<T>(this string text, out T result)
        {
            try
            {
                result = JsonConvert.DeserializeObject<T>(text);
                return true;
            }
            catch (JsonException)
            {
                result = default(T);
                return false;
            }
        }

        public static string RemoveOtherThanAlphaNumeric(this string text)
        {
            return Regex.Replace(text, "[^a-zA-Z0-9]", string.Empty);
        }
    }
}
