/*
 * Shows a signed count that pops and floats away: SetData sets the text and font, then
 * DoDataExchange runs a 0.6-second scale, rise and fade sequence that destroys the object on
 * completion.
 */
using UnityEngine;
using Holoville.HOTween;

public class RemainPlusMinusHandler : BMRecycler
{
    public TMPro.TextMeshPro text;
    public TMPro.TextMeshProFont redfont;
    public TMPro.TextMeshProFont bluefont;
    
    public RemainPlusMinusHandler() { }

    #region [properties]

    #endregion

    #region [public functions]
    public void SetData(int count)
    {
        // Example: -3 gives "- 3" in the red font; zero and positive counts get a plus sign and
        // the blue font, so 4 gives "+ 4".
        text.text = count < 0 ? string.Format("- {0}" , Mathf.Abs(count)) :  string.Format("+ {0}" , Mathf.Abs(count));
        text.font = count < 0 ? redfont : bluefont;
        DoDataExchange();
    }
    public void DoDataExchange()
    {
        gameObject.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        var seq = new Sequence(new SequenceParms().OnComplete(() =>
        {
            PriveLio.Diagnostics.Debugger.Assert(this != null, "RemainPlusMinusHandler  == null");
            if (this != null)
            {
                GameObject.Destroy(gameObject);
            }
            
        }
       ));
        // Scale goes from 0.5 to 1.2 in 0.15 s and back to 1 by 0.3 s; the rise and fade then run
        // to 0.6 s, the rise starting from the position held when the sequence is built.
        seq.Insert(0f, HOTween.To(gameObject.transform, 0.15f, new TweenParms().Prop("localScale", Vector3.one * 1.2f).Ease(EaseType.EaseOutBack)));
        seq.Insert(0.15f, HOTween.To(gameObject.transform, 0.15f, new TweenParms().Prop("localScale", Vector3.one)));

        seq.Insert(0.3f, HOTween.To(gameObject.transform, 0.3f, new TweenParms().Prop("position", gameObject.transform.position + (Vector3.up * 0.5f))));
        seq.Insert(0.3f, HOTween.To(text, 0.3f, new TweenParms().Prop("color", new Color(1f, 1f, 1f, 0f))));
        seq.Play();
    }

    #endregion

    #region [private functions]

    #endregion

    #region [protected functions]

    #endregion
}
