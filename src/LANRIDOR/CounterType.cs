/*
 * Lists the three counter kinds: Scores, Crystals and Xp.
 */
namespace LANRIDOR
{
    public enum CounterType
    {
        Scores,
        Crystals,
        Xp
    }
}
