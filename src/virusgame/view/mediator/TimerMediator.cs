/*
 * Joins the countdown view to the shared dispatcher in both directions. The view's completion
 * event is relayed out, and start, pause and set-time commands from the dispatcher drive the view.
 * Destroy removes each of the four listeners that Initialize adds.
 */
using fenlaro.virusgame.events;
using robotlegs.bender.extensions.eventDispatcher.api;
using robotlegs.bender.extensions.mediatorMap.api;

namespace fenlaro.virusgame.view.mediator
{
  public class TimerMediator : IMediator
  {
    [Inject]
    public TimerView view { get; set; }

    [Inject]
    public IEventDispatcher dispatcher { get; set; }

    public void Initialize()
    {
      view.dispatcher.AddEventListener(TimerEvent.Type.TIMER_COMPLETE, dispatcher.Dispatch);
      dispatcher.AddEventListener(TimerEvent.Type.START, view.StartCountdown);
      dispatcher.AddEventListener(TimerEvent.Type.SET_TIME, SetTime);
      dispatcher.AddEventListener(TimerEvent.Type.PAUSE, view.Pause);
    }

    public void Destroy()
    {
      view.dispatcher.RemoveEventListener(TimerEvent.Type.TIMER_COMPLETE, dispatcher.Dispatch);
      dispatcher.RemoveEventListener(TimerEvent.Type.START, view.StartCountdown);
      dispatcher.RemoveEventListener(TimerEvent.Type.SET_TIME, SetTime);
      dispatcher.RemoveEventListener(TimerEvent.Type.PAUSE, view.Pause);
    }

    public void SetTime(IEvent evt)
    {
      // Unpacks the time for the view; a non-TimerEvent makes the cast null and reading time
      // throws.
      TimerEvent timerEvent = evt as TimerEvent;
      view.SetTime(timerEvent.time);
    }
  }
}
