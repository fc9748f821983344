// Stand-in for Unity's assets and the components that show or play them: textures, movies, fonts,
// text assets, meshes, materials, renderers, particles, projectors and audio. Nothing is drawn or heard;
// sizes, names, colours and play times are kept.
using System;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; private set; }
        public int height { get; private set; }

        public Texture(string name, int width, int height)
        {
            this.name = name;
            this.width = width;
            this.height = height;
        }
    }

    public class Texture2D : Texture
    {
        public Texture2D(string name, int width, int height) : base(name, width, height) { }
    }

    // Plays for its duration, on unscaled time.
    public class MovieTexture : Texture
    {
        readonly float duration;
        float end = -1f;

        public AudioClip audioClip { get; private set; }

        public MovieTexture(string name, int width, int height, float duration, AudioClip audio) : base(name, width, height)
        {
            this.duration = duration;
            audioClip = audio;
        }

        public void Play() { end = Time.realtime + duration; }
        public bool isPlaying { get { return Time.realtime < end; } }
    }

    public class Font : Object { }

    public class TextAsset : Object { }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    // Plays its clip for the clip's length, on unscaled time; Pause keeps the place for the next Play.
    public class AudioSource : Behaviour
    {
        float end;
        float remaining = -1f;

        public AudioClip clip;
        public float volume = 1f;
        public bool playOnAwake = true;

        public bool isPlaying { get { return remaining < 0f && Time.realtime < end; } }

        public void Play()
        {
            if (clip == null)
                return;
            end = Time.realtime + (remaining >= 0f ? remaining : clip.length);
            remaining = -1f;
        }

        public void Pause()
        {
            if (isPlaying)
                remaining = end - Time.realtime;
        }

        public void Stop()
        {
            end = 0f;
            remaining = -1f;
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;
        public Vector2 mainTextureOffset;

        public Material(string name)
        {
            this.name = name;
        }

        public void SetTexture(string propertyName, Texture texture) { mainTexture = texture; }
        public void SetTextureOffset(string propertyName, Vector2 offset) { mainTextureOffset = offset; }
    }

    public class Mesh : Object
    {
        // the mesh's box in its own space
        public Bounds bounds;

        public Mesh(string name, Bounds bounds)
        {
            this.name = name;
            this.bounds = bounds;
        }

        public void Clear() { bounds = new Bounds(bounds.center, Vector3.zero); }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        [NonSerialized] bool ownMesh;

        // As in Unity, the first read gives this filter a copy of its own.
        public Mesh mesh
        {
            get
            {
                if (!ownMesh && sharedMesh != null)
                    sharedMesh = (Mesh)Instantiate(sharedMesh);
                ownMesh = true;
                return sharedMesh;
            }
            set
            {
                sharedMesh = value;
                ownMesh = true;
            }
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        [NonSerialized] bool ownMaterial;

        // As in Unity, the first read gives this renderer a copy of its own.
        public Material material
        {
            get
            {
                if (!ownMaterial && sharedMaterial != null)
                {
                    string original = sharedMaterial.name;
                    sharedMaterial = (Material)Instantiate(sharedMaterial);
                    sharedMaterial.name = original + " (Instance)";
                }
                ownMaterial = true;
                return sharedMaterial;
            }
            set
            {
                sharedMaterial = value;
                ownMaterial = true;
            }
        }

        // The world box of the mesh on this object, or a point at its position.
        public Bounds bounds
        {
            get
            {
                MeshFilter filter = GetComponent<MeshFilter>();
                if (filter != null && filter.sharedMesh != null)
                    return Bounds.Transformed(transform, filter.sharedMesh.bounds);
                return new Bounds(transform.position, Vector3.zero);
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class TrailRenderer : Renderer { }

    public class Projector : Behaviour { }

    public class ParticleEmitter : Component
    {
        public bool emit = true;
        public bool oneShot;
        // how long a particle lives
        public float maxEnergy = 1f;
    }

    // With autodestruct, the object goes once its emitter has stopped (or was one-shot) and the last particles died.
    public class ParticleAnimator : Component
    {
        public bool autodestruct;
        [NonSerialized] float dying;

        internal static void StepAll(float dt)
        {
            foreach (ParticleAnimator animator in Engine.All<ParticleAnimator>())
            {
                ParticleEmitter emitter = animator.GetComponent<ParticleEmitter>();
                if (!animator.autodestruct || (emitter != null && emitter.emit && !emitter.oneShot))
                    continue;
                animator.dying += dt;
                if (animator.dying >= (emitter != null ? emitter.maxEnergy : 0f))
                    Destroy(animator.gameObject);
            }
        }
    }
}
