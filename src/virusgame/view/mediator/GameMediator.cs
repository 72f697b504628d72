/*
 * Connects the game view to the shared dispatcher. Initialize forwards the view's timer, score and
 * level-save events, routes timer completion to view.Fail, fetches the high score once and turns
 * on the game-over ad. Destroy removes the same forwarders and the timer listener, so each
 * listener added in Initialize needs a matching removal there.
 */
using System;
using strange.extensions.mediation.impl;
using robotlegs.bender.extensions.eventDispatcher.api;
using robotlegs.bender.extensions.mediatorMap.api;
using fenlaro.virusgame.view.mediator;
using fenlaro.virusgame.events;

namespace fenlaro.virusgame.view.mediator
{
	public class GameMediator : IMediator
	{
		[Inject]
		public GameView view { get; set; }

		[Inject]
		public IEventDispatcher dispatcher { get; set; }

		public void Initialize()
		{
			//add dispatches
			view.dispatcher.AddEventListener(TimerEvent.Type.SET_TIME, dispatcher.Dispatch);
			view.dispatcher.AddEventListener(ScoreEvent.Type.SET_SCORE, dispatcher.Dispatch);
			view.dispatcher.AddEventListener(TimerEvent.Type.PAUSE, dispatcher.Dispatch);
			view.dispatcher.AddEventListener(TimerEvent.Type.START, dispatcher.Dispatch);
			view.dispatcher.AddEventListener(LevelSaveEvent.Type.SAVE, dispatcher.Dispatch);
			
			//event listeners
			dispatcher.AddEventListener(TimerEvent.Type.TIMER_COMPLETE, view.Fail);


			// The listener exists only around the request below, so the view gets its high score
			// only if the reply is dispatched during that Dispatch call.
			dispatcher.AddEventListener(ScoreEvent.Type.ON_REQUEST_HIGH_SCORE, SetHighscore);

			dispatcher.Dispatch(new ScoreEvent(ScoreEvent.Type.REQUEST_HIGH_SCORE));

			dispatcher.RemoveEventListener(ScoreEvent.Type.ON_REQUEST_HIGH_SCORE, SetHighscore);

			// Dispatches SET_SHOW with true each time a game view is mediated.
			dispatcher.Dispatch(new ShowGameOverAdEvent(ShowGameOverAdEvent.Type.SET_SHOW, true));
		}

		private void SetHighscore(robotlegs.bender.extensions.eventDispatcher.api.IEvent evt)
		{
			view.SetHighscore((evt as ScoreEvent).Score);
		}

		public void Destroy()
		{
			view.dispatcher.RemoveEventListener(TimerEvent.Type.SET_TIME, dispatcher.Dispatch);
			view.dispatcher.RemoveEventListener(ScoreEvent.Type.SET_SCORE, dispatcher.Dispatch);
			view.dispatcher.RemoveEventListener(TimerEvent.Type.PAUSE, dispatcher.Dispatch);
			view.dispatcher.RemoveEventListener(TimerEvent.Type.START, dispatcher.Dispatch);
			view.dispatcher.RemoveEventListener(LevelSaveEvent.Type.SAVE, dispatcher.Dispatch);
			
			//event listeners
			dispatcher.RemoveEventListener(TimerEvent.Type.TIMER_COMPLETE, view.Fail);
		}
	}
}
