// Stand-in for the Unity engine: AudioClip, AudioSource, AudioMixer and ParticleSystem, written for this project.
using System;
using System.Globalization;

namespace UnityEngine {
	public class AudioClip : Object {
		public float length { get; set; } = 1f;
	}

	public class AudioSource : Behaviour {
		[NonSerialized] bool playing;
		[NonSerialized] double playStart, oneShotEnd = -1;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public float spatialBlend { get; set; }

		public bool isPlaying {
			get {
				if (!isActiveAndEnabled) return false;
				// Pitch doesn't change how long a clip plays here, unlike Unity.
				bool clipPlaying = playing && clip != null && (loop || Engine.time < playStart + clip.length);
				return clipPlaying || Engine.time < oneShotEnd;
			}
		}

		public void Play() {
			if (!Playable(clip)) return;
			playing = true;
			playStart = Engine.time;
		}

		public void PlayOneShot(AudioClip clip) {
			if (Playable(clip)) oneShotEnd = Math.Max(oneShotEnd, Engine.time + clip.length);
		}

		public void Stop() {
			playing = false;
			oneShotEnd = -1;
		}

		bool Playable(AudioClip sound) {
			if (sound == null) return false;
			if (!isActiveAndEnabled) {
				Debug.LogWarning("Can not play a disabled audio source");
				return false;
			}
			Host.Print("[sound] " + sound.name + (pitch != 1f ? " pitch=" + pitch.ToString("F2", CultureInfo.InvariantCulture) : ""));
			return true;
		}
	}

	public class ParticleSystem : Component {
		[NonSerialized] bool playing;

		public bool isPlaying { get { return playing; } }
		public void Play() { playing = true; }
		public void Stop() { playing = false; }
	}
}

namespace UnityEngine.Audio {
	public class AudioMixer : Object {
		/// <summary>
		/// Always true here, whereas Unity returns false for a parameter that isn't exposed.
		/// </summary>
		public bool SetFloat(string name, float value) {
			Host.Print("[mixer] " + name + "=" + value.ToString("F1", CultureInfo.InvariantCulture));
			return true;
		}
	}
}
