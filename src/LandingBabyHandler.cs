/*
 * Drops an object onto a point near a target and drives its Spine animations afterwards. Play
 * hides the shadow and starts a coroutine that tweens the object over 1.5 seconds while
 * landing_start plays; after 1.4 seconds the shadow reappears with a theme sprite and landing_end
 * plays. Spine Complete callbacks chain the clips, each removing itself before choosing the next.
 * IsClear decides whether landing_happy loops or returns to landing_idle.
 */
using UnityEngine;
using System.Collections;
using Spine.Unity;
using Holoville.HOTween;

public class LandingBabyHandler : BMRecycler
{
    public SkeletonAnimation babyAnimator;
    public tk2dSprite shadow;
    /// <summary>
    /// When set, an idle object switches to looping landing_happy, both from Update and after
    /// landing_end finishes.
    /// </summary>
    public bool IsClear;

    public LandingBabyHandler() { }

    #region [MonoBehaviour]
    void Update()
    {
        if(IsClear && babyAnimator.AnimationName == "landing_idle")
        {
            babyAnimator.loop = true;
            babyAnimator.AnimationName = "landing_happy";
        }
    }
    #endregion

    #region [properties]

    #endregion

    #region [public functions]
    private GameObject babyPosition;
    public void DoDataExchange()
    {

    }

    public void Play(GameObject _babyPosition)
    {
        shadow.gameObject.SetActive(false);
        babyPosition = _babyPosition;
        base.StartCoroutine(CoLandingAnimation());
    }

    private IEnumerator CoLandingAnimation()
    {
        var seq = new Sequence(new SequenceParms().OnComplete(() =>
        {

        }
          ));

      
        var targetPos = babyPosition.transform.position;
        // Example: target at (0, 5, 10) with y drawn as 4.5 gives z = 10 + (4.5 - 5) / 100 =
        // 9.995, and x is drawn anywhere from -2 to 1.5.
        targetPos.y = Random.Range(targetPos.y -1f , targetPos.y);
        targetPos.z = targetPos.z + ((targetPos.y - babyPosition.transform.position.y)/100f);
        var endPos = new Vector3(Random.Range(targetPos.x -2f , targetPos.x + 1.5f) , targetPos.y , targetPos.z);
        seq.Insert(0f, HOTween.To(gameObject.transform, 1.5f, new TweenParms().Prop("position", endPos).Ease(EaseType.EaseInQuad)));
        seq.Play();

        babyAnimator.state.Complete += EndLandingStart;
        babyAnimator.AnimationName = "landing_start";
        yield return new WaitForSeconds(1.4f);
        shadow.gameObject.SetActive(true);
        // A null or empty theme counts as ocean; any theme other than forest or ocean leaves the
        // shadow sprite unchanged.
        var theme = string.IsNullOrEmpty(DataContainer<Data.Root>.Data.currentPackage.theme) ? "ocean" : DataContainer<Data.Root>.Data.currentPackage.theme;
        if(theme.Equals("forest"))
            shadow.spriteName = "shadow_forest";
        else if(theme.Equals("ocean"))
            shadow.spriteName = "shadow_ocean";
        babyAnimator.state.Complete += EndLandingEnd;
        babyAnimator.AnimationName = "landing_end";
    }

    private void EndLandingStart(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        babyAnimator.state.Complete -= EndLandingStart;
        babyAnimator.AnimationName = "landig";
    }

    private void EndLandingEnd(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        babyAnimator.state.Complete -= EndLandingEnd;
        babyAnimator.loop = true;
        if(IsClear)
        {
            babyAnimator.AnimationName = "landing_happy";
        }
        else
        {
            // Without IsClear, happy plays once and EndHappy then returns the object to looping
            // idle.
            babyAnimator.loop = false;
            babyAnimator.state.Complete += EndHappy;
            babyAnimator.AnimationName = "landing_happy";
        }
    }

    /// <summary>
    /// Waits a random 1.9 to 2.5 seconds, then plays happy once only if the object is idle at that
    /// moment; loop is cleared either way.
    /// </summary>
    public IEnumerator CoHappy()
    {
        float time = Random.Range(1.9f, 2.5f);
        yield return new WaitForSeconds(time);
        babyAnimator.loop = false;
        if (babyAnimator.AnimationName == "landing_idle")
        {
            babyAnimator.state.Complete += EndHappy;
            babyAnimator.AnimationName = "landing_happy";
        }
    }

    private void EndHappy(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        babyAnimator.loop = true;
        babyAnimator.state.Complete -= EndHappy;
        babyAnimator.AnimationName = "landing_idle";
    }    

    #endregion
}
