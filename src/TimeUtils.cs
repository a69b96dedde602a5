public static class TimeUtils
{
    /// <summary>
    /// Splits a number of seconds into whole minutes and the remaining seconds: 125 gives 2 and 5.
    /// </summary>
    public static void SecToMinSec(int totalSeconds, out int minutes, out int seconds)
    {
        minutes = totalSeconds / 60;
        seconds = totalSeconds % 60;
    }
}
