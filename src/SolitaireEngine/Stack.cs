/*
 * Core card container: an ordered list of cards with the last entry as the top, plus the stacks it
 * feeds. It builds decks from suits or text notation, shuffles, reads and removes single cards or
 * runs, and checks runs for rank order, suit and color. Reads past either end return a placeholder
 * card instead of throwing. The run methods stop at the first such placeholder, so callers can ask
 * for more cards than exist.
 */
using System;
using System.Collections.Generic;

namespace SolitaireEngine
{
    public enum StackOrientation
    {
        Vertical,
        Horizontal,
    }

    public class Stack
    {
        /// <summary>
        /// Index 0 is the bottom card; TopCard and PopCard work on the last entry.
        /// </summary>
        public List<Card> cards;
        public object gameObject;
        /// <summary>
        /// Other stacks this one feeds. Talon uses them as deal targets and as the source of a
        /// redeal.
        /// </summary>
        public List<Stack> attachments;

        public float x, y;

        public Stack()
        {
            cards = new List<Card>();
            attachments = new List<Stack>();
        }

        /// <summary>
        /// Keeps the given list itself, so later changes made through either side show in both.
        /// </summary>
        public Stack(List<Card> cc)
        {
            cards = cc;
            attachments = new List<Stack>();
        }

        /// <summary>
        /// Copies the card entries of another stack into a new list.
        /// </summary>
        public Stack(Stack stack)
        {
            cards = new List<Card>();
            attachments = new List<Stack>();
            AddStack(stack);
        }

        public Stack(string nota)
        {
            cards = new List<Card>();
            attachments = new List<Stack>();
            AddNotation(nota);
        }

        public int Count
        {
            get { return cards.Count; }
        }

        public int CountOpenCards
        {
            get
            {
                int cnt = 0;
                foreach (Card c in cards)
                    if (c.open) cnt++;
                return cnt;
            }
        }

        public void OpenTopCard()
        {
            Card c = TopCard();
            c.open = true;
        }

        public void AddCard(string c)
        {
            AddNotation(c);
        }

        public void AddStack(string s)
        {
            AddNotation(s);
        }

        /// <summary>
        /// Each space-separated token becomes one card through the Card string constructor.
        /// </summary>
        public void AddNotation(string nota)
        {
            string[] tokens = nota.Split(' ');
            foreach (string token in tokens)
            {
                AddCard(new Card(token));
            }
        }

        public Card AddCard(Card c)
        {
            cards.Add(c);
            return c;
        }

        public Card AddCard(Suit s, Rank r)
        {
            Card c = new Card(s, r);
            cards.Add(c);
            return c;
        }

        /// <summary>
        /// Adds the 13 ranks of one suit in rising order, rank values 1 to 13.
        /// </summary>
        public void AddSuit(Suit s)
        {
            for (int i = 0; i < 13; i++)
            {
                AddCard(s, (Rank)(i + 1));
            }
        }

        /// <summary>
        /// Builds a full 52-card deck, suit by suit in the order shown.
        /// </summary>
        public void AddDeck()
        {
            AddSuit(Suit.Clubs);
            AddSuit(Suit.Diamonds);
            AddSuit(Suit.Spades);
            AddSuit(Suit.Hearts);
        }

        public void AddStack(Stack s)
        {
            foreach (Card c in s.cards)
                AddCard(c);
        }

        public void Clear()
        {
            cards.Clear();
        }

        /// <summary>
        /// Draws cards one at a time at random from a copy of the list and appends them, so the
        /// result holds the same cards in a new order. With no generator given it uses
        /// Rand.Instance.
        /// </summary>
        public void Shuffle(Rand r = null)
        {
            if (r == null) r = Rand.Instance;

            int size = cards.Count;
            List<Card> pool = new List<Card>(cards);
            cards.Clear();
            while(pool.Count>0 && size-->0)
            {
                int i = r.Next() % pool.Count;
                Card c = pool[i];
                cards.Add(c);
                pool.Remove(c);
            }
        }

        /// <summary>
        /// Out of range, including -1 on an empty stack, returns a fresh placeholder card and
        /// leaves the stack unchanged.
        /// </summary>
        public Card CardAt(int idx)
        {
            if (idx < 0 || idx >= cards.Count)
            {
                return new Card();
            }
            return cards[idx];
        }

        public Card this[int idx]
        {
            get { return CardAt(idx); }
        }

        public Stack CardsAt(int idx)
        {
            return CardsAt(idx, -1);
        }

        /// <summary>
        /// Copies the run starting at idx without removing it; a count of -1 asks for the rest.
        /// Reading stops at the first card whose suit is Unknown, which is what CardAt gives past
        /// the end. Example: with 5 cards, idx 2 and count -1 give cards 2, 3 and 4.
        /// </summary>
        public Stack CardsAt(int idx, int count)
        {
            if (count == -1) count = Count;
            List<Card> l = new List<Card>();
            while (count-- > 0)
            {
                Card c = CardAt(idx++);
                if (c.suit != Suit.Unknown) l.Add(c);
                else break;
            }
            return new Stack(l);
        }

