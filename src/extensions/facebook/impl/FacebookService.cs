/*
 * Wraps the Facebook SDK's FB calls behind IFacebookService and reports outcomes as FacebookEvent
 * and FacebookScoreEvent objects on the injected robotlegs dispatcher. Score submission is a chain
 * of replies. SubmitScore reads the player's current score and posts the new one only when it is
 * higher. A permissions query then follows. GetScores reads the app's score list and turns each
 * entry into a FacebookUserScoreVO. Wall posts, publish-rights requests and permission calls raise
 * no events.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using fenlaro.extensions.facebook.api;
using robotlegs.bender.extensions.eventDispatcher.api;

namespace fenlaro.extensions.facebook.impl
{
		public class FacebookService : IFacebookService
		{

				// Include robotlegs Event Dispatcher
				[Inject]
				public IEventDispatcher dispatcher{ get; set; }

				/// <summary>
				/// Both flags are read from the SDK on each access, so they show its state at the
				/// moment of the call.
				/// </summary>
				public bool IsLoggedIn {
						get { 
								return FB.IsLoggedIn;
						}
				}

				public bool IsInitialized {
						get {
								return FB.IsInitialized;
						}
				}

				public FacebookService ()
				{
				}

				#region IFacebookService implementation
				public void Init ()
				{
						FB.Init (OnInit);
				}
		
				public void Login ()
				{
						Debug.Log ("Login");
						// Asks for publish and friends permissions in one login; OnLogin decides
						// the outcome afterwards from FB.IsLoggedIn.
						FB.Login ("publish_actions,user_friends", OnLogin);
				}
        
				public void Logout ()
				{
						FB.Logout ();
				}

				public void PostToWall (string link = "", string linkName = "", string linkCaption = "", string linkDescription = "", string picture = "")
				{

						// Only the link fields are passed; recipient, media and action fields go
						// as empty strings and the callback is null, so no event reports how the
						// post went.
						FB.Feed (
			              string.Empty, //toId, 
						link, 
						linkName,
						linkCaption,
						linkDescription,
						picture,
			              string.Empty, //mediaSource, 
			              string.Empty, //actionName,
			              string.Empty, //actionLink,
			              string.Empty, //reference, 
			              null, 
						null); //callback:

				}

				public void SubmitScore (int score)
				{
						Debug.Log ("Submit score: " + score);
						// The outcome arrives later as a FacebookScoreEvent, once the check and
						// any post have been answered.
						CheckScores (score);
				}

				public void GetScores ()
				{
						// Reads the whole score list for this app id rather than only the player's
						// entry; OnGetScores parses it.
						FB.API (FB.AppId + "/scores", Facebook.HttpMethod.GET, OnGetScores);
				}

				#endregion

				void OnInit ()
				{
						Debug.Log ("On init complete");
				}

				void OnLogin (FBResult result)
				{
						Debug.Log ("On Login");
						Debug.Log ("On Login Error" + result.Error);
						Debug.Log ("On Login Text" + result.Text);
		
						// Success is judged by the SDK's login flag, not by result.Error, so a
						// reply that carries error text but leaves a live session still counts as
						// success.
						if (FB.IsLoggedIn) {
								dispatcher.Dispatch(new FacebookEvent(FacebookEvent.Type.ON_LOGIN_SUCCESS));
						} else {
								dispatcher.Dispatch(new FacebookEvent(FacebookEvent.Type.ON_LOGIN_FAIL));
						}
    
				}

				/// <summary>
				/// The score travels with its own check, so a second SubmitScore before the
				/// asynchronous me/scores reply does not overwrite it.
				/// </summary>
				void CheckScores (int scoreToSubmit)
				{
						Debug.Log ("CheckScore");
						FB.API ("me/scores", Facebook.HttpMethod.GET, result => OnCheckScore (result, scoreToSubmit));
				}

				void OnCheckScore (FBResult result, int scoreToSubmit)
				{
						Debug.Log ("OnCheckScore: ");

						// A null or empty error string counts as a good reply; any other error
						// sends ON_SUBMIT_SCORE_FAIL and skips the post.
						if (result.Error == null || result.Error == string.Empty) {

								bool submit = false;

								try {

										Debug.Log ("dict");

										var dict = MiniJSON.Json.Deserialize (result.Text) as Dictionary<string, object>;

										Debug.Log ("scoresObjects");
										var scoresObjects = dict ["data"] as List<System.Object>;

										Debug.Log ("if scoresObjects");

										// Exactly one entry is the player's stored score and is
										// compared; no entries, several entries or a missing list
										// all lead to a post.
										if (scoresObjects != null && scoresObjects.Count == 1) {
												Debug.Log ("if scoresObjects");
												var entry = scoresObjects [0] as Dictionary<string, object>;
												int oldScore = int.Parse (entry ["score"].ToString ());
												Debug.Log ("Old score: " + oldScore);

												// Only a strictly higher score is posted: with 120
												// stored, a new 150 is posted, while a new 120 or
												// 100 is not.
												if (oldScore < scoreToSubmit) {
														submit = true;
														Debug.Log ("old score less than new score");
												}
										} else {
												submit = true;
										}

								} catch (Exception e) {
										Debug.Log ("Exception: " + e.Message);
								}

								if (submit) {
										Debug.Log ("Submitting score to facebook");
										var parameters = new Dictionary<string, string> ();
										parameters.Add ("score", scoreToSubmit.ToString ());
										// The post's reply goes to OnSubmitScore, which raises the
										// success or fail event.
										FB.API ("/me/scores", Facebook.HttpMethod.POST, OnSubmitScore, parameters);
								} else {
										// A posted score is reported by OnSubmitScore, once the post is answered.
										dispatcher.Dispatch (new FacebookScoreEvent (FacebookScoreEvent.Type.ON_SUBMIT_SCORE_SUCCESS));
								}

						} else {
								dispatcher.Dispatch(new FacebookScoreEvent(FacebookScoreEvent.Type.ON_SUBMIT_SCORE_FAIL));
						}

						// Runs after every branch, so a permissions query follows each check reply
						// whether or not a post was made.
						Permissions ();

				}

				void OnSubmitScore (FBResult result)
				{
						Debug.Log ("On submit score");

						if (result.Error == null || result.Error == string.Empty) {
								Debug.Log ("On submit score success");
								dispatcher.Dispatch(new FacebookScoreEvent(FacebookScoreEvent.Type.ON_SUBMIT_SCORE_SUCCESS));
						} else {
								Debug.Log ("On submit score fail");
								Debug.Log ("Error: " + result.Error);
								dispatcher.Dispatch(new FacebookScoreEvent(FacebookScoreEvent.Type.ON_SUBMIT_SCORE_FAIL));
						}

				}

				void OnGetScores (FBResult result)
				{

						if (result.Error == null || result.Error == string.Empty) {

								//form up object hs vo and pass through to hs object

								var vos = new List<FacebookUserScoreVO> ();

								var dict = MiniJSON.Json.Deserialize (result.Text) as Dictionary<string, object>;
								var scoresObjects = dict ["data"] as List<System.Object>;

								// Each entry must carry a score and a user object with name and
								// id; the list keeps the order of the reply.
								foreach (Dictionary<string, object> entry  in scoresObjects) {

										var user = entry ["user"] as Dictionary<string, object>;
										int score = int.Parse (entry ["score"].ToString ());

										string name = user ["name"].ToString ();
										string id = user ["id"].ToString ();
										vos.Add (new FacebookUserScoreVO (score, name, id));

								}

								// The filled list travels on the success event.
								dispatcher.Dispatch (new FacebookScoreEvent (FacebookScoreEvent.Type.ON_GET_SCORES_SUCCESS, vos));

						} else {
								dispatcher.Dispatch(new FacebookScoreEvent(FacebookScoreEvent.Type.ON_GET_SCORES_FAIL));
						}

				}

				void Permissions ()
				{
						Debug.Log ("checking me/permissions");
						FB.API ("me/permissions", Facebook.HttpMethod.GET, OnPermissions);
				}

				void OnPermissions (FBResult result)
				{
						Debug.Log ("Permissions:");
						Debug.Log ("Error: " + result.Error);
						Debug.Log ("Result: " + result.Text);
				}

				public void GetPublishActions ()
				{

						Debug.Log ("GetPublishActions");
						// Asks again for publish rights only; the reply is logged and no event is
						// raised.
						FB.Login ("publish_actions", OnGetPublishActions);

				}

				void OnGetPublishActions (FBResult result)
				{

						if (result.Error != null)
								Debug.Log ("Error Response:\n" + result.Error);
						else {
								Debug.Log ("Response: " + result.Text);

								if (!FB.IsLoggedIn) {
										Debug.Log ("Failed publish actions");
								} else {
										Debug.Log ("Got Publish Actions");
								}

						}

				}

				public void RequestPermission (string permission)
				{
						// Posts to the permission's own path under me/permissions; the reply goes
						// to the same logger as the permissions query.
						FB.API ("me/permissions/" + permission, Facebook.HttpMethod.POST, OnPermissions);
				}

				void OnRequestPermission (FBResult result)
				{
						Debug.Log ("OnRequestPermission");
				}
		}
}
