/*
 * Unity view for a login/logout toggle: a click dispatches LOGIN or LOGOUT on the view's
 * dispatcher depending on the stored state, and SetLoggedIn, called by the mediator, stores the
 * state and swaps the Image sprite.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using UnityEngine.UI;
using robotlegs.bender.extensions.eventDispatcher.api;
using fenlaro.extensions.facebook.api;

namespace fenlaro.extensions.facebook.api
{
	[RequireComponent(typeof(Image))]
	public class FacebookLoginImageView : EventView, IFacebookLoginView
	{
		bool _loggedIn;
		
		public bool LoggedIn
		{
			get { return _loggedIn; }
		}
		
		Image image;
		Button button;

		[SerializeField]
		Sprite logInSprite;
		
		[SerializeField]
		Sprite logOutSprite;
		
		protected override void Start ()
		{
			// Image is fetched before base.Start, so UpdateGraphics has it if SetLoggedIn is
			// called during base.Start.
			image = GetComponent<Image>();
			
			base.Start();
			
			button = GetComponent<Button>();
			
			// A Button is optional; without one no click handler is attached.
			if (button != null)
			{
				button.onClick.AddListener(UserClick);
			}
		}

		public void SetLoggedIn (bool loggedIn)
		{
			_loggedIn = loggedIn;
			UpdateGraphics();
		}
		
		public void UpdateGraphics()
		{
			// When logged in the logout sprite is shown, since a click then logs out.
			image.sprite = _loggedIn ? logOutSprite : logInSprite;
		}
		
		public void UserClick()
		{
			Debug.Log("User click");
			Debug.Log("_loggedIn: " + _loggedIn);
			
			try
			{
				if (_loggedIn)
				{
					dispatcher.Dispatch(new FacebookEvent(FacebookEvent.Type.LOGOUT));
				}
				else
				{
					dispatcher.Dispatch(new FacebookEvent(FacebookEvent.Type.LOGIN));
				}
			}
			catch (System.Exception e)
			{
				Debug.Log(e.Message);
			}
		}
		
		protected override void OnDestroy ()
		{
			if (button != null)
			{
				button.onClick.RemoveListener(UserClick);
			}
			base.OnDestroy ();
		}
		
		IEventDispatcher IEventView.dispatcher
		{
			get { return dispatcher; }
			set { dispatcher = value; }
		}
	}
}
