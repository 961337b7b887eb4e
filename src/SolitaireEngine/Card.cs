/*
 * Represents a playing card by suit, rank and a face-up flag, with layout fields for the scene. It
 * converts the card to and from a two-character notation, a numeric hash that also carries the
 * face-up flag, and a 0-based sprite index. History stores whole tables as these hashes and
 * rebuilds cards with SetHash, so the hash layout must stay stable.
 */
using System;
using System.Security.Cryptography;

namespace SolitaireEngine
{
    public class Card
    {
        public Suit suit;
        public Rank rank;
        public object gameObject;
        public float x;
        public float y;
        public bool open = true;
        public int delayAnimation;

        public Card()
        {

        }

        public Card(Suit s, Rank r)
        {
            suit = s;
            rank = r;
        }

        public Card(string nota)
        {
            SetNotation(nota);
        }

        public Card(int hash)
        {
            SetHash(hash);
        }

        /// <summary>
        /// Packs suit and rank into 13 slots per suit; suit value 2 with rank value 5 gives 1*13 +
        /// 4 = 17.
        /// </summary>
        public int GetIndex()
        {
            return ((int)suit - 1) * 13 + ((int)rank - 1);
        }

        /// <summary>
        /// The position of each character in the lookup string becomes the enum value, and an
        /// unmatched character leaves both fields Unknown; the string needs at least two
        /// characters.
        /// </summary>
        public void SetNotation(string nota)
        {
            suit = Suit.Unknown;
            rank = Rank.Unknown;

            string chSuits = "?HDSC";
            string chRanks = "?A23456789XJQK";

            int ns = chSuits.IndexOf(nota[0]);
            int nr = chRanks.IndexOf(nota[1]);

            if (ns == -1 || nr == -1)
                return;

            suit = (Suit)ns;
            rank = (Rank)nr;
        }

        public string GetNotation()
        {
            int ns = (int)suit;
            int nr = (int)rank;

            // Values outside the lookup strings fall back to position 0, the '?' character.
            if (ns > 4)
                ns = 0;

            if (nr > 13)
                nr = 0;

            string chSuits = "?HDSC";
            string chRanks = "?A23456789XJQK";

            string nota = string.Empty;
            nota += chSuits[ns];
            nota += chRanks[nr];
            return nota;
        }

        /// <summary>
        /// Reverses GetHash: 1045 gives open false, and the remaining 45 splits into suit 45/20 = 2
        /// and rank 45 - 40 = 5.
        /// </summary>
        public void SetHash(int h)
        {
            open = h < 1000;
            if (h >= 1000)
                h -= 1000;

            suit = (Suit)(h / 20);
            rank = (Rank)(h - (int)suit * 20);
        }

        public int GetHash()
        {
            // Rank stays below 20, so the suit fills the twenties; a face-down card adds 1000, so
            // suit 2 rank 5 face down gives 1045.
            int hash = (int)rank + (int)suit * 20;
            if (!open)
                hash += 1000;

            return hash;
        }

        public SuitColor GetColor()
        {
            if (suit == Suit.Hearts || suit == Suit.Diamonds)
                return SuitColor.Red;

            if (suit == Suit.Spades || suit == Suit.Clubs)
                return SuitColor.Black;

            return SuitColor.Unknown;
        }

        public bool IsValid()
        {
            return suit != Suit.Unknown && rank != Rank.Unknown;
        }

        public void Print()
        {
            Utility.Log(GetNotation());
        }
    }
}
