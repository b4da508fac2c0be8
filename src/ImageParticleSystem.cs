using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawns ImageParticles inside its own rect while playing. Particles that have died are inactive
/// and are spawned again before new ones are made; Stop lets the living ones finish.
/// </summary>
public class ImageParticleSystem : MonoBehaviour
{
    [SerializeField]
    private GameObject imageParticlePrefab;

    [SerializeField]
    private float spawnInterval = 0.1f;

    private RectTransform rectTransform;

    private List<ImageParticle> imageParticles = new List<ImageParticle>();

    private bool isPlaying;
    private float nextSpawnTime;

    private void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
    }

    /// <summary>
    /// Spawning runs in Update, so playing an inactive system starts once it is active. Playing
    /// again while playing changes nothing.
    /// </summary>
    public void Play()
    {
        if (isPlaying)
        {
            return;
        }

        isPlaying = true;
        nextSpawnTime = Time.time;
    }

    public void Stop()
    {
        isPlaying = false;
    }

    private void Update()
    {
        if (!isPlaying)
        {
            return;
        }

        if (Time.time >= nextSpawnTime)
        {
            Spawn();
            nextSpawnTime = Time.time + spawnInterval;
        }
    }

    private void Spawn()
    {
        ImageParticle imageParticle = imageParticles.Find(p => !p.gameObject.activeSelf);

        if (imageParticle != null)
        {
            imageParticle.Spawn();
            return;
        }

        imageParticle = Instantiate(imageParticlePrefab).GetComponent<ImageParticle>();
        imageParticles.Add(imageParticle);
        imageParticle.Initialize(rectTransform);
    }
}
