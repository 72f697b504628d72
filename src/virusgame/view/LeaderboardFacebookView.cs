/*
 * Shows a vertical list of Facebook friend scores, built by cloning a template row. It then moves
 * the invite button below the last row and stretches the background to cover the list. Start hides
 * the template, sets the background to its minimum height and dispatches a request for scores.
 * ShowScores then receives the results and replaces any rows built earlier.
 */
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.mediation.impl;
using dorlavan.extensions.pagecontroller.api;
using dorlavan.extensions.pagecontroller.api.events;
using fenlaro.extensions.facebook.api;
using System.Collections.Generic;
using System;

namespace fenlaro.virusgame.view
{
	public class LeaderboardFacebookView : EventView, IPageView
	{
		public GameObject prefabAndFirstInstance;
		public RectTransform inviteFriendsButton;
		public Image backgroundImage;

		private GameObject[] scoresGameObjects = new GameObject[0];
		
		public void Back()
		{
			dispatcher.Dispatch(new PageEvent(PageEvent.Type.BACK_PAGE));
		}

		protected override void Start ()
		{
			// The template stays hidden so it never shows as a row itself; the visible rows are
			// its copies.
			prefabAndFirstInstance.SetActive(false);
			SetBackgroundHeight(0);
			base.Start ();

			dispatcher.Dispatch(new FacebookScoreEvent(FacebookScoreEvent.Type.GET_SCORES));
		}

		public void ShowScores(List<FacebookUserScoreVO> scores)
		{
			//first remove current scores
			int i = 0;
			DestroyScoreGameObjects();
			
			// Instantiate copies the active state, so the template is switched on only while
			// cloning and switched off again after the loop.
			prefabAndFirstInstance.SetActive(true);
			
			scoresGameObjects = new GameObject[scores.Count];

			float lastY = 0;
			float lastHeight = 0;
			
			foreach(FacebookUserScoreVO score in scores)
			{
				GameObject go = GameObject.Instantiate(prefabAndFirstInstance);
				go.transform.SetParent(prefabAndFirstInstance.transform.parent);
				go.transform.localScale = Vector3.one;
				
				// Each row sits one row height below the one before: with rows 100 units tall, the
				// third row (i = 2) lies 200 units below the template.
				go.transform.localPosition = prefabAndFirstInstance.transform.localPosition + go.GetComponent<RectTransform>().sizeDelta.y * Vector3.down * i;
				
				//Modify
				go.transform.FindChild("Position").GetComponent<Text>().text = (i+1).ToString();
				go.transform.FindChild("Score").GetComponent<Text>().text = score.score.ToString();
				go.transform.FindChild("Name").GetComponent<Text>().text = score.name;
				// Loads the avatar for the user's id into the image nested under the row's mask.
				go.transform.FindChild("Mask").FindChild("Image").GetComponent<FacebookUIImage>().Load(score.id);
				
				scoresGameObjects[i] = go;

				lastY = go.GetComponent<RectTransform>().anchoredPosition.y;
				lastHeight = go.GetComponent<RectTransform>().sizeDelta.y;
				
				i++;
			}
			
			prefabAndFirstInstance.SetActive(false);

			// Puts the button one row height below the last row's anchored y. With an empty list,
			// lastY and lastHeight stay 0, so the button goes to y 0.
			inviteFriendsButton.anchoredPosition = new Vector3(inviteFriendsButton.anchoredPosition.x, lastY - lastHeight);

			lastY = inviteFriendsButton.anchoredPosition.y;
			lastHeight = inviteFriendsButton.sizeDelta.y;

			// Uses the button's negated y plus twice its height; SetBackgroundHeight then raises
			// this to the screen minimum if it is smaller.
			SetBackgroundHeight(-lastY + lastHeight * 2);
			
			Debug.Log("Last Y: " + lastY);
		}

		/// <summary>
		/// Height is never below the screen height in reference units; a 720x1280 reference on a
		/// 1080x2160 screen gives ratio 1.6875/1.5 and a minimum of 1440.
		/// </summary>
		private void SetBackgroundHeight(float height)
		{
			Vector2 referenceResolution = GetComponent<CanvasScaler>().referenceResolution;

			float w = Screen.width / referenceResolution.x;
			float h = Screen.height / referenceResolution.y;

			float ratio = h / w;

			float initialHeight = referenceResolution.y * ratio;
				
			if( height < initialHeight )
			{
				height = initialHeight;
			}

			Debug.Log("set height: " + height);

			float scale = GetComponent<Canvas>().scaleFactor;

			Debug.Log("Scalefactor: " + scale);

			RectTransform t = backgroundImage.GetComponent<RectTransform>();
			// Both anchors meet at the top centre, so sizeDelta becomes the image's full size,
			// with a fixed width of 720.
			t.anchorMax = t.anchorMin = new Vector2(0.5f, 1);
			t.sizeDelta = new Vector2(720, height);
		}
		
		private void DestroyScoreGameObjects()
		{
			for(int i=0; i<scoresGameObjects.Length; i++)
			{
				Destroy(scoresGameObjects[i]);
			}
			
			// Resets to an empty array so a later call finds nothing left to destroy.
			scoresGameObjects = new GameObject[0];
		}
		
		#region IPageView implementation
		
		GameObject IPageView.gameObject
		{
			get
			{
				return gameObject;
			}
		}
		
		#endregion
	}
}
