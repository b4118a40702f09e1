// Stand-in for CRI ADX2's sound source component: holds the cue and volume; nothing is played.
using UnityEngine;

namespace CriWare
{
    public class CriAtomSource : MonoBehaviour
    {
        public string cueName = "";
        public float volume = 1;

        public void Play() { }

        public void Stop() { }
    }
}
