/*
 * Play triggers the missile state on the Animator and destroys the game object two seconds later,
 * after asserting and checking that the component still exists.
 */
using UnityEngine;
using System.Collections;

public class RocketHandler : BMRecycler
{
    public Animator animator;
    public RocketHandler() { }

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
        animator.Play("missile");
        yield return new WaitForSeconds(2f);
        PriveLio.Diagnostics.Debugger.Assert(this != null, "RocketHandler  == null");
        if (this != null)
        {
            GameObject.Destroy(gameObject);
        }
    }


    #endregion
}
