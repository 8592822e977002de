/*
 * Play starts a coroutine that waits two seconds and then destroys this game object.
 */
using UnityEngine;
using System.Collections;

public class IceCrackerHandler : BMRecycler
{
    public IceCrackerHandler() { }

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
        PriveLio.Diagnostics.Debugger.Assert(this != null, "IceCrackerHandler  == null");
        // Unity's overloaded equality makes a destroyed component compare equal to null, so this
        // skips Destroy in that case.
        if (this != null)
        {
            GameObject.Destroy(gameObject);
        }
    }

    #endregion
}
