/*
 * The color of a suit: hearts and diamonds are red, spades and clubs black.
 */
namespace SolitaireEngine
{
    public enum SuitColor
    {
        Unknown,
        Red,
        Black,
    }
}
