/*
 * What a game definition tells about the game as a whole: its title, its type (the group the game
 * list shows it under) and the size of its layout grid in card slots.
 */
namespace SolitaireEngine
{
    public class GameInfo
    {
        public string title = string.Empty;
        public string type = string.Empty;
        public int width;
        public int height;
    }
}
