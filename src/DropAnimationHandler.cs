/*
 * Starts the attached tk2d sprite animator on request; data exchange does nothing here.
 */
using PriveLio.Diagnostics;
using UnityEngine; 

public class DropAnimationHandler:MonoBehaviour,IHandlerBase,IWidget
{
    public tk2dSpriteAnimator animator; 

    public void StartAnimation()
    {
        animator.Play();
    }

    public void DoDataExchange()
    {

    }
}
