using TMPro;
using UnityEngine;

/// <summary>
/// Shows the event quest's progress against the last reward's needCount.
/// </summary>
public class EventProgress : MonoBehaviour
{
    public TextMeshPro count;

    public void InitProgress()
    {
        count.text = string.Format("{0}/{1}", PlayerPrefs.GetInt("EventCompleteCount", 0), SpecialEvent.rewards[SpecialEvent.rewards.Length - 1].needCount);
    }
}
