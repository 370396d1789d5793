// Stand-in for the particle pack's fire: putting it out turns the fire off.
using UnityEngine;

public class ExtinguishableFire : MonoBehaviour
{
    public void Extinguish()
    {
        gameObject.SetActive(false);
    }
}
