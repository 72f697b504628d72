/*
 * Connects the game-over screen to the application-wide event bus. On Initialize it forwards the
 * view's share, leaderboard and rating requests to the shared dispatcher, and routes interstitial
 * requests through a handler. It then pulls the current score, the high score and the game-over ad
 * flag by a request-and-reply exchange on that dispatcher, and clears the flag afterwards. While
 * an interstitial is up, touch input on the view is switched off until the ad is dismissed or
 * fails to load. Destroy removes the four listeners added on the view.
 */
using fenlaro.extensions.chartboost.api;
using fenlaro.extensions.facebook.api;
using fenlaro.extensions.social.api;
using fenlaro.extensions.unirate.api;
using fenlaro.virusgame.events;
using robotlegs.bender.extensions.eventDispatcher.api;
using robotlegs.bender.extensions.mediatorMap.api;

namespace fenlaro.virusgame.view.mediator
{
  public class GameOverMediator : IMediator
  {
    [Inject]
    public GameOverView view { get; set; }

    [Inject]
    public IEventDispatcher dispatcher { get; set; }

    public void Initialize()
    {
      view.dispatcher.AddEventListener(FacebookPostEvent.Type.POST, dispatcher.Dispatch);
      view.dispatcher.AddEventListener(SocialLeaderboardEvent.Type.SHOW_LEADERBOARD, dispatcher.Dispatch);
      view.dispatcher.AddEventListener(UniRateEvent.Type.PROMPT_IF_NETWORK_AVALIALBE, dispatcher.Dispatch);
      view.dispatcher.AddEventListener(ChartboostEvent.Type.SHOW_INTERSTITIAL, OnShowInterstitial);
      // Each request below is bracketed by adding and then removing its reply listener. A reply is
      // only seen if it is dispatched during the Dispatch call itself; a reply sent later goes
      // unheard.
      dispatcher.AddEventListener(ScoreEvent.Type.ON_REQUEST_SCORE, SetScore);
      dispatcher.Dispatch(new ScoreEvent(ScoreEvent.Type.REQUEST_SCORE));
      dispatcher.RemoveEventListener(ScoreEvent.Type.ON_REQUEST_SCORE, SetScore);
      dispatcher.AddEventListener(ScoreEvent.Type.ON_REQUEST_HIGH_SCORE, SetHighScore);
      dispatcher.Dispatch(new ScoreEvent(ScoreEvent.Type.REQUEST_HIGH_SCORE));
      dispatcher.RemoveEventListener(ScoreEvent.Type.ON_REQUEST_HIGH_SCORE, SetHighScore);
      dispatcher.AddEventListener(ShowGameOverAdEvent.Type.GET_SHOW_RESPONSE, SetShowAd);
      dispatcher.Dispatch(new ShowGameOverAdEvent(ShowGameOverAdEvent.Type.GET_SHOW));
      dispatcher.RemoveEventListener(ShowGameOverAdEvent.Type.GET_SHOW_RESPONSE, SetShowAd);
      // Clears the ad flag only after its value was read above, so the view got the value from
      // before this screen opened.
      dispatcher.Dispatch(new ShowGameOverAdEvent(ShowGameOverAdEvent.Type.SET_SHOW, false));
    }

    void SetShowAd(IEvent evt)
    {
      ShowGameOverAdEvent showGameOverAdEvent = evt as ShowGameOverAdEvent;
      // The view gets the inverse of the flag: a reply with show true leaves shownAd false.
      view.shownAd = !showGameOverAdEvent.show;
    }

    void SetScore(IEvent evt)
    {
      // Expects a ScoreEvent; any other event type makes the cast yield null and reading Score
      // throws.
      ScoreEvent scoreEvent = evt as ScoreEvent;
      view.ShowScore(scoreEvent.Score);
    }

    void SetHighScore(IEvent evt)
    {
      ScoreEvent scoreEvent = evt as ScoreEvent;
      view.ShowHighScore(scoreEvent.Score);
    }

    void OnShowInterstitial(IEvent evt)
    {
      // Listens for both dismiss and load failure, so touch comes back whichever one ends the ad.
      // The same event is then passed on to the shared dispatcher.
      dispatcher.AddEventListener(ChartboostEvent.Type.ON_DISMISS_INTERSTITIAL, OnDismissInterstitial);
      dispatcher.AddEventListener(ChartboostEvent.Type.ON_FAIL_TO_LOAD_INTERSTITIAL, OnDismissInterstitial);
      view.allowTouch = false;
      dispatcher.Dispatch(evt);
    }

    void OnDismissInterstitial()
    {
      dispatcher.RemoveEventListener(ChartboostEvent.Type.ON_DISMISS_INTERSTITIAL, OnDismissInterstitial);
      dispatcher.RemoveEventListener(ChartboostEvent.Type.ON_FAIL_TO_LOAD_INTERSTITIAL, OnDismissInterstitial);
      view.allowTouch = true;
    }

    public void Destroy()
    {
      view.dispatcher.RemoveEventListener(FacebookPostEvent.Type.POST, dispatcher.Dispatch);
      view.dispatcher.RemoveEventListener(SocialLeaderboardEvent.Type.SHOW_LEADERBOARD, dispatcher.Dispatch);
      view.dispatcher.RemoveEventListener(UniRateEvent.Type.PROMPT_IF_NETWORK_AVALIALBE, dispatcher.Dispatch);
      view.dispatcher.RemoveEventListener(ChartboostEvent.Type.SHOW_INTERSTITIAL, OnShowInterstitial);
    }
  }
}
