using Holoville.HOTween;
using UnityEngine;

/// <summary>
/// Draws the eye to a button: its scale swells and shrinks back, looping, until stopped.
/// </summary>
public class AnimateScaleUpAndDown : MonoBehaviour
{
    private const float Scale = 1.1f;
    private const float Duration = 0.5f;

    public void StartAnimation()
    {
        StopAnimation();
        Sequence sequence = new Sequence(new SequenceParms().Id(Id()).Loops(-1, LoopType.Yoyo));
        sequence.Append(HOTween.To(transform, Duration, new TweenParms().Prop("localScale", Vector3.one * Scale)));
        sequence.Play();
    }

    public void StopAnimation()
    {
        HOTween.Kill(Id());
        transform.localScale = Vector3.one;
    }

    private string Id()
    {
        return "AnimateScaleUpAndDown" + GetInstanceID();
    }
}
