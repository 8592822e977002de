/// <summary>
/// Holds the fixed tutorial definitions shown by the tutorial popup and looks one up by its number.
/// There are two parallel tables. GetTutorial picks one of them from the data container's postfix,
/// searches it by num, and returns the first match or null. Each entry is a Tutorial record whose
/// fields steer TutorialPopupHandler.OnEnterPopup: which layout to show, what text and sprite to
/// use, whether to draw an arrow, finger, direction marker or mask, and whether to dim the
/// background.
/// </summary>
public class TutorialInfo
{
    /// <summary>
    /// Default tutorial table, used whenever the postfix is anything but "C". Entries are kept in
    /// ascending num order with unique nums. Lookup returns the first match, so a duplicate num
    /// would hide the later entry. Only entries 1 and 4 set isShowBg false, so only they show no
    /// dimmed background.
    /// </summary>
    public static Tutorial[] tutorialsB = new Tutorial[]
    {
        new Tutorial(1, "small", "", "", "Tap here to pop the bubbles!", "point", ArrowDirection.Up, false, false, new Point(5, 6), true, 2, false),
        new Tutorial(2, "small", "", "", "Save all the baby bunnies\nto win!", "mission", ArrowDirection.RightUp, false, false, new Point(0, 0), true, 2, true),
        new Tutorial(3, "small", "", "", "Tap bubble box to\nswitch bubbles!", "box", ArrowDirection.None, true, false, new Point(0, 0), true, 2, true),
        new Tutorial(4, "small", "", "", "Bounce off walls\nto pop the bubbles!", "left", ArrowDirection.Left, false, true, new Point(0, 0), true, 2, false),
        new Tutorial(5, "small", "", "", "Throw any bubble\nat carrot to pop them!", "point", ArrowDirection.Up, false, false, new Point(5, 8), true, 1, true),
        new Tutorial(8, "full", "img_TutorialPopup_SuperGuide", "New item!", "The Super Guide gives\nyou more precise aiming.\neven off wall bounces!", "superguide", ArrowDirection.None, false, false, new Point(0, 0), true, 1, true),
        new Tutorial(11, "small", "", "", "Metal bubbles are\nunbreakable so pop\nBubbles to drop them!", "point", ArrowDirection.Up, false, false, new Point(5, 12), true, 1, true),
        new Tutorial(12, "full", "img_TutorialPopup_Rainbow", "New item!", "Rainbow Bubbles can be\nmatched with any colors.", "rainbow", ArrowDirection.None, false, false, new Point(0, 0), true, 1, true),
        new Tutorial(13, "small", "", "", "Fire explodes when popped!", "point", ArrowDirection.Up, false, false, new Point(5, 14), true, 1, true),
        new Tutorial(14, "full", "img_TutorialPopup_Fire", "New item!", "Fire explodes when popped!", "fire", ArrowDirection.None, false, false, new Point(0, 0), true, 1, true),
        new Tutorial(16, "small", "", "", "Firecracker remove\n5 bubbles vertically\nwhen popped!", "point", ArrowDirection.Up, false, false, new Point(4, 25), true, 1, true),
        new Tutorial(17, "full", "img_TutorialPopup_Firecracker", "New item!", "Firecracker remove 5 bubbles\nvertically when popped!", "firecracker", ArrowDirection.None, false, false, new Point(0, 0), true, 1, true),
        new Tutorial(18, "small", "", "", "Lightning remove\na row of bubbles\nwhen popped!", "point", ArrowDirection.Up, false, false, new Point(5, 17), true, 1, true),
        new Tutorial(19, "full", "img_TutorialPopup_Lightning", "New item!", "Lightning remove\na row of bubbles when popped!", "lightning", ArrowDirection.None, false, false, new Point(0, 0), true, 1, true),
        new Tutorial(20, "small", "", "", "Pop all the bubbles around\nthe wolf to drop him!", "point", ArrowDirection.Left, false, false, new Point(5, 6), true, 2, true),
        new Tutorial(21, "full", "img_TutorialPopup_Combo", "Check it!", "Streak fill the combo gauge\nand use powerful boosts!", "none", ArrowDirection.None, false, false, new Point(0, 0), false, 1, true),

        new Tutorial(31, "small", "", "", "Pop bubbles next to a\nFrozen bubble to thaw\nits ice layer!", "point", ArrowDirection.Up, false, false, new Point(3, 11), true, 1, true),

        new Tutorial(71, "small", "", "", "Spike Bubbles will pop\nany unmatched bubbles\nthat touch them!", "point", ArrowDirection.Up, false, false, new Point(5, 19), true, 1, true),

        new Tutorial(131, "small", "", "", "The morph Bubble changes\ncolor every move!", "point", ArrowDirection.None, false, false, new Point(5, 20), true, 1, true),

        new Tutorial(191, "small", "", "", "Look! New bubble colors!\nPop them!", "point", ArrowDirection.None, false, false, new Point(4, 17), true, 1, true),

        new Tutorial(221, "full", "img_TutorialPopup_Ghost", "Check it!", "When the ghost is transparent\nyou can't match it!", "none", ArrowDirection.None, false, false, new Point(0, 0), false, 1, true),

        new Tutorial(281, "full", "img_TutorialPopup_cloud", "Check it!", "Clouds can hold up other bubbles.\nPop them to drop everything\nthey're touching!", "none", ArrowDirection.None, false, false, new Point(0, 0), false, 1, true),

        new Tutorial(341, "small", "", "", "Hit wood blocks with\nany bubble to weaken\nand break it!", "point", ArrowDirection.Up, false, false, new Point(5, 21), true, 1, true),

        new Tutorial(401, "small", "", "", "Check out the Switch spike!\nIt becomes dangerously\nspiky every other shot!", "point", ArrowDirection.Up, false, false, new Point(5, 26), true, 1, true),

        new Tutorial(521, "small", "", "", "Don't pop the Minus Bubble\nor you will lose 2 of your\nsupply bubbles!", "point", ArrowDirection.Up, false, false, new Point(5, 18), true, 1, true),

        new Tutorial(611, "small", "", "", "Duo Bubbles must be\nmatched twice!!", "point", ArrowDirection.Up, false, false, new Point(5, 24), true, 1, true),

        new Tutorial(626, "small", "", "", "When Paint Bubble matched,\ncolor of surrounding bubble\nchanges randomly.", "point", ArrowDirection.Up, false, false, new Point(5, 28), true, 1, true),
    };

