/*
 * Builds one AudioSource child per effect clip when the scene starts, then plays them by index.
 * The static entry point reaches the scene's "SoundEffects" object through a shared instance set
 * in Start, so calls before Start silently do nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundEffectsComponent : MonoBehaviour {
  private static SoundEffectsComponent instance; // There should only be one!
  private AudioSource[] sources;
  private bool playSounds = true;
  static SoundEffectsComponent GetSoundEffects () {
    GameObject go = GameObject.Find ("SoundEffects");
    if (!go) {
      return null;
    }
    return go.GetComponent<SoundEffectsComponent> ();
  }
  void Start () {
    
    instance = GetSoundEffects(); // Set the singleton.
    // Playback is enabled when the stored "sounds" value is nonzero or when no value is stored.
    playSounds = PlayerPrefs.GetInt("sounds", 1) != 0;
    List<AudioSource> srcs = new List<AudioSource>();
    List<string> effectnames = new List<string>();
    effectnames.Add("sfx/click");
    effectnames.Add("sfx/cardPlace2");
    effectnames.Add("sfx/cardPlace2");
    effectnames.Add("sfx/cardSlide3");
    foreach(string name in effectnames) {
      GameObject child = new GameObject (name);
      child.transform.SetParent (this.transform);
      AudioSource src = child.AddComponent <AudioSource>();
      src.clip = Resources.Load(name) as AudioClip;
      srcs.Add (src);
    }
    sources = srcs.ToArray();
  }
  public void Play(int effect) {
    if (!playSounds) {
      return;
    }
    // The index follows the list order above: click 0, cardPlace2 at 1 and 2, cardSlide3 at 3; any
    // other value throws.
    AudioSource src = sources[effect];
    src.Play();
  }
  // Make sure you only have one object named "SoundEffects" :(
  public static void PlayEffect(SoundEffect effect) {
    if (!instance) {
      return; // Happens at game load sometimes.
    }
    instance.Play ((int)effect);
  }
}
