/*
 * Destroys its own game object two seconds after Play is called; Play runs a coroutine that waits,
 * asserts the component is still alive, and only then destroys it.
 */
using UnityEngine;
using System.Collections;

public class BurningSmallHandler : BMRecycler
{
    public BurningSmallHandler() { }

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
        PriveLio.Diagnostics.Debugger.Assert(this != null, "BurningSmallHandler  == null");
        if (this != null)
        {
            GameObject.Destroy(gameObject);
        }
    }

    #endregion
}
