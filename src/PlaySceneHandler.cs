/*
 * Runs the bubble-shooter play screen around a PuzzleCtrl. DoDataExchange sizes the board to the
 * screen, lays out the themed background, loads the level and fills up to three item slots.
 * OnEnterScene subscribes to the puzzle's events and Wallet's item callback, and OnLeaveScene
 * removes the same handlers, so the two must be called as a pair. Item buttons spend or refund
 * Wallet stock and switch the current bubble. Clear and fail results go through a chain of queued
 * popups that ends in a replay or a scene change. The static isProgressLevel flag makes sure each
 * stage event started by DwattStart is closed only once by DwattEnd.
 */
using System;

using UnityEngine;

using Holoville.HOTween;

using PriveLio;
using Data;


public class PlaySceneHandler : MonoBehaviour, IHandlerBase, IGameScene
{
	/// <summary>
	/// Whether resuming the app may open the exit popup. NoContinue and OnCloseClearRibbonPopup set
	/// it false so a fail or clear popup is not covered by the exit popup. LoadLevel sets it back
	/// to true for each new attempt.
	/// </summary>
	bool isVaildOpenExitPopup = true;
	
	[SerializeField]
#pragma warning disable 0649
	Camera cam;

	[SerializeField]
	GameObject curtain;
#pragma warning restore 0649
	
	public PuzzleCtrl puzzleCtrl;
	public GameObject board;
	public GameObject top;
	public GameObject shooter;
	public GameObject leftLine;
	public GameObject rightLine;
	
	public TMPro.TextMeshPro remainCount;
	public tk2dSprite lightning;
	public tk2dSprite firecracker;
	public tk2dSprite fire;
	public tk2dSprite superguide;
	public tk2dSprite rainbow;
	
	public tk2dSprite lightningCountBg;
	public tk2dSprite firecrackerCountBg;
	public tk2dSprite fireCountBg;
	public tk2dSprite superguideCountBg;
	public tk2dSprite rainbowCountBg;

	public TMPro.TextMeshPro lightningCount;
	public TMPro.TextMeshPro firecrackerCount;
	public TMPro.TextMeshPro fireCount;
	public TMPro.TextMeshPro superguideCount;
	public TMPro.TextMeshPro rainbowCount;

	public GameObject addMove;
	
	/// <summary>
	/// Three slot placeholders that line up with boardCondition.item[0..2]. A slot's placeholder
	/// stays visible when the level has no item for it, and otherwise marks the spot the matching
	/// item icon is moved to.
	/// </summary>
	public GameObject[] itemNone;
	public GameObject bottom;
	
	public GameObject leftupoceanbg;
	public GameObject rightupoceanbg;
	public tk2dSprite leftdownbg;
	public tk2dSprite rightdownbg;
	public tk2dSprite centerbg;
	public tk2dSprite bottombg;
	public tk2dSprite leftupbg;
	public tk2dSprite rightupbg;
	public tk2dSprite leftbg;
	public tk2dSprite rightbg;
	public tk2dSprite light;
	
	/// <summary>
	/// Shadow sprites whose sprite name is swapped by theme in SetBgPosition. Cave reuses the ocean
	/// shadow.
	/// </summary>
	public tk2dSprite[] shadows;

	public GameObject missionTutorialPosition;
	public GameObject boxTutorialPosition;
	public GameObject itemUseEffectLightning;
	public GameObject itemUseEffectFirecracker;
	public GameObject itemUseEffectFire;
	public GameObject itemUseEffectSuperguide;
	public GameObject itemUseEffectRainbow;

	/// <summary>
	/// The level being played, copied from the data container in DoDataExchange. In edit mode,
	/// OnCloseClearPopup replaces the container's level and then runs DoDataExchange again to pick
	/// it up.
	/// </summary>
	Level currentlevel;
	bool isEdit;
	float playTime;
	
	bool isPlay;

	/// <summary>
	/// Counts ball swaps in the current attempt. LoadLevel zeroes it and DwattEnd reports it.
	/// </summary>
	int ballChangeCount;
	
	/// <summary>
	/// Static, so it outlives a single handler instance. It is true between DwattStart and the
	/// first DwattEnd, which keeps a stage from being ended twice; for example, a clear followed by
	/// an exit sends only one end event.
	/// </summary>
	static bool isProgressLevel = false;

	void Update()
	{
		// Play time only accumulates while isPlay is set.
		if(isPlay)
		{
			playTime += Time.deltaTime;
		}
	}

