/*
 * Waste pile that shows its top three cards, spread horizontally.
 */
namespace SolitaireEngine
{
    public class Waste : SolStack
    {
        public Waste()
        {
            showCards = 3;
            orientation = StackOrientation.Horizontal;
        }
    }
}
