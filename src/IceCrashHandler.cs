/*
 * Plays three particle systems together, then destroys its own game object after 1.2 seconds. Play
 * must be called to start this coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using PriveLio.Diagnostics;
using UnityEngine; 

public class IceCrashHandler : MonoBehaviour,IHandlerBase,IWidget
{

	public ParticleSystem small;
    public ParticleSystem large;
    public ParticleSystem middle;
    public void DoDataExchange()
    {


    }

    public void Play()
    {
        StartCoroutine(StartAnimation());
    }

    IEnumerator StartAnimation()
    {
        small.Play();
        large.Play();
        middle.Play();
        yield return new WaitForSeconds(1.2f);
        Debugger.Assert (this != null, "IceCrashHandler  == null");
        // Skips Destroy if the object is already gone.
        if (this != null)
        {
            Destroy(gameObject);
        }
    }
}
