namespace FenteTia.Geometry
{
    public static class SwapUtills
    {
        public static void Swap<T>(ref T a, ref T b)
        {
            (a, b) = (b, a);
        }
    }
}
