/*
 * Destroys its game object two seconds after Play; the coroutine asserts and checks that the
 * component still exists before destroying it, since Unity treats destroyed components as null.
 */
using UnityEngine;
using System.Collections;

public class LightningFullHandler : BMRecycler
{
    public LightningFullHandler() { }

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
        PriveLio.Diagnostics.Debugger.Assert(this != null, "LightningFullHandler  == null");
        if (this != null)
        {
            GameObject.Destroy(gameObject);
        }
    }

    #endregion
}
