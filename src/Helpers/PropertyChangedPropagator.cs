using System;
using System.ComponentModel;
using System.Linq.Expressions;

namespace CefSharp.Wpf.Example.Helpers
{
	public static class PropertyChangedPropagator
	{
		/// <summary>
		/// The same, with both properties named by expressions such as () => Item.Name.
		/// </summary>
		public static PropertyChangedEventHandler Create<TSource, TDependant>(Expression<Func<TSource>> sourceProperty, Expression<Func<TDependant>> dependantProperty, Action<string> raisePropertyChanged)
		{
			return Create(((MemberExpression)sourceProperty.Body).Member.Name, ((MemberExpression)dependantProperty.Body).Member.Name, raisePropertyChanged);
		}

		/// <summary>
		/// Returns a handler that raises dependantPropertyName whenever sourcePropertyName changes.
		/// Changes to other properties are ignored.
		/// </summary>
		public static PropertyChangedEventHandler Create(string sourcePropertyName, string dependantPropertyName, Action<string> raisePropertyChanged)
		{
			var infiniteRecursionDetected = false;
			return new PropertyChangedEventHandler(
				(sender, args) =>
				{
					// Other properties return before the try, so their raises, even nested in
					// this one, leave the flag set.
					if (args.PropertyName != sourcePropertyName)
						return;
					try
					{
						// The flag is set only while the dependant is being raised. If that raise
						// re-enters this handler for the source property, it throws instead of
						// looping forever.
						if (infiniteRecursionDetected)
							throw new InvalidOperationException("Infinite recursion detected");
						infiniteRecursionDetected = true;
						raisePropertyChanged(dependantPropertyName);
					}
					finally
					{
						infiniteRecursionDetected = false;
					}
				});
		}
	}
}
