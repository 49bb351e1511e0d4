/*
 * Tracks a set of particle systems and destroys the owning GameObject once every one of them has
 * stopped. Each clParticleData records when its system should end: either an estimate of duration
 * plus start lifetime plus start delay, or a fixed time to live set by KillLoop(float). Awake
 * initializes every entry, LateUpdate processes them each frame, and the KillLoop methods move
 * looping systems onto a timed end.
 */
using UnityEngine;

[System.Serializable]
public struct clParticleData 
{
    public ParticleSystem particleSystem;
    public bool autoDestruct;

    private float lifeTime;
    private float deathTagTimeStamp;
    private bool taggedForDestruction;
    private bool forceTimeToLive;
    private bool isDead;
	private float estimatedAutoDestructLifeTime;

    public void Init()
    {
        taggedForDestruction = false;
        forceTimeToLive = false;
        isDead = false;

        if (!particleSystem)
        {
            isDead = true;
            Debug.Log("Warning: No Particle System Attached! System Disabled.");
        }
		else
		{
			// At Time.time 10 with duration 2, start lifetime 1.5 and delay 0.5, the estimate is
			// 14, so an autoDestruct entry dies after time 14.
			this.estimatedAutoDestructLifeTime = Time.time + particleSystem.duration + particleSystem.startLifetime + particleSystem.startDelay;
		}
    }

    // @returns
    //      true, if the particle is still alive & processing.
    //      false otherwise
    public bool Process()
    {
        // A fixed time to live takes precedence. Otherwise the estimate only ends the entry when
        // autoDestruct is set, so any other entry stays alive until its system is destroyed or
        // KillLoop is called.
        if (isDead)
            return false;

        if (particleSystem == null)
        {
            isDead = true;
            return false;
        }


		if (forceTimeToLive)
		{
		if (lifeTime + deathTagTimeStamp <= Time.time)
		{
			isDead = true;
			// Emission is switched off rather than the system stopped, so particles already
			// emitted can finish.
			particleSystem.enableEmission = false;
		}
        }
		else
		{
			if (autoDestruct && this.estimatedAutoDestructLifeTime < Time.time)
			{
				isDead = true;
				particleSystem.enableEmission = false;
			}
		}
        return !isDead;
    }

    public void KillLoop()
    {
        // Only the first KillLoop call on an entry counts; later calls of either overload are
        // ignored.
        if (taggedForDestruction)
            return;

        if (particleSystem == null)
        {
            return;
        }

        taggedForDestruction = true;
        particleSystem.loop = false;
        particleSystem.emissionRate = 0f;
		// The estimate restarts from now, giving the remaining particles their full lifetime after
		// emission stops.
		this.estimatedAutoDestructLifeTime = Time.time + particleSystem.duration + particleSystem.startLifetime + particleSystem.startDelay;
        autoDestruct = true;
    }
    public void KillLoop(float timeToLive)
    {
        if (taggedForDestruction)
            return;


        if (particleSystem == null)
        {
            return;
        }

        taggedForDestruction = true;
        lifeTime = timeToLive;
        // With timeToLive 3 tagged at time 5, Process marks the entry dead once Time.time reaches
        // 8.
        deathTagTimeStamp = Time.time;
        autoDestruct = true;
        forceTimeToLive = true;
    }
}

public class clAutoDestructParticleSystem : MonoBehaviour
{
    public bool overrideLayer;
    public bool autoDestruct = true;
    public clParticleData[] particles;
    public string sortingLayerName = string.Empty;

    void Awake()
    {
	    for(int i = 0; i < particles.Length; ++i)
    	{
            particles[i].Init();
            if(overrideLayer && particles[i].particleSystem)
            particles[i].particleSystem.GetComponent<Renderer>().sortingLayerName = sortingLayerName;
    	}
    }

    void LateUpdate()
    {
        // An empty particles array leaves this true, so with autoDestruct the object is destroyed
        // on its first LateUpdate.
        bool allParticleSystemsDead = true;
        for (int i = 0; i < particles.Length; ++i)
        {
            if (particles[i].Process())
                allParticleSystemsDead = false;
        }

        if (autoDestruct && allParticleSystemsDead)
        {
            Destroy(gameObject);
        }
    }
    public void KillLoop()
    {
        for (int i = 0; i < particles.Length; ++i)
        {
            particles[i].KillLoop();
        }
    }
    public void KillLoop(float timeToLive)
    {
        for (int i = 0; i < particles.Length; ++i)
        {
            particles[i].KillLoop(timeToLive);
        }
    }
}
