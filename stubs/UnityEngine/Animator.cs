// Stand-in for the Unity engine: an animator of named states and clips, renderers and UI text, with
// nothing drawn.
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly Dictionary<string, (float length, string eventName)> clips = new Dictionary<string, (float, string)>();
        float stateTime;

        // Host: the state that plays now; "Idle" when no clip does.
        public string state { get; private set; } = "Idle";

        // Host: a trigger's state plays for length seconds, then sends eventName to this object.
        public void AddClip(string stateName, float length, string eventName = null)
        {
            clips[stateName] = (length, eventName);
        }

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public bool GetBool(string name) => bools.TryGetValue(name, out var value) && value;

        /// <summary>
        /// The trigger's name becomes the playing state at once; in Unity a trigger is a parameter
        /// that only the controller's transitions act on.
        /// </summary>
        public void SetTrigger(string name)
        {
            state = name;
            stateTime = 0;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(state);

        internal void Step()
        {
            if (state == "Idle")
            {
                return;
            }
            stateTime += Time.deltaTime;
            clips.TryGetValue(state, out var clip);
            if (stateTime >= clip.length)
            {
                state = "Idle";
                if (clip.eventName != null)
                {
                    SceneManager.SendMessage(gameObject, clip.eventName);
                }
            }
        }
    }

    public struct AnimatorStateInfo
    {
        readonly string state;

        public AnimatorStateInfo(string state)
        {
            this.state = state;
        }

        public bool IsName(string name) => state == name;
    }

    public class Material
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public void SetColor(string name, Color value)
        {
            colors[name] = value;
        }

        public Color GetColor(string name) => colors.TryGetValue(name, out var value) ? value : new Color(1, 1, 1);
    }

    public class Renderer : Component
    {
        public Material[] materials = { new Material() };
    }

    public class Canvas : Behaviour
    {
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }
}
