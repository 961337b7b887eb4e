/*
 * Lists possible tableau moves for the current game. It first finds every movable tableau card
 * that some foundation accepts, then every movable tableau position that some tableau accepts.
 * All checks go through the game's CanMove and CanBuild, so results follow the game's rulesets.
 * The result list is stored and reused by the solver.
 */
using System.Collections.Generic;

namespace SolitaireEngine
{
    public class Solver
    {
        SolGame game;

        /// <summary>
        /// Each FindMoves call clears and refills this list, so a list returned earlier changes on
        /// the next call.
        /// </summary>
        List<Move> moves;

        public Solver(SolGame g)
        {
            game = g;
            moves = new List<Move>();
        }

        /// <summary>
        /// Returns the first stack in the list that the game lets take the run from index to the
        /// top of from. When none does, it returns the type default, which is null for stacks. The
        /// cast through object is needed because T has no constraint.
        /// </summary>
        T CanBuildAt<T>(SolStack from, int index, List<T> to)
        {
            foreach (T s in to)
            {
                Stack stk = from.CardsAt(index);
                if (game.CanBuild((SolStack)(object)s, stk, from)) return s;
            }
            return default(T);
        }

        public List<Move> FindMoves()
        {
            Utility.Log("FindMoves");
            moves.Clear();

            List<Foundation> foundations = game.FindStacks<Foundation>();
            List<Tableau> tableaus = game.FindStacks<Tableau>();
            List<Tableau> targetTableaus = game.FindStacks<Tableau>();

            // find all moves for trying card to each foundation
            foreach (Tableau t in tableaus)
            {
                for (int i = 0; i < t.Count; i++)
                {
                    // Only positions the game lets move are tried on foundations. A hit records
                    // one move, to the first foundation that accepts.
                    if (!game.CanMove(t, i)) continue;

                    Foundation f = CanBuildAt<Foundation>(t, i, foundations);
                    if (f != null)
                    {
                        Move m = new Move();
                        m.fromStack = t;
                        m.cardIndex = i;
                        m.toStack = f;
                        m.moveType = Move.MoveType.Move;
                        moves.Add(m);
                    }
                }
            }

            // then moves onto other tableaus
            foreach (Tableau t in tableaus)
            {
                for (int i = 0; i < t.Count; i++)
                {
                    // Only positions the game lets move are tried, and each yields at most one
                    // move, to the first accepting tableau in list order.
                    if (!game.CanMove(t, i)) continue;

                    Tableau tt = CanBuildAt(t, i, targetTableaus);
                    if (tt != null)
                    {
                        Move m = new Move();
                        m.fromStack = t;
                        m.cardIndex = i;
                        m.toStack = tt;
                        m.moveType = Move.MoveType.Move;
                        moves.Add(m);
                    }
                }
            }

            return moves;
        }

        void Print()
        {
            foreach (Move m in moves)
            {
                m.Print();
            }
        }
    }

}