    /// <summary>
    /// Table used when the postfix is "C". It matches tutorialsB entry for entry, except that
    /// tutorial 611 uses a different point.
    /// </summary>
    public static Tutorial[] tutorialsC = new Tutorial[]
    {
        new Tutorial(1, "small", "", "", "Tap here to pop the bubbles!", "point", ArrowDirection.Up, false, false, new Point(5, 6), true, 2, false),
        new Tutorial(2, "small", "", "", "Save all the baby bunnies\nto win!", "mission", ArrowDirection.RightUp, false, false, new Point(0, 0), true, 2, true),
        new Tutorial(3, "small", "", "", "Tap bubble box to\nswitch bubbles!", "box", ArrowDirection.None, true, false, new Point(0, 0), true, 2, true),
        new Tutorial(4, "small", "", "", "Bounce off walls\nto pop the bubbles!", "left", ArrowDirection.Left, false, true, new Point(0, 0), true, 2, false),
        new Tutorial(5, "small", "", "", "Throw any bubble\nat carrot to pop them!", "point", ArrowDirection.Up, false, false, new Point(5, 8), true, 1, true),
        new Tutorial(8, "full", "img_TutorialPopup_SuperGuide", "New item!", "The Super Guide gives\nyou more precise aiming.\neven off wall bounces!", "superguide", ArrowDirection.None, false, false, new Point(0, 0), true, 1, true),
        new Tutorial(11, "small", "", "", "Metal bubbles are\nunbreakable so pop\nBubbles to drop them!", "point", ArrowDirection.Up, false, false, new Point(5, 12), true, 1, true),
        new Tutorial(12, "full", "img_TutorialPopup_Rainbow", "New item!", "Rainbow Bubbles can be\nmatched with any colors.", "rainbow", ArrowDirection.None, false, false, new Point(0, 0), true, 1, true),
        new Tutorial(13, "small", "", "", "Fire explodes when popped!", "point", ArrowDirection.Up, false, false, new Point(5, 14), true, 1, true),
        new Tutorial(14, "full", "img_TutorialPopup_Fire", "New item!", "Fire explodes when popped!", "fire", ArrowDirection.None, false, false, new Point(0, 0), true, 1, true),
        new Tutorial(16, "small", "", "", "Firecracker remove\n5 bubbles vertically\nwhen popped!", "point", ArrowDirection.Up, false, false, new Point(4, 25), true, 1, true),
        new Tutorial(17, "full", "img_TutorialPopup_Firecracker", "New item!", "Firecracker remove 5 bubbles\nvertically when popped!", "firecracker", ArrowDirection.None, false, false, new Point(0, 0), true, 1, true),
        new Tutorial(18, "small", "", "", "Lightning remove\na row of bubbles\nwhen popped!", "point", ArrowDirection.Up, false, false, new Point(5, 17), true, 1, true),
        new Tutorial(19, "full", "img_TutorialPopup_Lightning", "New item!", "Lightning remove\na row of bubbles when popped!", "lightning", ArrowDirection.None, false, false, new Point(0, 0), true, 1, true),
        new Tutorial(20, "small", "", "", "Pop all the bubbles around\nthe wolf to drop him!", "point", ArrowDirection.Left, false, false, new Point(5, 6), true, 2, true),
        new Tutorial(21, "full", "img_TutorialPopup_Combo", "Check it!", "Streak fill the combo gauge\nand use powerful boosts!", "none", ArrowDirection.None, false, false, new Point(0, 0), false, 1, true),

        new Tutorial(31, "small", "", "", "Pop bubbles next to a\nFrozen bubble to thaw\nits ice layer!", "point", ArrowDirection.Up, false, false, new Point(3, 11), true, 1, true),

        new Tutorial(71, "small", "", "", "Spike Bubbles will pop\nany unmatched bubbles\nthat touch them!", "point", ArrowDirection.Up, false, false, new Point(5, 19), true, 1, true),

        new Tutorial(131, "small", "", "", "The morph Bubble changes\ncolor every move!", "point", ArrowDirection.None, false, false, new Point(5, 20), true, 1, true),

        new Tutorial(191, "small", "", "", "Look! New bubble colors!\nPop them!", "point", ArrowDirection.None, false, false, new Point(4, 17), true, 1, true),

        new Tutorial(221, "full", "img_TutorialPopup_Ghost", "Check it!", "When the ghost is transparent\nyou can't match it!", "none", ArrowDirection.None, false, false, new Point(0, 0), false, 1, true),

        new Tutorial(281, "full", "img_TutorialPopup_cloud", "Check it!", "Clouds can hold up other bubbles.\nPop them to drop everything\nthey're touching!", "none", ArrowDirection.None, false, false, new Point(0, 0), false, 1, true),

        new Tutorial(341, "small", "", "", "Hit wood blocks with\nany bubble to weaken\nand break it!", "point", ArrowDirection.Up, false, false, new Point(5, 21), true, 1, true),

        new Tutorial(401, "small", "", "", "Check out the Switch spike!\nIt becomes dangerously\nspiky every other shot!", "point", ArrowDirection.Up, false, false, new Point(5, 26), true, 1, true),

        new Tutorial(521, "small", "", "", "Don't pop the Minus Bubble\nor you will lose 2 of your\nsupply bubbles!", "point", ArrowDirection.Up, false, false, new Point(5, 18), true, 1, true),

        new Tutorial(611, "small", "", "", "Duo Bubbles must be\nmatched twice!!", "point", ArrowDirection.Up, false, false, new Point(5, 32), true, 1, true),

        new Tutorial(626, "small", "", "", "When Paint Bubble matched,\ncolor of surrounding bubble\nchanges randomly.", "point", ArrowDirection.Up, false, false, new Point(5, 28), true, 1, true),
    };

