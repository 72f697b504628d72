/*
 * Bridges an ISoundView's own dispatcher to the context-wide bus. While the view is mediated, each
 * sound event it dispatches is dispatched again on the shared dispatcher, where SoundExtension's
 * command mappings pick it up.
 */
using fenlaro.extensions.sound.api.events;
using fenlaro.extensions.sound.api.view;
using robotlegs.bender.extensions.eventDispatcher.api;
using robotlegs.bender.extensions.mediatorMap.api;

namespace fenlaro.extensions.sound.impl
{
	public class SoundMediator : IMediator
	{
		[Inject]
		public IEventDispatcher dispatcher { get; set; }

		[Inject]
		public ISoundView view { get; set; }

		public void Initialize()
		{
			view.dispatcher.AddEventListener(SoundEvent.Type.PLAY_SOUND_EFFECT, dispatcher.Dispatch);
			view.dispatcher.AddEventListener(SoundEvent.Type.PLAY_MUSIC_TRACK, dispatcher.Dispatch);
			view.dispatcher.AddEventListener(SoundEvent.Type.STOP_MUSIC_TRACK, dispatcher.Dispatch);
		}

		/// <summary>
		/// Removes the same three type and handler pairs Initialize added, so a destroyed view
		/// stops forwarding; keep both lists in step.
		/// </summary>
		public void Destroy()
		{
			view.dispatcher.RemoveEventListener(SoundEvent.Type.PLAY_SOUND_EFFECT, dispatcher.Dispatch);
			view.dispatcher.RemoveEventListener(SoundEvent.Type.PLAY_MUSIC_TRACK, dispatcher.Dispatch);
			view.dispatcher.RemoveEventListener(SoundEvent.Type.STOP_MUSIC_TRACK, dispatcher.Dispatch);
		}
	}
}
