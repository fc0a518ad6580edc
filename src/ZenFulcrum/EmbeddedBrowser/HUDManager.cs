using UnityEngine;
using UnityEngine.SceneManagement;

namespace ZenFulcrum.EmbeddedBrowser {
	public class HUDManager : MonoBehaviour {
		public static HUDManager Instance { get; private set; }

		public int browseLevel;

		public void Start() {
			Instance = this;
		}

		// No caller gives the flag a meaning: the browse level loads either way.
		public void LoadBrowseLevel(bool flag) {
			SceneManager.LoadScene(browseLevel);
		}
	}
}
