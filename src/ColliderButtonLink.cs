/*
 * Clicking this object's collider plays the "button" sound effect through the view's dispatcher,
 * then opens the URL set in the Inspector.
 */
using System;
using UnityEngine;
using strange.extensions.mediation.impl;
using fenlaro.extensions.sound.api.view;
using fenlaro.extensions.sound.api.events;

public class ColliderButtonLink : EventView, ISoundView {

	[SerializeField]
	private string url;

	public ColliderButtonLink () {
	}

	void OnMouseDown () {
		dispatcher.Dispatch (new SoundEvent (SoundEvent.Type.PLAY_SOUND_EFFECT, "button"));
		OpenURL ();
	}

	private void OpenURL () {
		Application.OpenURL (url);
	}
}
