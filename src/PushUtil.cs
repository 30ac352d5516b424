/*
 * Values the match server takes for muting another player's chat; 0 means no change.
 */
public static class PushUtil
{
    public enum MuteValue
    {
        NONE = 0,
        BLOCK_ON = 1,
        BLOCK_OFF = 2,
    }
}
