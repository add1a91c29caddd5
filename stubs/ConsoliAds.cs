// Stand-in for the ConsoliAds ad SDK: showing an interstitial prints which slot showed.
using System;

public class ConsoliAds
{
    public static readonly ConsoliAds Instance = new ConsoliAds();

    public void ShowInterstitial(int sceneIndex) { Console.WriteLine("interstitial ad " + sceneIndex + " shown"); }
}
