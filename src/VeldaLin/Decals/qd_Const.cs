/*
 * Lists power-of-two atlas sizes from 32 to 8192, with string labels at matching indices.
 */
namespace VeldaLin.Decals
{
    public static class qd_Const
    {
        public static int[] ATLAS_SIZES =
        {
            32, 64, 128, 256, 512, 1024, 2048, 4096, 8192
        };

        public static string[] ATLAS_SIZES_STRING =
        {
            "32", "64", "128", "256", "512", "1024", "2048", "4096", "8192"
        };
    }
}
