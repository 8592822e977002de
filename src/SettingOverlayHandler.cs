/*
 * Drives a settings overlay with two parts: a bottom menu whose items slide out, and a right-side
 * panel for Facebook and game-center controls. OnEnterUIOveray resets both parts to their closed
 * layout and refreshes the coin and star counts. It also decides which side buttons show and
 * subscribes to wallet changes until OnLeaveUIOveray unsubscribes. The open and close coroutines
 * keep a curtain object active for each tween's duration, and they move the panel roots to z -20
 * while open and back to 0 once closed. The isOpened and isRightSideOpened flags decide whether
 * each toggle opens or closes. Click handlers flip the sound and notice options, queue popups, or
 * sign in to Facebook or the platform social service, then refresh the matching buttons.
 */
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
using PriveLio;
using PriveLio.Context;
using PriveLio.Diagnostics;
using Facebook.Unity;
using System.Collections;
using TMPro;
using Data;
using System;

public class SettingOverlayHandler : MonoBehaviour, IHandlerBase, IUIOverlay
{
	[SerializeField] private Camera cam;

	[SerializeField] private GameObject curtain;

	public GameObject top;

	public GameObject bottom;

	public GameObject right;
	public GameObject bigclose;

	public tk2dSprite menu;

	public tk2dSprite bgm;

	public tk2dSprite sfx;

	public tk2dSprite notice;

	public GameObject rightSide;
	public GameObject bigRightSideClose;

	public tk2dSprite rightBtnFacebook;

	public tk2dSprite rightBtnGameCenter;

	public GameObject rightSideFacebook;

	public GameObject rightSideGameCenter;

	public TextMeshPro coincount;

	public TextMeshPro starcount;

	public GameObject[] items;

	public bool isOpened;

	public bool isRightSideOpened;

	// 하단 버튼들
	public tk2dSprite bgmIcon;

	public tk2dSprite sfxIcon;

	public tk2dSprite noticeIcon;

	// facebook
	public GameObject facebookLike;

	public AnimateScaleUpAndDown coinRoulette;

	// right side button
	// facebook
	public GameObject facebookConnect;

	public GameObject facebookDisConnect;

	// googlePlay

	public GameObject apple;

	public GameObject google;

	public GameObject googleAchievement;

	public GameObject googleAchievementOff;

	public GameObject googleLeaderboard;

	public GameObject googleLeaderboardOff;

	public GameObject googleSignIn;

	public GameObject googleSignOut;

	// 하단 명령어 버튼을 위한 애니메이션

	private Sequence eventAnimation;

	/// <summary>
	/// Open target of the right-side panel, read from its authored position. The closed position
	/// uses x 0 with the same y.
	/// </summary>
	private Vector3 rightSidePosition; 

	private void Awake()
	{
		// Must be captured before InitRightSideBtnPosition or either right-side tween runs,
		// because all three read it.
		rightSidePosition = rightSide.transform.localPosition;
	}

	private void Update()
	{
	}

	public void DoDataExchange()
	{
	}

	public void OnEnterUIOveray(object param)
	{
		BunnyBannerAnchor.SetBottomPosition(bottom);

		SetText();
		SetStarCount();
		// 버튼 초기화 
		InitBtn();

		// facebook 좋아요 활성화 비활성화 
		facebookLike.SetActive( DataContainer<Root>.Data.packages[0].levels[4].record.isClear && 
								!DataContainer<Root>.Data.tutorialdata.record.isOpendFacebookLike && 
								!DataContainer<Root>.Data.tutorialdata.record.isClosedFacebookLike);

		// Shown if either reward check passes. OnClickCoinRoulette repeats this same test after
		// its popup closes.
		if ( RewardVideoAd.IsPossibleToCoinRoulette() || RewardVideoAd.IsPossibleToShowVideo() )
		{
			coinRoulette.gameObject.SetActive( true );
			coinRoulette.StartAnimation();
		}
		else
		{
			coinRoulette.gameObject.SetActive( false );
			coinRoulette.StopAnimation();
		}

// 좌측 버튼 위치 조정
		InitSideBtnPosition ();

		InitRightSideBtnPosition ();

		// Each enter needs a matching OnLeaveUIOveray, since += adds a second copy of the handler
		// if entered twice.
		Wallet.itemChangedCallback += OnChangedItem;
	}

