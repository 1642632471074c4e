/*
 * Streets number Preflop 0, Flop 3, Turn 4 and River 5, and Suits number Diamonds 0 through Hearts
 * 3.
 */
namespace ZenreVex.Poker
{
    public enum Streets
    {
        Preflop,
        Flop = 3,
        Turn = 4,
        River
    }

    public enum Suits
    {
        Hearts = 3,
        Spades = 2,
        Clubs = 1,
        Diamonds = 0
    }
}
