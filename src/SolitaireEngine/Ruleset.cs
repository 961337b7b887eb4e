/*
 * One rule of a pile, made of the rule words of its game file: Utility.ReflectObject sets the
 * public field of each word. A run passes when it keeps the rank order that is set, the suit or
 * color rule, and the card and rank totals when they are set. A ruleset with nothing set allows no
 * move and no build, so a talon's cards are never taken and a waste takes no drop.
 */
namespace SolitaireEngine
{
    public class Ruleset
    {
        public bool ascending;
        public bool descending;
        public bool ascendingOrDescending;
        public bool sameSuit;
        public bool alternateColor;
        public bool sameColor;
        public bool sameRank;
        public bool entireColumn;
        public bool startKing;
        public bool startAce;
        public bool startBaseCard;
        public bool singleCardOnly;
        public bool noEmptyLinks;
        public bool emptyLinks;
        /// <summary>
        /// The number of cards a run must hold, or -1 for any.
        /// </summary>
        public int totalCards = -1;
        /// <summary>
        /// The sum of rank values a run must make, or -1 for any; pyramid pairs make 13.
        /// </summary>
        public int totalRank = -1;

        bool IsSet()
        {
            foreach (System.Reflection.FieldInfo field in GetType().GetFields())
            {
                object value = field.GetValue(this);
                if (value is bool && (bool)value) return true;
                if (value is int && (int)value != -1) return true;
            }
            return false;
        }

        bool AllEmpty(Stack stack)
        {
            foreach (Stack s in stack.attachments)
                if (s.Count > 0) return false;
            return true;
        }

        bool Passes(Stack run)
        {
            if (ascendingOrDescending)
            {
                if (!run.IsAscendingOrDescendingRank()) return false;
            }
            else if (descending)
            {
                if (!run.IsDescendingRank()) return false;
            }
            else if (ascending && !run.IsAscendingRank()) return false;

            if (sameSuit && !run.IsSameSuit()) return false;
            if (alternateColor && !run.IsAlternatingColors()) return false;
            if (sameColor && !run.IsSameColor()) return false;
            if (sameRank && !run.IsSameRank()) return false;
            if (totalCards != -1 && run.Count != totalCards) return false;

            if (totalRank != -1)
            {
                int sum = 0;
                foreach (Card c in run.cards)
                    sum += (int)c.rank;
                if (sum != totalRank) return false;
            }
            return true;
        }

        /// <summary>
        /// Whether run may leave from: with emptyLinks only while every pile linked to from is
        /// empty, with singleCardOnly only from's top card alone, with entireColumn only the
        /// whole pile.
        /// </summary>
        public bool EvaluateMove(Stack run, Stack from)
        {
            if (!IsSet()) return false;
            if (emptyLinks && !AllEmpty(from)) return false;
            if (singleCardOnly && (run.Count != 1 || run[0] != from.TopCard())) return false;
            if (entireColumn && run.Count != from.Count) return false;
            return Passes(run);
        }

        /// <summary>
        /// joined is to's top card followed by the incoming cards.
        /// </summary>
        public bool EvaluateBuild(Stack joined, Stack to)
        {
            if (!IsSet()) return false;
            if (emptyLinks && !AllEmpty(to)) return false;
            return Passes(joined);
        }

        /// <summary>
        /// Whether an empty pile takes incoming; start is its base card, whose rank Unknown allows
        /// any.
        /// </summary>
        public bool EvaluateStart(Stack incoming, Card start)
        {
            if (!IsSet()) return false;
            Rank first = incoming[0].rank;
            if (startKing && first != Rank.King) return false;
            if (startAce && first != Rank.Ace) return false;
            if (startBaseCard && start.rank != Rank.Unknown && first != start.rank) return false;
            return Passes(incoming);
        }

        public bool EvaluateWin(Stack pile)
        {
            return totalCards == -1 || pile.Count == totalCards;
        }

        /// <summary>
        /// With noEmptyLinks a talon deals only while every pile it deals to holds cards.
        /// </summary>
        public bool EvaluateDeal(Stack talon)
        {
            if (!noEmptyLinks) return true;
            foreach (Stack s in talon.attachments)
                if (s.Count == 0) return false;
            return true;
        }
    }
}
