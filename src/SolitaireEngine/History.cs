/*
 * Keeps an undo/redo list of whole-table snapshots for a SolGame. Save writes each stack as a
 * marker, 3000 plus the stack's position, followed by the hashes of its cards. Restore replays a
 * snapshot by clearing each marked stack and adding rebuilt cards. Undo and Redo move currentIndex
 * through the list, and after an undo it points one below the snapshot on the table.
 */
using System;
using System.Collections.Generic;

namespace SolitaireEngine
{
	public class History
	{
        SolGame game;
        List<List<int>> states;
        int currentIndex;

        public History(SolGame g)
		{
            states = new List<List<int>>();
            game = g;
		}

        public void Clear()
        {
            states.Clear();
            currentIndex = 0;
        }

        bool _compareStates( List<int> state1, List<int> state2)
        {
            if (state1.Count != state2.Count)
                return false;

            for (int i = 0; i < state1.Count; ++i)
                if (state1[i] != state2[i])
                    return false;

            return true;
        }

        public List<int> Save()
        {

            List<SolitaireEngine.SolStack> stacks = game.stacks;

            List<int> state = new List<int>();

            // clear all useless states
            while (states.Count - 1 > currentIndex)
                states.RemoveAt(currentIndex + 1);

            // Markers start at 3000, above any card hash for suits 0-4 and ranks 0-13 (at most
            // 4*20 + 13 + 1000 = 1093), so Restore can tell the two apart.
            int idx = 3000;
            foreach ( SolStack st in stacks )
            {
                state.Add(idx++);
                foreach (Card c in st.cards )
                    state.Add( c.GetHash() );

            }

            states.Add(state);
            currentIndex = states.Count - 1;
            return state;
        }

        public bool Restore(int restoreIndex = -1)
        {
            List<SolStack> stacks = game.stacks;
            if (states.Count == 0)
                return false;

            if (restoreIndex < 0 || restoreIndex > states.Count - 1)
                return false;

            List<int> state = states[restoreIndex];
            SolStack stack = null;
            foreach ( int i in state )
            {
                if( i >= 3000 )
                {
                    int idx = i - 3000;
                    if (idx >= 0 && idx < stacks.Count)
                    {
                        stack = stacks[idx];
                        stack.Clear();
                    }

                    continue;
                }

                if (stack == null)
                    return false;

                // Cards are rebuilt from their hashes only, so the old cards' gameObject, position
                // and delayAnimation are not carried over.
                Card c = new Card();

                c.SetHash(i);
                stack.AddCard(c);
            }

            return true;
        }

        public bool Undo()
        {
            // At the newest snapshot, the live table is saved first so Redo can return to it. With
            // states [A,B] and index 1, Undo saves C, moves the index to 2 and then 1, restores B
            // and leaves the index at 0. Redo then restores index 2, which is C, and sets the
            // index to 1.
            if ( currentIndex == states.Count -1 )
            {
                Save();
                --currentIndex;
            }

            if (!Restore(currentIndex))
                return false;

            --currentIndex;
            return true;
        }

        public bool Redo()
        {
            if (!Restore(currentIndex + 2))
                return false;

            ++currentIndex;
            return true;
        }

        public int Count
        {
            get 
            { 
                return states.Count; 
            }
        }

    }
}
