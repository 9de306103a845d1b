using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// Plays sound effects and the music. Made on first use and kept across scene loads.
/// </summary>
public class AudioManager : MonoBehaviour {
	/// <summary>
	/// Resources path of the master mixer; SettingsWindow.masterMixer is the same asset.
	/// </summary>
	public const string MixerPath = "MasterMixer";
	private const string musicPath = "Music/BackgroundMusic";
	private const string pooledAudioSourcePath = "Pooled2DAudioSource";
	private const int nrofSfxSources = 10;

	private static AudioManager instance = null;
	public static AudioManager Instance {
		get {
			if(instance == null) {
				GameObject obj = new GameObject("AudioManager");
				DontDestroyOnLoad(obj);
				instance = obj.AddComponent<AudioManager>();
				instance.Init();
			}
			return instance;
		}
	}

	private AudioSourcePool sfxPool;
	private AudioSource musicSource;

	/// <summary>
	/// SettingsWindow only writes the mixer when a slider moves, so the stored levels are applied
	/// here.
	/// </summary>
	private void Init() {
		sfxPool = gameObject.AddComponent<AudioSourcePool>();
		sfxPool.InitPools(nrofSfxSources, 0);

		musicSource = Instantiate(Resources.Load<AudioSource>(pooledAudioSourcePath));
		musicSource.transform.parent = transform;
		musicSource.spatialBlend = 0;

		AudioMixer masterMixer = Resources.Load<AudioMixer>(MixerPath);
		masterMixer.SetFloat("sfxLevel", VolumeConverter.LinearToDecibel(SettingsWindow.GetStoredSfxLevel()));
		masterMixer.SetFloat("musicLevel", VolumeConverter.LinearToDecibel(SettingsWindow.GetStoredMusicLevel()));
	}

	public void PlaySFX(AudioClip clip) {
		PlaySFXWithPitch(clip, 1f);
	}

	/// <summary>
	/// The sound is skipped when every pooled source is busy.
	/// </summary>
	public void PlaySFXWithPitch(AudioClip clip, float pitch) {
		if(clip == null) {
			return;
		}
		AudioSource source = sfxPool.GetPooled2DAudioSource(1f);
		if(source != null) {
			source.clip = clip;
			source.loop = false;
			source.pitch = pitch;
			source.Play();
		}
	}

	/// <summary>
	/// Does nothing while the music already plays, so every visit to the menu can call it.
	/// </summary>
	public void PlayMusic() {
		if(!musicSource.isPlaying) {
			musicSource.clip = Resources.Load<AudioClip>(musicPath);
			musicSource.loop = true;
			musicSource.Play();
		}
	}
}
