using UnityEngine;

namespace burger {

	/// <summary>
	/// Shows the screen and activates the runner, whose OnEnable builds the day's patrons.
	/// </summary>
	public class SimulationScreen : GameScreen {

		[SerializeField]
		private SimulationRunner simulationRunner = null;

		public override void Show() {
			base.Show();
			simulationRunner.gameObject.SetActive(true);
		}

	}

}
