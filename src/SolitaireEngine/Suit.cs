/*
 * Card suits, numbered in the order of the notation string "?HDSC". None is the suit of the blank
 * placeholder card and equals Unknown.
 */
namespace SolitaireEngine
{
    public enum Suit
    {
        Unknown = 0,
        None = Unknown,
        Hearts,
        Diamonds,
        Spades,
        Clubs,
    }
}
