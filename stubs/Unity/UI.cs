// Stand-in for Unity's UI (UnityEngine.UI), TextMeshPro (TMPro), AudioSource/AudioClip and
// Texture2D. Nothing is drawn and no sound leaves the machine: the components keep the values the
// scripts set. Written from the scripts' calls and Unity's API documentation.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public enum Type { Simple, Filled }
        public enum FillMethod { Horizontal }
        public enum OriginHorizontal { Left, Right }

        float fill = 1f;
        public Type type;
        public FillMethod fillMethod;
        public int fillOrigin;
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
    }

    public class Text : Graphic { }

    public class Selectable : Behaviour { }

    public class Button : Selectable { }

    public class Slider : Selectable
    {
        float current;
        /// <summary>
        /// Changing minValue or maxValue after value leaves value unclamped, whereas Unity's Slider
        /// clamps it again.
        /// </summary>
        public float minValue = 0f;
        public float maxValue = 1f;
        /// <summary>Clamped to minValue..maxValue.</summary>
        public float value { get => current; set => current = Mathf.Clamp(value, minValue, maxValue); }
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.UI.Graphic
    {
        public string text = "";
        public float fontSize = 36f;
    }
}

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public int frequency { get; private set; }
        public int samples { get; private set; }
        public float length => frequency == 0 ? 0 : (float)samples / frequency;

        /// <summary>
        /// channels and stream are dropped, so the clip keeps only its name, sample count and
        /// frequency.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, samples = lengthSamples, frequency = frequency };
    }

    /// <summary>Plays nothing aloud: its time advances with game time while playing.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        [NonSerialized] bool playing;
        [NonSerialized] float position;

        public bool isPlaying => playing;
        public float time { get => position; set => position = value; }
        public int timeSamples => clip == null ? 0 : (int)(position * clip.frequency);
        public void Play() => playing = clip != null;
        public void Stop() { playing = false; position = 0; }

        internal static void Advance(float dt)
        {
            foreach (AudioSource a in Engine.LiveBehaviours<AudioSource>())
            {
                if (!a.playing) continue;
                a.position += dt;
                // There is no loop setting, so a clip that reaches its end always stops, as
                // Unity's AudioSource does only with loop off.
                if (a.position >= a.clip.length) a.Stop();
            }
        }
    }

    public class Texture2D : Object
    {
        readonly Color[] pixels;
        public int width { get; }
        public int height { get; }

        public Texture2D(int width, int height)
        {
            this.width = width; this.height = height;
            pixels = new Color[width * height];
        }

        int Index(int x, int y) => ((y % height + height) % height) * width + ((x % width + width) % width);
        public void SetPixel(int x, int y, Color color) => pixels[Index(x, y)] = color;
        /// <summary>Coordinates outside wrap around.</summary>
        public Color GetPixel(int x, int y) => pixels[Index(x, y)];
    }
}
