/*
 * Switches between the four game screens. A screen number maps to its screen, every IGameScreen
 * found among this object's children is dismissed, and then the chosen one is shown. Dismissing
 * runs each screen's OnDismiss override, such as NewShack saving its name.
 */
using UnityEngine;

namespace burger {
	public class MenuSystem : MonoBehaviour {

		[SerializeField]
		private StartScreen startScreen = null;
		[SerializeField]
		private NewShack newShack = null;
		[SerializeField]
		private DesignBurger designBurger = null;
		[SerializeField]
		private SimulationScreen simulationScreen = null;

		public void SwitchScenes(int newScene) {
			GameScreens screen = (GameScreens)newScene;
			IGameScreen menuScreen = null;
			switch (screen) {
				case GameScreens.StartMenu:
					menuScreen = startScreen;
					break;
				case GameScreens.NewBurgerShack:
					menuScreen = newShack;
					// Going to the new-shack screen resets the save to its defaults.
					Save.Instance.NewGame();
					break;
				case GameScreens.DesignBurgers:
					menuScreen = designBurger;
					break;
				case GameScreens.Simulation:
					menuScreen = simulationScreen;
					break;
			}
			getNewScene(menuScreen);
		}

		private void getNewScene(IGameScreen menuScene) {
			// The target screen is dismissed along with the rest and then shown, so it always ends
			// up visible.
			IGameScreen[] menuScenes = GetComponentsInChildren<IGameScreen>();
			foreach (IGameScreen s in menuScenes) {
				s.OnDismiss();
			}
			menuScene.Show();
		}

	}

}
