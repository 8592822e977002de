/*
 * Plays a sprite animation, then destroys its own game object 0.8 seconds later from a coroutine
 * that Play starts.
 */
using System.Collections;
using System.Collections.Generic;
using PriveLio.Diagnostics;
using UnityEngine; 

public class FireHandler : MonoBehaviour,IHandlerBase,IWidget
{

	public tk2dSpriteAnimator animator; 

    public void DoDataExchange()
    {


    }

    public void Play()
    {
        StartCoroutine(StartAnimation());
    }

    IEnumerator StartAnimation()
    {
        animator.Play();
        yield return new WaitForSeconds(0.8f);
        Debugger.Assert (this != null, "FireHandler  == null");
        // Skips Destroy if the object was already destroyed during the wait.
        if (this != null)
        {
            Destroy(gameObject);
        }
    }
}
