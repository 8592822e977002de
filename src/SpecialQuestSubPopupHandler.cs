/*
 * Shows one collected event reward. Entry fills in the message and the reward sprite from the
 * SpecialReward passed in as param. A coroutine then runs a staged reveal: the first icon pops in,
 * bounces and shakes, swells and bursts into particles, and gives way to the reward icon, followed
 * by the message and the button. Either button or Escape simply closes this popup.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using TMPro;
using PriveLio;
using PriveLio.Diagnostics;

public class SpecialQuestSubPopupHandler : MonoBehaviour, IHandlerBase, IPopupWnd
{
    [SerializeField] private Camera cam;
    [SerializeField] private GameObject curtain;
    public GameObject icon1Root;
    public tk2dSprite icon;
    public tk2dSprite icon2;
    public tk2dSprite icon3;
    public tk2dSprite shine;
    public GameObject coloredPaper;
    public TextMeshPro title;
    public TextMeshPro message;
    public GameObject btn;
    public GameObject dropParticle;

    public void DoDataExchange()
    {
    }

    public void OnEnterPopup(object param)
    {
        // A param of another type throws on the cast; a null passes the cast and is caught by the
        // assertion.
        var reward = (SpecialReward) param;
        Debugger.Assert(reward != null, "object is null");

        var item = PriveLio.Context.UncleBill.GetInventoryItemByID(reward.missionReward);
        // Rich-text tags colour and enlarge the count, and a plain "s" is appended when the count
        // is above 1, so 3 of an item named "Gem" reads "3 Gems".
        message.text = string.Format("You got<color=#ffc915><size=10>  {0}  </size></color>{1}", reward.rewardCount,
            reward.rewardCount > 1 ? item.name + "s" : item.name);

        icon3.spriteName = SpecialEvent.GetItemSpriteName(reward.missionReward);
       
        StartCoroutine(CoDailySubPopupAnimation());
    }

    public void OnLeavePopup()
    {
    }

    private void OnClickClose()
    {
        BMSoundHelper.Play("common_button");
        Scene.ClosePopup("SpecialQuestSubPopup");
    }

    private void OnClickOk()
    {
        BMSoundHelper.Play("common_button");
        Scene.ClosePopup("SpecialQuestSubPopup");
    }

    private IEnumerator CoDailySubPopupAnimation()
    {
        // Every element is reset first so each entry replays the reveal from the same hidden
        // state.
        title.transform.localScale = Vector3.zero;
        message.transform.localScale = Vector3.zero;
        icon.gameObject.transform.localScale = Vector3.zero;
        icon2.gameObject.SetActive(false);
        icon2.gameObject.transform.localScale = Vector3.one;
        icon2.color = new Color(1, 1, 1, 1);
        icon3.gameObject.SetActive(false);
        icon3.gameObject.transform.localScale = Vector3.zero;
        shine.gameObject.transform.localScale = Vector3.zero;
        btn.gameObject.transform.localScale = Vector3.zero;
        dropParticle.SetActive(false);
        coloredPaper.SetActive(false);

        title.gameObject.Popup(0.5f);

        yield return new WaitForSeconds(0.1f);

        icon.gameObject.SetActive(true);
        icon.gameObject.Popup(0.5f);

        yield return new WaitForSeconds(0.1f);

        shine.gameObject.Popup(0.5f);

        yield return new WaitForSeconds(0.2f);

        BMSoundHelper.Play("common_congrat");

        var seq = new Sequence();
        // The bounce and the shake both start at time 0 on the same root, so they play together.
        seq.Insert(0, icon1Root.gameObject.Bounce(0.2f, 2, 0.2f));
        seq.Insert(0, icon1Root.gameObject.ShakeRot());
        icon.transform.localRotation = Quaternion.identity;
        seq.Play();

        yield return new WaitForSeconds(0.4f);

        // EaseInBack dips slightly before growing to 1.2, which gives a wind-up before the swap.
        HOTween.To(icon.transform, 0.2f,
            new TweenParms().Prop("localScale", new Vector3(1.2f, 1.2f, 1.2f)).Ease(EaseType.EaseInBack));

        yield return new WaitForSeconds(0.2f);

        // The swap: the first icon hides and icon2 appears at full opacity, then icon2 fades out
        // over 0.4 s while icon3 grows in.
        dropParticle.SetActive(true);
        BMSoundHelper.Play("common_treasure");
        icon.gameObject.SetActive(false);
        icon2.gameObject.SetActive(true);

        yield return new WaitForSeconds(0.2f);

        HOTween.To(icon2, 0.4f, new TweenParms().Prop("color", new Color(1, 1, 1, 0)));

        yield return new WaitForSeconds(0.1f);

        icon3.gameObject.SetActive(true);
        HOTween.To(icon3.transform, 0.4f,
            new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutBack));

        coloredPaper.SetActive(true);
        HOTween.To(message.transform, 0.3f,
            new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutBack));

        yield return new WaitForSeconds(0.2f);

        // From the start of the reveal to this button tween, the waits total 1.5 s.
        HOTween.To(btn.transform, 0.3f,
            new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutBack));
    }


    private void OnEscape()
    {
        Scene.ClosePopup("SpecialQuestSubPopup");
    }
}
