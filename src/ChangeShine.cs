/*
 * Animates a shining marker. A coroutine keeps turning this transform in 2-second half-turns while
 * the object is active. Update, using the time and isAnimation pair, drives a repeating fade of
 * two arrow sprites. StartAnimation arms the fade cycle, and StopAnimation halts it and fades the
 * arrows out. Each fade sequence is tagged with this instance's ID, so killing that ID stops only
 * this object's previous fade.
 */
using System.Collections;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using UnityEngine;

public class ChangeShine : MonoBehaviour
{
	public tk2dSprite arrow1;
	public tk2dSprite arrow2;
	float time;
	/// <summary>
	/// False means Update is counting toward the next shine. True means a shine is running or the
	/// cycle is stopped.
	/// </summary>
	public bool isAnimation;

	void OnEnable()
	{
		// Started by name so that OnDisable can stop it with the same string.
		StartCoroutine("CoAnimateShine");

        arrow1.color = new Color(1f, 1f, 1f, 0f);
        arrow2.color = new Color(1f, 1f, 1f, 0f);

        StopShine();
	}

	void OnDisable()
	{
		StopCoroutine("CoAnimateShine");
	}

    void Update()
    {
        // After about 1 s idle a shine starts, and its completion resets time and isAnimation. The
        // cycle repeats roughly every 7 s: 1 s wait, 1 s fade in, 4 s hold, 1 s fade out.
        if (!isAnimation && time <= 1f)
        {
            time += Time.deltaTime;
        }
        else if (!isAnimation && time >= 1f)
        {
            StartShine();
            isAnimation = true;
        }
            
    }

    public void StartAnimation()
    {
        time = 0f;
        isAnimation = false;
    }

    public void StopAnimation()
    {
        // Keeps Update from starting another shine until StartAnimation clears the flag.
        isAnimation = true;
        StopShine();
    }

    void StartShine()
	{
        // 투명 -> 보이기 -> 투명
        HOTween.Kill(GetInstanceID().ToString());
        Sequence animation = new Sequence(new SequenceParms().Id(GetInstanceID().ToString())
			.OnComplete(delegate() {
                time = 0f;
                isAnimation = false;
            })
		);

        animation.Insert (0f, HOTween.To (arrow1, 1f, new TweenParms ().Prop ("color", new Color (1f, 1f, 1f, 1f)).Ease(EaseType.Linear)));
        animation.Insert (0f, HOTween.To (arrow2, 1f, new TweenParms ().Prop ("color", new Color (1f, 1f, 1f, 1f)).Ease(EaseType.Linear)));

        animation.Insert (5f, HOTween.To (arrow1, 1f, new TweenParms ().Prop ("color", new Color (1f, 1f, 1f, 0f)).Ease(EaseType.Linear)));
        animation.Insert (5f, HOTween.To (arrow2, 1f, new TweenParms ().Prop ("color", new Color (1f, 1f, 1f, 0f)).Ease(EaseType.Linear)));
		animation.Play ();
	}

	void StopShine()
	{
        HOTween.Kill(GetInstanceID().ToString());
        Sequence animation = new Sequence(new SequenceParms().Id(GetInstanceID().ToString())
            .OnComplete(delegate() { 
                time = 0f; 
            })
        );

        animation.Insert(0f, HOTween.To(arrow1, 1f, new TweenParms().Prop("color", new Color(1f, 1f, 1f, 0f)).Ease(EaseType.Linear)));
        animation.Insert(0f, HOTween.To(arrow2, 1f, new TweenParms().Prop("color", new Color(1f, 1f, 1f, 0f)).Ease(EaseType.Linear)));
        animation.Play();
    }

	IEnumerator CoAnimateShine()
	{
		float animateSec = 2f;

        while (true)
        {
            // Ends the loop once the object is inactive between passes.
            if (!gameObject.activeSelf) break;

            var tweenerItem = new TweenParms();
            // Adds a relative -180 degrees about Z on each pass. Beyond360 lets the angle keep
            // growing past a full turn.
            tweenerItem.Prop("localRotation", new PlugQuaternion(new Vector3(0, 0, -180), EaseType.Linear, true).Beyond360());
            yield return StartCoroutine(HOTween.To(transform, animateSec, tweenerItem).WaitForCompletion());
        }
	}
}
