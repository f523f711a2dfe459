namespace GARVILIX.Infrastructure.Helper
{
    public class Misc
    {
        /// <summary>
        /// returns Substring in Null Handling Manner
        /// </summary>
        /// <param name="originalVal"></param>
        /// <param name="startIndex"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        public static string GetSubstring(string originalVal, int startIndex, int length)
        {
            // Null or empty input gives an empty string, not null.
            if (string.IsNullOrEmpty(originalVal))
                return string.Empty;

            // If the requested range runs past the end, the whole string comes back rather than
            // the part that is available.
            if (startIndex + length > originalVal.Length)
                return originalVal;

            return originalVal.Substring(startIndex, length);
        }
    }
}
