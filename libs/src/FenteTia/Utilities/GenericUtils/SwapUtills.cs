namespace FenteTia.Utilities.GenericUtils
{
    /// <summary>
    /// Swaps two values.
    /// </summary>
    public static class SwapUtills
    {
        public static void Swap<T>(ref T first, ref T second)
        {
            T tmp = first;
            first = second;
            second = tmp;
        }
    }
}