	public void OnLeaveUIOveray()
	{
		Wallet.itemChangedCallback -= OnChangedItem;
	}

	private void InitBtn()
	{	
		// Puts the bottom root back at z 0 and hides the items and bigclose, matching the closed
		// menu layout.
		Vector3 pos = bottom.transform.localPosition;
		bottom.transform.localPosition = new Vector3 (pos.x, pos.y, 0.0f);


		// item들 비활성화
		for (int i = 0; i < items.Length; i++) 
		{
			items [i].SetActive (false);
		}
		bigclose.SetActive(false);
	}
	private void InitSideBtnPosition()
	{
		
		// Visible buttons stack downward from y -3 in steps of 2.75. With both visible,
		// facebookLike sits at -3 and the roulette at -5.75. With only the roulette visible, it
		// takes -3.
		float firstBtnPosY = -3.0f;
		float offsetY = -2.75f;
		int activeBtnCount = 0;

		// facebook Like
		if ( facebookLike.activeSelf ) 
		{
			Vector3 pos = facebookLike.transform.localPosition;
			facebookLike.transform.localPosition = new Vector3 (pos.x, firstBtnPosY + offsetY * activeBtnCount, pos.z);
			activeBtnCount++;
		}
		else
		{

		}

		// coin roulette
		if ( coinRoulette.gameObject.activeSelf )
		{
			Vector3 pos = coinRoulette.transform.localPosition;
			coinRoulette.transform.localPosition = new Vector3 (pos.x, firstBtnPosY + offsetY * activeBtnCount, pos.z);
			activeBtnCount++;
		}
		else
		{

		}
	}

	private void InitRightSideBtnPosition()
	{
		isRightSideOpened = false;

		// Icons return to their unselected sprites. The right root and rightSide go to x 0, which
		// is the closed layout; the open tween moves rightSide to rightSidePosition.
		rightBtnGameCenter.spriteName = "icn_trophy";
		rightBtnFacebook.spriteName = "icn_facebook";

		apple.SetActive (Platform.Info.storeType == PlatformContext.StoreType.AppleStore);
		google.SetActive (Platform.Info.storeType == PlatformContext.StoreType.GoogleStore);

		Vector3 pos = right.transform.localPosition;
		right.transform.localPosition = new Vector3 (0, pos.y, 0.0f);
		rightSide.transform.localPosition = new Vector3(0,rightSidePosition.y,0.0f);

		bigRightSideClose.SetActive(false);
	}

	private void OpenAnimation()
	{
		BMSoundHelper.Play("common_button", false, 1f);

		// 열리지 않았을 때는 open 애니메이션 
		if (isOpened == false) 
		{
			Vector3 pos = bottom.transform.localPosition;
			// The bottom root moves to z -20 while open. Closing restores z 0 only in the
			// callback, after the 0.2 s tween ends.
			bottom.transform.localPosition = new Vector3 (pos.x, pos.y, -20.0f);
			
			// 열리는 애니메이션 
			StartCoroutine (CoBtnOpenAnimation());
			isOpened = true;
		} 
		else 
		{
			StartCoroutine(CoBtnCloseAnimation(() => {
				
				Vector3 pos = bottom.transform.localPosition;
				bottom.transform.localPosition = new Vector3 (pos.x, pos.y, 0.0f);

				curtain.SetActive (false);
			}));
			isOpened = false;
		}
	}
		
	private IEnumerator CoBtnOpenAnimation()
	{
		curtain.SetActive (true);
		bigclose.SetActive(true);
		for (int i = 0; i < items.Length; i++) 
		{
			// Items are enabled before tweening so they are visible, and SetBtn syncs the bgm, sfx
			// and notice icons to the current options.
			items [i].SetActive (true);
		}

		SetBtn ();

		for (int i = 0; i < items.Length; i++) 
		{
			// Item i slides right by (i+1)*1.7 from where it stands, so item 0 moves 1.7 and item
			// 2 moves 5.1. The close tween back to the menu position is what undoes this.
			HOTween.To(
				items[i].transform, 
				0.2f,
				new TweenParms().Prop("localPosition", items[i].transform.localPosition + Vector3.right * (i+1) * 1.7f)
			);
		}

		// The curtain stays active exactly for the 0.2 s the tweens take.
		yield return new WaitForSeconds (0.2f);

		curtain.SetActive (false);

	}

