// Stand-in for the dorlavan pagecontroller extension package, written from the game's calls.
using System;
using System.Collections.Generic;
using UnityEngine;
using strange.extensions.mediation.impl;
using robotlegs.bender.framework.api;
using robotlegs.bender.extensions.commandCenter.api;
using robotlegs.bender.extensions.commandCenter.impl;
using robotlegs.bender.extensions.contextview.impl;
using robotlegs.bender.extensions.eventDispatcher.api;
using robotlegs.bender.extensions.eventDispatcher.impl;
using robotlegs.bender.extensions.mediatorMap.api;
using dorlavan.extensions.pagecontroller.api;
using dorlavan.extensions.pagecontroller.api.events;

namespace dorlavan.extensions.pagecontroller.api.events {
	public class PageEvent : Event {
		public enum Type {
			CHANGE_PAGE,
			NEXT_PAGE,
			BACK_PAGE
		}

		public PageEvent (Type type) : base (type) {
		}

		public PageEvent (Type type, Enum pageName) : base (type) {
			this.pageName = pageName;
		}

		public Enum pageName { get; private set; }
	}
}

namespace dorlavan.extensions.pagecontroller.api {
	public interface IPageControllerModel {
		void SetChangePageCommand<T> () where T : ICommand;
		void AddPage (Enum page);
	}

	public interface IPageView : IEventView {
		GameObject gameObject { get; }
	}
}

namespace dorlavan.extensions.pagecontroller {
	/// <summary>Maps the page model and the page-view mediator, and handles page events on the shared dispatcher.</summary>
	public class PageControllerExtension : IExtension {
		public void Extend (IContext context) {
			IInjector injector = context.injector;
			PageControllerModel model = injector.InstantiateUnmapped<PageControllerModel> ();
			injector.Map<IPageControllerModel> ().ToValue (model);
			injector.GetInstance<IMediatorMap> ().Map<IPageView> ().ToMediator<PageViewMediator> ();
			IEventDispatcher dispatcher = injector.GetInstance<IEventDispatcher> ();
			foreach (PageEvent.Type type in PageViewMediator.TYPES)
				dispatcher.AddEventListener (type, (Action<IEvent>)model.OnPageEvent);
		}
	}

	/// <summary>
	/// Runs the change-page command, takes the child it adds under the context root as the shown page
	/// and destroys the page shown before. Keeps the shown page names as a history for BACK_PAGE.
	/// </summary>
	public class PageControllerModel : IPageControllerModel {
		[Inject]
		public IInjector injector { get; set; }

		[Inject]
		public IEventDispatcher dispatcher { get; set; }

		private readonly List<Enum> _pages = new List<Enum> ();
		private readonly List<Enum> _history = new List<Enum> ();
		private Type _changeCommand;
		private GameObject _current;
		private bool _goingBack;

		public void SetChangePageCommand<T> () where T : ICommand {
			_changeCommand = typeof(T);
		}

		public void AddPage (Enum page) {
			if (!_pages.Contains (page))
				_pages.Add (page);
		}

		public Enum currentPage {
			get { return _history.Count > 0 ? _history[_history.Count - 1] : null; }
		}

		internal void OnPageEvent (IEvent evt) {
			PageEvent pageEvent = (PageEvent)evt;
			switch ((PageEvent.Type)evt.type) {
			case PageEvent.Type.CHANGE_PAGE:
				ChangePage (pageEvent);
				break;
			case PageEvent.Type.NEXT_PAGE:
				int index = currentPage == null ? -1 : _pages.IndexOf (currentPage);
				if (index + 1 >= _pages.Count) {
					Debug.Log ("PageController: no page after " + currentPage);
					return;
				}
				Debug.Log ("PageController: next page " + _pages[index + 1]);
				dispatcher.Dispatch (new PageEvent (PageEvent.Type.CHANGE_PAGE, _pages[index + 1]));
				break;
			case PageEvent.Type.BACK_PAGE:
				if (_history.Count < 2) {
					Debug.Log ("PageController: no page to go back to");
					return;
				}
				_history.RemoveAt (_history.Count - 1);
				Debug.Log ("PageController: back to " + currentPage);
				_goingBack = true;
				try {
					dispatcher.Dispatch (new PageEvent (PageEvent.Type.CHANGE_PAGE, currentPage));
				} finally {
					_goingBack = false;
				}
				break;
			}
		}

		private void ChangePage (PageEvent evt) {
			if (!_goingBack)
				_history.Add (evt.pageName);
			if (_changeCommand == null) {
				Debug.LogWarning ("PageController: no change-page command set");
				return;
			}
			Transform root = injector.HasMapping<ContextView> () ? injector.GetInstance<ContextView> ().view as Transform : null;
			HashSet<Transform> before = new HashSet<Transform> ();
			if (root != null)
				foreach (Transform child in root)
					before.Add (child);
			CommandRunner.Run (injector, _changeCommand, evt);
			if (root == null)
				return;
			GameObject shown = null;
			foreach (Transform child in root)
				if (!before.Contains (child))
					shown = child.gameObject;
			if (shown == null)
				return;
			if (_current != null && _current != shown)
				UnityEngine.Object.Destroy (_current);
			_current = shown;
		}
	}

	/// <summary>Forwards a page view's page events from its own dispatcher to the shared one.</summary>
	public class PageViewMediator : IMediator {
		internal static readonly PageEvent.Type[] TYPES = { PageEvent.Type.CHANGE_PAGE, PageEvent.Type.NEXT_PAGE, PageEvent.Type.BACK_PAGE };

		[Inject]
		public IPageView view { get; set; }

		[Inject]
		public IEventDispatcher dispatcher { get; set; }

		public void Initialize () {
			foreach (PageEvent.Type type in TYPES)
				view.dispatcher.AddEventListener (type, dispatcher.Dispatch);
		}

		public void Destroy () {
			foreach (PageEvent.Type type in TYPES)
				view.dispatcher.RemoveEventListener (type, dispatcher.Dispatch);
		}
	}
}
