using UnityEngine;

/// <summary>
/// Pays rewardCount of missionReward after needCount plays.
/// </summary>
public class SpecialReward {
    public int needCount = 30;  // 참여횟수
    public string missionReward = "bunnycoin"; // 미션 타입
    public int rewardCount = 15; // 미션 보상
}
