/*
 * Shared 0.001 multiplier that WallComponent uses to turn model lengths into metres.
 */
namespace StbToGH.Utility
{
    static class Setting
    {
        public static double ScaleFactor = 0.001;
    }
}
