// Stand-in for the Unity engine, not Unity: renderer, UI and audio are not rebuilt; these components only hold what the scripts set.
using System.Collections.Generic;

namespace TMPro
{
    public class TMP_Text : UnityEngine.Behaviour
    {
        public string text = "";
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public float fillAmount = 1f;
    }
}

namespace UnityEngine
{
    public class SpriteRenderer : Behaviour
    {
        public Bounds bounds;
    }

    public class Animator : Behaviour
    {
        Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public bool GetBool(string name)
        {
            return bools.TryGetValue(name, out bool value) && value;
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1f;
        public bool isPlaying;
        public int shotsPlayed;

        public void PlayOneShot(AudioClip clip)
        {
            isPlaying = true;
            shotsPlayed++;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            // Only logs the clip name and position; Unity plays the clip from a temporary audio
            // object at that point.
            Debug.Log("Sound " + clip.name + " at " + position);
        }
    }

    public class ParticleSystem : Component
    {
    }
}