	private IEnumerator CoBtnCloseAnimation(Action end)
	{
		Debugger.Assert(end != null, "Callback is null");

		curtain.SetActive (true);

		for (int i = 0; i < items.Length; i++) 
		{
			// Each item's close target is the menu sprite's local position, keeping the item's own
			// z.
			Vector3 position = menu.transform.localPosition;
			position.z = items [i].transform.localPosition.z;
			HOTween.To(
				items[i].transform, 
				0.2f,
				new TweenParms().Prop("localPosition", position)

			);
		}

		yield return new WaitForSeconds (0.2f);
		
		bigclose.SetActive (false);

		if (end != null)
		{
			// The callback runs before the curtain is hidden here. OpenAnimation's callback also
			// hides the curtain and resets the bottom z.
			end();
		}

		curtain.SetActive (false);
	}


	private void RightSideOpenAnimation(tk2dUIItem item)
	{
		Debugger.Assert(item != null, "item is null");

		BMSoundHelper.Play("common_button", false, 1f);

		// facebook 버튼 누른 경우 
		if (item.gameObject.name.Equals ("facebook")) 
		{
			rightSideFacebook.SetActive (true);
			rightSideGameCenter.SetActive (false);
			rightBtnFacebook.spriteName = "icn_facebook_select";
			rightBtnGameCenter.spriteName = "icn_trophy";

			FaceBookOverlayInit ();
		}
		// gamecenter 버튼 누른 경우
		else if(item.gameObject.name.Equals ("gamecenter"))
		{
			rightSideFacebook.SetActive (false);
			rightSideGameCenter.SetActive (true);
			rightBtnFacebook.spriteName = "icn_facebook";
			rightBtnGameCenter.spriteName = "icn_trophy_select";

			if ( Platform.Info.storeType == PlatformContext.StoreType.GoogleStore )
			{
				SetGooglePlayBtn ();
			} 
			else
			{

			}
		}

		// 열리지 않았을 때는 open 애니메이션 
		if (isRightSideOpened == false) 
		{
			Vector3 pos = right.transform.localPosition;
			right.transform.localPosition = new Vector3 (pos.x, pos.y, -20.0f);


			// 열리는 애니메이션 
			StartCoroutine (CoRightSideBtnOpenAnimation());
			isRightSideOpened = true;
		} 
		else 
		{
			
		}
	}

	private void FaceBookOverlayInit()
	{
		if ( DataSync.IsLogin() )
		{
			facebookConnect.SetActive (false);
			facebookDisConnect.SetActive (true);
		}
		else
		{
			facebookConnect.SetActive (true);
			facebookDisConnect.SetActive (false);
		}
	}
	private IEnumerator CoRightSideBtnOpenAnimation()
	{
		curtain.SetActive (true);
		bigRightSideClose.SetActive (true);

		// Slides to the saved open position with EaseOutBack over 0.5 s, matching the wait below.
		HOTween.To (
			rightSide.transform,
			0.5f,
			new TweenParms ().Prop ("localPosition", rightSidePosition).Ease (EaseType.EaseOutBack));

		yield return new WaitForSeconds (0.5f);

		curtain.SetActive (false);
	}

	private void RightSideBtnCloseAnimation ()
	{
		BMSoundHelper.Play("common_button", false, 1f);

		rightBtnFacebook.spriteName = "icn_facebook";
		rightBtnGameCenter.spriteName = "icn_trophy";

		StartCoroutine (CoRightSideBtnCloseAnimation (() => {
			Vector3 pos = right.transform.localPosition;
			right.transform.localPosition = new Vector3 (pos.x, pos.y, 0.0f);
			
			curtain.SetActive (false);

			// The flag clears only after the 0.3 s close tween has finished, inside the callback.
			isRightSideOpened = false;
			
		}));
	}

