/*
 * Freezes game time while the pause page is enabled, restores it when the page is disabled, and
 * shows the latest score and high score strings. SetScore and SetHighscore only store their text
 * while unpaused; Pause copies the stored strings into the text fields. While paused, the setters
 * write the field at once. Menu and Reset dispatch page changes to the main menu or the game page.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using dorlavan.extensions.pagecontroller.api;
using fenlaro.virusgame.constant;
using dorlavan.extensions.pagecontroller.api.events;
using UnityEngine.UI;

public class PauseMenuView : EventView, IPageView
{
	private float _lastTimeScale = 1;
	private bool _paused = false;
	
	public bool Paused
	{
		get
		{
			return _paused;
		}
	}
	
	public void Pause()
	{
		_paused = true;
		// Pause saves the current scale so that Unpause restores it, e.g. 0.5 if the game was
		// slowed, rather than forcing 1.
		_lastTimeScale = Time.timeScale;
		Time.timeScale = 0;

		if(scoreText.text != scoreString)
		{
			scoreText.text = scoreString;
		}

		if(highscoreText.text != highscoreString)
		{
			highscoreText.text = highscoreString;
		}
	}
	
	public void Unpause()
	{
		_paused = false;
		Time.timeScale = _lastTimeScale;
	}
	
	public Text highscoreText;
	public Text scoreText;
	string highscoreString;
	string scoreString;

	public void SetScore(string text)
	{
		scoreString = text;

		if(_paused)
		{
			scoreText.text = scoreString;
		}
	}

	public void SetHighscore(string text)
	{
		highscoreString = text;

		if(_paused)
		{
			highscoreText.text = highscoreString;
		}
	}
	
	void OnEnable()
	{
		Pause();
	}
	
	void OnDisable()
	{
		Unpause();
	}
	
	public void Menu()
	{
		dispatcher.Dispatch(new PageEvent(PageEvent.Type.CHANGE_PAGE, Pages.MAIN_MENU));
	}
	
	public void Reset()
	{
		dispatcher.Dispatch(new PageEvent(PageEvent.Type.CHANGE_PAGE, Pages.GAME));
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
