// Stand-in for the Unity engine (not Unity itself): sprites, animators, particles, sound, the UI
// components and scene loading. Nothing is drawn or heard: sound says on standard output what it plays.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public string sortingLayerName = "Default";
        public int sortingOrder;
    }

    /// <summary>
    /// Plays no clip. The host may give it one looping clip of clipLength seconds with one animation
    /// event, which calls eventFunction on the object's behaviours at eventTime.
    /// </summary>
    public class Animator : Behaviour
    {
        public string clipEvent;
        public float eventTime, clipLength;
        internal readonly List<string> triggers = new List<string>();
        float clipTime;

        public void SetTrigger(string name) { triggers.Add(name); }

        void Update()
        {
            if (clipEvent == null || clipLength <= 0)
                return;
            float before = clipTime;
            clipTime += Time.deltaTime;
            if (before < eventTime && clipTime >= eventTime)
                Host.Send(gameObject, clipEvent, null);
            if (clipTime >= clipLength)
                clipTime -= clipLength;
        }
    }

    public class ParticleSystem : Component
    {
        public bool loop;
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f;
        public bool loop, mute;

        public void Play()
        {
            if (!mute)
                Debug.Log("Sound: plays " + clip.name);
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            Debug.Log("Sound: plays " + clip.name + " at " + position);
        }
    }
}

namespace UnityEngine.Audio
{
    class AudioNamespace
    {
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite, overrideSprite;
        public Color color = Color.white;
    }

    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    /// <summary>
    /// onClickTarget stands for the On Click list: the object whose public method a click calls. With
    /// none, the click goes to the button's own object.
    /// </summary>
    public class Button : Behaviour
    {
        public bool interactable = true;
        public GameObject onClickTarget;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>
        /// Takes effect at the end of the frame. An index with no scene logs an error and changes nothing.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            if (Host.scenes.ContainsKey(sceneBuildIndex))
                Host.pendingScene = sceneBuildIndex;
            else
                Debug.LogError("Scene with build index " + sceneBuildIndex + " couldn't be loaded: it is not in the build");
        }

        public static Scene GetActiveScene() { return Host.activeScene; }
    }
}
