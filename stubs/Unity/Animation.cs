// Stand-in for the Unity engine (UnityEngine): Animator with no clips, ParticleSystem and
// MeshRenderer with its Material. Nothing is drawn or animated; they keep the state that the
// scripts set and read. Written from the scripts' calls and Unity's API documentation.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>This much of a controller: the first state played is the entry state; Play(name)
    /// makes name current; SetBool(name, false) while name is current returns to the entry state.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        string entryState, currentState;

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
            if (!value && name == currentState) currentState = entryState;
        }
        public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;
        public void SetFloat(string name, float value) => floats[name] = value;

        public void Play(string stateName)
        {
            if (entryState == null) entryState = stateName;
            currentState = stateName;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(currentState);
    }

    public struct AnimatorStateInfo
    {
        readonly string state;
        internal AnimatorStateInfo(string state) { this.state = state; }
        public bool IsName(string name) => state == name;
    }

    /// <summary>Sits at its transform; Play starts it.</summary>
    public class ParticleSystem : Component
    {
        [NonSerialized] bool playing;
        public bool isPlaying => playing;
        public void Play() => playing = true;
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public void SetColor(string name, Color value) => colors[name] = value;
        public Color GetColor(string name) => colors.TryGetValue(name, out Color c) ? c : Color.white;
    }

    public class MeshRenderer : Component
    {
        [NonSerialized] Material own;
        /// <summary>A Material of this renderer's own.</summary>
        public Material material => own ??= new Material();
    }
}
