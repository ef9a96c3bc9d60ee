/*
 * Moves its object upward at a random speed and destroys it once y passes 1200.
 */
using UnityEngine;

namespace burger {

	public class ScrollBurger : MonoBehaviour {
		
		private float speed;

		public void Awake() {
			// Speed is in units per second, because Update multiplies it by deltaTime.
			speed = Random.Range(100f, 500f);
		}

		public void Update() {
			transform.position = new Vector3(transform.position.x, transform.position.y + speed * Time.deltaTime, 0);
			if (transform.position.y > 1200) {
				Destroy(gameObject);
			}
		}

	}

}
