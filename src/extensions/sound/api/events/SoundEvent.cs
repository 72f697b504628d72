using robotlegs.bender.extensions.eventDispatcher.impl;

namespace fenlaro.extensions.sound.api.events
{
	/// <summary>
	/// A sound request: an effect played once at a pitch, or the music track to play or stop.
	/// </summary>
	public class SoundEvent : Event
	{
		public enum Type
		{
			PLAY_SOUND_EFFECT,
			PLAY_MUSIC_TRACK,
			STOP_MUSIC_TRACK
		}

		public string name;
		public float pitch;

		public SoundEvent(Type type, string name = null, float pitch = 1) : base(type)
		{
			this.name = name;
			this.pitch = pitch;
		}
	}
}
