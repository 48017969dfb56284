/*
 * A particle system and a rotation tween form the star marker used for hints. Initialize caches
 * the emission and noise modules, which EnableEffect and DisableEffect switch between. Radius
 * places the particles that far above the marker's origin.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Звездст, отображаемый в качестве подсказки.
/// </summary>
public class HintEffect : MonoBehaviour
{
    public ParticleSystem particles;
    [Space(10)]
    public TweenRotation rotator;

    [Space(10)]
    public UIWidget renderQueueTarget;
    private int cacheRenderQueue;

    private ParticleSystem.EmissionModule emitter;
    private ParticleSystem.NoiseModule noise;

    private float radius = 66;
    public float Radius
    {
        get { return radius; }
        set
        {
            radius = value;

            // Example: a radius of 44 puts the particles at local (0, 44, 0).
            particles.transform.localPosition = new Vector3(0, radius, 0);
        }
    }

    public void Initialize(int renderQueue = 3000)
    {
        particles.GetComponent<ParticleSystemRenderer>().sortingLayerName = "Effects";
        // EnableEffect and DisableEffect use these cached modules, so Initialize must run before
        // them.
        emitter = particles.emission;
        noise = particles.noise;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void EnableEffect()
    {
        rotator.ResetToBeginning();
        rotator.PlayForward();

        emitter.enabled = true;
        noise.enabled = false;

        particles.Play();
    }

    public void DisableEffect()
    {
        emitter.enabled = false;
        // Emission stops and noise turns on, so no new particles appear while those already out
        // drift away.
        noise.enabled = true;

        rotator.ResetToBeginning();
        rotator.enabled = false;
    }

    public void SetActiveEffect(bool value)
    {
        if (value)
            EnableEffect();
        else
            DisableEffect();
    }

    public void SetEffectProperties(Vector3 position, float radius = 66, int renderQueue = 3000)
    {
        transform.localPosition = position;
        particles.transform.localPosition = new Vector3(0, radius, 0);
        Radius = radius;
        // A copy of the shared material is made, so the new render queue applies only to this
        // renderer.
        Material cacheMaterial = new Material(particles.GetComponent<ParticleSystemRenderer>().sharedMaterial);
        cacheMaterial.renderQueue = renderQueue;
        particles.GetComponent<ParticleSystemRenderer>().material = cacheMaterial;
    }
}
