/*
 * Tableau pile that keeps the base defaults: vertical, with all cards shown.
 */
namespace SolitaireEngine
{
    public class Tableau : SolStack
    {
        public Tableau()
        {
        }
    }
}