	public void DoDataExchange()
	{
		// Runs again in edit mode after a clear, so everything below must be able to reapply over
		// a layout that is already set up.
		currentlevel = DataContainer<Data.Root>.Data.currentLevel;

		Director.Instance.BGMSetting();

		Vector2 screenSize = BunnyBannerAnchor.GetScreenSize();
		// Starts from a width fit: one board column per scale unit across the screen width.
		float scale = screenSize.x / Coordinate.width;

		// 좌우 2좌석 padding을 위한. 비율 계산 - 16줄일때 세로 기준 / 16줄 보다 큰 맵들은 이 코드 안타면 버튼이 가려짐.
		if((scale * 0.866f) * Coordinate.height > screenSize.y - 4)
		{
			// Falls back to a height fit when the width fit would make the board taller than the
			// screen minus 4 units. For example, with a 11×18 screen, Coordinate.width 11 and
			// height 20, the width fit gives 1.0, the board height is 0.866×20 = 17.32, which
			// exceeds 14, so scale becomes 14 / 17.32 ≈ 0.81.
			scale = (screenSize.y - 4) / (0.866f * Coordinate.height);
		}

		Coordinate.sizeX = 1 * scale;
		// Row spacing is 0.866 of the column spacing, the same factor used in the fit test above.
		Coordinate.sizeY = 0.866f * scale;

		// The side walls sit at half the board width on each side of centre. This relies on sizeX
		// having just been recomputed.
		leftLine.transform.localPosition = Vector3.left * (Coordinate.sizeX * Coordinate.width / 2);
		rightLine.transform.localPosition = Vector3.right * (Coordinate.sizeX * Coordinate.width / 2);

		// The shooter is placed 14 row heights below the board origin. SetBgPosition reads this
		// position, so this line must run before it.
		shooter.transform.localPosition = new Vector3(0, board.transform.localPosition.y - Coordinate.sizeY * 14, 0);

		// The order matters: the background depends on the shooter position, LoadLevel resets the
		// puzzle and greys item buttons, and counts then show the current Wallet stock.
		SetBgPosition();
		LoadLevel();
		SetItemCounts();

		// Every item icon is hidden first, so only the items this level lists become visible in
		// the loop below.
		lightning.gameObject.SetActive(false);
		firecracker.gameObject.SetActive(false);
		fire.gameObject.SetActive(false);
		superguide.gameObject.SetActive(false);
		rainbow.gameObject.SetActive(false);
		addMove.SetActive(false);
		
		for(int i=0; i<3; i++)
		{
			itemNone[i].SetActive(false);
			
			// A slot counts as empty when the level's item array is shorter than the slot index or
			// holds None. For example, an array {Fire} shows fire in slot 0 and placeholders in
			// slots 1 and 2.
			if(currentlevel.boardCondition.item.Length <= i || 
				currentlevel.boardCondition.item[i] == (int)BubbleItems.None)
			{
				itemNone[i].SetActive(true);
				continue;
			}
			
			GameObject item = null;
			if((BubbleItems)currentlevel.boardCondition.item[i] == BubbleItems.Lightning)
			{
				item = lightning.gameObject;
			}
			if((BubbleItems)currentlevel.boardCondition.item[i] == BubbleItems.Firecracker)
			{
				item = firecracker.gameObject;
			}
			if((BubbleItems)currentlevel.boardCondition.item[i] == BubbleItems.Fire)
			{
				item = fire.gameObject;
			}
			if((BubbleItems)currentlevel.boardCondition.item[i] == BubbleItems.Superguide)
			{
				item = superguide.gameObject;
			}
			if((BubbleItems)currentlevel.boardCondition.item[i] == BubbleItems.Rainbow)
			{
				item = rainbow.gameObject;
			}

			// The chosen icon is moved onto the slot's placeholder, so the same icon object can
			// appear in any slot.
			item.SetActive(true);
			item.transform.position = itemNone[i].transform.position;
		}
		
		remainCount.text = currentlevel.clearCondition.moveCount + "";
	}

	public void OnEnterScene( object param )
	{
		// param must be a boxed bool; any other value makes this cast throw.
		isEdit = (bool)param;

		if(isEdit)
			puzzleCtrl.minComboLevel = -1; // 레벨 에디터에서 테스트 할때는 하트 적용X
		else
			puzzleCtrl.minComboLevel = 21; // 라이프 있는 경우 하트 굴리기 레벨부터 적용.

		// Each handler added here has a matching removal in OnLeaveScene. Adding without removing
		// would fire handlers twice on the next entry.
		puzzleCtrl.onPuzzleClearStart += OnClearStart;
		puzzleCtrl.onPuzzleClear += OnClear;
		puzzleCtrl.onPuzzleFail += OnFail;
		puzzleCtrl.onMoveCount += OnMoveCount;
		puzzleCtrl.onRemainCount += OnRemainCount;
		puzzleCtrl.onMoveLeft += OnMoveLeft;
		puzzleCtrl.onClearRemainCount += OnClearRemainCount;
		puzzleCtrl.onPuzzleReady += OnPuzzleReady;
		puzzleCtrl.onItemReset += SetItemActive;
		puzzleCtrl.onUseItem += OnUseItem;

		// Wallet's callback is reached through the type rather than an instance, so it stays
		// attached after the scene ends unless OnLeaveScene removes it.
		Wallet.itemChangedCallback		+= OnChangedItem;
	}

	public void OnLeaveScene()
	{
		puzzleCtrl.onPuzzleClearStart -= OnClearStart;
		puzzleCtrl.onPuzzleClear -= OnClear;
		puzzleCtrl.onPuzzleFail -= OnFail;
		puzzleCtrl.onMoveCount -= OnMoveCount;
		puzzleCtrl.onRemainCount -= OnRemainCount;
		puzzleCtrl.onMoveLeft -= OnMoveLeft;
		puzzleCtrl.onClearRemainCount -= OnClearRemainCount;
		puzzleCtrl.onPuzzleReady -= OnPuzzleReady;
		puzzleCtrl.onItemReset -= SetItemActive;
		puzzleCtrl.onUseItem -= OnUseItem;

		Wallet.itemChangedCallback -= OnChangedItem;
		
		// Puts the main theme back for the next scene, replacing the level-specific track that
		// LoadLevel chose.
		Director.Instance.bgmName = "bg_maintheme";
		Director.Instance.BGMSetting();
	}


