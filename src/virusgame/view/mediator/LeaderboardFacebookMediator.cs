/*
 * Forwards the Facebook leaderboard view's requests to fetch and submit scores onto the shared
 * dispatcher. The score list from a successful fetch goes back to the view, and Destroy removes
 * all three listeners.
 */
using fenlaro.extensions.facebook.api;
using robotlegs.bender.extensions.eventDispatcher.api;
using robotlegs.bender.extensions.mediatorMap.api;

namespace fenlaro.virusgame.view.mediator
{
  public class LeaderboardFacebookMediator : IMediator
  {
    [Inject]
    public LeaderboardFacebookView view { get; set; }

    [Inject]
    public IEventDispatcher dispatcher { get; set; }

    public void Initialize()
    {
      view.dispatcher.AddEventListener(FacebookScoreEvent.Type.GET_SCORES, dispatcher.Dispatch);
      view.dispatcher.AddEventListener(FacebookScoreEvent.Type.SUBMIT_SCORE, dispatcher.Dispatch);
      dispatcher.AddEventListener(FacebookScoreEvent.Type.ON_GET_SCORES_SUCCESS, OnGetScores);
    }

    public void Destroy()
    {
      view.dispatcher.RemoveEventListener(FacebookScoreEvent.Type.GET_SCORES, dispatcher.Dispatch);
      view.dispatcher.RemoveEventListener(FacebookScoreEvent.Type.SUBMIT_SCORE, dispatcher.Dispatch);
      dispatcher.RemoveEventListener(FacebookScoreEvent.Type.ON_GET_SCORES_SUCCESS, OnGetScores);
    }

    void OnGetScores(IEvent iEvt)
    {
      // Expects a FacebookScoreEvent; any other event type makes the cast yield null and reading
      // Scores throws.
      FacebookScoreEvent evt = iEvt as FacebookScoreEvent;
      view.ShowScores(evt.Scores);
    }
  }
}
