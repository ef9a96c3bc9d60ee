namespace burger {

	/// <summary>
	/// The list of burger slots. Showing and hiding it is all it does.
	/// </summary>
	public class EditBurgersMenu : GameScreen {
	}

}
