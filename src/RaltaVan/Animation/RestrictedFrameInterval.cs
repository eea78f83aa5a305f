/*
 * Serializable pair of Min and Max frame numbers, stored without checking their order.
 */
namespace RaltaVan.Animation
{
    [System.Serializable]
    public class RestrictedFrameInterval
    {
        public int Min;
        public int Max;

        public RestrictedFrameInterval(int gMin, int gMax)
        {
            Min = gMin;
            Max = gMax;
        }
    }
}
