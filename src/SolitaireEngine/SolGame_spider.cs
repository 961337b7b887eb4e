/*
 * Clears finished spider runs. Any tableau that holds at least 13 face-up cards, and whose last 13
 * cards the game lets move, has those 13 queued for the first empty foundation.
 */
using System.Collections.Generic;

namespace SolitaireEngine
{
    public class SolGame_spider : SolGame
    {
        public SolGame_spider()
        {
            Utility.Log("customized game spider");
        }

        public override void OnUpdate()
        {
            List<Tableau> tableaus = FindStacks<Tableau>();

            foreach (Tableau ta in tableaus)
            {
                if (ta.CountOpenCards < 13) continue;

                // Example: a tableau of 20 cards is tried at index 7, the start of its last 13
                // cards.
                if (CanMove(ta, ta.Count - 13))
                {
                    List<Foundation> foundations = FindStacks<Foundation>();
                    foreach (Foundation f in foundations)
                    {
                        if (f.Count == 0)
                        {
                            EnqueueMoveAndBuild(ta, ta.Count - 13, f);
                            // Stopping at the first empty foundation makes one run fill only one
                            // foundation.
                            break;
                        }
                    }
                }
            }
        }
    }
}
