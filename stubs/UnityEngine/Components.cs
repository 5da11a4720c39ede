// Stand-in for UnityEngine's engine components (canvas, renderers, animation, audio, particles); nothing is drawn or heard.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
        public bool overrideSorting { get; set; }
        public int sortingOrder { get; set; }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
    }

    public class Renderer : Component
    {
        Dictionary<int, Color> block = new Dictionary<int, Color>();

        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        public Material sharedMaterial { get; }

        public void GetPropertyBlock(MaterialPropertyBlock properties) => properties.colors = new Dictionary<int, Color>(block);
        public void SetPropertyBlock(MaterialPropertyBlock properties) => block = new Dictionary<int, Color>(properties.colors);
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Color color { get; set; } = Color.white;
    }

    public class ParticleSystemRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[0];

        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;

        public int positionCount
        {
            get => positions.Length;
            set => System.Array.Resize(ref positions, System.Math.Max(value, 0));
        }

        public void SetPosition(int index, Vector3 position)
        {
            if (index >= 0 && index < positions.Length) positions[index] = position;
            else Debug.LogError("LineRenderer.SetPosition index out of bounds!");
        }
    }

    // UnityEngine.AnimationState: one clip's playback state in an Animation.
    public sealed class AnimationState
    {
        public AnimationClip clip { get; internal set; }
        internal string name;
        public float time { get; set; }
        public float speed { get; set; } = 1f;
    }

    public class Animation : Behaviour
    {
        readonly List<AnimationState> states = new List<AnimationState>();

        public AnimationClip clip { get; set; }

        public void AddClip(AnimationClip clip, string newName)
        {
            states.RemoveAll(s => s.name == newName);
            states.Add(new AnimationState { clip = clip, name = newName });
        }

        // On a placeholder view, the clips its prefab had wired are blanks made on first use.
        public AnimationState this[string name]
        {
            get
            {
                AnimationState s = states.Find(x => x.name == name);
                if (s == null && gameObject.isPlaceholder) AddClip(new AnimationClip { name = name }, name);
                return s ?? states.Find(x => x.name == name);
            }
        }

        public bool Play() => clip != null && Play(clip.name);

        // Blank clips: the state starts from its beginning and, having no length, is over at once.
        public bool Play(string animation)
        {
            AnimationState s = this[animation];
            if (s == null) return false;
            s.time = 0f;
            return true;
        }
    }

    // No controller is loaded: states and triggers lead nowhere.
    public class Animator : Behaviour
    {
        public float playbackTime { get; set; }

        public void Play(string stateName) { }
        public void Play(string stateName, int layer, float normalizedTime) { }
        public void SetTrigger(string name) { }
        public void Update(float deltaTime) { }
        public void StopPlayback() { }
        public void Rebind() { }
    }

    public class AudioSource : Behaviour
    {
        bool playing;
        int playFrame, oneShotFrame = -1;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1f;
        public bool mute { get; set; }

        // Every clip is blank (no samples): a clip played once is over by the next frame; a looping one plays on.
        public bool isPlaying => playing && clip != null && (loop || Time.frameCount == playFrame) || Time.frameCount == oneShotFrame;

        public void Play()
        {
            playing = true;
            playFrame = Time.frameCount;
        }

        public void Stop() => playing = false;
        public void Pause() => playing = false;
        public void UnPause() => Play();

        // A one-shot of a blank clip plays for the frame it starts in.
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip != null) oneShotFrame = Time.frameCount;
        }
    }

    public class ParticleSystem : Component
    {
        bool emitting = true;

        public struct EmissionModule
        {
            readonly ParticleSystem system;
            internal EmissionModule(ParticleSystem system) { this.system = system; }
            public bool enabled { get => system.emitting; set => system.emitting = value; }
        }

        public EmissionModule emission => new EmissionModule(this);

        // Particles are not simulated: nothing is drawn.
        public void Play() { }
        public void Stop() { }
    }
}
