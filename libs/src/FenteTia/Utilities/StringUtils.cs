namespace FenteTia.Utilities
{
    public static class StringUtils
    {
        /// <summary>The parts of <paramref name="text"/> between the separators, trimmed, without empty ones.</summary>
        public static List<string> SplitByCharToList(this string text, char separator = ';') =>
            (text ?? string.Empty).Split(separator).Select(s => s.Trim()).Where(s => s.Length > 0).ToList();
    }
}
