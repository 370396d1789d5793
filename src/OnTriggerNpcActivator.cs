/*
 * Wakes NPC spawn points near this object: entering a collider tagged npcSpawn activates its first
 * child, and leaving deactivates it.
 */
using UnityEngine;

public class OnTriggerNpcActivator : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "npcSpawn")
        {
            // GetChild(0) needs the spawn point to have at least one child.
            if (other.gameObject.transform.GetChild(0).gameObject != null)
                other.gameObject.transform.GetChild(0).gameObject.SetActive(true);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "npcSpawn")
        {
            if (other.gameObject.transform.GetChild(0).gameObject != null)
                other.gameObject.transform.GetChild(0).gameObject.SetActive(false);
        }
    }
}