	void  SetBgPosition() {
		// This uses the full screen size, not the banner-adjusted size used for the board, so the
		// corner pieces reach the real screen edges.
		Vector2 screenSize = BunnyBannerAnchor.GetFullScreenSize();

		Vector3 bottomPosition = bottombg.transform.position;
		// The ground sits 1.5 units below the shooter, and the side pieces below reuse this
		// height.
		bottomPosition.y =  shooter.transform.position.y - 1.5f;
		bottombg.transform.position = bottomPosition;


		leftdownbg.transform.position = new Vector3( -screenSize.x/2, -screenSize.y/2,leftdownbg.transform.position.z);
		rightdownbg.transform.position = new Vector3( screenSize.x/2, -screenSize.y/2, leftdownbg.transform.position.z);

		leftupbg.transform.position = new Vector3( -screenSize.x/2, screenSize.y/2,leftdownbg.transform.position.z);
		rightupbg.transform.position = new Vector3( screenSize.x/2, screenSize.y/2, leftdownbg.transform.position.z);

		leftupoceanbg.transform.position = new Vector3( -screenSize.x/2, screenSize.y/2, leftdownbg.transform.position.z);
		rightupoceanbg.transform.position = new Vector3( screenSize.x/2, screenSize.y/2, leftdownbg.transform.position.z);

		leftbg.transform.position = new Vector3( -screenSize.x/2, bottomPosition.y, leftbg.transform.position.z);
		rightbg.transform.position = new Vector3( screenSize.x/2, bottomPosition.y, leftbg.transform.position.z);

        // An empty theme is treated as ocean. A theme outside forest, ocean and cave changes no
        // sprites, but the positions and ground scaling still apply.
        string theme = string.IsNullOrEmpty(DataContainer<Data.Root>.Data.currentPackage.theme) ? "ocean" : DataContainer<Data.Root>.Data.currentPackage.theme;

        if (theme.Equals("forest"))
        {
            centerbg.spriteName = "bg_distant-view_forest";

            leftupoceanbg.SetActive(false);
            rightupoceanbg.SetActive(false);


            leftbg.gameObject.SetActive(true);
            rightbg.gameObject.SetActive(true);
            leftbg.spriteName = "bg_center_left_forest";
            rightbg.spriteName = "bg_center_right_forest";

            leftupbg.spriteName = "bg_top_forest";
            rightupbg.spriteName = "bg_top_forest";

            bottombg.spriteName = "bg_ground_forest";
            leftdownbg.spriteName = "bg_front_forest";
            rightdownbg.spriteName = "bg_front_forest";

            // Forest uses separate left and right centre sprites, so the right one is not rotated.
            // Its top and front pieces share one sprite and get the 180 rotation on the right
            // side.
            rightbg.transform.localRotation = new Quaternion(0, 0, 0, 0);
            rightupbg.transform.localRotation = new Quaternion(0, 180, 0, 0);
            rightdownbg.transform.localRotation = new Quaternion(0, 180, 0, 0);
            light.gameObject.SetActive(true);

            for (int i = 0; i < shadows.Length; i++)
            {
                shadows[i].spriteName = "shadow_forest";
            }
        }
        else if(theme.Equals("ocean"))
        {
            centerbg.spriteName = "bg_distant-view_ocean";


            // Ocean replaces the plain top corners with the ocean top objects and has no centre
            // side pieces.
            leftbg.gameObject.SetActive(false);
            rightbg.gameObject.SetActive(false);

            leftupbg.gameObject.SetActive(false);
            rightupbg.gameObject.SetActive(false);

            leftupoceanbg.SetActive(true);
            rightupoceanbg.SetActive(true);

            bottombg.spriteName = "bg_ground_ocean";

            leftdownbg.spriteName = "bg_front-l_ocean";
            rightdownbg.spriteName = "bg_front-r_ocean";

            rightupoceanbg.transform.localRotation = new Quaternion(0, 0, 0, 0);
            rightdownbg.transform.localRotation = new Quaternion(0, 0, 0, 0);
            light.gameObject.SetActive(false);

            for (int i = 0; i < shadows.Length; i++)
            {
                shadows[i].spriteName = "shadow_ocean";
            }
        }else if(theme.Equals("cave"))
        {
            centerbg.spriteName = "bg_distant-view_cave";


            leftupoceanbg.SetActive(false);
            rightupoceanbg.SetActive(false);

            leftbg.gameObject.SetActive(true);
            rightbg.gameObject.SetActive(true);
            leftbg.spriteName = "bg_center_cave";
            rightbg.spriteName = "bg_center_cave";


            leftupbg.spriteName = "bg_front_top_cave";
            rightupbg.spriteName = "bg_front_top_cave";

            bottombg.spriteName = "bg_ground_cave";

            leftdownbg.spriteName = "bg_front_cave";
            rightdownbg.spriteName = "bg_front_cave";


            // Cave shares one centre sprite for both sides, so the right copy is rotated 180 like
            // the top and front pieces.
            rightbg.transform.localRotation = new Quaternion(0, 180, 0, 0);
            rightupbg.transform.localRotation = new Quaternion(0, 180, 0, 0);
            rightdownbg.transform.localRotation = new Quaternion(0, 180, 0, 0);
            light.gameObject.SetActive(false);

            for (int i = 0; i < shadows.Length; i++)
            {
                shadows[i].spriteName = "shadow_ocean";
            }
        }


		// The scale is reset before measuring so the measured width reflects scale 1. Without
		// this, a second run would compound the previous factor.
		bottombg.gameObject.transform.localScale = Vector3.one;
		Rect r = cam.GetComponent<tk2dCamera>().ScreenExtents;
		Bounds renderSize = GetRenderBound(bottombg.gameObject);
		// The ground is stretched to the camera's visible width. For example, extents 20 wide and
		// a rendered width of 16 give a scale of 1.25.
		bottombg.transform.localScale = bottombg.transform.localScale * (r.width / renderSize.size.x);


	}

	private Bounds GetRenderBound(GameObject go)
	{
		// The bounds start as a point at the object's position and grow to enclose every child
		// renderer, so that position is always inside. With no renderers the size stays zero.
		Bounds objectBounds = new Bounds(go.transform.position, Vector3.zero);
		foreach(Renderer render in go.GetComponentsInChildren<Renderer>())
		{
			objectBounds.Encapsulate(render.bounds);
		}
		return objectBounds;
	}
	
