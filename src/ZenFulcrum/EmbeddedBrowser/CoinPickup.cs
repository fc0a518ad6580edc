/*
 * A coin that spins and, when a collider with a PlayerInventory enters its trigger, either calls
 * AddCoin or, if massive, asks HUDManager to load a browse level. In both cases the coin is then
 * destroyed.
 */
using UnityEngine;

namespace ZenFulcrum.EmbeddedBrowser {
	public class CoinPickup : MonoBehaviour {
		public float spinSpeed = 20;

		private Transform coinVis;
		
		public bool isMassive;

		public void Start() {
			// A child named Vis must exist, because Update rotates it every frame.
			coinVis = transform.Find("Vis");
		}

		public void Update() {
			// spinSpeed is in degrees per second: at 20 and 60 frames per second each frame turns
			// about 0.33 degrees around the local up axis.
			coinVis.transform.rotation *= Quaternion.AngleAxis(Time.deltaTime * spinSpeed, Vector3.up);
		}
		
		public void OnTriggerEnter(Collider other) {
			var inventory = other.GetComponent<PlayerInventory>();
			if (!inventory) return;

			if (isMassive) {
				HUDManager.Instance.LoadBrowseLevel(false);
			} else {
				inventory.AddCoin();
			}
			Destroy(gameObject);
		}
	}

}
