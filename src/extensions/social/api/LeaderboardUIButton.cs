/*
 * A leaderboard button that shows one of three sprites, for logged out, signing in and logged in.
 * On a click it dispatches SHOW_LEADERBOARD on its view dispatcher, and the mediator forwards it.
 * While a sign-in started by a click is pending, further clicks are ignored; the LoggedIn setter,
 * driven by the mediator, ends that state.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

using strange.extensions.mediation.impl;

using robotlegs.bender.extensions.commandCenter.api;
using robotlegs.bender.extensions.eventDispatcher.api;

namespace fenlaro.extensions.social.api
{
		[RequireComponent(typeof(Image), typeof(Button))]
		public class LeaderboardUIButton : EventView, ISocialLeaderboardView
		{
				[SerializeField]
				Sprite loggedOutGraphic;

				[SerializeField]
				Sprite loggingInGraphic;

				[SerializeField]
				Sprite loggedInGraphic;

				bool _loggedIn = false;
				Button _button;
				Image _image;

				bool _loggingIn = false;

				public bool LoggedIn {
						set {
								Debug.Log ("Logged in: " + value);
								_loggedIn = value;
								_loggingIn = false;
								if (value) {
										_image.sprite = loggedInGraphic;
								} else {
										_image.sprite = loggedOutGraphic;
								}
						}
				}

				protected virtual void Awake ()
				{
						_button = GetComponent <Button> ();
						_image = GetComponent <Image> ();
            			GetComponent<Button>().onClick.AddListener(OnClickButton);
				}

				protected override void OnDestroy ()
				{
            			GetComponent<Button>().onClick.RemoveListener(OnClickButton);
						base.OnDestroy ();
				}

				protected virtual void OnClickButton ()
				{

						// Set by a click while logged out and cleared only when LoggedIn is set,
						// so the button stays inert until the sign-in state is reported.
						if (_loggingIn)
								return;
						if (!_loggedIn) {
								_image.sprite = loggingInGraphic;
								_loggingIn = true;
						}
						dispatcher.Dispatch (new SocialLeaderboardEvent (SocialLeaderboardEvent.Type.SHOW_LEADERBOARD));
				}
		}
}
