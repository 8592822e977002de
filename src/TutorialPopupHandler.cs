/*
 * Shows one tutorial step as a popup, configured from the Tutorial record passed to OnEnterPopup.
 * That method first hides every optional overlay and then picks the small or full layout. It
 * converts the target object's world position into the main camera's local space and places the
 * mask, arrow, finger and direction marker there. The arrow and finger animate as endless HOTween
 * yoyo sequences tagged with string ids. These are killed by id in StopArrow and StopFinger, which
 * OnLeavePopup calls.
 */
using UnityEngine;
using Holoville.HOTween;

public class TutorialPopupHandler : MonoBehaviour, IHandlerBase, IPopupWnd {
	[SerializeField] private tk2dCamera cam;
	[SerializeField] private GameObject curtain;

	public GameObject small;
	public GameObject smallBg;
	public BoxCollider smallBtnBoxCollider;
    public TMPro.TextMeshPro smallMessage;

	public GameObject full;
    public TMPro.TextMeshPro fullTitle;
    public TMPro.TextMeshPro fullMessage;
    public tk2dSprite fullSprite;

	public GameObject maskRoot;
	public GameObject mask;

	public GameObject arrow;
	public GameObject arrowImg;

	public GameObject finger;
	public GameObject fingerImg;

	public GameObject direction;

    public GameObject curtainBg;

    public GameObject smallBtnDown;
    public GameObject smallBtnClick;

    public PopupAnimation popupAnimation;

	private TutorialInfo.Tutorial tutorial;

	public void DoDataExchange() {
	}

	public void OnEnterPopup(object param) {
		
		// param must be an object[] holding the Tutorial at index 0, the main Camera at index 1
		// and the target GameObject at index 2; any other shape makes the casts throw.
		object[] list = (object[])param;
		tutorial = (TutorialInfo.Tutorial)list[0];

		// Hide all optional overlays first, so nothing left on by an earlier call stays visible
		// unless this tutorial turns it on again.
		arrow.gameObject.SetActive(false);
		finger.gameObject.SetActive(false);
		direction.gameObject.SetActive(false);
		maskRoot.gameObject.SetActive(false);

		mask.transform.localScale = Vector3.one * 2f * tutorial.maskSize;

		if (tutorial.popupType.Equals("small"))
		{
			full.SetActive(false);
			small.SetActive(true);

			smallMessage.text = tutorial.message;
            // Default small layout: a 30 by 30 button at the origin. The "box" arrow type below
            // overrides this.
            smallBtnBoxCollider.gameObject.transform.localPosition = new Vector3(0, 0, 0);
            smallBtnBoxCollider.size = new Vector3(30, 30, 1);
            smallBg.transform.localPosition = new Vector3(0, 5.5f, -1);

            smallBtnDown.SetActive(!tutorial.isShowBg);
            smallBtnClick.SetActive(tutorial.isShowBg);
		}
		else if (tutorial.popupType.Equals("full"))
		{
			full.SetActive(true);
			small.SetActive(false);

			fullTitle.text = tutorial.title;
			fullMessage.text = tutorial.message;
			fullSprite.spriteName = tutorial.spriteName;
		}

        Camera mainCamera = (Camera)list[1];
        GameObject tutorialPoint = (GameObject)list[2];

        if (tutorial.isMask)
        {
            // The target's world position expressed in the main camera's local space; only x and y
            // are used.
            Vector3 tutorialPosition = mainCamera.transform.InverseTransformPoint(tutorialPoint.transform.position);

            maskRoot.SetActive(true);
            maskRoot.gameObject.transform.localPosition = new Vector3(tutorialPosition.x, tutorialPosition.y, 0);
        }

        // With a background the popup closes upward over 0.3 s. Without one it closes with no
        // direction and keeps whatever duration was set before.
        if (tutorial.isShowBg)
        {
            popupAnimation.CloseDirection = DIRECTION.UP;
            popupAnimation.CloseDuration = 0.3f;
        }
        else
        {
            popupAnimation.CloseDirection = DIRECTION.NONE;
        }

        curtainBg.SetActive(tutorial.isShowBg);

		if (!tutorial.arrowType.Equals("none"))
		{
			Vector3 playfieldPosition = mainCamera.transform.InverseTransformPoint(tutorialPoint.transform.position);
			StartArrow(playfieldPosition, tutorial.arrowDirection);

            // For "box", the button is moved onto the target and shrunk to 3 by 3, overriding the
            // button choice made from isShowBg.
            if (tutorial.arrowType.Equals("box"))
            {
                smallBtnDown.SetActive(true);
                smallBtnClick.SetActive(false);
                smallBtnBoxCollider.gameObject.transform.localPosition = new Vector3(playfieldPosition.x, playfieldPosition.y, 0);
                smallBtnBoxCollider.size = new Vector3(3, 3, 1);
                smallBg.transform.localPosition = new Vector3(0, 0, -1);
            }
		}
		else
		{
			StopArrow();
		}

		if (tutorial.isFinger)
		{
			Vector3 playfieldPosition = mainCamera.transform.InverseTransformPoint(tutorialPoint.transform.position);
			StartFinger(playfieldPosition);
		}
		else
		{
			StopFinger();
		}

		if (tutorial.isDirection)
		{
			direction.gameObject.SetActive(true);
			Vector3 playfieldPosition = mainCamera.transform.InverseTransformPoint(tutorialPoint.transform.position);
			direction.transform.localPosition = new Vector3(playfieldPosition.x, playfieldPosition.y, -10);
		}
	}

