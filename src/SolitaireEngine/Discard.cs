/*
 * Discard pile that shows only its top card; the pyramid variant uses it as its discard target.
 */
namespace SolitaireEngine
{
    public class Discard : SolStack
    {
        public Discard()
        {
            showCards = 1;
        }
    }
}
