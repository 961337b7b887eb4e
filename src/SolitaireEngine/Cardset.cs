/*
 * Builds the table that maps a card-face set to sprite positions. List slot i holds the sprite
 * number for the i-th card from a fixed suit order, followed by four special sprites. LoadIndices
 * picks the filling method by name at run time, so each selectable set needs a public method named
 * after it, and Titles and Count describe the six sets a menu can offer. GetIndex and the indexer
 * read one shared list that every load clears and refills in place.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Linq;

namespace SolitaireEngine
{
    public class Cardset
    {
        /// <summary>
        /// One list is reused by every load, so a reference returned by LoadIndices sees the
        /// contents of later reloads.
        /// </summary>
        private List<int> spriteIndices;

        public Cardset()
        {
            spriteIndices = new List<int>();
        }

        public static string[] Titles
        {
            get
            {
                List<string> setnames = new List<string>();
                setnames.Add("cardset 1");
                setnames.Add("cardset 2");
                setnames.Add("cardset 3");
                setnames.Add("cardset 4");
                setnames.Add("cardset 5");
                setnames.Add("cardset 6");
                return setnames.ToArray();
            }
        }

        /// <summary>
        /// Hard-coded to match the six entries in Titles and the six *_indices methods.
        /// </summary>
        public static int Count
        {
            get
            {
                return 6;
            }
        }

        /// <summary>
        /// Looks up a public instance method named path + "_indices" by reflection, so "cardset2"
        /// runs cardset2_indices. An unknown name logs and falls back to cardset1_indices, so
        /// renaming one of these methods silently turns its set into set 1.
        /// </summary>
        public List<int> LoadIndices(string path)
        {
            string funcName = path+ "_indices";
            MethodInfo mi = GetType().GetMethod(funcName);
            if (mi != null)
            {
                mi.Invoke(this, null);
                return spriteIndices;
            }

            Utility.Log("no spritesheet index loaded");
            cardset1_indices();

            return spriteIndices;
        }

        /// <summary>
        /// A position out of range returns the first entry instead of throwing; a load must have
        /// run first, because an empty list has no first entry.
        /// </summary>
        public int GetIndex(int i)
        {
            if( i < 0 || i >= spriteIndices.Count )
                i = 0;

            return spriteIndices[i];
        }

        public int this[int idx]
        {
            get
            {
                return GetIndex(idx);
            }
        }


        // -------------------------------------
        // index functions for cardsets
        // -------------------------------------

        public enum SpriteIndex
        {
            cardback    = 52,
            placeholder = 53,
            carddesign  = 54,
            shadow      = 0

        }


        public void cardset1_indices()
        {
            Utility.Log("cardset1_indices");
            spriteIndices.Clear();

            Stack stack = new Stack();
            stack.AddSuit(Suit.Spades);
            stack.AddSuit(Suit.Diamonds);
            stack.AddSuit(Suit.Clubs);
            stack.AddSuit(Suit.Hearts);

            // Each slot stores the card's own GetIndex, so the suit order above decides only which
            // slot a card lands in, not the sprite number it holds.
            foreach( Card c in stack.cards )
            {
                spriteIndices.Add( c.GetIndex() );
            }

            spriteIndices.Add(53);     // placeholder
            spriteIndices.Add(52);     // cardback
            spriteIndices.Add(54);     // carddesign
            spriteIndices.Add(0);       // shadow
        }

        public void cardset2_indices()
        {
            Utility.Log("cardset2_indices");
            spriteIndices.Clear();

            Stack stack = new Stack();
            stack.AddSuit(Suit.Hearts);
            stack.AddSuit(Suit.Diamonds);
            stack.AddSuit(Suit.Clubs);
            stack.AddSuit(Suit.Spades);

            foreach (Card c in stack.cards)
            {
                spriteIndices.Add(c.GetIndex());
            }

            spriteIndices.Add(52);     // placeholder
            spriteIndices.Add(53);     // cardback
            spriteIndices.Add(54);     // carddesign
            spriteIndices.Add(0);       // shadow
        }

        /// <summary>
        /// Sets 3 and 6 reuse the layout of set 2, and set 5 reuses set 4; only the log line
        /// differs.
        /// </summary>
        public void cardset3_indices()
        {
            Utility.Log("cardset3_indices");
            cardset2_indices();
        }


        public void cardset4_indices()
        {
            Utility.Log("cardset4_indices");
            spriteIndices.Clear();

            Stack stack = new Stack();
            stack.AddSuit(Suit.Hearts);
            stack.AddSuit(Suit.Diamonds);
            stack.AddSuit(Suit.Spades);
            stack.AddSuit(Suit.Clubs);

            foreach (Card c in stack.cards)
            {
                spriteIndices.Add(c.GetIndex());
            }

            spriteIndices.Add(52);     // placeholder
            spriteIndices.Add(53);     // cardback
            spriteIndices.Add(54);     // carddesign
            spriteIndices.Add(0);       // shadow

        }

        public void cardset5_indices()
        {
            Utility.Log("cardset5_indices");
            cardset4_indices();
        }

        public void cardset6_indices()
        {
            Utility.Log("cardset6_indices");
            cardset2_indices();
        }
    }
}