        /// <summary>
        /// Returns the first position whose suit and rank match, ignoring open state, or -1.
        /// </summary>
        public int FindCard(Card c)
        {
            for (int i = 0; i < cards.Count; i++)
            {
                Card ic = cards[i];
                if (ic.suit == c.suit && ic.rank == c.rank) return i;
            }
            return -1;
        }

        /// <summary>
        /// With no match, index -1 makes this return a placeholder and remove nothing.
        /// </summary>
        public Card RemoveCard(Card c)
        {
            return RemoveCardAt(FindCard(c));
        }

        public Card RemoveCardAt(int idx)
        {
            Card c = CardAt(idx);
            if (idx >= 0 && idx < cards.Count)
            {
                cards.RemoveAt(idx);
            }
            return c;
        }

        public Stack RemoveCardsAt(int idx)
        {
            return RemoveCardsAt(idx, -1);
        }

        /// <summary>
        /// Removes at the same index on each pass because later cards shift down. Example: 5 cards
        /// with idx 2 and count -1 remove cards 2, 3 and 4, in order.
        /// </summary>
        public Stack RemoveCardsAt(int idx, int count)
        {
            if (count == -1) count = Count;
            List<Card> l = new List<Card>();
            while (count-- > 0)
            {
                Card c = RemoveCardAt(idx);
                if (c.suit != Suit.Unknown) l.Add(c);
                else break;
            }
            return new Stack(l);
        }

        public Card TopCard()
        {
            return CardAt(Count - 1);
        }

        /// <summary>
        /// On an empty stack this returns a placeholder and removes nothing.
        /// </summary>
        public Card PopCard()
        {
            int i = Count - 1;
            Card c = CardAt(i);
            RemoveCardAt(i);
            return c;
        }

        /// <summary>
        /// Moves the run from idx to the top onto toStack, keeping its order.
        /// </summary>
        public void MoveCards(int idx, Stack toStack)
        {
            Stack s = RemoveCardsAt(idx, Count);
            toStack.AddStack(s);
        }

        //  count numbers of close cards
        public int CountCloseCards()
        {
            int count = 0;
            foreach (Card c in cards)
            {
                if (!c.open) count++;
            }
            return count;
        }

        /// <summary>
        /// True when each card is one rank above the one before it; empty and single-card stacks
        /// pass. An Unknown previous rank skips the check. Example: 3 4 5 passes, 3 5 fails.
        /// </summary>
        public bool IsAscendingRank()
        {
            Rank prev = Rank.Unknown;
            foreach (Card c in cards)
            {
                if (prev != Rank.Unknown && prev + 1 != c.rank) return false;
                prev = c.rank;
            }
            return true;
        }

        public bool IsDescendingRank()
        {
            Rank prev = Rank.Unknown;
            foreach (Card c in cards)
            {
                if (prev != Rank.Unknown && prev - 1 != c.rank) return false;
                prev = c.rank;
            }
            return true;
        }

        /// <summary>
        /// Each neighbor may step up or down one rank, and directions may mix, so 5 6 5 passes.
        /// </summary>
        public bool IsAscendingOrDescendingRank()
        {
            Rank prev = Rank.Unknown;
            foreach (Card c in cards)
            {
                if (prev != Rank.Unknown
                    && prev - 1 != c.rank
                    && prev + 1 != c.rank) return false;
                prev = c.rank;
            }
            return true;
        }

        public bool IsSameSuit()
        {
            Suit preSuit = Suit.Unknown;
            foreach (Card c in cards)
            {
                if (preSuit != Suit.Unknown && preSuit != c.suit) return false;
                preSuit = c.suit;
            }
            return true;
        }

        // Cards are same rank
        public bool IsSameRank()
        {
            Rank prev = Rank.Unknown;
            foreach (Card c in cards)
            {
                if (prev != Rank.Unknown && prev != c.rank) return false;
                prev = c.rank;
            }
            return true;
        }

        public bool IsSameColor()
        {
            SuitColor prevSuit = SuitColor.Unknown;
            foreach (Card c in cards)
            {
                if (prevSuit != SuitColor.Unknown && prevSuit != c.GetColor()) return false;
                prevSuit = c.GetColor();
            }
            return true;
        }

        /// <summary>
        /// No two neighbors may share a color. Example: red black red passes, red red fails.
        /// </summary>
        public bool IsAlternatingColors()
        {
            SuitColor prevSuit = SuitColor.Unknown;
            foreach (Card c in cards)
            {
                if (prevSuit != SuitColor.Unknown && prevSuit == c.GetColor()) return false;
                prevSuit = c.GetColor();
            }
            return true;
        }

        /// <summary>
        /// Face-down cards print as ?? so the text hides them; entries are separated by spaces.
        /// </summary>
        public string Print()
        {
            string s = string.Empty;
            foreach (Card c in cards)
            {
                if (s.Length > 0) s += " ";
                if (!c.open)
                {
                    s += "??";
                }
                else
                {
                    s += c.GetNotation();
                }
            }
            return s;
        }
    }

}