	public void OnLeavePopup () {
		StopArrow();
		StopFinger();
	}

	/// <summary>
	/// Places the arrow at the target and rotates it by direction, then bobs its image up 1 unit
	/// and back, endlessly. None hides the arrow and returns before any animation starts.
	/// </summary>
	private void StartArrow(Vector3 tutorialPosition, ArrowDirection direction = ArrowDirection.Up)
	{
		arrow.gameObject.SetActive(true);
		arrow.transform.localPosition = new Vector3(tutorialPosition.x, tutorialPosition.y, -10);

		if (direction == ArrowDirection.None)
		{
			arrow.gameObject.SetActive(false);
			return;
		}

		switch(direction)
		{
			case ArrowDirection.Up:
				arrow.transform.eulerAngles = new Vector3(0, 0, 0);
				break;
			case ArrowDirection.Down:
				arrow.transform.eulerAngles = new Vector3(0, 0, 180);
				break;
			case ArrowDirection.RightUp:
				arrow.transform.eulerAngles = new Vector3(0, 0, 315);
				break;
			case ArrowDirection.RightDown:
				arrow.transform.eulerAngles = new Vector3(0, 0, 225);
				break;
			case ArrowDirection.Left:
				arrow.transform.eulerAngles = new Vector3(0, 0, 90);
				break;
		}

		// Reset the image before tweening so the yoyo runs between -2.5 and -1.5 on every start.
		arrowImg.transform.localPosition = new Vector3(0, -2.5f, 0);

		Sequence sequence = new Sequence(new SequenceParms()
			.Loops(-1).Id("StartArrowAnimation").Loops(-1, LoopType.Yoyo));
		sequence.Insert(0.0f, HOTween.To(arrowImg.transform, 0.5f, new TweenParms()
			.Prop("localPosition", new Vector3(0, arrowImg.transform.localPosition.y + 1.0f, arrowImg.transform.localPosition.z))
			.Ease(EaseType.Linear)));
        sequence.Play();
	}

	private void StopArrow()
	{
		arrow.gameObject.SetActive(false);
		// Killing by id also stops any sequence still running from an earlier StartArrow.
		HOTween.Kill("StartArrowAnimation");
	}

	/// <summary>
	/// Pulses the finger image between scale 1 and 0.8 every 0.5 s until StopFinger kills it by id.
	/// </summary>
	private void StartFinger(Vector3 tutorialPosition)
	{
		finger.gameObject.SetActive(true);
		finger.transform.localPosition = new Vector3(tutorialPosition.x, tutorialPosition.y, -10);
		fingerImg.transform.localScale = Vector3.one;

		Sequence sequence = new Sequence(new SequenceParms()
			.Loops(-1).Id("StartFingerAnimation").Loops(-1, LoopType.Yoyo));
		sequence.Insert(0.0f, HOTween.To(fingerImg.transform, 0.5f, new TweenParms()
			.Prop("localScale", Vector3.one * 0.8f)
			.Ease(EaseType.Linear)));
        sequence.Play();
	}

	private void StopFinger()
	{
		finger.gameObject.SetActive(false);
		HOTween.Kill("StartFingerAnimation");
	}

	private void Close() {
		Scene.ClosePopup("TutorialPopup");
	}

	private void Close2() {
		// Same as Close, but plays the common button sound first.
		BMSoundHelper.Play("common_button");
		Scene.ClosePopup("TutorialPopup");
	}

	private void OnEscape() {
		Scene.ClosePopup("TutorialPopup");
	}
}
