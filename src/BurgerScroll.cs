using UnityEngine;

namespace burger {

	/// <summary>
	/// The burgers that float up behind the menus.
	/// </summary>
	public class BurgerScroll : MonoBehaviour {

		[SerializeField]
		private GameObject burgerContainer = null;
		[SerializeField]
		private ScrollBurger scrollBurgerPrefab = null;

		[SerializeField]
		private float spawnInterval = .5f;
		[SerializeField][Tooltip("Burgers start at a random x from 0 to this.")]
		private float screenWidth = 800f;

		private float spawnTimer = 0f;

		public void Update() {
			if (!burgerContainer.activeSelf) {
				return;
			}
			spawnTimer += Time.deltaTime;
			while (spawnTimer > spawnInterval) {
				spawnTimer -= spawnInterval;
				ScrollBurger burger = Instantiate(scrollBurgerPrefab);
				burger.transform.SetParent(burgerContainer.transform, false);
				// Starts below the screen; ScrollBurger moves it up and removes it past the top.
				burger.transform.position = new Vector3(Random.Range(0f, screenWidth), -100f, 0);
			}
		}

		/// <summary>
		/// Shows or hides the container only, so this object stays findable.
		/// </summary>
		public void SetVisibility(bool isVisible) {
			burgerContainer.SetActive(isVisible);
		}

	}

}
