/*
 * Design screen for the day's burgers. Opening it shows the edit menu and hides the single-burger
 * editor. OpenBurger opens that editor for one slot, and only for slots the current day has
 * unlocked. Finish moves to the simulation only once at least one saved burger has ingredients.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace burger {

	public class DesignBurger : GameScreen {
		
		[SerializeField][Tooltip("Zero-based")]
		private int maxUnlockedSlot = 0;
		
		[SerializeField]
		private MenuSystem menuSystem = null;

		[SerializeField]
		private BurgerMenuInitializer burgerMenuInitializer = null;

		[SerializeField]
		private EditBurgersMenu editBurgersMenu = null;
		
		[SerializeField]
		private Button advanceSceneButton = null;

		public void OnEnable() {
			editBurgersMenu.Show();
			burgerMenuInitializer.OnDismiss();
		}

		public void OpenBurger(int slotNumber) {
			// One slot unlocks per day: on day 1 only slot 0 opens, and on day 3 slots 0 to 2
			// open.
			if (slotNumber <= Save.Instance.Day - 1) {
				burgerMenuInitializer.burgerIndex = slotNumber;
				burgerMenuInitializer.Show();
			}
		}

		public void Finish() {
			if (hasMinimumBurgers()) {
				menuSystem.SwitchScenes((int)GameScreens.Simulation);
			} else {
				// The button text is replaced and never set back here.
				advanceSceneButton.GetComponentInChildren<Text>().text = "Need 1 burger!";
			}
		}
		
		private bool hasMinimumBurgers() {
			// Empty burgers don't count, so the simulation always starts with at least one burger
			// that has ingredients.
			return Save.Instance.Burgers.Count(b => b.Ingredients.Count > 0) >= 1;
		}

	}

}