	void OnClickBallChange()
	{
		// Counted here and sent with DwattEnd. The box tutorial also calls this after its popup
		// closes.
		ballChangeCount++;
		puzzleCtrl.BallChange();
	}

	void BallNormal()
	{
		// All five item highlight effects are cleared before the puzzle's bubble returns to
		// normal, whichever item was active.
		itemUseEffectLightning.SetActive(false);
		itemUseEffectFirecracker.SetActive(false);
		itemUseEffectFire.SetActive(false);
		itemUseEffectSuperguide.SetActive(false);
		itemUseEffectRainbow.SetActive(false);

		puzzleCtrl.BallNormal();
	}
	
	void OnClickLightning()
	{
		// Item taps are ignored while a shot is in progress.
		if(puzzleCtrl.shooterState != PuzzleCtrl.ShootState.NONE)
			return;

        if (!IsActive(BubbleType.Lightning))
            return;

		BMSoundHelper.Play("item_lightning");

		// Tapping the item that is already loaded cancels it and refunds the unit spent when it
		// was applied. Otherwise one unit is spent if any is in stock. With none in stock, the
		// store popup opens for this item.
		if((BubbleType)puzzleCtrl.CurrentBubbleType() == BubbleType.Lightning)
		{
			BallNormal();
			Wallet.Gain("lightning", 1);
		}
		else if(Wallet.GetItemCount("lightning") > 0)
		{
			puzzleCtrl.BallHorizontal();
			Wallet.Use("lightning", 1);

			itemUseEffectLightning.SetActive(true);
		}
		else
		{
			Scene.QueuePopup("ItemStorePopup", BubbleItems.Lightning);
		}
	}
	
	/// <summary>
	/// Same toggle, spend or store flow as lightning, using the vertical ball and the firecracker
	/// stock.
	/// </summary>
	void OnClickFirecracker()
	{
		if(puzzleCtrl.shooterState != PuzzleCtrl.ShootState.NONE)
			return;

        if (!IsActive(BubbleType.Firecracker))
            return;
        
        BMSoundHelper.Play("item_firecracker");

		if((BubbleType)puzzleCtrl.CurrentBubbleType() == BubbleType.Firecracker)
		{
			BallNormal();
			Wallet.Gain("firecracker", 1);
		}
		else if(Wallet.GetItemCount("firecracker") > 0)
		{
			puzzleCtrl.BallVertical();
			Wallet.Use("firecracker", 1);

			itemUseEffectFirecracker.SetActive(true);
		}
		else
		{
            Scene.QueuePopup("ItemStorePopup", BubbleItems.Firecracker);
		}
	}
	
	/// <summary>
	/// Same toggle, spend or store flow as lightning, using the fire ball and the fire stock.
	/// </summary>
	void OnClickFire()
	{
		if(puzzleCtrl.shooterState != PuzzleCtrl.ShootState.NONE)
			return;

        if (!IsActive(BubbleType.Fire))
            return;

        BMSoundHelper.Play("item_fire");

		if((BubbleType)puzzleCtrl.CurrentBubbleType() == BubbleType.Fire)
		{
			BallNormal();
			Wallet.Gain("fire", 1);
		}
		else if(Wallet.GetItemCount("fire") > 0)
		{
			puzzleCtrl.BallFire();
			Wallet.Use("fire", 1);

			itemUseEffectFire.SetActive(true);
		}
		else
		{
            Scene.QueuePopup("ItemStorePopup", BubbleItems.Fire);
		}
	}
	
	/// <summary>
	/// Same toggle, spend or store flow as lightning, using the rainbow ball and the rainbow stock.
	/// </summary>
	void OnClickRainbow()
	{
		if(puzzleCtrl.shooterState != PuzzleCtrl.ShootState.NONE)
			return;

        if (!IsActive(BubbleType.Rainbow))
            return;

        BMSoundHelper.Play("item_rainbow");

		if((BubbleType)puzzleCtrl.CurrentBubbleType() == BubbleType.Rainbow)
		{
			BallNormal();
			Wallet.Gain("rainbow", 1);
		}
		else if(Wallet.GetItemCount("rainbow") > 0)
		{
			puzzleCtrl.BallRainbow();
			Wallet.Use("rainbow", 1);

			itemUseEffectRainbow.SetActive(true);
		}
		else
		{
            Scene.QueuePopup("ItemStorePopup", BubbleItems.Rainbow);
		}
	}
	
	void OnClickSuperguide()
	{
		if(puzzleCtrl.shooterState != PuzzleCtrl.ShootState.NONE)
			return;

        // A full guide that is already on and has been used can't be cancelled or refunded. One
        // that is on but unused can still be toggled off for a refund below.
        if (puzzleCtrl.isFullGuide && puzzleCtrl.useFullGuide)
            return;

        BMSoundHelper.Play("item_superguide");

		if(puzzleCtrl.isFullGuide)
		{
			BallNormal();
			puzzleCtrl.DisableFullGuide();
			Wallet.Gain("superguide", 1);
		}
		else if(Wallet.GetItemCount("superguide") > 0)
		{
			puzzleCtrl.FullGuide();
			Wallet.Use("superguide", 1);

			itemUseEffectSuperguide.SetActive(true);
		}
		else
		{
            Scene.QueuePopup("ItemStorePopup", BubbleItems.Superguide);
		}
	}
	
	void OnClickAddMove()
	{
		if(puzzleCtrl.shooterState != PuzzleCtrl.ShootState.NONE)
			return;

		BMSoundHelper.Play("common_button");

		// A true popup result grants 10 moves through Continue, which logs it under the same name
		// as a 10-move continue.
		Scene.QueuePopup("MoreBubblesPopup", null, (isOk) => {
			if((bool)isOk)
			{
				Continue(10);
			}
		});
	}
	
