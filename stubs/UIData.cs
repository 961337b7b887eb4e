/*
 * Stand-in for the ad service the scenes call (UIData._Instance.ShowAd()); no ad network is
 * reached here, so ShowAd shows no ad.
 */
public class UIData
{
    public static UIData _Instance = new UIData();

    public void ShowAd()
    {
    }
}
