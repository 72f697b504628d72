/*
 * Relays the leaderboard-select view's show-leaderboard request to the shared dispatcher while the
 * mediator is alive, and removes the relay in Destroy.
 */
using fenlaro.extensions.social.api;
using robotlegs.bender.extensions.eventDispatcher.api;
using robotlegs.bender.extensions.mediatorMap.api;

namespace fenlaro.virusgame.view.mediator
{
  public class LeaderboardSelectMediator : IMediator
  {
    [Inject]
    public LeaderboardSelectView view { get; set; }

    [Inject]
    public IEventDispatcher dispatcher { get; set; }

    public void Initialize()
    {
      view.dispatcher.AddEventListener(SocialLeaderboardEvent.Type.SHOW_LEADERBOARD, dispatcher.Dispatch);
    }

    public void Destroy()
    {
      view.dispatcher.RemoveEventListener(SocialLeaderboardEvent.Type.SHOW_LEADERBOARD, dispatcher.Dispatch);
    }
  }
}
