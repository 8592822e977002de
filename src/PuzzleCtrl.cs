/*
 * Keeps the level's bubbles in a hexagonal grid whose odd rows hold one cell fewer, and runs each
 * shot from aim to outcome. Aim picks an empty cell that is in the ceiling row or touches a
 * bubble. Shoot flies the front ball there, and when the tween ends Land pops what Popped returns,
 * drops what Unhung finds cut off, scores, moves the two-ball queue on and checks for a clear or a
 * fail. Remove empties a cell at once while the pooled effect plays on, so later searches in the
 * same shot see the board as it ends up. LoadLevel must run first, since it sets the level and the
 * balls the other methods read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Data;
using Holoville.HOTween;
using UnityEngine;

/// <summary>
/// The board of a level: lays out its bubbles, shoots the ball at the aimed cell, pops groups and
/// item cells, drops what no longer hangs from the ceiling, and tells the scene about moves, goals,
/// the clear and the fail.
/// </summary>
public class PuzzleCtrl : MonoBehaviour
{
    /// <summary>
    /// NONE lets Shoot fire; SHOOT is set while a ball flies and is reset near the end of Land, so
    /// a second shot cannot start mid-flight.
    /// </summary>
    public enum ShootState
    {
        NONE,
        SHOOT
    }

    class Ball
    {
        public int color;
        public BubbleType type;
        public bool isCombo;
    }

    /// <summary>
    /// Per bubble, a pop is worth 10 and a drop 20; at a clear, each move left adds 10 more.
    /// </summary>
    const int popScore = 10;
    const int dropScore = 20;
    const int moveBonus = 10;

    public BubbleMission bubbleMission;
    public GameObject babyPosition;

    /// <summary>
    /// Set to -1 to turn combo items off; otherwise Land compares it with levelNumber + 1.
    /// </summary>
    public int minComboLevel;
    public int tryCount;
    /// <summary>
    /// isFullGuide means the guide is on; useFullGuide records that its use was already reported,
    /// so Land reports "SuperGuide" only once per level.
    /// </summary>
    public bool isFullGuide;
    public bool useFullGuide;
    public ShootState shooterState;
    public int MoveCount { get; private set; }

    public event Action onPuzzleReady;
    public event Action onPuzzleClearStart;
    public event Action<ScoreInfo> onPuzzleClear;
    public event Action onPuzzleFail;
    public event Action<int> onMoveCount;
    public event Action<int> onRemainCount;
    public event Action<int> onMoveLeft;
    public event Action<int> onClearRemainCount;
    public event Action onItemReset;
    public event Action<string, bool> onUseItem;

    Level level;
    /// <summary>
    /// Indexed [x, y], with y = 0 as the ceiling row; null is an empty cell.
    /// </summary>
    BubbleHandler[,] cells = new BubbleHandler[Coordinate.width, Coordinate.height];
    GameObject gridPoint;
    /// <summary>
    /// The cell the ball would land in, or null when there is no valid aim; Shoot does nothing
    /// while it is null.
    /// </summary>
    Point aim;
    bool isPlaying;
    /// <summary>
    /// Moves left: lowered once per landed shot and by the clear countdown, raised by AddMove.
    /// </summary>
    int remainCount;
    int score;
    /// <summary>
    /// Popping shots in a row; reset by a shot that pops nothing and when it grants a combo item.
    /// </summary>
    int streak;
    int babyCount;
    int carrotCount;
    bool isWolfKilled;
    // The shooter ball, then the next one.
    Ball[] balls = new Ball[2];

    public void LoadLevel(Level _level)
    {
        level = _level;
        // Returns the previous level's bubbles to the pool before the grid is cleared, so none
        // stay on screen.
        foreach (BubbleHandler bubble in cells)
        {
            if (bubble != null)
                BMPool.Abandon(bubble.gameObject);
        }
        Array.Clear(cells, 0, cells.Length);
        foreach (Bubble info in level.bubbles)
        {
            // Level bubbles start as plain bubbles; only shot balls carry an item type.
            cells[info.x, info.y] = MakeBubble(info, BubbleType.Normal);
        }

        remainCount = level.clearCondition.moveCount;
        MoveCount = 0;
        tryCount = 0;
        score = streak = babyCount = carrotCount = 0;
        // Play stays off until GameStart, so Shoot is ignored until then.
        isWolfKilled = isFullGuide = useFullGuide = isPlaying = false;
        aim = null;
        shooterState = ShootState.NONE;
        balls[0] = NewBall();
        balls[1] = NewBall();

        bubbleMission.Init(level.clearCondition);
        onRemainCount?.Invoke(remainCount);
        StartCoroutine(CoReady());
    }

    /// <summary>The scene places its bottom bar after LoadLevel returns, so ready comes a frame later.</summary>
    IEnumerator CoReady()
    {
        yield return null;
        onPuzzleReady?.Invoke();
    }

    public void GameStart()
    {
        isPlaying = true;
        onMoveCount?.Invoke(0);
    }

    /// <summary>Aims at a cell while the finger is down; a cell the ball cannot land on is no aim.</summary>
    public void Aim(Point cell)
    {
        // A valid cell is inside the board, empty, and either in the ceiling row or next to a
        // bubble, so a shot never lands floating.
        aim = IsInside(cell.x, cell.y) && At(cell.x, cell.y) == null && (cell.y == 0 || Around(cell.x, cell.y).Count > 0) ? cell : null;
    }

    public void SetAimDisable()
    {
        aim = null;
    }

    /// <summary>The finger lifts: the shooter ball flies to the aimed cell and lands there.</summary>
    public void Shoot()
    {
        if (aim == null || !isPlaying || shooterState != ShootState.NONE)
            return;

        Ball shot = balls[0];
        BubbleHandler ball = MakeBubble(new Bubble { x = aim.x, y = aim.y, c = shot.color }, shot.type);
        // Starts at the middle column of row 14, then tweens for 0.3 s to the target cell.
        ball.transform.localPosition = Coordinate.GetPosition(Coordinate.width / 2, 14);
        aim = null;
        shooterState = ShootState.SHOOT;
        HOTween.To(ball.transform, 0.3f, new TweenParms()
            .Prop("localPosition", Coordinate.GetPosition(ball.bubbleInfo.x, ball.bubbleInfo.y))
            .OnComplete(() => Land(ball, shot)));
    }

    void Land(BubbleHandler ball, Ball shot)
    {
        // The ball must be in cells before Popped runs, because Group and Around find bubbles
        // through the grid.
        cells[ball.bubbleInfo.x, ball.bubbleInfo.y] = ball;
        List<BubbleHandler> popped = Popped(ball);
        foreach (BubbleHandler bubble in popped)
        {
            Remove(bubble, false);
        }
        // Unhung runs after the pops have emptied their cells, so bubbles that hung only through
        // popped ones fall.
        List<BubbleHandler> dropped = Unhung();
        foreach (BubbleHandler bubble in dropped)
        {
            Remove(bubble, true);
        }

        // For example, 3 popped and 2 dropped give 3 × 10 + 2 × 20 = 70.
        int shotScore = popped.Count * popScore + dropped.Count * dropScore;
        score += shotScore;
        if (shotScore > 0)
            Play<BubbleComboScoreHandler>(ball.transform.localPosition).SetData(shotScore.ToString());
        streak = popped.Count > 0 ? streak + 1 : 0;

        MoveCount++;
        remainCount--;
        onMoveCount?.Invoke(MoveCount);
        onRemainCount?.Invoke(remainCount);
        onMoveLeft?.Invoke(remainCount);
        if (shot.type != BubbleType.Normal)
            onUseItem?.Invoke(shot.type.ToString(), shot.isCombo);
        if (isFullGuide && !useFullGuide)
        {
            useFullGuide = true;
            onUseItem?.Invoke("SuperGuide", false);
        }

        balls[0] = balls[1];
        balls[1] = NewBall();
        // From level minComboLevel on, three popping shots in a row make the coming ball an item.
        if (streak >= 3 && minComboLevel != -1 && level.levelNumber + 1 >= minComboLevel)
        {
            streak = 0;
            // Random.Range with ints excludes its upper bound, hence the + 1, so any type whose
            // value lies from Lightning to Rainbow can come.
            balls[0].type = (BubbleType)UnityEngine.Random.Range((int)BubbleType.Lightning, (int)BubbleType.Rainbow + 1);
            balls[0].isCombo = true;
        }
        // Tells the scene to refresh its item display when the shot used an item or the new
        // shooter is a combo item.
        if (shot.type != BubbleType.Normal || balls[0].isCombo)
            onItemReset?.Invoke();
        shooterState = ShootState.NONE;

        // Clear is checked first, so a clear on the last move wins over a fail.
        if (IsClear())
        {
            StartCoroutine(CoClear());
        }
        else if (remainCount <= 0)
        {
            isPlaying = false;
            onPuzzleFail?.Invoke();
        }
    }

    /// <summary>What the landed ball pops: its item's cells, or a group of 3+ of its colour.</summary>
    List<BubbleHandler> Popped(BubbleHandler ball)
    {
        int x = ball.bubbleInfo.x;
        int y = ball.bubbleInfo.y;
        List<BubbleHandler> popped = new List<BubbleHandler> { ball };
        // Item shots pop the ball itself and their area, with no colour test.
        if (ball.type == BubbleType.Lightning)
        {
            // Covers the ball's whole row; At gives null past the row's end, such as the last
            // column of an odd row.
            for (int i = 0; i < Coordinate.width; i++)
                Add(popped, At(i, y));
            Play<LightningHandler>(Coordinate.GetPosition(Coordinate.width / 2, y)).Play();
        }
        else if (ball.type == BubbleType.Firecracker)
        {
            List<Vector3> path = new List<Vector3>();
            // Covers the ball's own cell and the four above it in the same column; cells above the
            // ceiling add no bubble, though their positions still join the effect path.
            for (int i = 0; i < 5; i++)
            {
                Add(popped, At(x, y - i));
                path.Add(Coordinate.GetPosition(x, y - i));
            }
            Play<FirecrackerHandler>(path[0]).Play(path);
        }
        else if (ball.type == BubbleType.Fire)
        {
            // Pops the ball and up to six neighbours.
            popped.AddRange(Around(x, y));
            Play<FireHandler>(ball.transform.localPosition).Play();
        }
        else
        {
            // A colour ball tries its own colour; a rainbow ball the colour of each bubble it touches.
            List<BubbleHandler> group = new List<BubbleHandler>();
            // For a normal ball, tried holds only the ball, so only its own colour is tested; a
            // group under 3 pops nothing, the result is empty and the ball stays.
            List<BubbleHandler> tried = ball.type == BubbleType.Rainbow ? Around(x, y) : popped;
            foreach (BubbleHandler near in tried)
            {
                // Each group starts from the landed ball and so counts it; a red ball touching two
                // connected reds makes a group of 3.
                List<BubbleHandler> same = Group(ball, near.bubbleInfo.c);
                if (same.Count >= 3)
                    same.ForEach(bubble => Add(group, bubble));
            }
            return group;
        }
        return popped;
    }

    List<BubbleHandler> Group(BubbleHandler start, int color)
    {
        List<BubbleHandler> group = new List<BubbleHandler> { start };
        // A breadth-first flood fill: the list grows while it is walked by index, and Add keeps
        // each bubble once, so the loop ends.
        for (int i = 0; i < group.Count; i++)
        {
            foreach (BubbleHandler near in Around(group[i].bubbleInfo.x, group[i].bubbleInfo.y))
            {
                // Rainbow bubbles join a group of any colour, and the start bubble is in the group
                // whatever its colour.
                if (near.type == BubbleType.Rainbow || near.bubbleInfo.c == color)
                    Add(group, near);
            }
        }
        return group;
    }

    /// <summary>The bubbles no longer hanging from the ceiling through their neighbours.</summary>
    List<BubbleHandler> Unhung()
    {
        // Seeds the search with every bubble in the ceiling row, then spreads through neighbours
        // of any colour; whatever it does not reach falls.
        List<BubbleHandler> hung = new List<BubbleHandler>();
        for (int x = 0; x < Coordinate.width; x++)
            Add(hung, At(x, 0));
        for (int i = 0; i < hung.Count; i++)
            Around(hung[i].bubbleInfo.x, hung[i].bubbleInfo.y).ForEach(near => Add(hung, near));

        List<BubbleHandler> dropped = new List<BubbleHandler>();
        foreach (BubbleHandler bubble in cells)
        {
            if (bubble != null && !hung.Contains(bubble))
                dropped.Add(bubble);
        }
        return dropped;
    }

    void Remove(BubbleHandler bubble, bool isDrop)
    {
        // The cell is emptied at once so later searches in the same Land skip it, while the object
        // stays on screen until its effect ends.
        cells[bubble.bubbleInfo.x, bubble.bubbleInfo.y] = null;
        bubble.effectTime = isDrop ? 0.5f : 0.3f;
        int t = bubble.bubbleInfo.t;
        // Only these three t values count as mission bubbles: 1000 adds to babyCount, 1100 sets
        // isWolfKilled and 1200 adds to carrotCount, which IsClear reads.
        if (t == 1000 || t == 1100 || t == 1200)
        {
            bubbleMission.SetMission(bubble);
            if (t == 1000)
            {
                babyCount++;
                bubbleMission.LandingBaby(bubble, babyPosition);
            }
            carrotCount += t == 1200 ? 1 : 0;
            isWolfKilled |= t == 1100;
        }
        StartCoroutine(CoEffect(bubble, isDrop));
    }

    IEnumerator CoEffect(BubbleHandler bubble, bool isDrop)
    {
        Component effect;
        Vector3 position = bubble.transform.localPosition;
        if (isDrop)
        {
            DropAnimationHandler drop = BMPool.GetItem<DropAnimationHandler>("DropAnimation", transform);
            drop.StartAnimation();
            // A dropped bubble slides 2 units down over its 0.5 s effect time.
            HOTween.To(bubble.transform, bubble.effectTime, new TweenParms().Prop("localPosition", position + Vector3.down * 2f));
            effect = drop;
        }
        else
        {
            MatchAnimationHandler match = BMPool.GetItem<MatchAnimationHandler>("MatchAnimation", transform);
            match.matchEffect.SetActive(false);
            match.rainbowEffect.SetActive(false);
            if (bubble.type == BubbleType.Rainbow)
                match.StartRainbowAnimation();
            else
                match.StartAnimation();
            effect = match;
        }
        effect.transform.localPosition = position;
        // The bubble and its effect go back to the pool together, after 0.3 s for a pop or 0.5 s
        // for a drop.
        yield return new WaitForSeconds(bubble.effectTime);
        BMPool.Abandon(effect.gameObject);
        BMPool.Abandon(bubble.gameObject);
    }

    bool IsClear()
    {
        ClearCondition condition = level.clearCondition;
        int left = 0;
        foreach (BubbleHandler bubble in cells)
        {
            left += bubble != null ? 1 : 0;
        }
        // Any one enabled condition is enough: with isAllBurst the board must be empty, and with
        // isGetBaby babyCount must reach getBabyCount.
        return (condition.isAllBurst && left == 0)
            || (condition.isGetBaby && babyCount >= condition.getBabyCount)
            || (condition.isGetCarrot && carrotCount >= condition.getCarrotCount)
            || (condition.isKillWolf && isWolfKilled);
    }

    /// <summary>The remaining moves count down into a bonus, then the stars the score reached.</summary>
    IEnumerator CoClear()
    {
        // Stops Shoot before the bonus countdown starts.
        isPlaying = false;
        onPuzzleClearStart?.Invoke();
        // Each move left takes 0.1 s and adds 10, so 5 moves left add 50 over 0.5 s.
        while (remainCount > 0)
        {
            yield return new WaitForSeconds(0.1f);
            remainCount--;
            score += moveBonus;
            onClearRemainCount?.Invoke(remainCount);
        }
        bubbleMission.Clear();

        int star = 0;
        // One star per threshold reached, with at least one: with thresholds 1000, 2000 and 3000,
        // a score of 2500 gives 2 stars and 500 gives 1.
        foreach (int starScore in level.boardCondition.starScore)
        {
            star += score >= starScore ? 1 : 0;
        }
        onPuzzleClear?.Invoke(new ScoreInfo { score = score, star = Math.Max(1, star) });
    }

    public void AddMove(int count)
    {
        remainCount += count;
        // Also turns play back on, so a level that ran out of moves can go on.
        isPlaying = true;
        onRemainCount?.Invoke(remainCount);
    }

    public void BallChange()
    {
        // Swaps the shooter and the next ball; each keeps its colour, item type and combo flag.
        Ball shooter = balls[0];
        balls[0] = balls[1];
        balls[1] = shooter;
    }

    public void BallHorizontal()
    {
        SetBall(BubbleType.Lightning);
    }

    public void BallVertical()
    {
        SetBall(BubbleType.Firecracker);
    }

    public void BallFire()
    {
        SetBall(BubbleType.Fire);
    }

    public void BallRainbow()
    {
        SetBall(BubbleType.Rainbow);
    }

    public void BallNormal()
    {
        SetBall(BubbleType.Normal);
    }

    void SetBall(BubbleType type)
    {
        // Sets the item on the shooter and clears its combo flag, so a combo item changed this way
        // is no longer reported as a combo.
        balls[0].type = type;
        balls[0].isCombo = false;
    }

    public int CurrentBubbleType()
    {
        return (int)balls[0].type;
    }

    public bool IsCurrentComboBubble()
    {
        return balls[0].isCombo;
    }

    public void FullGuide()
    {
        isFullGuide = true;
    }

    public void DisableFullGuide()
    {
        isFullGuide = false;
    }

    /// <summary>The bubble at a cell, else a marker placed there.</summary>
    public GameObject GetGridPointGameObject(Point point)
    {
        BubbleHandler bubble = At(point.x, point.y);
        if (bubble != null)
            return bubble.gameObject;
        // One marker is made on first need and reused, so each call moves it, and earlier returned
        // references move with it.
        if (gridPoint == null)
        {
            gridPoint = new GameObject("GridPoint");
            gridPoint.transform.SetParent(transform, false);
        }
        gridPoint.transform.localPosition = Coordinate.GetPosition(point.x, point.y);
        return gridPoint;
    }

    Ball NewBall()
    {
        int[] colors = level.boardCondition.color;
        // Draws a colour from the level's board colours and leaves the type at its default.
        return new Ball { color = colors[UnityEngine.Random.Range(0, colors.Length)] };
    }

    BubbleHandler MakeBubble(Bubble info, BubbleType type)
    {
        BubbleHandler bubble = BMPool.GetItem<BubbleHandler>("Bubble", transform);
        bubble.SetData(info, type);
        return bubble;
    }

    T Play<T>(Vector3 position) where T : Component
    {
        // Effects are fresh objects made by Widget and parented to the board; they are not pooled.
        T effect = Widget.Create<T>();
        effect.transform.SetParent(transform, false);
        effect.transform.localPosition = position;
        return effect;
    }

    // Odd rows sit half a cell right and hold one cell fewer.
    bool IsInside(int x, int y)
    {
        // If width were 11, even rows would take x from 0 to 10 and odd rows x from 0 to 9.
        return y >= 0 && y < Coordinate.height && x >= 0 && x < Coordinate.width - y % 2;
    }

    BubbleHandler At(int x, int y)
    {
        return IsInside(x, y) ? cells[x, y] : null;
    }

    List<BubbleHandler> Around(int x, int y)
    {
        // Hex neighbours: on even rows the cells above and below are at x - 1 and x, on odd rows
        // at x and x + 1; (3, 1) touches (3, 0), (4, 0), (3, 2) and (4, 2) as well as (2, 1) and
        // (4, 1).
        int shift = y % 2;
        List<BubbleHandler> around = new List<BubbleHandler>();
        Add(around, At(x - 1, y));
        Add(around, At(x + 1, y));
        Add(around, At(x - 1 + shift, y - 1));
        Add(around, At(x + shift, y - 1));
        Add(around, At(x - 1 + shift, y + 1));
        Add(around, At(x + shift, y + 1));
        return around;
    }

    static void Add(List<BubbleHandler> list, BubbleHandler bubble)
    {
        // Skips nulls and duplicates, so the lists used as sets above stay free of repeats.
        if (bubble != null && !list.Contains(bubble))
            list.Add(bubble);
    }
}
