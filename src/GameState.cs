/*
 * Three states a game can be in: playing, won or lost.
 */
namespace burger
{
    public enum GameState
    {
        Playing,
        Won,
        Lost
    }
}
