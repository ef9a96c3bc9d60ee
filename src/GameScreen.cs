/*
 * Base screen that shows or hides whichever object is assigned in the inspector; subclasses add
 * side effects.
 */
using UnityEngine;

namespace burger {

	public class GameScreen : MonoBehaviour, IGameScreen {

		[SerializeField]
		private GameObject gameObject = null;

		public virtual void OnDismiss() {
			gameObject.SetActive(false);
		}

		public virtual void Show() {
			gameObject.SetActive(true);
		}

	}

}
