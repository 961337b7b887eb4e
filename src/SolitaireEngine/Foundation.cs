/*
 * Foundation pile that shows only its top card. Its baseRank gives the start card that
 * SolStack.CanBuild uses when the pile is empty.
 */
namespace SolitaireEngine
{
    public class Foundation : SolStack
    {
        public Rank baseRank;

        public Foundation()
        {
            showCards = 1;
        }
    }
}
