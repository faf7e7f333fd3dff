// Stand-in for the game engine's audio, which can't be had here: clips are named blanks and a
// source only holds its state (clip, playing, position, volume, pitch, loop). No sound is made
// and no clock moves the position, so a sound plays until it is paused or stopped.
namespace UnityEngine
{
	/// <summary>A named blank: the sound data is missing.</summary>
	public class AudioClip : Object
	{
	}

	/// <summary>Plays one clip at a time, plus one-shots over it.</summary>
	public class AudioSource : Behaviour
	{
		bool playing;

		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;

		/// <summary>The playback position in seconds.</summary>
		public float time;

		public bool isPlaying
		{
			get { return playing; }
		}

		/// <summary>Plays the clip from the position, so a paused source resumes.</summary>
		public void Play()
		{
			playing = true;
		}

		public void Pause()
		{
			playing = false;
		}

		public void Stop()
		{
			playing = false;
			time = 0f;
		}

		/// <summary>A one-shot leaves the clip alone; the source counts as playing while it
		/// sounds, as in the engine.</summary>
		public void PlayOneShot(AudioClip oneShot)
		{
			playing = true;
		}
	}
}
