/*
 * Plays named sound effects: the clip is looked up by name in a list set in the Inspector, then
 * played on one of two child AudioSources at a volume chosen by name.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundEffect : MonoBehaviour
{
    [System.Serializable]
    public class SoundDictionary
    {
        public AudioClip clip;
        public string soundName;
    }

    [SerializeField]
    private List<SoundDictionary> soundEffectList;

    public void callSE(string SEname)
    {
        AudioClip SE = GetsoundEffect(SEname);
        AudioSource aus = null;

        // The first child plays timeline focus and default sounds, and the second plays enemy
        // death and damage; assigning a new clip and playing restarts that source, cutting off its
        // previous sound.
        switch (SEname) {
            case "フォーカスタイムライン":
                aus = transform.GetChild(0).gameObject.GetComponent<AudioSource>();
                aus.clip = SE;
                aus.volume = 0.35f;
                break;
            case "敵死亡":
                aus = transform.GetChild(1).gameObject.GetComponent<AudioSource>();
                aus.clip = SE;
                aus.volume = 0.5f;
                break;
            case "ダメージ":
                aus = transform.GetChild(1).gameObject.GetComponent<AudioSource>();
                aus.clip = SE;
                aus.volume = 0.1f;
                break;
            default:
               aus = transform.GetChild(0).gameObject.GetComponent<AudioSource>();
                aus.clip = SE;
                aus.volume = 0.2f;
                break;
        }
        aus.Play();
    }

    public AudioClip GetsoundEffect(string soundName)
    {
        // Returns the first entry whose name matches, or null when none does.
        foreach (SoundDictionary i in soundEffectList)
        {
            if (i.soundName == soundName)
            {
                return i.clip;
            }
        }
        return null;
    }
}
