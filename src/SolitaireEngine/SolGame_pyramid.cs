/*
 * Runs the pyramid variant's automatic discards. After every card click it scans all cells and
 * sends any cell whose card rank values total 13 to the discard pile, then does the same for a
 * King on top of the waste. Cards are never moved directly here; every removal goes through the
 * game's queued move-and-build call.
 */
using System.Collections.Generic;

namespace SolitaireEngine
{
    // face up deal pyramid game
    public class SolGame_pyramid : SolGame
    {
        public SolGame_pyramid()
        {
            Utility.Log("customized game pairing");
        }

        /// <summary>
        /// Every click only triggers the scan, and the method always reports false.
        /// </summary>
        public override bool OnClickCard(SolStack s)
        {
            OnUpdate();
            return false;
        }

        public override void OnUpdate()
        {
            // The check is a fresh ruleset with only emptyLinks set, asked about an empty stack
            // against each cell.
            Ruleset check = new Ruleset();
            check.emptyLinks = true;
            List<Cell> cells = FindStacks<Cell>();
            Discard discard = FindStack<Discard>();

            foreach (Cell cell in cells)
            {
                if (check.EvaluateMove(new Stack(), cell))
                {
                    int pts = 0;
                    foreach (Card c in cell.cards)
                    {
                        pts += (int)c.rank;
                    }
                    // Example: cards with rank values 6 and 7 sum to 13, so the whole cell is
                    // queued from index 0. A single card is counted on its own.
                    if (pts == 13)
                    {
                        EnqueueMoveAndBuild(cell, 0, discard);
                    }
                }
            }

            Waste waste = FindStack<Waste>();
            if (waste != null)
            {
                // On an empty waste TopCard gives a placeholder card, which is not a King, so
                // nothing is queued.
                Card top = waste.TopCard();
                if (top.rank == Rank.King)
                {
                    EnqueueMoveAndBuild(waste, waste.Count - 1, discard);
                }
            }
        }
    }
}
