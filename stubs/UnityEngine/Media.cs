// Stand-in for the Unity engine's sound, particles, renderers and materials: plain, with no audio
// or drawing. A sound prints its source's name as it plays.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public bool mute;

        public void Play()
        {
            if (!mute) Player.Print("sound: " + name);
        }
    }

    public class Material
    {
        public Color color = Color.white;
        public int renderQueue = 3000;

        /// <summary>
        /// Unity's Material has no parameterless constructor and needs a shader; here a material
        /// starts white with render queue 3000.
        /// </summary>
        public Material() { }

        public Material(Material source)
        {
            color = source.color;
            renderQueue = source.renderQueue;
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public string sortingLayerName = "Default";
        public Material sharedMaterial = new Material();
        bool ownMaterial;

        /// <summary>A copy of sharedMaterial made on first use, which then takes its place.</summary>
        public Material material
        {
            get
            {
                if (!ownMaterial) { sharedMaterial = new Material(sharedMaterial); ownMaterial = true; }
                return sharedMaterial;
            }
            set { sharedMaterial = value; ownMaterial = true; }
        }
    }

    public class ParticleSystemRenderer : Renderer { }

    public class ParticleSystem : Component
    {
        internal bool emitting = true, noisy;

        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }

        /// <summary>
        /// These modules carry no settings: MainModule and both lifetime modules are empty, unlike
        /// Unity's, which expose their properties.
        /// </summary>
        public MainModule main { get { return new MainModule(); } }
        public EmissionModule emission { get { return new EmissionModule(this); } }
        public NoiseModule noise { get { return new NoiseModule(this); } }
        public ForceOverLifetimeModule forceOverLifetime { get { return new ForceOverLifetimeModule(); } }
        public VelocityOverLifetimeModule velocityOverLifetime { get { return new VelocityOverLifetimeModule(); } }

        public struct MainModule { }
        public struct ForceOverLifetimeModule { }
        public struct VelocityOverLifetimeModule { }

        // Each module's enabled writes through to its system, as in the engine.
        public struct EmissionModule
        {
            readonly ParticleSystem system;
            internal EmissionModule(ParticleSystem s) { system = s; }
            public bool enabled { get { return system.emitting; } set { system.emitting = value; } }
        }

        public struct NoiseModule
        {
            readonly ParticleSystem system;
            internal NoiseModule(ParticleSystem s) { system = s; }
            public bool enabled { get { return system.noisy; } set { system.noisy = value; } }
        }
    }
}
