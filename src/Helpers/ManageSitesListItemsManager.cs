/*
 * Extends SitesListItemsManager with a broken-sites flag that is fixed at construction and a
 * private delegate slot for changing a site's broken state.
 */
using CefSharp.Wpf.Example.Enums;
using CefSharp.Wpf.Example.Models;
using System;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;

namespace CefSharp.Wpf.Example.Helpers
{
	public class ManageSitesListItemsManager<T> : SitesListItemsManager<T>
	{
		public bool IsSitesBroken;
		Action<Site, bool> _changeSiteIsBrokenStateFunction;
		Action<Site, bool> _functionChangeSiteIsBrokenState
		{
			get { return _changeSiteIsBrokenStateFunction; }
			set
			{
				// Delegates compare equal when they call the same method on the same target, so
				// reassigning an equal one raises no change notice.
				if (Equals(_changeSiteIsBrokenStateFunction, value))
				{
					return;
				}
				_changeSiteIsBrokenStateFunction = value;
				RaisePropertyChanged("_functionChangeSiteIsBrokenState");
			}
		}
		public ManageSitesListItemsManager(IDataService dataService, ObservableCollection<T> sites, SiteVisualListSymbol siteVisualListSymbol, bool isSitesBroken) : base(dataService, sites, siteVisualListSymbol)
		{
			IsSitesBroken = isSitesBroken;
		}
	}
}
