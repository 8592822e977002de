/*
 * Shows the daily box event. If the event is available, it shows progress, a countdown to local
 * midnight, the received state and either an OK or a Get button; otherwise it shows a notice
 * panel. The countdown runs in a coroutine held in coTime, which is stopped both on entry and on
 * leave so that at most one countdown runs. Collecting shows one sub-popup per pending reward in
 * turn and then closes this popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using TMPro;

public class SpecialQuestPopupHandler : MonoBehaviour, IHandlerBase, IPopupWnd
{
    [SerializeField] private Camera cam;
    [SerializeField] private GameObject curtain;
    public GameObject objReceived;
    public GameObject objNonReceived;
    public GameObject btnOk;
    public GameObject btnGet;
    public GameObject validEvent;
    public GameObject inValidEvent;
    public TextMeshPro reciveMessage;

    public TextMeshPro remainTime;
    public EventProgress progress;

    private Coroutine coTime;

    public void DoDataExchange()
    {
    }

    public void OnEnterPopup(object param)
    {
        // Stopping any previous timer first prevents a second countdown when the popup is entered
        // again without leaving.
        if (coTime != null)
        {
            StopCoroutine(coTime);
            coTime = null;
        }

        if (SpecialEvent.IsAvailableSpecial())
        {
            InitVaildSpecialEvent();
            InitBtn();
        }
        else
        {
            InitNoticeSpecialEvent();
        }
    }

    public void OnLeavePopup()
    {
        if (coTime != null)
        {
            StopCoroutine(coTime);
            coTime = null;
        }
    }

    private void InitVaildSpecialEvent()
    {
        validEvent.SetActive(true);
        inValidEvent.SetActive(false);

        progress.InitProgress();

        coTime = StartCoroutine(CoTimeAnimation());

        // Only reward slot 1 decides whether the received or the non-received object is shown.
        bool isReceived = SpecialEvent.IsRewardReceived(1);
        objReceived.SetActive(isReceived);
        objNonReceived.SetActive(!isReceived);

        if (SpecialEvent.IsTomorrowActive)
            reciveMessage.text = "You have completed today's box collecting.\nCome back tomorrow\nfor more Christmas boxes!";
        else
            reciveMessage.text = "You have collected all of Christmas boxes!";
    }

    private void InitBtn()
    {
        // Get replaces OK whenever reward slot 0 or slot 1 has something to collect.
        bool isReceiveAnyReward = SpecialEvent.IsRewardExists(0) || SpecialEvent.IsRewardExists(1);
        btnOk.SetActive(!isReceiveAnyReward);
        btnGet.SetActive(isReceiveAnyReward);
    }

    private void InitNoticeSpecialEvent()
    {
        validEvent.SetActive(false);
        inValidEvent.SetActive(true);
    }

    private void OnClickClosePopup()
    {
        BMSoundHelper.Play("common_button");
        Scene.ClosePopup("SpecialQuestPopup");
    }

    private void OnEscape()
    {
        OnClickClosePopup();
    }

    private IEnumerator CoGetItem()
    {
        BMSoundHelper.Play("common_button");

        var reward1 = SpecialEvent.GetReward(0);
        var reward2 = SpecialEvent.GetReward(1);

        List<SpecialReward> rewards = new List<SpecialReward>();
        if (reward1 != null) rewards.Add(reward1);
        if (reward2 != null) rewards.Add(reward2);

        // Rewards are shown strictly one at a time: the close callback drops the front entry and
        // releases the wait, so the next pass shows the next reward. With no rewards the loop is
        // skipped and the popup closes after one frame.
        while (rewards.Count > 0)
        {
            bool isClose = false;
            Scene.ShowPopup("SpecialQuestSubPopup", rewards[0], delegate(object close)
            {
                rewards.RemoveAt(0);
                isClose = true;
            });

            while (!isClose)
            {
                yield return new WaitForEndOfFrame();
            }
        }

        yield return new WaitForEndOfFrame();
        Scene.ClosePopup("SpecialQuestPopup");
    }

    private IEnumerator CoTimeAnimation()
    {
        while (true)
        {
            var currentTime = System.DateTime.Now;
            var tomorrow = currentTime.AddDays(1);
            // Truncating tomorrow to 00:00:00 gives the next local midnight; at 22:30:15 the gap
            // is 01:29:45.
            tomorrow = new System.DateTime(tomorrow.Year, tomorrow.Month, tomorrow.Day, 0, 0, 0);
			var gap = tomorrow - currentTime;
			// Hours, Minutes and Seconds are the components of the gap, not its totals.
			remainTime.text = string.Format("{0:00}:{1:00}:{2:00}", gap.Hours, gap.Minutes, gap.Seconds);
			
            // The text refreshes once a second until the coroutine is stopped from outside.
            yield return new WaitForSeconds(1.0f);
        }
    }
}
