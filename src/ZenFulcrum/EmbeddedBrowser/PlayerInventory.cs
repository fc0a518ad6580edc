/*
 * Counts collected coins; AddCoin adds one to the public total.
 */
using UnityEngine;

namespace ZenFulcrum.EmbeddedBrowser {
	public class PlayerInventory : MonoBehaviour {
		public int coins;

		public void AddCoin() {
			coins++;
		}
	}
}
