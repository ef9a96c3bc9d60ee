/*
 * Screens implement showing and dismissal; the enum lists four screen identifiers.
 */
namespace burger
{
    public interface IGameScreen
    {
        void Show();
        void OnDismiss();
    }

    public enum GameScreens
    {
        StartMenu,
        NewBurgerShack,
        DesignBurgers,
        Simulation
    }
}
