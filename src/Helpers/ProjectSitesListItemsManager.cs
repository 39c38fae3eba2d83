/*
 * Extends the generic sites list manager with commands for one project-status list of
 * SiteAtProject items. The open commands publish MvvmLight messages with string tokens. The move
 * and broken-flag commands call the delegates passed to the constructor once per selected site, so
 * the owner of those delegates does the actual change. Both of those commands act on
 * _selectedSites, which the base class fills only through SelectionChangedCommand, so the view
 * must bind that command for them to see any selection.
 */
using CefSharp.Wpf.Example.MessageInfrastructure;
using CefSharp.Wpf.Example.Models;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using CefSharp.Wpf.Example.Enums;

namespace CefSharp.Wpf.Example.Helpers {
	public class ProjectSitesListItemsManager<T> : SitesListItemsManager<T> {
		private ProjectSiteStatusId _sitesProjectSiteStatusId;
		public ProjectSiteStatusId SitesProjectSiteStatusId {
			get { return _sitesProjectSiteStatusId; }
		}

		/// <summary>
		/// Delegate supplied by the owner and called with each selected site and its target status.
		/// </summary>
		private Action<SiteAtProject, ProjectSiteStatusId> _moveSiteToOtherList;
		private Action<SiteAtProject, ProjectSiteStatusId> _functionMoveSiteToOtherList {
			get {
				return _moveSiteToOtherList;
			}
			set {
				if (Equals(_moveSiteToOtherList, value))
					return;
				_moveSiteToOtherList = value;
				RaisePropertyChanged("_functionMoveSiteToOtherList");
			}
		}

		private Action<SiteAtProject, bool> _changeSiteIsBrokenList;
		private Action<SiteAtProject, bool> _functionChangeSiteIsBrokenList {
			get {
				return _changeSiteIsBrokenList;
			}
			set {
				if (Equals(_changeSiteIsBrokenList, value))
					return;
				_changeSiteIsBrokenList = value;
				RaisePropertyChanged("_functionChangeSiteIsBrokenList");
			}
		}

		/// <summary>
		/// False only for the list that holds Broken sites; every other status list shows the
		/// separator.
		/// </summary>
		public Boolean IsContextMenuSeparatorVisible {
			get {
				if (SitesProjectSiteStatusId == ProjectSiteStatusId.Broken)
					return false;
				else
					return true;
			}
		}


		public ProjectSitesListItemsManager(IDataService dataService, ObservableCollection<T> sites, SiteVisualListSymbol siteVisualListSymbol, ProjectSiteStatusId sitesProjectSiteStatusId,
			Action<SiteAtProject, ProjectSiteStatusId> functionMoveSiteToOtherList,
			Action<SiteAtProject, bool> functionChangeSiteIsBrokenList)
			: base(dataService, sites, siteVisualListSymbol) {
				_sitesProjectSiteStatusId = sitesProjectSiteStatusId;
				_functionMoveSiteToOtherList = functionMoveSiteToOtherList;
				_functionChangeSiteIsBrokenList = functionChangeSiteIsBrokenList;
		}

		private RelayCommand<SiteAtProject> _openSelectedSiteCommand;

		public RelayCommand<SiteAtProject> OpenSelectedSiteCommand {
			get {
				// Built on first read and cached, so bindings keep one command instance; it is
				// disabled while no site is passed, and the token means only recipients registered
				// for OPEN_AT_SITE_BROWSER receive the message.
				return _openSelectedSiteCommand
										?? (_openSelectedSiteCommand = new RelayCommand<SiteAtProject>(
											(SiteAtProject selectedSiteAtProject) =>
											{
												GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(new MessageSiteAtProject() { SiteAtProjectMsg = selectedSiteAtProject }, "OPEN_AT_SITE_BROWSER");
											},
											(SiteAtProject selectedSiteAtProject) => selectedSiteAtProject != null));
			}
		}

		private RelayCommand<System.Collections.IList> _openSelectedSitesCommand;

		public RelayCommand<System.Collections.IList> OpenSelectedSitesCommand {
			get {
				return _openSelectedSitesCommand
										?? (_openSelectedSitesCommand = new RelayCommand<System.Collections.IList>(
											(System.Collections.IList selection) =>
											{
												// Every item in the selection must be a
												// SiteAtProject, or Cast throws when ToList
												// enumerates it; the whole selection goes out in a
												// single message.
												var sitesToOpen = selection?.Cast<SiteAtProject>();
												GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(new MessageSiteAtProject() { SitesAtProjectMsg = sitesToOpen.ToList() }, "OPEN_AT_SITE_BROWSER_NEW_CARDS");
											},
											(System.Collections.IList selection) => selection != null && selection.Count > 0));
			}
		}

		private RelayCommand<ProjectSiteStatusId> _changeSelectedSitesStatusIdCommand;

		public RelayCommand<ProjectSiteStatusId> ChangeSelectedSitesStatusIdCommand {
			get {
				return _changeSelectedSitesStatusIdCommand
										?? (_changeSelectedSitesStatusIdCommand = new RelayCommand<ProjectSiteStatusId>(
											(ProjectSiteStatusId newSiteStatusId) =>
											{
												// Uses the selection last reported through
												// SelectionChangedCommand; it is null until the
												// first report, and then nothing happens.
												var sitesToMove = _selectedSites?.Cast<SiteAtProject>();
												if (sitesToMove == null)
													return;

												// ToList copies the selection first, so the loop
												// walks a fixed list even if the callback changes
												// the collection the selection came from.
												foreach (SiteAtProject site in sitesToMove.ToList()) {
													_functionMoveSiteToOtherList(site, newSiteStatusId);
												}
											},
											(ProjectSiteStatusId newSiteStatusId) => newSiteStatusId == SitesProjectSiteStatusId || SitesProjectSiteStatusId == ProjectSiteStatusId.Broken ? false : true));
			}

		}

		private RelayCommand<Boolean> _changeIsBrokenCommand;

		public RelayCommand<Boolean> ChangeIsBrokenCommand {
			get {
				return _changeIsBrokenCommand
										?? (_changeIsBrokenCommand = new RelayCommand<Boolean>(
											(Boolean newIsBroken) =>
											{
												var sitesToMove = _selectedSites?.Cast<SiteAtProject>();
												if (sitesToMove == null)
													return;

												foreach (SiteAtProject site in sitesToMove.ToList()) {
													_functionChangeSiteIsBrokenList(site, newIsBroken);
												}
											},
											(Boolean newIsBroken) => SitesProjectSiteStatusId == ProjectSiteStatusId.Broken == newIsBroken ? false : true));
			}
		}
	}
}
