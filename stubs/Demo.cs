// Stand-in for the ad service: it shows no ads, it only prints what it was asked to do.
public static class Demo
{
    public static void HideAds() => Console.WriteLine("ads: hidden");
    public static void ShowAds() => Console.WriteLine("ads: shown");
    public static void MoveAdToBottomMiddle() => Console.WriteLine("ads: moved to the bottom middle");
}
