// Stand-in for Master Audio (DarkTonic.MasterAudio): the audio device; playing a sound prints its name.
using UnityEngine;

namespace DarkTonic.MasterAudio
{
    public class MasterAudio : MonoBehaviour
    {
        public static void PlaySound(string sType)
        {
            Debug.Log("Sound: " + sType);
        }
    }
}
