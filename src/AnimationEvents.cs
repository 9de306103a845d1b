/*
 * Public methods serve as animation event targets. They start and stop indexed particle systems,
 * raise the Pettson-can-enter event, and play clips through InventionController.PlaySFX. Each
 * sound that got a source is recorded in startedSounds so StopSound and
 * OnAnimationPlayedForSeconds can reach it later. The Once variants also record the clip name in
 * forbiddenSounds, so that name plays at most once per run. When the invention stops,
 * HandleStopInventionEvent halts playing particles and clears both lists. Init must run before any
 * of these methods, because it creates the lists.
 */
using UnityEngine;
using System.Collections.Generic;

public class AnimationEvents : MonoBehaviour, Initable, SanityCheck {

    public ParticleSystem[] particleSystems;

    private List<ClipToAudioSourceConnection> startedSounds;
    private List<string> forbiddenSounds;

    private bool inited = false;

    void Start() {
        Init();
    }

    /// <summary>
    /// The inited guard means the subscription happens only once, even when a parent calls Init
    /// early (InventionComponent does this before deactivating its object) and Start calls it again
    /// later.
    /// </summary>
    public void Init() {
        if(!inited) {
            inited = true;
            startedSounds = new List<ClipToAudioSourceConnection>();
            forbiddenSounds = new List<string>();
            InventionEventManager.Instance.stopInventionEvent += HandleStopInventionEvent;
        }        
    }

    public void PerformSanityCheck() {
        if(particleSystems != null) {
            for(int i = 0; i < particleSystems.Length; i++) {
                if(particleSystems[i] == null) {
                    this.Log("AnimationEvents component on gameobject " + this.gameObject.name + " has empty slots in its particle systems list! Clean up!");
                }
            }
        }
    }

    public void PettsonCanEnter() {
        InventionEventManager.Instance.ThrowPettsonCanEnterEvent();
    }

    public void StartParticles(int index) {
        // A null array or an index at or above the array length logs a warning instead of playing.
        if(particleSystems != null && index < particleSystems.Length) {
            particleSystems[index].Play();
        } else {
            Debug.LogWarning("AnimationEvent could not start particles. Index is out of bounds!");
        }
    }

    public void StopParticles(int index) {
        if(particleSystems != null && index < particleSystems.Length) {
            particleSystems[index].Stop();
        } else {
            Debug.LogWarning("AnimationEvent could not start particles. Index is out of bounds!");
        }
    }

    public void HandleStopInventionEvent() {
        if(particleSystems != null) {
            for(int i = 0; i < particleSystems.Length; i++) {
                if(particleSystems[i] == null) {
                    Debug.LogError("Trying to stop non-existent particle system!! CLEAN UP! Reported by gameObject " + this.gameObject.name);
                    continue;
                }

                if(particleSystems[i].isPlaying) {
                    particleSystems[i].Stop();
                }
            }
        }
        // Clearing forbiddenSounds lets every Once clip play again on the next run. The tracked
        // sources themselves are not stopped here.
        forbiddenSounds.Clear();
        startedSounds.Clear();
    }

    public void PlaySound(AudioClip clip) {
        // A null source means the clip neither plays nor gets tracked.
        AudioSource audioSource = InventionController.PlaySFX(clip, false);
        if(audioSource != null) {
            startedSounds.Add(new ClipToAudioSourceConnection(clip, audioSource, false));
        }
    }

    public void PlayLoopingSound(AudioClip clip) {
        AudioSource audioSource = InventionController.PlaySFX(clip, true);
        if(audioSource != null) {
            startedSounds.Add(new ClipToAudioSourceConnection(clip, audioSource, true));
        }
    }

    public void PlaySoundOnce(AudioClip clip) {
        // Matching is by clip name, so two different clips that share a name also share one slot.
        if(!forbiddenSounds.Contains(clip.name)) {
            AudioSource audioSource = InventionController.PlaySFX(clip, false);
            if(audioSource != null) {
                startedSounds.Add(new ClipToAudioSourceConnection(clip, audioSource, false));
                forbiddenSounds.Add(clip.name);
            }
        }
    }

    public void PlayLoopingSoundOnce(AudioClip clip) {
        if(!forbiddenSounds.Contains(clip.name)) {
            AudioSource audioSource = InventionController.PlaySFX(clip, true);
            if(audioSource != null) {
                startedSounds.Add(new ClipToAudioSourceConnection(clip, audioSource, true));
                forbiddenSounds.Add(clip.name);
            }
        }
    }

    public void StopSound(AudioClip clip) {
        int index = -1;
        for(int i = 0; i < startedSounds.Count; i++) {
            if(startedSounds[i].audioSrc.isPlaying) {
                if(startedSounds[i].audioSrc.clip.name == clip.name) {
                    startedSounds[i].audioSrc.Stop();
                    index = i;
                }
            }
        }

        // Every playing entry whose clip name matches is stopped, but only the last matching entry
        // is removed. Entries that are no longer playing stay in the list until the next stop
        // event.
        if(index >= 0) {
            startedSounds.RemoveAt(index);
        }
    }



    /// <summary>
    /// Only looping sounds are stopped, and only while their source still holds the clip it was
    /// started with. A source that now holds a different clip is left alone, and non-looping sounds
    /// are left to finish.
    /// </summary>
    public void OnAnimationPlayedForSeconds() {
        for(int i = 0; i < startedSounds.Count; i++) {
            if(startedSounds[i].isLooping) {
                if(startedSounds[i].audioSrc.clip == startedSounds[i].audioClip) {
                    startedSounds[i].audioSrc.Stop();
                }
            }
        }
    }


    public void DoNothing() {

    }
}

/// <summary>
/// Pairs a played clip with its source and loop flag, so later checks can tell whether that source
/// has moved on to another clip.
/// </summary>
struct ClipToAudioSourceConnection {
    public AudioClip audioClip;
    public AudioSource audioSrc;
    public bool isLooping;

    public ClipToAudioSourceConnection(AudioClip clip, AudioSource src, bool loop) {
        audioClip = clip;
        audioSrc = src;
        isLooping = loop;
    }
}
