/*
 * Keeps two lists of sound sources cloned from one Resources prefab: 2D ones with spatial blend 0
 * and 3D ones with blend 1. Until InitPools runs both lists are empty and every request gives
 * null. A request hands back the first 2D source that is not playing, so sources are reused rather
 * than made for each sound.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Sound sources made once as children of this object and handed out while they are free.
/// </summary>
public class AudioSourcePool : MonoBehaviour {
	private const string pooledAudioSourcePath = "Pooled2DAudioSource";

	private List<AudioSource> pooled2DSources = new List<AudioSource>();
	private List<AudioSource> pooled3DSources = new List<AudioSource>();

	public void InitPools(int nrof2D, int nrof3D) {
		AudioSource prefab = Resources.Load<AudioSource>(pooledAudioSourcePath);
		for(int i = 0; i < nrof2D; i++) {
			pooled2DSources.Add(CreateSource(prefab, 0));
		}
		for(int i = 0; i < nrof3D; i++) {
			pooled3DSources.Add(CreateSource(prefab, 1));
		}
	}

	private AudioSource CreateSource(AudioSource prefab, float spatialBlend) {
		AudioSource source = Instantiate(prefab);
		source.transform.parent = transform;
		source.spatialBlend = spatialBlend;
		return source;
	}

	/// <summary>
	/// Null when every 2D source is busy.
	/// </summary>
	public AudioSource GetPooled2DAudioSource(float volume) {
		// The search runs in list order, and nothing marks a source as taken, so a source handed
		// out but not yet played is handed out again by the next call.
		for(int i = 0; i < pooled2DSources.Count; i++) {
			if(!pooled2DSources[i].isPlaying) {
				pooled2DSources[i].volume = volume;
				return pooled2DSources[i];
			}
		}
		return null;
	}

	public void StopAllSounds() {
		StopSources(pooled2DSources);
		StopSources(pooled3DSources);
	}

	private void StopSources(List<AudioSource> sources) {
		for(int i = 0; i < sources.Count; i++) {
			sources[i].Stop();
		}
	}
}
