/*
 * Marks the game as Playing each time the start menu appears.
 */
using UnityEngine;

namespace burger {
	public class StartScreen : GameScreen {

		public override void Show() {
			Save.Instance.GameState = GameState.Playing;
			base.Show();
		}

	}

}
