/*
 * Adds game rules to a plain card stack. Each pile keeps a link to its game, its display settings,
 * and four rulesets. Those rulesets decide which cards may leave the pile, what may be placed on
 * it, when it counts as won, and when it may deal.
 */
using System.Collections.Generic;

namespace SolitaireEngine
{
    public class SolStack : Stack
    {
        public SolGame game;
        public StackOrientation orientation = StackOrientation.Vertical;
        public int id;

        public int showCards = -1; // -1 for all
        public bool noPlaceholder = false;
        public bool autofill;

        public bool hidden;

        public Ruleset buildRule = new Ruleset();
        public Ruleset moveRule = new Ruleset();
        public Ruleset winRule = new Ruleset();
        public Ruleset dealRule = new Ruleset();

        public virtual void Init(SolGame g)
        {
            // Init drops all cards, so a pile starts every game empty.
            game = g;
            Clear();
        }

        /// <summary>
        /// Face-down cards never move. Otherwise moveRule judges the run from index to the top, or
        /// just the one card when singleCardOnly is set.
        /// </summary>
        public virtual bool CanMove(int index)
        {
            Card c = CardAt(index);
            if (!c.open) return false;

            int count = -1;
            if (moveRule.singleCardOnly) count = 1;
            return moveRule.EvaluateMove(CardsAt(index, count), this);
        }

        public virtual bool CanBuild(Stack stack)
        {
            // An empty pile judges the incoming cards against a start card. That is a blank card,
            // or for a foundation with startBaseCard set, a Clubs card of its baseRank.
            if (Count == 0)
            {
                Card c = new Card();
                if (this is Foundation && buildRule.startBaseCard)
                {
                    c = new Card(Suit.Clubs, ((Foundation)this).baseRank);
                }

                return buildRule.EvaluateStart(stack, c);
            }
            else
            {
                Card c = TopCard();
                if (!c.open) return false;

                // A non-empty pile puts its open top card in front so the rule sees the whole
                // joined run. Example: a top 7 with incoming 6 5 gives 7 6 5.
                Stack stk = new Stack();
                stk.AddCard(c);
                stk.AddStack(stack);

                return buildRule.EvaluateBuild(stk, this);
            }
        }

        public virtual bool CheckWin()
        {
            return winRule.EvaluateWin(this);
        }
    }
}
