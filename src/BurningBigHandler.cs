/*
 * Removes its game object two seconds after Play: Play starts a coroutine on this component that
 * waits, asserts the component still exists and then destroys the object.
 */
using UnityEngine;
using System.Collections;

public class BurningBigHandler : BMRecycler
{
    public BurningBigHandler() { }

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
        yield return new WaitForSeconds(2f);
        PriveLio.Diagnostics.Debugger.Assert(this != null, "BurningBigHandler  == null");
        if (this != null)
        {
            GameObject.Destroy(gameObject);
        }
    }

    #endregion
}
