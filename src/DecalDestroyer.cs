/*
 * Destroys its own game object lifeTime seconds after it starts, five by default.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DecalDestroyer : MonoBehaviour {
    public float lifeTime = 5.0f;

	// Use this for initialization
	IEnumerator Start () {
        yield return new WaitForSeconds(lifeTime);
        Destroy(this.gameObject);
	}
}