	private IEnumerator CoRightSideBtnCloseAnimation (Action end)
	{
		Debugger.Assert(end != null, "Callback is null");

		curtain.SetActive (true);

		// The closed target has x 0 and keeps the saved y and z.
		HOTween.To (
			rightSide.transform,
			0.3f,
			new TweenParms ().Prop ("localPosition", new Vector3(0f, rightSidePosition.y, rightSidePosition.z)).Ease (EaseType.EaseInBack));

		yield return new WaitForSeconds (0.3f);

		bigRightSideClose.SetActive (false);

		if (end != null)
		{
			end ();
		}
	}

	private void OnClickSettingBgm()
	{
		// The flag is flipped first, so Director.BGMSetting and SetBtn both see the new value.
		BMSoundHelper.EnableBGM = !BMSoundHelper.EnableBGM;


		Director.Instance.BGMSetting();
		BMSoundHelper.Play("common_button", false, 1f);
		SetBtn ();
	}

	private void OnClickSettingSfx()
	{
		BMSoundHelper.EnableSFX = !BMSoundHelper.EnableSFX;
		BMSoundHelper.Play("common_button", false, 1f);


		SetBtn ();
	}
	
	private void OnClickSettingNotice()
	{
		BMSoundHelper.Play("common_button", false, 1f);

		// The flipped flag is saved, then alarms are registered or all removed to match it.
		DataContainer<Root>.Data.options.record.notice = !DataContainer<Root>.Data.options.record.notice;
		DataContainer<Root>.Data.options.SaveContext();
		if (DataContainer<Root>.Data.options.record.notice)
		{
			BunnyPopAlarm.RegisterAlarm();
		}
		else
		{
			BunnyPopAlarm.AllUnRegister();
		}

		SetBtn ();
	}

	// 유저 의견 보내기 
	private void OnClickFeedBack()
	{
		BMSoundHelper.Play("common_button", false, 1f);

		BMCommon.Share.SendFeedback();

		// OpenAnimation toggles the bottom menu, closing it if it is open.
		OpenAnimation();
	}

	private void OnClickExit()
	{
		BMSoundHelper.Play("common_button", false, 1f);
		bigclose.SetActive(false);
		Scene.ChangeTo("MainScene");
		OpenAnimation ();
	}

	private void OnClickStore()
	{
		BMSoundHelper.Play("common_button", false, 1f);
		Scene.QueuePopup("StorePopup");
	}

	private void OnClickLevelClear()
	{
		if (PriveLio.Profile.IsEnableCheat)
		{
			// Gated by the cheat flag. DontRequireReceiver avoids an error when the scene has no
			// LevelClear method.
			Scene.CurrentScene ().SendMessage ("LevelClear", SendMessageOptions.DontRequireReceiver);
		}
	}

	private void OnClickStarChange()
	{
	}

	private void OnClickSpecialPack ()
	{
		BMSoundHelper.Play("common_button", false, 1f);
		Scene.QueuePopup("SpecialSalePopup", param: null, callback: isOk => { });
	}

	// [이벤트 퀘스트] 박스 누를 때 실행 
	private void OnClickEventhunting()
	{
		BMSoundHelper.Play("common_button", false, 1f);
		Scene.QueuePopup("SpecialQuestPopup", param: null, callback: isOk => { });
	}

	private void OnClickFacebookLike()
	{
		BMSoundHelper.Play("common_button", false, 1f);
		Scene.QueuePopup("FacebookLikePopup", param: null, callback: isOk => {
			// After the popup closes, the like button is re-evaluated from the two tutorial flags
			// only.
			facebookLike.SetActive( !DataContainer<Root>.Data.tutorialdata.record.isOpendFacebookLike && 
				!DataContainer<Root>.Data.tutorialdata.record.isClosedFacebookLike );
		});
	}

	private void OnClickCoinRoulette()
	{
		BMSoundHelper.Play("common_button", false, 1f);
		Scene.QueuePopup("CoinRoulettePopup", param: null, callback: (close) => 
			{
				if ( RewardVideoAd.IsPossibleToCoinRoulette() || RewardVideoAd.IsPossibleToShowVideo() )
				{
					coinRoulette.gameObject.SetActive( true );
					coinRoulette.StartAnimation();
				}
				else
				{
					coinRoulette.gameObject.SetActive( false );
					coinRoulette.StopAnimation();
				}
			});
	}

