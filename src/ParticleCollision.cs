/*
 * Puts out fires hit by this object's particles: on each particle collision it gets the collision
 * events for the object hit and calls Extinguish on every collider that has an ExtinguishableFire.
 */
using System.Collections.Generic;
using UnityEngine;

public class ParticleCollision : MonoBehaviour {

    private ParticleSystem m_ParticleSystem;
    /// <summary>
    /// Reused across calls, since GetCollisionEvents fills it.
    /// </summary>
    private List<ParticleCollisionEvent> m_CollisionEvents = new List<ParticleCollisionEvent>();

	void Start () {
        m_ParticleSystem = GetComponent<ParticleSystem>();
	}

    void OnParticleCollision(GameObject other)
    {
        int numCollisionEvents = m_ParticleSystem.GetCollisionEvents(other, m_CollisionEvents);
        for (int i = 0; i < numCollisionEvents; i++)
        {
            Component col = m_CollisionEvents[i].colliderComponent;
            ExtinguishableFire fire = col.GetComponent<ExtinguishableFire>();   
            if (fire != null)
            {
                fire.Extinguish();
            }
        }
    }
}
