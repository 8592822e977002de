/*
 * Play chooses one particle burst, death when isDeath is true and crack otherwise, then destroys
 * the game object 1.2 seconds later if the component still exists.
 */
using UnityEngine;
using System.Collections;

public class WoodCrashHandler : BMRecycler
{
    public ParticleSystem crack;
    public ParticleSystem death;
    public WoodCrashHandler() { }

    #region [properties]

    #endregion

    #region [public functions]
    public void DoDataExchange()
    {

    }

    public void Play(bool isDeath)
    {
        base.StartCoroutine(StartAnimation(isDeath));
    }

    private IEnumerator StartAnimation(bool isDeath)
    {
        if(isDeath)
            death.Play();
        else
            crack.Play();

        yield return new WaitForSeconds(1.2f);
        PriveLio.Diagnostics.Debugger.Assert(this != null, "WoodCrashHandler  == null");
        if (this != null)
        {
            GameObject.Destroy(gameObject);
        }
    }

    #endregion
}