    /// <summary>
    /// Returns the tutorial whose num equals _num from the table for the current postfix, or null
    /// when none matches. Callers must check for null before handing the result to the popup, which
    /// reads its fields directly.
    /// </summary>
    public static Tutorial GetTutorial(int _num)
    {
        // A postfix of exactly "C" selects tutorialsC; every other value, including a lowercase
        // "c", falls back to tutorialsB.
        Tutorial[] tutorials = DataContainer<Data.Root>.GetPostfix().Equals("C") ? tutorialsC : tutorialsB;
        // Linear search. FindIndex yields -1 when no entry matches; for example, _num 6 lies
        // between entries 5 and 8 and is absent, so null is returned.
        int _index = System.Array.FindIndex(tutorials, (item) => item.num==_num);
        
        if (_index >= 0)
		{
			return tutorials[_index];
		}
        return null;
    }

    /// <summary>
    /// Settings for one tutorial step. The sole constructor assigns every field, so the field
    /// initializers below are always overwritten.
    /// </summary>
    public class Tutorial
	{
		/// <summary>
		/// Lookup key for GetTutorial; it must be unique within each table.
		/// </summary>
		public int num;
		/// <summary>
		/// The popup handler reacts only to "small" and "full". Any other value changes neither
		/// layout's active state.
		/// </summary>
		public string popupType = "full";    // "full", "small"
		/// <summary>
		/// Read only by the full layout, as the sprite shown in the popup.
		/// </summary>
		public string spriteName = "level_1";
		/// <summary>
		/// Shown only in the full layout; the small layout uses message alone.
		/// </summary>
		public string title = string.Empty;
		public string message = string.Empty;
		/// <summary>
		/// Any value other than "none" makes the handler call StartArrow. "box" additionally moves
		/// and shrinks the small popup's button onto the target.
		/// </summary>
		public string arrowType = "none";
		/// <summary>
		/// Sets the arrow's rotation. None hides the arrow even when arrowType asks for one, as
		/// tutorial 3 does with "box".
		/// </summary>
		public ArrowDirection arrowDirection = ArrowDirection.None;
		/// <summary>
		/// Shows a finger at the target that pulses in scale.
		/// </summary>
		public bool isFinger = false;
		/// <summary>
		/// Shows the direction marker at the target, as tutorial 4 does.
		/// </summary>
		public bool isDirection = false;
		/// <summary>
		/// TutorialPopupHandler does not read this value; it places its overlays at the position of
		/// a GameObject passed to it.
		/// </summary>
		public Point point = new Point(1, 1);
		/// <summary>
		/// When true, the mask root is activated and moved to the target position.
		/// </summary>
		public bool isMask = true;
		/// <summary>
		/// The mask's scale is twice maskSize, so the tables' values 1 and 2 give uniform scales of
		/// 2 and 4.
		/// </summary>
		public int maskSize = 1;
        /// <summary>
        /// True dims the background with the curtain, closes the popup upward in 0.3 s and shows
        /// the small layout's click button. False leaves the background clear, closes with no
        /// direction and shows the down button instead.
        /// </summary>
        public bool isShowBg = true;

		/// <summary>
		/// Parameters follow field order, and the tables pass them by position, so inserting a
		/// parameter shifts the meaning of every entry.
		/// </summary>
		public Tutorial(int _num, string _popupType, string _spriteName, string _title, string _message, string _arrowType, ArrowDirection _arrowDirection, 
			bool _isFinger, bool _isDirection, Point _point, bool _isMask, int _maskSize, bool _isShowBg)
		{
			num = _num;
			popupType = _popupType;
			spriteName = _spriteName;
			title = _title;
			message = _message;
			arrowType = _arrowType;
			arrowDirection = _arrowDirection;
			isFinger = _isFinger;
			isDirection = _isDirection;
			point = _point;
			isMask = _isMask;
			maskSize = _maskSize;
            isShowBg = _isShowBg;
		}
    }
}
