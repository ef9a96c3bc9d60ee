/*
 * Saves the input field text as the restaurant name and writes the save whenever this screen is
 * dismissed.
 */
using UnityEngine;
using UnityEngine.UI;

namespace burger {
	public class NewShack : GameScreen {
		
		[SerializeField]
		private InputField inputField = null;

		public override void OnDismiss() {
			Save.Instance.SetRestaurantName(inputField.text);
			base.OnDismiss();
		}

	}

}
