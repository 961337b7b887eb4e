/*
 * Reserve pile laid out horizontally, with all its cards shown.
 */
namespace SolitaireEngine
{
    public class Reserve : SolStack
    {
        public Reserve()
            : base()
        {
            orientation = StackOrientation.Horizontal;
        }
    }

}
