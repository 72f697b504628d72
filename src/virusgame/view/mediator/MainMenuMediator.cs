/*
 * Connects the main menu to the shared dispatcher. Leaderboard and interstitial-cache requests are
 * forwarded unchanged, while a request to show an interstitial is held until the ad ends. Once the
 * ad is dismissed or fails to load, a NEXT_PAGE event moves the page controller on.
 */
using fenlaro.extensions.chartboost.api;
using fenlaro.extensions.social.api;
using dorlavan.extensions.pagecontroller.api.events;
using robotlegs.bender.extensions.eventDispatcher.api;
using robotlegs.bender.extensions.mediatorMap.api;

namespace fenlaro.virusgame.view.mediator
{
  public class MainMenuMediator : IMediator
  {
    [Inject]
    public MainMenuView view { get; set; }

    [Inject]
    public IEventDispatcher dispatcher { get; set; }

    public void Initialize()
    {
      view.dispatcher.AddEventListener(SocialLeaderboardEvent.Type.SHOW_LEADERBOARD, dispatcher.Dispatch);
      view.dispatcher.AddEventListener(ChartboostEvent.Type.CACHE_INTERSTITIAL, dispatcher.Dispatch);
      view.dispatcher.AddEventListener(ChartboostEvent.Type.SHOW_INTERSTITIAL, ShowInterstitial);
    }

    void ShowInterstitial(IEvent evt)
    {
      // Unhooks itself first, so only the first show request from the view is handled for the life
      // of this mediator. The reply listeners are added before dispatching so that a reply raised
      // during Dispatch is not missed.
      view.dispatcher.RemoveEventListener(ChartboostEvent.Type.SHOW_INTERSTITIAL, ShowInterstitial);
      dispatcher.AddEventListener(ChartboostEvent.Type.ON_FAIL_TO_LOAD_INTERSTITIAL, OnCompleteInterstitial);
      dispatcher.AddEventListener(ChartboostEvent.Type.ON_DISMISS_INTERSTITIAL, OnCompleteInterstitial);
      dispatcher.Dispatch(evt);
    }

    void OnCompleteInterstitial()
    {
      dispatcher.RemoveEventListener(ChartboostEvent.Type.ON_FAIL_TO_LOAD_INTERSTITIAL, OnCompleteInterstitial);
      dispatcher.RemoveEventListener(ChartboostEvent.Type.ON_DISMISS_INTERSTITIAL, OnCompleteInterstitial);
      // Both end listeners are removed before the page event goes out, so a second dismiss or
      // failure cannot advance the page again.
      dispatcher.Dispatch(new PageEvent(PageEvent.Type.NEXT_PAGE));
    }

    public void Destroy()
    {
      view.dispatcher.RemoveEventListener(ChartboostEvent.Type.CACHE_INTERSTITIAL, dispatcher.Dispatch);
      view.dispatcher.RemoveEventListener(SocialLeaderboardEvent.Type.SHOW_LEADERBOARD, dispatcher.Dispatch);
    }
  }
}
