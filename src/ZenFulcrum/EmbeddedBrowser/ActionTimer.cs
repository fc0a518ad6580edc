/*
 * Runs a list of UnityEvents in order once something carrying a PlayerInventory first enters this
 * trigger. Each entry waits its own delay before firing.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;

namespace ZenFulcrum.EmbeddedBrowser {

public class ActionTimer : MonoBehaviour {
	[System.Serializable]
	public class TimedAction {
		public float delay;
		public UnityEvent action;
	}
	
	public TimedAction[] thingsToDo;
	
	/// <summary>
	/// Never reset, so the sequence plays only once per component.
	/// </summary>
	bool triggered;
	
	public void OnTriggerEnter(Collider other) {
		if (triggered) return;
		if (!other.GetComponent<PlayerInventory>()) return;
		
		triggered = true;
		StartCoroutine(DoThings());
	}
	
	IEnumerator DoThings() {
		for (int i = 0; i < thingsToDo.Length; i++) {
			// Delays add up: delays of 1 and 2 fire events at about 1 and 3 seconds.
			yield return new WaitForSeconds(thingsToDo[i].delay);
			thingsToDo[i].action.Invoke();
		}
	}
}
}
