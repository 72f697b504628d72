/*
 * Installs the social extension, makes Google Play Games the platform behind Unity's Social API,
 * then starts a silent sign-in whose result is only logged.
 */
using robotlegs.bender.framework.api;
using UnityEngine;

using GooglePlayGames;
using fenlaro.extensions.social;

public class GooglePlayExtension : IExtension
{

		public GooglePlayExtension ()
		{
		}

		public void Extend (IContext context)
		{
				context.Install<SocialExtension> ();

				PlayGamesPlatform.Activate ();
				PlayGamesPlatform.Instance.Authenticate (OnAuthenticateSilent, true);

		}

		void OnAuthenticateSilent (bool success)
		{
				Debug.Log (success ? "Silent authentication success" : "Silent authentication failed");
		}

}
