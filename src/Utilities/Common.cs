using System;

namespace GW2Plotty.Utilities
{
    public static class Common
    {
        private static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// Whole seconds since 1970-01-01 UTC.
        /// </summary>
        public static long ToUnixTime(DateTime time)
        {
            return (long)(time.ToUniversalTime() - UnixEpoch).TotalSeconds;
        }

        /// <summary>
        /// The number in the text, or 0 when the text is no number.
        /// </summary>
        public static int GetInt(string text)
        {
            int result;
            return int.TryParse(text, out result) ? result : 0;
        }
    }
}
