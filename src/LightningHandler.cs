/*
 * Play starts the tk2d sprite animation and destroys the game object 0.8 seconds later, cutting
 * off any longer clip; the null check skips Destroy once the component is already gone.
 */
using UnityEngine;
using System.Collections;

public class LightningHandler : BMRecycler
{
    public tk2dSpriteAnimator animator;
    public LightningHandler() { }

    #region [properties]

    #endregion

    #region [public functions]
    public void DoDataExchange()
    {

    }

    public void Play()
    {
        base.StartCoroutine(StartAnimation());
    }

    private IEnumerator StartAnimation()
    {
        animator.Play();
        yield return new WaitForSeconds(0.8f);
        PriveLio.Diagnostics.Debugger.Assert(this != null, "LightningHandler  == null");
        if (this != null)
        {
            GameObject.Destroy(gameObject);
        }
    }

    #endregion
}