	void OnClickMenu()
	{
		if(puzzleCtrl.shooterState != PuzzleCtrl.ShootState.NONE)
			return;

		BMSoundHelper.Play("common_button");
		
		Scene.QueuePopup("MenuPopup", "PlayScene");
	}

	public void OnClickExit()
	{
		ShowExitPopup();
	}
	
	bool IsActive(BubbleType type)
	{
        // While the loaded bubble is one of the four item types, only that same item stays
        // tappable, so it can be cancelled. A combo-capable item bubble locks all four. Any other
        // bubble leaves every item tappable. For example, with a fire bubble loaded, fire returns
        // true and lightning returns false.
        if ((BubbleType)puzzleCtrl.CurrentBubbleType() == BubbleType.Lightning ||
            (BubbleType)puzzleCtrl.CurrentBubbleType() == BubbleType.Firecracker ||
            (BubbleType)puzzleCtrl.CurrentBubbleType() == BubbleType.Fire ||
            (BubbleType)puzzleCtrl.CurrentBubbleType() == BubbleType.Rainbow)
        {
            // 특정 타입 상황일 때만 비활성화
            if (puzzleCtrl.IsCurrentComboBubble())  // 아이템 콤보 가능한 버블
                return false;

            if ((BubbleType)puzzleCtrl.CurrentBubbleType() == type)
                return true;
            
            return false;
        }

        return true;
	}

	/// <summary>
	/// Called on LoadLevel, on the puzzle's item reset and on any Wallet change. It clears the use
	/// effects and greys (0.5) every item that IsActive rejects, together with its count background
	/// and text.
	/// </summary>
	void SetItemActive()
	{
		itemUseEffectLightning.SetActive(false);
		itemUseEffectFirecracker.SetActive(false);
		itemUseEffectFire.SetActive(false);
		itemUseEffectSuperguide.SetActive(false);
		itemUseEffectRainbow.SetActive(false);

		if (!IsActive(BubbleType.Lightning))
        {
			lightning.color = new Color(0.5f, 0.5f, 0.5f);
            lightningCountBg.color = new Color(0.5f, 0.5f, 0.5f);
            lightningCount.color = new Color(0.5f, 0.5f, 0.5f);
        }
		else
		{
			lightning.color = new Color(1, 1, 1);
			lightningCountBg.color = new Color(1, 1, 1);
			lightningCount.color = new Color(1, 1, 1);
		}

		if (!IsActive(BubbleType.Firecracker))
        {
			firecracker.color = new Color(0.5f, 0.5f, 0.5f);
            firecrackerCountBg.color = new Color(0.5f, 0.5f, 0.5f);
            firecrackerCount.color = new Color(0.5f, 0.5f, 0.5f);
        }
		else
		{
			firecracker.color = new Color(1, 1, 1);
			firecrackerCountBg.color = new Color(1, 1, 1);
			firecrackerCount.color = new Color(1, 1, 1);
		}

		if (!IsActive(BubbleType.Fire))
        {
			fire.color = new Color(0.5f, 0.5f, 0.5f);
            fireCountBg.color = new Color(0.5f, 0.5f, 0.5f);
            fireCount.color = new Color(0.5f, 0.5f, 0.5f);
        }
		else
		{
			fire.color = new Color(1, 1, 1);
			fireCountBg.color = new Color(1, 1, 1);
			fireCount.color = new Color(1, 1, 1);
		}

		if (!IsActive(BubbleType.Rainbow))
        {
			rainbow.color = new Color(0.5f, 0.5f, 0.5f);
            rainbowCountBg.color = new Color(0.5f, 0.5f, 0.5f);
            rainbowCount.color = new Color(0.5f, 0.5f, 0.5f);
        }
		else
		{
			rainbow.color = new Color(1, 1, 1);
			rainbowCountBg.color = new Color(1, 1, 1);
			rainbowCount.color = new Color(1, 1, 1);
		}

		// The superguide follows its own rule and is greyed only once the full guide is both on
		// and used, the same case in which OnClickSuperguide ignores taps.
		if(puzzleCtrl.isFullGuide && puzzleCtrl.useFullGuide)
		{
			superguide.color = new Color(0.5f, 0.5f, 0.5f);
			superguideCountBg.color = new Color(0.5f, 0.5f, 0.5f);
			superguideCount.color = new Color(0.5f, 0.5f, 0.5f);
		}
		else
		{
			superguide.color = new Color(1, 1, 1);
			superguideCountBg.color = new Color(1, 1, 1);
			superguideCount.color = new Color(1, 1, 1);
		}
	}

	void SetItemCounts()
	{
		// A zero stock shows "+" instead of a count, pointing the player at the store flow that
		// the click handlers open in that case.
		lightningCount.text = Wallet.GetItemCount("lightning") > 0 ? Wallet.GetItemCount("lightning") + "" : "+";
		firecrackerCount.text = Wallet.GetItemCount("firecracker") > 0 ? Wallet.GetItemCount("firecracker") + "" : "+";
		fireCount.text = Wallet.GetItemCount("fire") > 0 ? Wallet.GetItemCount("fire") + "" : "+";
		superguideCount.text = Wallet.GetItemCount("superguide") > 0 ? Wallet.GetItemCount("superguide") + "" : "+";
		rainbowCount.text = Wallet.GetItemCount("rainbow") > 0 ? Wallet.GetItemCount("rainbow") + "" : "+";
	}
	
	void OnClearStart()
	{
		addMove.SetActive(false);
	}
	
