/*
 * Builds and starts the game's Robotlegs context when the scene object starts: installs the
 * framework bundle and service extensions, applies the game configuration, and roots page views
 * under this object's transform.
 */
using UnityEngine;
using fenlaro.virusgame.config;
using fenlaro.extensions.reminderNotification;
using fenlaro.virusgame.constant;
using robotlegs.bender.framework.api;
using robotlegs.bender.framework.impl;
using robotlegs.bender.bundles.mvcs;
using robotlegs.bender.extensions.contextview.impl;
using dorlavan.extensions.pagecontroller;
using fenlaro.extensions.tracker;
using fenlaro.extensions.unirate;
using fenlaro.extensions.chartboost;
using fenlaro.extensions.sound;
using fenlaro.extensions.facebook;
using fenlaro.extensions.social;
using fenlaro.extensions.soomlaStore;

namespace fenlaro.virusgame {
	public class VirusGameContext : MonoBehaviour  {

		private IContext _context;

		public VirusGameContext () {
		}

		void Start () {
			_context = new Context ();

			_context.Install<MVCSBundle> ()
				.Install<TrackerExtension> ()
				.Install<PageControllerExtension> ()
				.Install<FacebookExtension>()
				.Install<SocialExtension>()
				.Install<GooglePlayExtension>()
				.Install<UniRateExtension>()
				.Install<ChartboostExtension>()
				.Install<SoundExtension>()
				.Install<SoomlaStoreExtension>()
				.Install(new ReminderNotificationExtension(new ReminderMessage[]{
					new ReminderMessage("There has been a virus outbreak!", 172800),
					new ReminderMessage("The virus is now airborne. Time is running out!", 604800),
					new ReminderMessage("You are our last hope, we need your help!", 1209600),
					new ReminderMessage("We miss you come back and play fight the virus", 1814400),
					new ReminderMessage("We need you, help us to fight the virus!", 2419200)}))
				.Configure<VirusGameConfig>()
				.Configure(new ContextView(gameObject.transform));
			// Runs last, so the installed extensions and VirusGameConfig are configured only after
			// everything above is registered.
			_context.Initialize();
		}
	}
}
