using UnityEngine;

namespace fenlaro.extensions.sound.impl
{
	/// <summary>
	/// Plays the named clips on a hidden object: effects once at a pitch, and one looping music
	/// track at a time.
	/// </summary>
	public class SoundService
	{
		GameObject soundObject;
		AudioSource effects;
		AudioSource music;

		public void PlayEffect(string name, float pitch)
		{
			Debug.Log("Play sound effect: " + name + " at pitch " + pitch);
			Sources();
			effects.pitch = pitch;
			effects.PlayOneShot(Resources.Load<AudioClip>(name));
		}

		public void PlayMusic(string name)
		{
			Debug.Log("Play music track: " + name);
			Sources();
			music.Stop();
			music.clip = Resources.Load<AudioClip>(name);
			music.Play();
		}

		public void StopMusic()
		{
			Debug.Log("Stop music track");
			Sources();
			music.Stop();
		}

		void Sources()
		{
			if(soundObject != null)
			{
				return;
			}
			soundObject = new GameObject("Sound");
			soundObject.hideFlags = HideFlags.HideInHierarchy;
			effects = soundObject.AddComponent<AudioSource>();
			music = soundObject.AddComponent<AudioSource>();
			music.loop = true;
		}
	}
}
