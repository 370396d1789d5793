/*
 * Makes an NPC pause and resume its navigation at random intervals by switching its NavMeshAgent
 * off and on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using TMPro;

public class MyNPCController : MonoBehaviour
{
    private AI myAIComponent;
    private NavMeshAgent myAgent;
    private NPCAttack myAttackComponent;
    private bool isStopped;

    [SerializeField]
    private float minOffset;

    [SerializeField]
    private float maxOffset;

    private void Awake()
    {
        myAIComponent = GetComponent<AI>();
        myAgent = GetComponent<NavMeshAgent>();
        myAttackComponent = GetComponent<NPCAttack>();
    }

    private void Start()
    {
        StartCoroutine(WaitBeforeStop(UnityEngine.Random.Range(minOffset, maxOffset)));
    }

    /// <summary>
    /// Waits t seconds, flips the agent state, then starts a fresh copy of itself with a new random
    /// delay between minOffset and maxOffset, so the cycle runs for the object's lifetime.
    /// isStopped starts false, so the first flip stops the agent.
    /// </summary>
    IEnumerator WaitBeforeStop(float t)
    {
		yield return new WaitForSeconds(t);
		if (isStopped)
        {
			myAgent.enabled = true;
			isStopped = !isStopped;
			StartCoroutine(WaitBeforeStop(UnityEngine.Random.Range(minOffset, maxOffset)));
		}
		else
        {
			myAgent.enabled = false;
			isStopped = !isStopped;
			StartCoroutine(WaitBeforeStop(UnityEngine.Random.Range(minOffset, maxOffset)));
		}
	}

}
