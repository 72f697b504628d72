/*
 * Gets the settings view and shared dispatcher injected but registers no listeners, as Initialize
 * and Destroy are empty.
 */
using robotlegs.bender.extensions.eventDispatcher.api;
using robotlegs.bender.extensions.mediatorMap.api;

namespace fenlaro.virusgame.view.mediator
{
  public class SettingsMediator : IMediator
  {
    [Inject]
    public SettingsView view { get; set; }

    [Inject]
    public IEventDispatcher dispatcher { get; set; }

    public void Initialize()
    {
    }

    public void Destroy()
    {
    }
  }
}
