/*
 * Plays a one-shot "ready" banner and then closes its own popup. On entry a coroutine places the
 * background and the ready sprite off to the right, tweens them in, holds, and tweens them out to
 * the left. The background, the line particles and the ready sprite share one timeline. The ready
 * sprite trails the background by 0.2 s on the way in and by 0.05 s on the way out. From entry to
 * close the waits add up to 1.35 s.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Spine.Unity;

public class ReadyRibbonPopupHandler : MonoBehaviour, IHandlerBase, IPopupWnd
{
    [SerializeField] private Camera cam;
    [SerializeField] private GameObject curtain;
    public tk2dSprite bg;
    public tk2dSprite ready;
    public LineParticle lineParticle;
    public SkeletonAnimation bubbleAnimator;
    
    public void DoDataExchange()
    {
        
    }

    public void OnEnterPopup(object param)
    {
        // No parameter is read, and all state is reset at the start of the coroutine, so each
        // entry replays the same animation.
        StartCoroutine(CoReadyRibbonPopupAnimation());
    }

    public void OnLeavePopup()
    {
        
    }
    

    private IEnumerator CoReadyRibbonPopupAnimation()
    {
        BMSoundHelper.Play("play_ready");
        bubbleAnimator.state.SetAnimation(0, "animation", false);
        // Starting state: the background sits 15 units to the right and fully transparent, and the
        // ready sprite is squashed to zero height at alpha 125 of 255.
        bg.transform.localPosition = Vector3.right * 15;
        bg.transform.localScale = new Vector3(1, 1, 1);
        ready.transform.localScale = new Vector3(1, 0, 1);
        bg.color = new Color32(255, 255, 255, 0);
        ready.color = new Color32(255, 255, 255, 125);
        // The extra Vector3.back keeps the ready sprite one unit apart from the background on z,
        // and every later position tween of the ready sprite keeps that offset.
        ready.transform.localPosition = Vector3.right * 15 + Vector3.back;
        

        HOTween.To(bg.transform,0.4f, new TweenParms().Prop("localPosition", Vector3.zero));
        HOTween.To(bg, 0.4f, new TweenParms().Prop("color", new Color(1,1,1,1)));
        HOTween.To(bg.transform, 0.4f, new TweenParms().Prop("localScale", new Vector3(1,1,1)));
        
        for ( int i = 0; i < lineParticle.particleList.Count; ++i)
        {
            // Alpha is zeroed before each fade-in so the particles always start invisible, even on
            // a repeated entry.
            lineParticle.particleList[i].color = new Color32(255, 255, 255, 0);
            HOTween.To(lineParticle.particleList[i], 0.4f, new TweenParms().Prop("color", new Color(1,1,1,1)));
        }
     
        yield return new WaitForSeconds(0.2f);
        
        // EaseOutBack with overshoot 1 makes the sprite slide slightly past centre before it
        // settles.
        HOTween.To(ready.transform,0.3f, new TweenParms().Prop("localPosition", Vector3.zero + Vector3.back).Ease(EaseType.EaseOutBack,1f));
        HOTween.To(ready.transform, 0.3f, new TweenParms().Prop("localScale", new Vector3(1,1,1)));
        HOTween.To(ready, 0.3f, new TweenParms().Prop("color", new Color(1,1,1,1)));
       
        yield return new WaitForSeconds(0.8f);
        
        HOTween.To(bg.transform,0.3f, new TweenParms().Prop("localPosition", Vector3.left * 15));
        HOTween.To(bg, 0.3f, new TweenParms().Prop("color", new Color(1,1,1,0)));
        // The exit mirrors the entry: the background slides to x = -15 while it collapses to zero
        // height and fades out.
        HOTween.To(bg.transform, 0.3f, new TweenParms().Prop("localScale", new Vector3(1,0,1)));
        
        for ( int i = 0; i < lineParticle.particleList.Count; ++i)
        {
            HOTween.To(lineParticle.particleList[i], 0.3f, new TweenParms().Prop("color", new Color(1,1,1,0)));
        }
       
        yield return new WaitForSeconds(0.05f);
        
        HOTween.To(ready.transform,0.2f, new TweenParms().Prop("localPosition", Vector3.left * 15 + Vector3.back));
        HOTween.To(ready.transform, 0.2f, new TweenParms().Prop("localScale", new Vector3(1,0,1)));
        HOTween.To(ready, 0.2f, new TweenParms().Prop("color", new Color(1,1,1,0)));
        

        // Waits for the 0.2 s exit tweens of the ready sprite to finish before the popup is
        // removed.
        yield return new WaitForSeconds(0.3f);
        
        Scene.ClosePopup("ReadyRibbonPopup");
    }
    
}
