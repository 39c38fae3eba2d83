/*
 * Picks one element from a list, considering only those whose IsEnabled is true. The method is
 * chosen through a numeric id: random, or least recently used.
 */
using CefSharp.Wpf.Example.Enums;
using CefSharp.Wpf.Example.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CefSharp.Wpf.Example.Helpers
{
    public class SelectionItemMethodManager<T>
       where T : class, ITextSeletableItem
    {
        long _selectionItemMethodId;
        IEnumerable<T> _elements;
        public SelectionItemMethodManager(IEnumerable<T> elements, long selectionItemMethodId)
        {
            _elements = elements;
            _selectionItemMethodId = selectionItemMethodId;
            
        }

        public T GetElement()
        {
            T selectedElement = default(T);
            // Where is deferred, so the filter runs again on each later Count, First or ElementAt
            // call.
            IEnumerable<T> enabledElements = _elements.Where(p => p.IsEnabled);
            int enabledCount = enabledElements.ToList().Count();
            // A single enabled element is returned whatever the method. With none enabled, or
            // several and an unrecognised id, the result is null.
            if (enabledCount == 1)
            {
                selectedElement = enabledElements.First();
            }
            else if (enabledCount > 1)
            {
                switch (_selectionItemMethodId)
                {
                    case (long)SelectionItemMethod.RANDOM:
                        Random random = new Random();
                        selectedElement = enabledElements.ElementAt(random.Next(enabledCount));
                        break;
                    case (long)SelectionItemMethod.BY_SORT_USAGE:
                        // The earliest LastUseDate wins, and ties go to the earliest CreateDate.
                        selectedElement = enabledElements.OrderBy(e => e.LastUseDate).ThenBy(x => x.CreateDate).First<T>();
                        break;
                    default:
                        break;
                }
            }
            return selectedElement;
        }
    }
}