	private void OnClickFacebookLogIn()
	{
		// When offline, the failure popup is shown and nothing is sent to FB.
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			Scene.ShowPopup("FacebookResultPopup", false);
			return;
		}

		if (!FB.IsInitialized)
		{
			// The scene stays locked during FB.Init. The init callback unlocks it before Login,
			// which may lock it again.
			Scene.Lock ("Loading");
			FB.Init(() => {
				Scene.Unlock ();
				Login();

			});
		}
		else
		{
			Login();
		}

	}

	private void Login()
	{	
		// If FB already reports a login, nothing happens and no lock is taken.
		if (!FB.IsLoggedIn)
		{
			Scene.Lock("Loading");
			// Only user_friends is requested. Whatever the result holds, DataSync.LogIn's own
			// callback decides success or failure.
			FB.LogInWithReadPermissions(new List<string> { "user_friends" }, delegate(ILoginResult result){
				DataSync.LogIn(isLogIn => {
					if (isLogIn)
					{
						// On success, the scene stays locked until CoSync has counted three sync
						// callbacks. Then the scene gets SetChangeLevelInfo, unlocks, and shows
						// the success popup.
						StartCoroutine(CoSync(() => {
						Scene.CurrentScene ().SendMessage ("SetChangeLevelInfo", SendMessageOptions.DontRequireReceiver);
							Scene.Unlock ();
							Scene.ShowPopup("FacebookResultPopup", true);
						}));
					}
					else
					{
							Scene.Unlock ();
							Scene.ShowPopup("FacebookResultPopup", false);
					}

					// This runs right after CoSync starts, not after it ends, so the buttons
					// reflect DataSync.IsLogin() before the sync completes.
					FaceBookOverlayInit();
				});
			});
		}
		else
		{

		}
	}

	private void OnClickFacebookLogOut()
	{
		if (DataSync.IsLogin())
		{
			DataSync.LogOut();
			FaceBookOverlayInit ();
		}
		else
		{

		}
	}

	private void OnClickSignIn()
	{
		BMSoundHelper.Play("common_button", false, 1f);

		if( Application.internetReachability == NetworkReachability.NotReachable )
		{
			return;
		}

		Scene.Lock ("Loading");
		// Unlocks and refreshes the Google buttons whether or not authentication succeeded.
		SocialPlatformBase.Authenticate(success => {
			Scene.Unlock();

			SetGooglePlayBtn();
		});
	}

	private void OnClickSignOut()
	{
		BMSoundHelper.Play("common_button", false, 1f);

		SocialPlatformBase.UnAuthenticate();

		SetGooglePlayBtn();
	}

	private void OnClickAchieve()
	{
		BMSoundHelper.Play("common_button", false, 1f);

		// When already authenticated, the UI is shown at once. Otherwise the scene locks,
		// authenticates, and on success syncs and shows the UI, then calls Authenticate again with
		// a null callback.
		if (SocialPlatformBase.Authenticated == true)
		{
			AchievementReporter.SyncSocial();
			AchievementReporter.SyncLeader();

			SocialPlatformBase.ShowAchievementsUI ();
		}
		else
		{
			Scene.Lock("Loading");
			SocialPlatformBase.Authenticate(success =>
				{
					Scene.Unlock();
					if(success == true)
					{
						if (Platform.Info.storeType == PlatformContext.StoreType.GoogleStore)
						{
							SetGooglePlayBtn ();
						}
						else
						{

						}


						AchievementReporter.SyncSocial();
						AchievementReporter.SyncLeader();
						
						SocialPlatformBase.ShowAchievementsUI ();

						SocialPlatformBase.Authenticate(null);
					}
					else
					{
						Debug.LogWarning("SocialInit Fail");
					}
				});
		}
	}

	private void OnClickLeader()
	{
		BMSoundHelper.Play("common_button", false, 1f);

		// Same flow as OnClickAchieve, but it ends in the leaderboard UI.
		if (SocialPlatformBase.Authenticated == true)
		{
			AchievementReporter.SyncSocial();
			AchievementReporter.SyncLeader();

			SocialPlatformBase.ShowLeaderboardUI ();
		}
		else
		{
			Scene.Lock("Loading");
			SocialPlatformBase.Authenticate(success =>
				{
					Scene.Unlock();
					if(success == true)
					{
						if (Platform.Info.storeType == PlatformContext.StoreType.GoogleStore)
						{
							SetGooglePlayBtn ();
						}
						else
						{

						}


						AchievementReporter.SyncSocial();
						AchievementReporter.SyncLeader();
						
						SocialPlatformBase.ShowLeaderboardUI ();

						SocialPlatformBase.Authenticate(null);
					}
					else
					{
						Debug.LogWarning("SocialInit Fail");
					}
				});
		}
	}

	private IEnumerator CoSync(Action complete)
	{
		// Counts finished sync callbacks; each one adds 1 whatever its result. Level data is saved
		// on both changed and unchanged results, while purchase and user data are saved only when
		// sync is true.
		int completeCount = 0;

		DataSync.SyncAllPackageLevelClearInfo(((sync, package) =>
			{
				if (sync == SYNC_MESSAGE.SUCCESS_CHANGED)
				{
					DataSync.SavePackageLevelClearInfo(package);
				}
				else if (sync == SYNC_MESSAGE.SUCCESS_NOTCHANGED)
				{
					DataSync.SavePackageLevelClearInfo(package);
				}

				completeCount++;
		}));
		DataSync.SyncPurchasedInfo (sync =>
			{
				if (sync == true)
				{
					DataSync.SavePurchasedInfo();
				}
				
				completeCount++;
			}	
		);

		DataSync.SyncUserDataInfo (sync => 
			{
				if (sync == true)
				{
					DataSync.SaveUserDataInfo();
				}
				
				completeCount++;
			}
		);

		// Checked once per frame until three callbacks have counted. One more frame then passes
		// before complete runs.
		while (completeCount < 3)
		{
			yield return new WaitForEndOfFrame();
		}

		yield return new WaitForEndOfFrame();

		if (complete != null)
		{
			complete();
		}
	}

	private void SetBtn()
	{
		// Each icon picks its on or off sprite from the current option value.
		bgmIcon.spriteName = BMSoundHelper.EnableBGM ? "icon_bgm_on" : "icon_bgm_off";
		sfxIcon.spriteName = BMSoundHelper.EnableSFX ? "icon_sfx_on" : "icon_sfx_off";
		noticeIcon.spriteName = DataContainer<Root>.Data.options.record.notice ? "icon_noti_on" : "icon_noti_off";
	}

	private void SetGooglePlayBtn()
	{
		// Shows the achievement, leaderboard and sign-out buttons only if the network is reachable
		// and Social.localUser is authenticated. Otherwise it shows the off variants and sign-in.
		if (Application.internetReachability != NetworkReachability.NotReachable &&
				Social.localUser.authenticated 
			)
		{
			googleAchievement.SetActive(true);
			googleAchievementOff.gameObject.SetActive(false);
			googleLeaderboard.SetActive(true);
			googleLeaderboardOff.SetActive(false);
			googleSignIn.SetActive( false );
            googleSignOut.SetActive( true );
		}
		else
		{
			googleAchievement.SetActive(false);
			googleAchievementOff.SetActive(true);
			googleLeaderboard.SetActive(false);
			googleLeaderboardOff.SetActive(true);
			googleSignIn.SetActive( true );
            googleSignOut.SetActive( false );	
		}
	}
	//////////
	/// MODEL
	//////////
	private void OnChangedItem(InventoryItem item, int count)
	{
		// Any wallet item change refreshes only the coin text, whatever item changed.
		SetText();
	}

	//////////
	/// VIEW
	//////////
	private void SetText()
	{
		int coin = Wallet.GetItemCount ("bunnycoin");
		// The "#,###" format prints an empty string for 0, so zero is written explicitly. 1234567
		// becomes "1,234,567", with the current culture's separator.
		coincount.text = coin == 0 ? "0" : string.Format("{0:#,###}", coin);
	}

	private void SetStarCount()
	{
		int star = DataContainer<Root>.Data.StarCount();
		// Same formatting rule as the coin text, applied to the total star count.
		starcount.text = star == 0 ? "0" : string.Format("{0:#,###}", star);
	}
}
