// Stand-in for Unity's physics, camera, animation, audio, UI, event and scene modules: only the
// members that src/ uses, kept in memory. Nothing moves by itself, renders or sounds; the example
// and the tests send contacts and triggers as the physics would.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
    public enum ForceMode
    {
        Acceleration
    }

    public class Rigidbody : Component
    {
        const float fixedDeltaTime = 0.02f;
        public Vector3 velocity;
        public bool isKinematic;

        // An acceleration changes the velocity over one physics step.
        public void AddForce(Vector3 force, ForceMode mode)
        {
            // The mode argument is ignored and the step is fixed at 0.02 s; Unity's Acceleration
            // mode also ignores mass but uses Time.fixedDeltaTime, whose default is 0.02 s.
            // Nothing here moves the body by its velocity.
            velocity = velocity + force * fixedDeltaTime;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public struct ContactPoint
    {
        public Vector3 point;
    }

    public class Collision
    {
        public GameObject gameObject;
        public ContactPoint[] contacts;

        public Collision(GameObject gameObject, Vector3 point)
        {
            this.gameObject = gameObject;
            contacts = new[] { new ContactPoint { point = point } };
        }
    }

    public class Camera : Behaviour { }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();

        public void SetTrigger(string name) => parameters[name] = true;
        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out bool value) && value;
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool playOnAwake = true;
        public int priority = 128;
        public float minDistance = 1;
        public float maxDistance = 500;
        public float volume = 1;
        public float dopplerLevel = 1;
        public float spatialBlend;
        public bool isPlaying { get; private set; }

        /// <summary>
        /// Here isPlaying stays true until Stop is called, while in Unity a clip that does not loop
        /// stops playing by itself when it ends.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class AudioHighPassFilter : Behaviour
    {
        public float cutoffFrequency = 5000;
        public float highpassResonanceQ = 1;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke()
        {
            foreach (UnityAction listener in listeners.ToArray())
            {
                listener();
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }

    public class Image : Behaviour
    {
        public float fillAmount = 1;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public UnityEvent onClick = new UnityEvent();
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static string activeScene = "";

        // Loads at once: the old scene's objects are destroyed, and the caller builds the new one.
        public static void LoadScene(string sceneName)
        {
            // In Unity a LoadScene call of this kind finishes in the next frame, not during the
            // call.
            StandInEngine.Unload();
            activeScene = sceneName;
        }

        public static Scene GetActiveScene() => new Scene { name = activeScene };
    }
}
