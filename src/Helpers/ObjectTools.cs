/*
 * Reflection helpers that work on an object's public properties by name. They copy readable values
 * onto same-named writable properties of another object, set every writable bool property to one
 * value, or null out every writable property whose type accepts null. Each takes an optional list
 * of names to skip, matched exactly against the property name.
 */
using System;
using System.Linq;

namespace CefSharp.Wpf.Example.Helpers
{
	public static class ObjectTools
	{
		public static void CopyProperties(object src, object dest, string[] propertyNameExcluded = null)
		{
			var pSrcCollection = src.GetType().GetProperties().Where(p => p.CanRead);

			if (propertyNameExcluded != null)
			{
				pSrcCollection = pSrcCollection.Where(p => !propertyNameExcluded.Contains(p.Name));
			}

			foreach (var p_src in pSrcCollection)
			{
				// Matching is by name only, so a same-named destination property of an
				// incompatible type makes SetValue throw.
				var p_dest = dest.GetType().GetProperty(p_src.Name);
				if (p_dest != null && p_dest.CanWrite)
				{
					p_dest.SetValue(dest, p_src.GetValue(src, null), null);
				}
			}
		}
		public static void SetAllBooleanProperties(object src, bool newValue, string[] propertyNameExcluded = null)
		{
			var pDestCollection = src.GetType().GetProperties().Where(p => p.CanRead && p.CanWrite && p.PropertyType == typeof(bool));

			if (propertyNameExcluded != null)
			{
				pDestCollection = pDestCollection.Where(p => !propertyNameExcluded.Contains(p.Name));
			}

			foreach (var pDest in pDestCollection)
			{
				pDest.SetValue(src, newValue, null);
			}
		}
		public static void ClearAllProperties(object src, string[] propertyNameExcluded = null)
		{
			var pSrcCollection = src.GetType().GetProperties().Where(p => p.CanRead && p.CanWrite);

			if (propertyNameExcluded != null)
			{
				pSrcCollection = pSrcCollection.Where(p => !propertyNameExcluded.Contains(p.Name));
			}

			foreach (var p in pSrcCollection)
			{
				// Non-nullable value types such as int or bool keep their current values.
				if (CanPropertyAssignNull(p))
				{
					p.SetValue(src, null, null);
				}
			}
		}

		private static bool CanPropertyAssignNull(System.Reflection.PropertyInfo propertyInfo)
		{
			return propertyInfo.PropertyType.IsValueType == false ||
				(propertyInfo.PropertyType.IsGenericType &&
				 propertyInfo.PropertyType.GetGenericTypeDefinition() == typeof(Nullable<>));
		}
	}
}
