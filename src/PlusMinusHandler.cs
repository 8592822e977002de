/*
 * Pops a plus or minus bubble sprite and floats it away: SetData picks the sprite and calls
 * DoDataExchange, which runs a 0.6-second tween sequence and destroys the object when it
 * completes.
 */
using UnityEngine;
using Holoville.HOTween;

public class PlusMinusHandler : BMRecycler
{
    public tk2dSprite sprite;
    public PlusMinusHandler() { }

    #region [properties]

    #endregion

    #region [public functions]
    public void SetData(BubbleType type)
    {
        // Any type other than Minus gets the plus sprite.
        if(type == BubbleType.Minus)
            sprite.spriteName = "bbl_minus_2";
        else
            sprite.spriteName = "bbl_plus_2";
        
        DoDataExchange();
    }
    public void DoDataExchange()
    {
        gameObject.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        var seq = new Sequence(new SequenceParms().OnComplete(() =>
        {
            PriveLio.Diagnostics.Debugger.Assert(this != null, "PlusMinusHandler  == null");
            if (this != null)
            {
                GameObject.Destroy(gameObject);
            }
            
        }
       ));
        // Timeline: scale 0.5 overshoots to 1.2 by 0.15 s, settles at 1 by 0.3 s, then the object
        // rises half a unit while fading to transparent until 0.6 s.
        seq.Insert(0f, HOTween.To(gameObject.transform, 0.15f, new TweenParms().Prop("localScale", Vector3.one * 1.2f).Ease(EaseType.EaseOutBack)));
        seq.Insert(0.15f, HOTween.To(gameObject.transform, 0.15f, new TweenParms().Prop("localScale", Vector3.one)));

        seq.Insert(0.3f, HOTween.To(gameObject.transform, 0.3f, new TweenParms().Prop("position", gameObject.transform.position + (Vector3.up * 0.5f))));
        seq.Insert(0.3f, HOTween.To(sprite, 0.3f, new TweenParms().Prop("color", new Color(1f, 1f, 1f, 0f))));
        seq.Play();
    }
    #endregion
}
