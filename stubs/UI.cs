// Stand-in for the Unity engine's UI, assets and devices (see Engine.cs): only what src/ calls.
// Nothing is drawn; the host prints what these hold.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Assets are named blank placeholders.</summary>
    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class Material : Object
    {
        public Material(string name) { this.name = name; }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    /// <summary>Stands in for the speaker: each clip played while enabled is recorded by name.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public readonly List<string> played = new List<string>();

        public void Play()
        {
            if (enabled)
                played.Add(clip.name);
        }
    }

    /// <summary>Particles are drawing, which the stand-in does not do.</summary>
    public class ParticleSystem : Component
    {
        public void Play() { }
        public void Stop() { }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;

        /// <summary>Fading is drawing, which the stand-in does not do: it keeps only the alpha the fade
        /// ends at.</summary>
        public float alpha = 1;

        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { this.alpha = alpha; }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public Material material;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable { }

    public class Toggle : Selectable
    {
        public bool isOn;
    }
}
