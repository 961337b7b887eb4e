/*
 * Cells show only their top card. Freecell is a Cell with no changes of its own.
 */
namespace SolitaireEngine
{
    public class Cell : SolStack
    {
        public Cell()
        {
            showCards = 1;
        }
    }

    public class Freecell : Cell
    {
        public Freecell()
            : base()
        {

        }
    }
}
