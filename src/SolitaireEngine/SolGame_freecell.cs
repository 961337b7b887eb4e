/*
 * Freecell variant that adds multi-card moves through empty free cells and a click fallback into a
 * free cell. CanMove records the source stack in a shared Move. CanBuildWithFreecells and
 * MoveAndBuildWithFreecells read that stack rather than their from argument, so CanMove must be
 * called first.
 */
using System;
using System.Collections.Generic;

namespace SolitaireEngine
{
	public class SolGame_freecell : SolGame
	{
		private Move move;
		
		public SolGame_freecell() : base()
		{
			move = new Move ();
			Utility.Log("customized game freecell");
		}
		
		// ---[ game logic functions
		
		public override bool CanMove(SolStack from, int index)
		{
			move.fromStack = from;
			move.cardIndex = index;
			
			return from.CanMove (index);
		}
		
		public List<SolStack> GetFreeCells()
		{
			// Empty Cell stacks are listed first, then empty Tableau stacks, and that order
			// decides where parked cards go.
			List<SolStack> list = new List<SolStack> ();
			List<Cell> cells = FindStacks<Cell> ();
			
			foreach (Cell cell in cells) {
				if (cell.Count == 0) {
					list.Add (cell);
				}
			}
			
			List<Tableau> tables = FindStacks<Tableau>();
			
			foreach (Tableau table in tables) {
				if (table.Count == 0) {
					list.Add (table);
				}
			}
			
			return list;
		}
		
		// all freecells
		public override bool CanBuildWithFreecells(SolStack to, Stack stack, SolStack from)
		{
			if (to.CanBuild (stack)) {
				return true;
			}
			
			// can't move from freecell - this creates a loop
			if (from is Freecell) {
				return false;
			}
			
			List<SolStack> freeCells = GetFreeCells ();
			
			// Tries the largest run first. With 3 free stacks and 6 source cards, i starts at 3,
			// giving CardsAt(2), the top 4 cards, then tries 3 and then 2 cards.
			for (int i = Math.Min (freeCells.Count, move.fromStack.Count - 1); i > 0; i--) {
				Stack cards = move.fromStack.CardsAt (move.fromStack.Count - 1 - i);
				
				if (to.CanBuild (cards)) {
					return true;
				}
			}
			
			return false;
		}
		
		public override bool MoveAndBuildWithFreecells(SolStack from, int index, SolStack to)
		{
			List<SolStack> freeCells = GetFreeCells ();
			
			for (int i = Math.Min (freeCells.Count, move.fromStack.Count - 1); i > 0; i--) {
				Stack cards = move.fromStack.CardsAt (move.fromStack.Count - 1 - i);
				
				if (to.CanBuild (cards)) {
					
					SaveState();
					
					// Indices are computed when queued but used later. Each step parks the card
					// that will be on top by then into freeCells[j].
					for (int j = 0; j < cards.Count - 1; j++) {
						EnqueueMoveAndBuild (move.fromStack, move.fromStack.Count - 1 - j, freeCells [j]);
					}
					
					EnqueueMoveAndBuild (move.fromStack, move.fromStack.Count - cards.Count, to);
					
					// Parked cards come back in reverse order. With 3 cards A, B, C from the
					// bottom: C goes to cell 0, B to cell 1, A to the target, then B and C follow.
					for (int j = 0; j < cards.Count - 1; j++) {
						EnqueueMoveAndBuild (freeCells [cards.Count - 1 - j - 1], 0, to);
					}
					
					return true;
				}
			}
			
			return false;
		}

		public bool AutoPlayToFreeCell(SolStack s)
		{
			// Callers must pass a non-empty stack, as OnClickCard checks, since the top card is
			// read as Count - 1.
			if (s is Freecell) {
				return false;
			}

			List<Freecell> freecells = FindStacks<Freecell> ();

			foreach (Freecell freecell in freecells) {
				Stack ss = s.CardsAt (s.Count - 1);
				if (CanBuild (freecell, ss, s)) {
					MoveAndBuild (s, s.Count - 1, freecell);
					return true;
				}
			}
			
			return false;
		}
		
		public	override bool OnClickCard(SolStack s)
		{
			if (IsWon ()) {
				return false;
			}
			
			if (s.Count == 0) {
				return false;
			}

			// A click first tries a foundation and only then parks the card in a free cell.
			if (AutoPlayToFoundation (s)) {
				return true;
			}

			if (AutoPlayToFreeCell(s)) {
				return true;
			}
		
			return false;
		}
	}
}
