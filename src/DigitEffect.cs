/*
 * Draws a digit with particles that travel along a route. Initialize reads the local positions of
 * each digitsPoints child into one route per digit. OnEnable then spawns effectsCount
 * MovebleEffect instances on the route for digit, each with a random speed in minSpeed..maxSpeed,
 * and OnDisable tells them to stop. The nested MovebleEffect owns one particle object and moves it
 * from a coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DigitEffect : MonoBehaviour {
    public Transform[] digitsPoints;

    [Space(10)]
    [Range(0, 9)]
    public int digit;

    [Space(10)]
    // effect
    public int renderQueue = 3000;
    [Space(10), Range(0, 12)]
    public int effectsCount = 2;
    [Space(10), Range(0, 1)]
    float gravityMultiplayer = 0.1f;
    [Space(10), Range(50, 250)]
    public float minSpeed = 111;
    [Space(10), Range(50, 250)]
    public float maxSpeed = 222;

    [Space(10)]
    public GameObject particlesPrefab;

    [Space(10)]
    public bool adjustable;


    List<MovebleEffect> effects;
    List<List<Vector3>> digitsPositions;

    bool isInitialzed;


    public void Initialize() {
        if (isInitialzed) {
            return;
        }

        digitsPositions = new List<List<Vector3>>();
        for (int i = 0; i < digitsPoints.Length; i++) {
            var children = digitsPoints[i].GetComponentsInChildren<Transform>();
            digitsPositions.Add(new List<Vector3>());
            // GetComponentsInChildren returns the parent's own transform first, so j starts at 1.
            // Children sitting exactly at local (0, 0) are skipped as route points.
            for (int j = 1; j < children.Length; j++) {
                if (children[j].localPosition.x == 0) {
                    if (children[j].localPosition.y==0) {
                        continue;
                    }
                }
                digitsPositions[i].Add(children[j].localPosition);
            }
        }
        if (effects==null) {
            effects = new List<MovebleEffect>();
        }

        isInitialzed = true;

        if (adjustable) {
            AdvertiesmentManager.Instance.onAdjusting += new AdvertiesmentManager.AdjustHandler(Adjust);
        }
    }

    void Adjust(Vector2 size) {
        AdvertiesmentManager.Instance.Adjust(transform, size);
    }

    public void OnEnable() {
        if (!isInitialzed) {
            Initialize();
        }
        if (effects.Count > 0) {
            foreach (var effect in effects) {
                effect.SetActive(false);
            }
        }
        // Reversing the shared route after each spawn makes consecutive effects run in opposite
        // directions. With an odd count, the stored list stays reversed for the next enable.
        // effects[i] is the instance just added only when the list starts empty, as OnDisable
        // leaves it.
        for (int i = 0; i < effectsCount; i++) {
            effects.Add(new MovebleEffect(gameObject, particlesPrefab, digitsPositions[digit].ToArray(), Random.Range(minSpeed, maxSpeed), gravityMultiplayer, renderQueue));
            effects[i].SetActive(true);

            digitsPositions[digit].Reverse();   
        }
    }

    /// <summary>
    /// Effects are not destroyed here. SetActive(false) makes each one finish its current segment,
    /// stop emitting and destroy itself later; clearing the list only drops the references.
    /// </summary>
    public void OnDisable() {
        if (effects.Count > 0) {
            foreach (var effect in effects) {
                effect.SetActive(false);
            }
        }
        effects.Clear();
    }

    /// <summary>
    /// Holds one particle instance that travels routePositions from the first point to the last
    /// again and again, emitting only while it moves.
    /// </summary>
    class MovebleEffect {
        Vector3[] routePositions;
        GameObject particlesPrefab;
        GameObject baseGameobject;
        ParticleSystem particles;
        ParticleSystem.MainModule main;
        ParticleSystem.EmissionModule emitter;
        ParticleSystem.ForceOverLifetimeModule force;
        ParticleSystem.VelocityOverLifetimeModule velocity;
        ParticleSystem.NoiseModule noise;

        [Range(0, 100)]
        float speed = 10;
        float gravityMultiplayer = 1f;
        [Range(0, 10)]
        public float lifeTimeAfterDisable = 5f;
        bool selfDestroy;
        int currentPosition = 1;

        static int instacesCounter = 0;

        public MovebleEffect(GameObject parent, GameObject particlesPrefab, Vector3[] routePositions, float speed = 10, float gravityMultiplayer = 1f,int renderQueue = 3333) {
            this.particlesPrefab = particlesPrefab;
            this.speed = speed;
            this.routePositions = routePositions;
            this.gravityMultiplayer = gravityMultiplayer;
            
            // The instance is spawned as a child of parent, so the route's local positions line up
            // with it. The counter suffix gives each instance a distinct name.
            baseGameobject = NGUITools.AddChild(parent, particlesPrefab);
            baseGameobject.name += ++instacesCounter;
            particles = baseGameobject.GetComponent<ParticleSystem>();
            baseGameobject.transform.localPosition = routePositions[0];
            particles.GetComponent<ParticleSystemRenderer>().material.renderQueue = renderQueue;

            // The module structs are handles onto the particle system, so setting enabled on these
            // cached copies changes the live system.
            main = particles.main;
            emitter = particles.emission;
            force = particles.forceOverLifetime;
            velocity = particles.velocityOverLifetime;
            noise = particles.noise;

        }

        /// <summary>
        /// Activation starts the move loop after 0.3 seconds. Deactivation only sets selfDestroy,
        /// which the loop checks at the end of each segment, and turns on the noise module.
        /// </summary>
        public void SetActive(bool value) {
            if (value) {
                selfDestroy = false;
                
                CoroutineExecuter.Instance.Execute(MoveCoroutine(0.3f));
            }
            else {
                selfDestroy = true;
                noise.enabled = true;
            }
        }

        /// <summary>
        /// For each segment, emission stops while the object jumps to the segment start and resumes
        /// after one fixed step. The object is then placed timeCharger * speed from the start,
        /// never past the end; for example, speed 111 with deltaTime 0.02 puts it 2.22 units along.
        /// The segment ends once the distance measured before a step is 0.5 or less.
        /// </summary>
        IEnumerator MoveCoroutine(float delay) {
            yield return new WaitForSeconds(delay);
            particles.Play();
            var timeCharger = 0f;
            var distance = 0f;
            while (true) {
                for (int i = 1; i < routePositions.Length; i++) {
                    emitter.enabled = false;
                    particles.transform.localPosition = routePositions[i - 1];
                    yield return new WaitForFixedUpdate();
                    emitter.enabled = true;
                    do {
                        timeCharger += Time.deltaTime;
                        distance = Vector3.Distance(particles.transform.localPosition, routePositions[i]);
                        baseGameobject.transform.localPosition = Vector3.MoveTowards(routePositions[i - 1], routePositions[i], timeCharger * speed);
                        yield return new WaitForFixedUpdate();
                    }while (distance > 0.5f);
                    timeCharger = 0f;
                    if (selfDestroy) {
                        emitter.enabled = false;
                        yield return new WaitForSeconds(lifeTimeAfterDisable);
                        Destroy(baseGameobject);
                        yield break;
                    }  
                }
                // After the last segment, the object returns to the first point and the route
                // repeats.
                emitter.enabled = false;
                baseGameobject.transform.localPosition = routePositions[0];
                yield return new WaitForEndOfFrame();
            }
        }
    }
}
