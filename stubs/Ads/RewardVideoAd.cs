// Stand-in for the rewarded-video ad wrapper: a video is always ready, and it plays to its end at once.
using System;

public static class RewardVideoAd
{
    public static bool IsPossibleToShowVideo()
    {
        return true;
    }

    /// <summary>The coin roulette pays through a video, so it is possible while one is ready.</summary>
    public static bool IsPossibleToCoinRoulette()
    {
        return IsPossibleToShowVideo();
    }

    /// <summary>Plays a video; finished hears whether it was watched to the end.</summary>
    public static void ShowVideo(Action<bool> finished)
    {
        finished(true);
    }
}
