/*
 * Shows a floating combo message: SetData puts the string on the text, and DoDataExchange runs a
 * 0.6-second tween sequence that pops the object, lifts and fades it, then destroys its
 * GameObject.
 */
using Holoville.HOTween;
using PriveLio;
using PriveLio.Diagnostics;
using TMPro;
using UnityEngine;

public class BubbleComboScoreHandler : BMRecycler
{
	public TextMeshPro text;

	public void SetData (string message)
	{
		text.text = message;
		DoDataExchange ();
	}

	public void DoDataExchange()
	{
		// Colour and scale are reset first so the sequence starts from opaque white at half size.
		// Timeline: 0 to 0.15 s scales to 1.2, 0.15 to 0.3 s scales back to 1, and 0.3 to 0.6 s
		// rises 0.5 units while alpha drops to 0.
		text.color = Color.white;

		gameObject.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);

		Sequence sequence = new Sequence(
			new SequenceParms().OnComplete(() => 
				{
					Debugger.Assert(this != null, "BubbleComboScoreHandler == null");
					
					if (this != null)
					{
						Destroy(gameObject);
					}
				})
		);
		sequence.Insert(
			0,
			HOTween.To(
				gameObject.transform,
				0.15f,
				new TweenParms().Prop("localScale", Vector3.one * 1.2f).Ease(EaseType.EaseOutBack)
				)
		);
		sequence.Insert(
			0.15f,
			HOTween.To(
				gameObject.transform,
				0.15f,
				new TweenParms().Prop("localScale", Vector3.one)
				)
		);
		sequence.Insert(
			0.3f, 
			HOTween.To(
				gameObject.transform, 
				0.3f,
				new TweenParms().Prop("position", gameObject.transform.position + Vector3.up * 0.5f)
			)
		);
		sequence.Insert(
			0.3f, 
			HOTween.To(
				text, 
				0.3f,
				new TweenParms().Prop("color", new Color(1f, 1f, 1f, 0f))
			)
		);
		sequence.Play();
	}
}
