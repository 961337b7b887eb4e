/*
 * Handles the stock pile. It deals cards face up to its attached stacks, and when empty it turns
 * the single attached waste back over into itself, counting each redeal against a limit. CanDeal
 * tells whether dealing is allowed; ReshuffleAndDeal then either redeals or deals, depending on
 * whether the talon is empty.
 */
using System.Collections.Generic;
/// <summary>
/// Stack types decorated by rules
/// </summary>

namespace SolitaireEngine
{
    public class Talon : SolStack
    {
        public int reshuffleCount;
        /// <summary>
        /// A value of -1 allows redeals without limit.
        /// </summary>
        public int maxRedeals = -1;
        public int dealCount = 1;

        public Talon()
        {
            showCards = 1;
        }

        public override void Init(SolGame g)
        {
            base.Init(g);
            // The redeal count is reset every game, and a talon with no redeals gets noPlaceholder
            // set.
            reshuffleCount = 0;
            if (maxRedeals == 0)
            {
                noPlaceholder = true;
                maxRedeals = 0;
            }
        }

        public virtual bool CanDeal()
        {
            // The deal rule must pass first and at least one attachment must exist. A non-empty
            // talon can then always deal; an empty one can only while redeals remain. Example:
            // with maxRedeals 2, dealing is allowed at counts 0 and 1 but not 2.
            if (!dealRule.EvaluateDeal(this)) return false;

            if (attachments.Count > 0 && Count > 0)
            {
                return true;
            }
            else if (attachments.Count > 0 && (reshuffleCount < maxRedeals || maxRedeals == -1))
            {
                return true;
            }
            return false;
        }

        public virtual void ReshuffleAndDeal()
        {
            if (Count == 0)
            {
                Utility.Log("Reshuffle");
                // reshuffle - only one waste stack is allowed
                if (attachments.Count == 1)
                {
                    // Popping from the waste top and appending here reverses the order back, so
                    // the waste's first-dealt card ends on top again. Every card is turned face
                    // down.
                    Stack tmp = attachments[0];
                    while (tmp.Count > 0)
                    {
                        Card c = tmp.PopCard();
                        c.open = false;
                        AddCard(c);
                    }
                }
                // Each pass through the empty branch uses up one redeal.
                reshuffleCount++;
            }
            else
            {
                Utility.Log("Deal");
                int delayAnim = 0;
                foreach (SolStack ss in attachments)
                {
                    // Each attachment gets up to dealCount cards from the top. The delay grows by
                    // 10 per card across all attachments, so dealCount 3 to one waste gives delays
                    // 0, 10 and 20.
                    for (int i = 0; i < dealCount && Count > 0; i++)
                    {
                        Card c = PopCard();
                        c.open = true;
                        c.delayAnimation = delayAnim;
                        ss.AddCard(c);
                        delayAnim += 10;
                    }
                }
            }
        }
    }
}
