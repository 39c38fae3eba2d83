/*
 * Declares an item with a creation date, an optional use count, an optional last-use date, and
 * used and enabled flags.
 */
using GalaSoft.MvvmLight;
using System;

namespace CefSharp.Wpf.Example.Models
{
    public interface ITextSeletableItem
    {
        DateTime CreateDate { get; set; }
        long? UseCount { get; set; }
        bool IsUsed { get; set; }
        DateTime? LastUseDate { get; set; }
        bool IsEnabled { get; set; }
    }
}
