/*
 * Runs once per sound event and hands its name, and its pitch for effects, to the shared
 * SoundService, chosen by the event type.
 */
using fenlaro.extensions.sound.api.events;
using robotlegs.bender.extensions.commandCenter.api;

namespace fenlaro.extensions.sound.impl
{
	public class SoundCommand : ICommand
	{
		[Inject]
		public SoundEvent evt { get; set; }

		[Inject]
		public SoundService service { get; set; }

		public void Execute()
		{
			switch((SoundEvent.Type)evt.type)
			{
				case SoundEvent.Type.PLAY_SOUND_EFFECT:
					// Only effects use the pitch; music calls ignore it.
					service.PlayEffect(evt.name, evt.pitch);
					break;
				case SoundEvent.Type.PLAY_MUSIC_TRACK:
					service.PlayMusic(evt.name);
					break;
				case SoundEvent.Type.STOP_MUSIC_TRACK:
					service.StopMusic();
					break;
			}
		}
	}
}
