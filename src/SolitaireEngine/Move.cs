/*
 * Records one move of cards from one stack, starting at cardIndex, to another stack, along with
 * its type. Print logs the moving cards, the target stack, and a summary line with both stack ids.
 */
using System.Collections.Generic;
/// <summary>
/// Use on animating card during game mode (auto, etc), also used on game solver algo.
/// </summary>

namespace SolitaireEngine
{
    public class Move
    {
        public enum MoveType
        {
            Move, Deal, OpenTop,
        }

        public SolStack fromStack;
        /// <summary>
        /// Index in fromStack of the first card moved; the run goes from there to the top.
        /// </summary>
        public int cardIndex;
        public SolStack toStack;
        public MoveType moveType;

        public Move()
        {
        }

        public void Print()
        {
            string s = "type:" + moveType;
            if (fromStack != null)
            {
                Utility.Log("from:");
                Stack stk = fromStack.CardsAt(cardIndex);
                stk.Print();
                s = s + " >from: " + fromStack.id;
            }
            if (toStack != null)
            {
                Utility.Log("to:");
                toStack.Print();
                s = s + " >to: " + toStack.id;
            }
            Utility.Log(s);
        }
    }
}
