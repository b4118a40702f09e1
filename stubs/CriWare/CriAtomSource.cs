// Stand-in for CRI ADX2's sound source component: holds the cue and volume; Play and Stop set isPlaying.
using UnityEngine;

namespace CriWare
{
    public class CriAtomSource : MonoBehaviour
    {
        public string cueName = "";
        public float volume = 1;

        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;

        public void Stop() => isPlaying = false;
    }
}
