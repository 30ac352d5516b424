/*
 * The focused node of the item tree in the dictionary: the top item, two middle ones, four bottom
 * ones, numbered in that order so that FOCUS_TOP + n reaches the n-th middle and FOCUS_TOP + 2 + n
 * the n-th bottom node.
 */
public enum FOCUS_STATE
{
    FOCUS_TOP = 0,
    FOCUS_MID1,
    FOCUS_MID2,
    FOCUS_BOT1,
    FOCUS_BOT2,
    FOCUS_BOT3,
    FOCUS_BOT4,
}