	void OnClear(ScoreInfo scoreInfo)
	{
		BMSoundHelper.StopBGM(0, true, 0.5f);

		if(SpecialEvent.IsAvailableSpecial())
		{
			// 특수 이벤트 에피소드를 클리어 하면 SpecialClearCount에 누적시킴.
			int cnt = PlayerPrefs.GetInt("EventCompleteCount", 0);
			// While the special event is available, adds the current package's index in the
			// package list plus 5 to the stored count. For example, package index 2 adds 7. A
			// package missing from the list gives -1, which adds 4.
			int clearCnt = Array.FindIndex(DataContainer<Data.Root>.Data.packages, (episode) => {
				return episode == DataContainer<Data.Root>.Data.currentPackage;
			}) + 5;
			PlayerPrefs.SetInt("EventCompleteCount", cnt + clearCnt);
		}

		// Read before the record is updated below, so it is true only on this level's first clear.
		// It later decides the LevelScene parameter.
		bool isMove = !currentlevel.record.isClear;

		if(!isEdit)
		{
			currentlevel.record.isClear = true;
			// Star count and best score each keep the higher of the stored and the new value, so
			// replaying with a worse result never lowers them.
			currentlevel.record.starCount = 
				currentlevel.record.starCount < scoreInfo.star ? 
				scoreInfo.star : 
				currentlevel.record.starCount;

			currentlevel.record.bestScore = 
				currentlevel.record.bestScore < scoreInfo.score ? 
				scoreInfo.score : 
				currentlevel.record.bestScore;

			currentlevel.SaveContext();

			AchievementReporter.Star3Count();

			// Unlocks and saves the following level in the current package when there is one.
			Data.Level next = LevelInfo.NextLevel(DataContainer<Data.Root>.Data.currentPackage, currentlevel);
			if(next != null)
			{
				next.record.locked = false;
				next.SaveContext();
			}
		}

		// The last level of the package also marks the package cleared, once, with its achievement
		// reported on the first time only; not in edit mode.
		if(!isEdit && DataContainer<Data.Root>.Data.currentLevel.num +1>= DataContainer<Data.Root>.Data.currentPackage.levels.Length)
		{
			if(!DataContainer<Data.Root>.Data.currentPackage.record.isClear)
			{
				DataContainer<Data.Root>.Data.currentPackage.record.isClear = true;
				DataContainer<Data.Root>.Data.currentPackage.SaveContext();

				AchievementReporter.ClearPackage();
			}
		}

		// A coin reward is marked as gained only once per level. The animation flag is set only on
		// that first clear.
		if(currentlevel.boardCondition.rewardCoin > 0)
		{
			if(!currentlevel.record.isGainReward)
			{
				currentlevel.record.isGainReward = true;
				currentlevel.SaveContext();
				currentlevel.isRewardAnimation = true;
			}
		}
		
		BMSoundHelper.Play("play_clear");

		// The ribbon popup comes first; closing it opens the clear popup, whose result chooses the
		// next step.
		Scene.QueuePopup("ClearRibbonPopup", currentlevel, (result) => {
			OnCloseClearRibbonPopup(isMove, scoreInfo);
		});

		DWATTHelper.logEvent("ClearMoveCount", puzzleCtrl.MoveCount.ToString(), string.Format("Level_{0}", currentlevel.levelNumber + 1));
		DWATTHelper.logEvent("ClearScore", scoreInfo.score.ToString(), string.Format("Level_{0}", currentlevel.levelNumber + 1));
		DwattEnd(true, scoreInfo.star);

	    // Sync runs on every clear, including in edit mode.
	    OnSync();
	}

	void OnFail()
	{
		BMSoundHelper.StopBGM(0, true, 0.5f);

		// STOP ends the attempt. Any other result counts as one more try: CONTINUE adds 5 moves
		// and the remaining result adds 10.
		Scene.QueuePopup("ContinuePopup", puzzleCtrl.tryCount, (result) => {
			ContinuePopupHandler.CONTINUEPOPUP_RESULT r = (ContinuePopupHandler.CONTINUEPOPUP_RESULT)result;
			if(r == ContinuePopupHandler.CONTINUEPOPUP_RESULT.STOP)
			{
				NoContinue();
			}
			else
			{
				puzzleCtrl.tryCount++;
				
				if(r == ContinuePopupHandler.CONTINUEPOPUP_RESULT.CONTINUE)
				{
					Continue(5);
				}
				else
				{
					Continue(10);
				}
			}
			
		});
	}

	void Continue(int addMoveCount )
	{
		Director.Instance.BGMSetting();

		// Only the move count tells the two continue kinds apart in the log, so a 10-move grant
		// from OnClickAddMove is logged the same way as a paid continue.
		if(addMoveCount == 10)
		{
			DWATTHelper.logEvent("Use_Item", "Continue", string.Format("Level_{0}",  currentlevel.levelNumber + 1));
		}
		else
		{
			DWATTHelper.logEvent("Use_Item", "Continue_RewardAds", string.Format("Level_{0}",  currentlevel.levelNumber + 1));
		}
		puzzleCtrl.AddMove(addMoveCount);
	}
	
	void NoContinue()
	{
		BMSoundHelper.Play("play_fail");

		// Blocks the resume exit popup while the fail popup is up. A replay clears the block again
		// through LoadLevel.
		isVaildOpenExitPopup = false;
		Scene.QueuePopup("FailPopup", currentlevel, (isRePlay) => {
			// 응답 처리
			DwattEnd(false);
			
			// A null or false result means no replay; the player returns to the editor or the
			// level list.
			if(isRePlay != null && (bool)isRePlay)
			{
				RePlay();
			}
			else
			{
				// 다시 하지 않을 경우
				if(isEdit)
				{
					Scene.ChangeTo("EditScene");
				}
				else
				{
					Scene.ChangeTo("LevelScene", new object[] {false, false});
				}
			}
		});
	}
	
	void RePlay()
	{
		// LoadLevel reloads currentlevel as it stands, so a replay keeps the same level. The move
		// counter is then reset to the level's full count.
		LoadLevel();

		remainCount.text = currentlevel.clearCondition.moveCount + "";
	}

