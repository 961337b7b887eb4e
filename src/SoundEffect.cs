/*
 * The sound effects, numbered in the order of SoundEffectsComponent's clip list.
 */
public enum SoundEffect
{
    Click,
    MoveCard,
    Shuffle,
    Deal,
}
