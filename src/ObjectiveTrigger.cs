/*
 * Trigger zone that offers the player an objective button; when it is used, the zone shows the
 * objective, later hides it and reports one completed task.
 */
using UnityEngine;
using TMPro;

public class ObjectiveTrigger : MonoBehaviour
{
	public GameObject objective;
	public bool lastObjective;
	public bool once;
	private void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Player")
		{
			myGameManager.Instance.ObjectiveButtonAction(true, Action);
			if (lastObjective)
			{
				// A last objective finishes as soon as the player enters, without waiting for the
				// button.
				Over();
			}
		}
	}

	private void OnTriggerExit(Collider other)
	{
		if (other.tag == "Player")
		{
			myGameManager.Instance.ObjectiveButtonAction(false, Action);
		}
	}

	public void Action()
	{
		
		myGameManager.Instance.uIController.openObjective();
		myGameManager.Instance.ObjectiveButtonAction(false, Action);
		if(objective!=null)
		objective.SetActive(true);
		// Disabling the collider stops any later entry from offering the button again.
		GetComponent<BoxCollider>().enabled = false;
		Time.timeScale = 1;
		Invoke("Over", 5f);
	}

	void Over()
	{
		if (objective != null)
			objective.SetActive(false);
		myGameManager.Instance.uIController.closeObjective();
		// once limits the TaskCompleted report to one, even when Over runs both on entry and from
		// Action's delayed call.
		if (!once)
		{
			StatusBar.instance.GameEvent(EventNamee.TaskCompleted);
			once = true;
		}
		Time.timeScale = 1;
		Destroy(GetComponent<MapMarker>(),1f);
	}
}