	void LoadLevel()
	{
		// 현객변수 BGM에 로딩하는 부분 사용.
		string theme = string.IsNullOrEmpty(DataContainer<Data.Root>.Data.currentPackage.theme) ? "ocean" : DataContainer<Data.Root>.Data.currentPackage.theme;
		
		// A wolf level overrides the theme music. A theme other than the three listed leaves the
		// previous bgmName in place.
		if (currentlevel.clearCondition.isKillWolf)
        {
            Director.Instance.bgmName = "bg_wolftheme";
        }
        else if (theme.Equals("forest"))
        {
            Director.Instance.bgmName = "bg_bunnytheme";
        }
        else if (theme.Equals("ocean"))
        {
            Director.Instance.bgmName = "bg_beachtheme";
        }
        else if (theme.Equals("cave"))
        {
            Director.Instance.bgmName = "bg_cavetheme";
        }
		Director.Instance.BGMSetting();

		ballChangeCount = 0;
        
		isVaildOpenExitPopup = true;
		
		puzzleCtrl.LoadLevel(currentlevel);
		
		addMove.SetActive(false);
		
		BunnyBannerAnchor.SetBottomPosition(bottom);
		// The bottom bar is pushed 4 units down after anchoring. OnPuzzleReady tweens it back up
		// by the same 4, so the two offsets must stay equal.
		bottom.transform.position += Vector3.down * 4;

		SetItemActive();

		// Starts the stage event for this attempt. Callers that retry must call DwattEnd before
		// this point, or the new stage would be the one that gets closed.
		DwattStart();
	}

	void OnPuzzleReady()
	{
		// The puzzle starts only when the ready ribbon closes, while the bottom bar slides back up
		// over 0.5 seconds.
		Scene.ShowPopup("ReadyRibbonPopup", null, (isClose) => {
			puzzleCtrl.GameStart();
		});

		HOTween.To(
			bottom.transform,
			0.5f,
			new TweenParms().Prop("position", bottom.transform.position + Vector3.up * 4));
	}

	void OnMoveCount(int moveCount)
	{
		// Tutorials are only considered when the reported move count is zero, and never in edit
		// mode.
		if(moveCount != 0)
			return;
		
		// Tutorials are looked up by one-based level number. An arrow type not listed below leaves
		// the target position null.
		TutorialInfo.Tutorial tutorial = TutorialInfo.GetTutorial(currentlevel.levelNumber+1);

		if(tutorial != null && !isEdit)
		{
			GameObject position = null;
			if(tutorial.arrowType.Equals("point"))
			{
				position = puzzleCtrl.GetGridPointGameObject(tutorial.point).gameObject;
			}
			else if(tutorial.arrowType.Equals("mission"))
			{
				position = missionTutorialPosition;
			}
			else if(tutorial.arrowType.Equals("box"))
			{
				position = boxTutorialPosition;
			}
			else if(tutorial.arrowType.Equals("left"))
			{	
				position = leftLine.gameObject;
			}
			else if(tutorial.arrowType.Equals("superguide"))
			{	
				position = superguide.gameObject;
			}
			else if(tutorial.arrowType.Equals("rainbow"))
			{	
				position = rainbow.gameObject;
			}
			else if(tutorial.arrowType.Equals("fire"))
			{	
				position = fire.gameObject;
			}
			else if(tutorial.arrowType.Equals("firecracker"))
			{	
				position = firecracker.gameObject;
			}
			else if(tutorial.arrowType.Equals("lightning"))
			{	
				position = lightning.gameObject;
			}

			Scene.QueuePopup("TutorialPopup", new object[] { tutorial, cam, position }, (isOk) => {
				// A box tutorial performs one ball change after it closes, and that change counts
				// toward ballChangeCount.
				if(tutorial.arrowType.Equals("box"))
				{
					OnClickBallChange();
				}
			});
		}
	}
	
	void OnRemainCount(int count)
	{
		remainCount.text = count + "";
	}

	void OnMoveLeft(int count)
	{
		// The add-move button shows while 1 to 10 moves remain. The warning ribbon appears only at
		// exactly 10.
		if(count <= 10 && count != 0)
		{
			addMove.SetActive(true);
		}
		else
		{
			addMove.SetActive(false);
		}
		
		if(count == 10)
		{
			Scene.ShowPopup("MoveLeftRibbonPopup");
		}
	}

	void OnClearRemainCount(int count)
	{
		remainCount.text = count + "";
	}

	void OnCloseClearRibbonPopup(bool isMove, ScoreInfo scoreInfo)
	{
		object[] param = { currentlevel, scoreInfo };

		isVaildOpenExitPopup = false;
		Scene.QueuePopup("ClearPopup", param, (result) => {
			// 응답 처리
			OnCloseClearPopup((ClearType)result, isMove);
		});
	}

	/// <summary>
	/// In edit mode a clear moves to the next level of the package and rebuilds the scene, or
	/// returns to the editor after the last level. Otherwise MoveLevel acts on the popup's choice.
	/// </summary>
	void OnCloseClearPopup(ClearType type, bool isMove)
	{
		if(isEdit)
		{
			if(DataContainer<Data.Root>.Data.currentLevel.num >= DataContainer<Data.Root>.Data.currentPackage.levels.Length-1)
			{
				Scene.ChangeTo("EditScene");
			}
			else
			{
				DataContainer<Data.Root>.Data.currentLevel = DataContainer<Data.Root>.Data.currentPackage.levels[DataContainer<Data.Root>.Data.currentLevel.num+1];
				DoDataExchange();
			}
		}
		else
		{
			MoveLevel(type, isMove);
		}
	}

