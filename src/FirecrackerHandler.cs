/*
 * Flies a rocket sprite along a curved path through the given positions, then bursts it: the
 * rocket shrinks, swells and fades, a background dims and clears, and a particle effect plays. The
 * object then destroys itself. Play starts the coroutine, and each wait is timed to match the
 * tweens.
 */
using System.Collections;
using System.Collections.Generic;
using PriveLio.Diagnostics;
using UnityEngine; 

public class FirecrackerHandler : MonoBehaviour,IHandlerBase,IWidget
{
    public tk2dSprite rocket;
    public ParticleSystem particle;
    public ParticleSystem particle2;
    public tk2dSprite bg;

    public void DoDataExchange()
    {

    }

    public void Play(List<Vector3> positions)
    {
        StartCoroutine(CoStartAnimation(positions));
    }

    IEnumerator CoStartAnimation (List<Vector3> positions)
    {
        var path = new Vector3[positions.Count];
        Holoville.HOTween.Sequence seq = new Holoville.HOTween.Sequence();

        for (var i = 0; i<positions.Count; i++)
        {
            // Each point is moved 20 units along negative z, in local coordinates because the
            // tween drives localPosition.
            path[i] = positions[i] + Vector3.back * 20;
        }
        // The flight takes 0.1 s per point, so 5 positions give 0.5 s, which the wait below
        // matches.
        seq.Append (Holoville.HOTween.HOTween.To (this.transform, positions.Count * 0.1f, new Holoville.HOTween.TweenParms().
            Prop ("localPosition", new Holoville.HOTween.Plugins.PlugVector3Path(path, Holoville.HOTween.PathType.Curved))));
        seq.Play();
        yield return new WaitForSeconds(positions.Count * 0.1f);

        particle2.gameObject.SetActive(false);
        Holoville.HOTween.Sequence seq2 = new Holoville.HOTween.Sequence();
        // Timeline: scale to 0.7 over 0–0.2 s, then to 4 with alpha fading over 0.2–0.9 s, while
        // the background goes half-black and back over 0.84 s.
        seq2.Insert (0f, Holoville.HOTween.HOTween.To (rocket.transform, 0.2f, new Holoville.HOTween.TweenParms ().Prop ("localScale", Vector3.one * 0.7f)));
        seq2.Insert (0.2f, Holoville.HOTween.HOTween.To (rocket.transform, 0.5f, new Holoville.HOTween.TweenParms ().Prop ("localScale", Vector3.one * 4f)));
        seq2.Insert (0.2f, Holoville.HOTween.HOTween.To (rocket, 0.7f, new Holoville.HOTween.TweenParms ().Prop ("color", new Color(1,1,1,0))));
        seq2.Insert (0f, Holoville.HOTween.HOTween.To (bg, 0.42f, new Holoville.HOTween.TweenParms().Prop ("color", new Color(0, 0, 0, 0.5f))));
        seq2.Insert (0.42f, Holoville.HOTween.HOTween.To (bg, 0.42f, new Holoville.HOTween.TweenParms().Prop ("color", new Color(0, 0, 0, 0))));
        seq2.Play();
        yield return new WaitForSeconds(0.2f);
        particle.Play();
        yield return new WaitForSeconds(1.3f);
        Debugger.Assert (this != null, "FirecrackerHandler  == null");
        if (this != null)
        {
            Destroy(gameObject);
        }
    }
}
