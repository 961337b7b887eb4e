/*
 * Runs one solitaire game. It picks a game-specific subclass by name, loads the layout through the
 * interpreter, and deals from a seeded random source. It then applies player and automatic moves
 * to the list of stacks. Moves can run at once or go into a FIFO queue that the UI drains one step
 * per HasQueuedMoves call, and each step may queue further steps. Timing, move count, win state
 * and a read-and-clear redraw flag are kept alongside for the UI.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace SolitaireEngine
{
	// Represents a game of solitaire and its implementation of game-specific logic
	public class SolGame : GameInfo
	{
		/// <summary>
		/// When non-zero, NewGame ignores its seed argument and always deals this seed.
		/// </summary>
		int testSeed = 0; // used for testing

		/// <summary>
		/// When false, NewGame does not pick a random seed for seed 0 and passes a null random
		/// source to the init commands.
		/// </summary>
		public bool seededGame=true;

		// utility objects
		public Solver solver;
		public History history;
		public List<SolStack> stacks;

		public float time;

		// private
		private bool isWon;
		/// <summary>
		/// Read-and-clear flag: RequiresGraphicsUpdate returns it and then resets it, so each
		/// redraw request is reported once.
		/// </summary>
		private bool requiresGraphicsUpdate; // this tells UI to redraw whole state

		// ----[ move queuing
		private List<Move> queuedMoves;
		private int moves=0;

		// ----[ utility vars
		private float lastUpdateTime=0f;

		// ---[ game parameters
		private bool didMoveToFoundation=false;
		private Rand gameRandom;
		private int currentSeed;
		private Interpreter interpreter;

		public SolGame()
		{
			interpreter=new Interpreter(this);
			history=new History(this);
			solver=new Solver(this);
			gameRandom=new Rand ();
			stacks=new List<SolStack> ();
			queuedMoves=new List<Move> ();
		}

		// ---[ statics

		public static SolGame InstantiateGame(string game, string gameClass)
		{
			// The subclass is looked up by name in the namespace of Card. For example, game
			// "freecell_easy.txt" with a null gameClass gives prefix "freecell" and type
			// "SolitaireEngine.SolGame_freecell". If no type with that name is found, a plain
			// SolGame is returned.
			string n = typeof(Card).Namespace;

			// Appending "_" before splitting makes element 0 the whole name when it has no
			// underscore.
			string prefix = (game + "_").Split ('_') [0];

			if (gameClass == null) {
				gameClass = prefix;
			}

			string klass = n + ".SolGame_" + gameClass.ToLower ().Replace (".txt", string.Empty
				);
			string defaultKlass = n + ".SolGame_" + prefix.ToLower().Replace (".txt", string.Empty);

			Type t = Type.GetType (klass);

			if (t == null) {
				t = Type.GetType (defaultKlass);
			}
			
			if (t != null) {
				return (SolGame)Activator.CreateInstance (t);
			}

			return new SolGame ();
		}

		// ----[ file parser

		public bool LoadFile(string path)
		{
			string contents = string.Empty;

			try
			{
				StreamReader sr = new StreamReader(path);

				while (!sr.EndOfStream) {
					// Every line is trimmed and lower-cased before the interpreter sees it, so the
					// file content is case-insensitive.
					string line = sr.ReadLine ().Trim().ToLower();
					
					contents = contents + line + "\n";
				}
				sr.Close();
			}
			catch (IOException x)
			{
				Utility.Log ("Error " + x.Message);
				return false;
			}

			return LoadText (contents);
		}

		public bool LoadText(string text)
		{
			return interpreter.LoadText (text);
		}

		public string Print()
		{
			string stackStr = string.Empty;

			int j = 0;
			foreach (SolStack s in stacks) {
				// The post-increment inside the concatenation numbers the stacks from 0 in list
				// order.
				stackStr=stackStr+string.Empty+j+++". "+s.ToString()+"("+s.x+","+s.y+")\n";
				stackStr+=s.Print()+"\n";
			}

			Utility.Log (stackStr);

			return stackStr;
		}

		public void PrintRules()
		{
			int j = 0;
			foreach (SolStack s in stacks) {
				Utility.Log(string.Empty+j+++". "+s.ToString()+"("+s.x+","+s.y+")");
				Utility.PrintObject(s.buildRule);
				Utility.PrintObject(s.moveRule);
				Utility.PrintObject(s.winRule);
			}
		}

		// ----[ stack finders

		public SolStack StackAt(int idx)
		{
			if (idx >= stacks.Count) {
				return null;
			}

			return stacks [idx];
		}

		public T StackAt<T>(int idx)
		{
			// Returns default(T) both when the index is past the end and when the stack there is
			// not a T.
			if (idx < stacks.Count) {
				object s = stacks [idx];

				if (s is T) {
					return (T)s;
				}
			}

			return default(T);
		}

		public T FindStack<T>()
		{
			// Returns the first match in stack-list order, so with several stacks of type T the
			// earliest one wins.
			foreach (object s in stacks) {
				if (s is T) {
					return (T)s;
				}
			}

			return default(T);
		}

		public List<T> FindStacks<T>()
		{
			List<T> list=new List<T>();

			foreach (object s in stacks) {
				if (s is T) {
					list.Add((T)s);
				}
			}

			return list;
		}

		// ----[ default implementation of game-specific stuff

		public virtual bool CanDeal()
		{
			Talon t=FindStack<Talon> ();

			return t != null && t.CanDeal ();
		}

		// ----[ interfaces into engine

		public	bool RequiresGraphicsUpdate()

		{
			// Returns the current flag and clears it in the same call, so a second call returns
			// false until something sets the flag again.
			bool r = requiresGraphicsUpdate;
			requiresGraphicsUpdate=false;
			return r;
		}

		public void SaveState()
		{
			// No snapshot is taken while queued moves remain. A queued compound move is then
			// undone as one step, using the snapshot taken before its steps were queued.
			if (queuedMoves.Count > 0) {
				return;
			}

			history.Save();
		}

		public bool Undo()
		{
			return history.Undo();
		}

		public bool Redo()
		{
			return history.Redo();
		}

		public bool HasQueuedMoves()
		{
			// Despite its name, this removes and runs one queued move per call. It returns false
			// only when the queue is empty or a move is rejected.
			if (queuedMoves.Count == 0) {
					return false;
				}
			Move m=queuedMoves[0];
			queuedMoves.RemoveAt (0);

			// MoveAndBuild queues its own OpenTop step for the source stack, so the card under a
			// moved run turns face up on the next call.
			if (m.moveType == Move.MoveType.Move && !MoveAndBuild (m.fromStack, m.cardIndex, m.toStack)) {
				// If the move was rejected, do not try to play the rest of the queued moves.
				queuedMoves.Clear();
				return false;
			}

			if (m.moveType == Move.MoveType.OpenTop) {
				m.fromStack.OpenTopCard ();
			}

			// OnUpdate may queue autofill moves here, which then run on later calls.
			OnUpdate ();
			CheckWin ();
			requiresGraphicsUpdate = true;

			return true;
		}

		public bool CanAutoPlay()
		{
			// Reports whether the last MoveAndBuild landed on a Foundation, then clears the flag
			// so it is reported only once.
			bool r=didMoveToFoundation;
			didMoveToFoundation = false;
			return r;
		}

		public bool AutoPlay()
		{
			// try to move stuff to foundation
			foreach (SolStack s in stacks) {
				if (s is Foundation) {
					continue;
				}
				if (!s.TopCard().open) {
					continue;
				}
				if(AutoPlayToFoundation(s)) {
					return true;
				}
			}

			return false;
		}

		// ----[ overriden & virtual functions

		// ---[ user interface functions

		public virtual bool NewGame(int seed=0)
		{
			if (testSeed != 0) {
				seed = testSeed;
				Utility.Log("Testing with seed:"+seed);
			}

			// Seed 0 means "pick one": it draws from the shared Rand instance, and the chosen seed
			// is stored so Restart replays the same deal.
			if (seed == 0 && seededGame) {
				seed=Rand.Instance.Next ();
			}

			gameRandom.Reinitialise (seed);
			currentSeed = seed;

			moves = 0;
			time = 0f;
			didMoveToFoundation = false;

			// Queue and history are cleared before the init commands run, so no stale move or undo
			// step survives into the new deal.
			queuedMoves.Clear ();

			Utility.Log ("game seed:" + seed);

			history.Clear ();

			isWon = false;
			requiresGraphicsUpdate = true;

			interpreter.RunInitCommands (seededGame ? gameRandom : null);

			Talon t = FindStack<Talon> ();
			if (t != null) {
				if (t.Count == 0) {
					t.hidden = true; // nothing to see here if the talon is empty
				}
			}

			return true;
		}

		public virtual void Restart()
		{
			NewGame (currentSeed);
		}

		public virtual bool ReshuffleAndDeal()
		{
			// Refused while queued moves are still running. SaveState runs before the talon
			// changes so Undo restores the pre-deal layout.
			if (queuedMoves.Count > 0) {
				return false;
			}

			if (!CanDeal ()) {
				Utility.Log ("No more redeals");
				return false;
			}

			SaveState ();

			Talon t=FindStack<Talon> ();
			if (t != null) {
				t.ReshuffleAndDeal();
			}

			OnUpdate ();

			requiresGraphicsUpdate = true;
			moves++;
			CheckWin ();

			return true;
		}

		// ---[ game logic functions

		public virtual bool CanMove(SolStack from, int index)
		{
			// cards face down are NOT always moveable
			return from.CanMove (index);
		}

		public virtual bool CanBuild(SolStack to, Stack stack, SolStack from)
		{
			// Trims the passed stack in place down to one card, so the caller's stack object is
			// changed and should be a copy such as a CardsAt result.
			if (from.moveRule.singleCardOnly) {
				while (stack.Count > 1) {
					stack.PopCard();
				}
			}

			return to.CanBuild (stack);
		}

		// queues a move and returns it
		public Move EnqueueMoveAndBuild(SolStack from, int index, SolStack to)
		{
			Move m=new Move();

			m.fromStack=from;
			m.cardIndex=index;
			m.toStack=to;
			// Appended to the end; HasQueuedMoves runs entries in FIFO order.
			queuedMoves.Add (m);

			Utility.Log("queue:"+queuedMoves.Count);

			return m;
		}

		public virtual bool MoveAndBuild(SolStack from, int index, SolStack to)
		{
			SaveState ();

			// -1 is the count passed to RemoveCardsAt unless the source's move rule allows single
			// cards only, where it is 1.
			int n = -1;

			if (from.moveRule.singleCardOnly) {
				n=1;
			}

			to.AddStack(from.RemoveCardsAt(index, n));
			didMoveToFoundation = to is Foundation;

			moves++;

			// The reveal of the source's new top card is queued instead of done here, so it
			// happens on the next HasQueuedMoves step.
			Move mo=EnqueueMoveAndBuild (from, 0, null);
			mo.moveType = Move.MoveType.OpenTop;

			return true;
		}

		public virtual bool CheckWin()
		{
			// Every stack's own win rule must pass; with no stacks this returns true. isWon is
			// only reset by NewGame.
			foreach (SolStack s in stacks) {
				if (!s.CheckWin()) {
					return false;
				}
			}

			isWon = true;
			return true;
		}

		public virtual bool IsWon()
		{
			return isWon;
		}

		public virtual int Score()
		{
			return 0;
		}

		// ---[ freecell specific

		public virtual bool CanBuildWithFreecells(SolStack to, Stack stack, SolStack from)
		{
			return false;
		}

		public virtual bool MoveAndBuildWithFreecells(SolStack from, int index, SolStack to)
		{
			return false;
		}

		// ---[ input event handling

		// returns true if moved to foundation
		public bool AutoPlayToFoundation(SolStack s)
		{
			if (IsWon ()) {
				return false;
			}
			
			if (s.Count == 0) {
				return false;
			}

			List<Foundation> foundations = FindStacks<Foundation> ();

			foreach (Foundation foundation in foundations) {
				// CardsAt(Count - 1) yields the top card as a stack; the foundations are tried in
				// list order.
				Stack ss = s.CardsAt (s.Count - 1);
				if (CanBuild (foundation, ss, s)) {
					if(MoveAndBuild (s, s.Count - 1, foundation)) {
						return true;
					}
				}
			}

			return false; // not moved to foundation
		}

		public virtual bool OnClickCard(SolStack s)
		{
			return AutoPlayToFoundation (s);
		}

		public virtual void OnSelectCard()
		{
			Utility.Log ("OnSelectCard");
			if (CardComponent.SelectedInstance != null) {
				Utility.Log (CardComponent.SelectedInstance.GetComponent<CardComponent>().card.GetNotation());
			}
		}

		public virtual void OnUpdate()
		{
			// stacks with autofill
			foreach (SolStack s in stacks) {
				// An empty autofill stack takes the top card of its first non-empty attachment,
				// through the move queue.
				if (s.Count == 0 && s.autofill && s.attachments.Count > 0) {
					foreach(SolStack a in s.attachments) {
						if(a.Count > 0) {
							EnqueueMoveAndBuild(a, a.Count-1, s);
							break;
						}
					}
				}
			}
			
			// flag 'startBaseCard' must be set on all foundations!

			List<Foundation> foundations = FindStacks<Foundation> ();
			// The first foundation's startBaseCard decides for all of them. Each baseRank becomes
			// the bottom-card rank of the first non-empty foundation, or Rank.Unknown while all
			// are empty.
			if (foundations.Count > 0 && foundations[0].buildRule.startBaseCard) {
				
				Rank r=Rank.Unknown;
				
				foreach (Foundation foundation in foundations) {
					if(foundation.Count > 0) {
						r=foundation[0].rank;
						break;
					}
				}
				
				foreach (Foundation foundation in foundations) {
					foundation.baseRank=r;
				}
			}

		}

		public float UpdateTime(float currentTime)
		{
			// The clock runs only after the first move. A gap over 2 seconds counts as 0: if the
			// last update was at 0 and the first move comes at 30, d = 30 is dropped.
			if (moves > 0) {
				float d=currentTime - lastUpdateTime;
				lastUpdateTime=currentTime;
				
				if(d > 2) { // accounting for startup
					d=0;
				}
				
				time += d;
			}

			return time;
		}

		// ---[ query 

		public float Time {
			get { return time; }
		}

		public int Moves {
			get { return moves; }
		}

		// --[ sanity checks

		public void VerifyGame(string marker)
		{
			int cards = 0;

			// Logs stacks placed outside width or height and any total card count that is not a
			// multiple of 52.
			foreach (SolStack s in stacks) {
				cards+=s.Count;
				if(s.x >= width)
				{
					Utility.Log (marker + ">>>>>>>>>>>>>> x" + s.x+","+s.y+" -- "+width+" ... "+height);
				}
				
				if(s.y >= height)
				{
					Utility.Log (marker + ">>>>>>>>>>>>>> y" + s.x+","+s.y+" -- "+width+" ... "+height);
				}
			}
			
			if (cards % 52 != 0) {
				Utility.Log (marker + ">>>>>>>>>>>>>> cards:" + cards);
			}
		}
	}
}
