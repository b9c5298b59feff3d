// Stand-in for Unity Ads: no ad network; an ad is always ready, and is over as soon as it is shown.
namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static bool isShowing => false;

        public static bool IsReady() => true;

        public static void Show() => Debug.Log("Advertisement shown");
    }
}