	void MoveLevel(ClearType type, bool isMove)
	{
		// 클리어 후 이동
		if(type == ClearType.Exit)
		{
			// Exit and Close both go to the level list with isMove from the first-clear check and
			// differ only in the second flag. Any other ClearType does nothing here.
			Scene.ChangeTo("LevelScene", new object[] { isMove, true });
		}
		else if(type == ClearType.Close)
		{
			Scene.ChangeTo("LevelScene", new object[] { isMove, false });
		}
		else if(type == ClearType.Replay)
		{
			RePlay();
		}
	}
	
	void OnChangedItem(InventoryItem item, int count)
	{
		SetItemCounts();
		SetItemActive();
	}
	
	void OnUseItem(string item, bool isCombo)
	{
        if (!isCombo)
        {
            // Non-combo uses are logged and counted per item name. "SuperGuide" has a counter only
            // here, and names that match no branch are logged but not counted.
            DWATTHelper.logEvent("Use_Item", item, string.Format("Level_{0}", currentlevel.levelNumber + 1));

            if (item.Equals("Rainbow"))
            {
                DataContainer<Data.Root>.Data.userdata.record.useItemRainbowCount++;
            }
            else if (item.Equals("Lightning"))
            {
                DataContainer<Data.Root>.Data.userdata.record.useItemLightningCount++;
            }
            else if (item.Equals("Firecracker"))
            {
                DataContainer<Data.Root>.Data.userdata.record.useItemFirecrackerCount++;
            }
            else if (item.Equals("Fire"))
            {
                DataContainer<Data.Root>.Data.userdata.record.useItemFireCount++;
            }
            else if (item.Equals("SuperGuide"))
            {
                DataContainer<Data.Root>.Data.userdata.record.useItemSuperguideCount++;
            }

        }
        else
        {
            DWATTHelper.logEvent("Combo_Item", item, string.Format("Level_{0}", currentlevel.levelNumber + 1));

            if (item.Equals("Rainbow"))
            {
                DataContainer<Data.Root>.Data.userdata.record.useComboRainbowCount++;
            }
            else if (item.Equals("Lightning"))
            {
                DataContainer<Data.Root>.Data.userdata.record.useComboLightningCount++;
            }
            else if (item.Equals("Firecracker"))
            {
                DataContainer<Data.Root>.Data.userdata.record.useComboFirecrackerCount++;
            }
            else if (item.Equals("Fire"))
            {
                DataContainer<Data.Root>.Data.userdata.record.useComboFireCount++;
            }
        }
	}
	
	void DwattStart()
	{
		DWATTHelper.startStageEvent(string.Format("Level_{0}", currentlevel.levelNumber + 1));
		isProgressLevel = true;
	}
	
	void DwattEnd(bool isSuccess, int starCount = -1)
	{
		
		if (isProgressLevel)
		{
			// Only the first end after a start reaches the stage event. The ball-change log below
			// is sent on every call.
			if (isSuccess)
			{
				DWATTHelper.endStageEvent(true, starCount);
			}
			else
			{
				DWATTHelper.endStageEvent(false, -1);
			}
			isProgressLevel = false;
		}
		
		DWATTHelper.logEvent("BallChangeCount", string.Format("Level_{0}", currentlevel.levelNumber + 1), ballChangeCount);
	}

	void OnSync()
    {
		DataSync.SyncPackageLevelClearInfo(
			DataContainer<Root>.Data.currentPackage,
			(sync, _package) => {
				// Both success results save the package's clear info; any other result saves
				// nothing.
				if(sync == SYNC_MESSAGE.SUCCESS_CHANGED)
				{
					DataSync.SavePackageLevelClearInfo(DataContainer<Root>.Data.currentPackage);
				}
				else if(sync == SYNC_MESSAGE.SUCCESS_NOTCHANGED)
				{
					DataSync.SavePackageLevelClearInfo(DataContainer<Root>.Data.currentPackage);
				}
			});

		DataSync.SyncUserDataInfo((sync) => {
			if(sync)
			{
				DataSync.SaveUserDataInfo();
			}
		});
	}

	void OnApplicationPause(bool pause)
	{
		if(!pause)
		{
			// Time scale is reset to 1 whenever the app resumes.
			Time.timeScale = 1;
		
			// The exit popup is offered only when no popup is open, a scene exists, no shot is in
			// flight and isVaildOpenExitPopup allows it. Aiming is turned off in that case even
			// when the popup is blocked.
			if(!Scene.IsPopupOpen() && Scene.CurrentScene() != null)
			{
				if(puzzleCtrl.shooterState == PuzzleCtrl.ShootState.NONE)
				{
					puzzleCtrl.SetAimDisable();

					if(isVaildOpenExitPopup)
						ShowExitPopup();
				}
			}
		}
	}

	void OnEscape()
	{
		// The escape key shows the exit popup whenever no shot is in flight. Unlike resume, it
		// does not check isVaildOpenExitPopup.
		if(puzzleCtrl.shooterState == PuzzleCtrl.ShootState.NONE)
		{
			puzzleCtrl.SetAimDisable();

			ShowExitPopup();
		}
	}

	void ShowExitPopup()
	{
		Scene.QueuePopup("ExitPopup", null, (result) => {
			ExitPopupHandler.EXIT_RESULT r = (ExitPopupHandler.EXIT_RESULT)result;
			if(r == ExitPopupHandler.EXIT_RESULT.QUIT)
			{
				if(isEdit)
				{
					Scene.ChangeTo("EditScene");
				}
				else
				{
					Scene.ChangeTo("LevelScene", new object[] { false, false });
				}
				DwattEnd(false);
			}
			else if(r == ExitPopupHandler.EXIT_RESULT.RETRY)
			{
				// The stage is ended before RePlay, because LoadLevel calls DwattStart. In the
				// other order the new attempt's stage would be closed at once.
				DwattEnd(false);
				RePlay();
			}
		});
	}
}
