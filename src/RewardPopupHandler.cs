/*
 * Shows a reward after a level or an episode. Entry credits the coins to the wallet at once, but
 * the on-screen total keeps the old balance until the player confirms. Confirming flies a coin
 * from the reward icon to the counter and animates the counter up to the new total. The popup then
 * closes itself 3 s later.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using TMPro;

public class RewardPopupHandler : MonoBehaviour, IHandlerBase, IPopupWnd
{
	[SerializeField] private Camera cam;
	[SerializeField] private GameObject curtain;
	public TextMeshPro coinText;
	public TextMeshPro message;
	public TextMeshPro coincount;
	public TextMeshPro starcount;
	public GameObject coinIcon;
	public GameObject coinStart;
	public GameObject coinEnd;
	public GameObject coinRoot;
	public GameObject coin;
	public tk2dSprite icon;
	
	public void DoDataExchange()
	{
		
	}

	public void OnEnterPopup (object param)
	{
		BMSoundHelper.Play("popup_in");
		// param must be an object[] whose element 0 is the coin amount as an int and whose element
		// 1 is a bool choosing the next-level message over the episode-complete one.
		object[] param2 = (object[])param;
		
		message.text = (bool)param2[1] ? "Bunny gives you gift.\nChallenge the next level!" : "Congratulations!\nYou have completed the episode!";
		coinText.text = string.Format("{0} Coins", (int)param2[0]);

		coinRoot.SetActive(false);
		
		// Runs before Gain, so the counter shows the pre-reward balance that UpdateSetText later
		// counts up from.
		SetText();
		SetStarCount();
		
		PriveLio.Wallet.Gain("bunnycoin", (int)param2[0], null);
		PriveLio.Wallet.Save();
	}
	
	public void OnLeavePopup ()
	{
		BMSoundHelper.Play("popup_out");
	}
	
	private void SetText()
	{
		int count = PriveLio.Wallet.GetItemCount("bunnycoin");
		// The "#,###" format renders 0 as an empty string, hence the explicit "0"; 1234 becomes
		// "1,234".
		coincount.text = count == 0 ? "0" : string.Format("{0:#,###}", count);
	}
	
	private void UpdateSetText()
	{
		int count = PriveLio.Wallet.GetItemCount("bunnycoin");
		Director.textMeshEx.IncreaseNumberWithAnimation(coincount, count);
	}
	
	private void SetStarCount()
	{
		int count = DataContainer<Data.Root>.Data.StarCount();
		starcount.text = count == 0 ? "0" : string.Format("{0:#,###}", count);
	}
	
	private void OnClickOk()
	{
		// coinRoot is hidden on entry and shown once the animation starts, so repeated OK or
		// Escape presses start the animation only once.
		if(coinRoot.activeSelf) return;
		
		BMSoundHelper.Play("common_button");
		StartCoroutine(CoShowCoinAnimation());
	}
	
	private IEnumerator CoShowCoinAnimation()
	{
		coinRoot.transform.position = icon.transform.position + Vector3.back;
		coinEnd.transform.position = coinIcon.transform.position + Vector3.back;
		coinEnd.SetActive(false);
		coinStart.SetActive(true);
		
		coinRoot.SetActive(true);
		
		coin.SetActive(false);
		coin.transform.localPosition = Vector3.zero;
		

		
		Sequence seq = new Sequence();
		Vector3[] path = new Vector3[3];
		path[0] = icon.transform.position + Vector3.back;
		path[2] = coinIcon.transform.position + Vector3.back;
		// The bend point lies one third of the way along x and two thirds along y; from (0,0) to
		// (3,6) it is (1,4), which gives a linear two-segment path.
		path[1] = new Vector3((2 * path[0].x + path[2].x) / 3f, ( path[0].y + 2 * path[2].y ) / 3f, path[0].z);

		TweenParms tp = new TweenParms().Prop("position", new PlugVector3Path(path,PathType.Linear));
		seq.InsertCallback(0.6f, delegate {
			coin.SetActive(true);
		});

		// The coin appears at 0.6 s and flies for 0.9 s, so it arrives exactly when the 1.5 s
		// callback hides it and starts the counter.
		seq.Insert(0.6f,HOTween.To(coin.transform,0.9f,tp));
		seq.InsertCallback(1.5f, delegate {
			coin.SetActive(false);
			coinEnd.SetActive(true);
			UpdateSetText();
		});	
		seq.Play();

        yield return new WaitForSeconds(3f);

        Scene.ClosePopup("RewardPopup");
	}

	private void OnEscape()
	{
		OnClickOk();	
	}
}
