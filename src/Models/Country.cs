/*
 * Describes a country with its language id, its symbols and a culture name. It also has create,
 * modify and delete audit fields, each a nullable date and user id, and enabled and active flags.
 */
using System;

namespace CefSharp.Wpf.Example.Models
{
    public class Country
    {
        public long CountryId { get; set; }
        public string Name { get; set; }
        public long LangId { get; set; }
        public string Symbol { get; set; }
        public string LanguageSymbol { get; set; }
        public string CultureInfoName { get; set; }
        public DateTime? CreateDate { get; set; }
        public long? CreateUserId { get; set; }
        public DateTime? ModifyDate { get; set; }
        public long? ModifyUserId { get; set; }
        public DateTime? DeleteDate { get; set; }
        public long? DeleteUserId { get; set; }
        public bool IsEnabled { get; set; }
        public bool IsActive { get; set; }
    }
}
