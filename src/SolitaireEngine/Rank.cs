/*
 * Card ranks, numbered in the order of the notation string "?A23456789XJQK", so Ace is 1 and King
 * is 13. None is the rank of the blank placeholder card and equals Unknown.
 */
namespace SolitaireEngine
{
    public enum Rank
    {
        Unknown = 0,
        None = Unknown,
        Ace,
        Two,
        Three,
        Four,
        Five,
        Six,
        Seven,
        Eight,
        Nine,
        Ten,
        Jack,
        Queen,
        King,
    }
}
