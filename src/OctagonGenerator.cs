/*
 * Builds a level out of OctagonPart objects placed on the eight sides of octagons along z.
 * GenerateLevel picks pattern methods by index from generatorTypes, finds them by reflection under
 * names such as Generator0000, and runs them until the z reached passes the level length. Each
 * pattern reads and advances shared state (currentOctagonPart, currentSide, currentZ,
 * prevCurrentZ), so the next pattern attaches where the last one ended and overlaps it by its part
 * distance. Parts and obstacles collect in private lists through AddPart and AddObstacle, and
 * GenerateLevel hands them to the caller and clears them. Pivot and side helpers turn offsets
 * written for side 0 into offsets for any side in 45° steps.
 */
using UnityEngine;
using System.Reflection;
using System.Linq;
using System.Collections.Generic;

public partial class OctagonGenerator : MonoBehaviour {

    /// <summary>
    /// Used as the distance from an octagon's pivot to its sides: Awake takes 2·r·tan 22.5° as one
    /// side's width, which is the side of a regular octagon whose sides lie r from its centre. With
    /// the default 10 that width is about 8.28.
    /// </summary>
    public float octagonRadius = 10.0f;
    /// <summary>
    /// Only obstacle length reads this: AddObstacle makes each obstacle span half of it along z,
    /// 0.5 with the default value.
    /// </summary>
    public float octagonPartHeight = 1.0f;
    
    /// <summary>
    /// Only maxSpeed is read, to scale the non-endless level length in GenerateLevel.
    /// </summary>
    public Player player;
	/// <summary>
	/// Instantiated once per AddPart call, which then takes the OctagonPart component from each
	/// copy.
	/// </summary>
	public GameObject octagonPartPrefab;
	/// <summary>
	/// AddObstacle picks one of these four prefabs by whether obstacles already sit at the same z
	/// on the left and right outer neighbours: this one when neither does, and the Left, Right or
	/// LeftRight prefab otherwise.
	/// </summary>
	public GameObject obstaclePrefab;
	public GameObject obstacleLeftPrefab;
	public GameObject obstacleRightPrefab;
	public GameObject obstacleLeftRightPrefab;
	public Material octagonMaterial;
	public Material obstacleMaterial;

    // Singleton instance
    private static OctagonGenerator instance;

    // for position calc
    private Vector2 rightPivotOffset;


    /// <summary>
    /// Offset in side-0 space that RightOuterPivot adds and LeftOuterPivot mirrors in x: (2r·sin
    /// 45°, 2r·cos 45° - 2r), about (14.14, -5.86) for r = 10.
    /// </summary>
    private Vector2 rightOuterPivotOffset;

    /// <summary>
    /// Floor parts and obstacles made during one GenerateLevel call, kept apart so AddObstacle
    /// scans only obstacles for joins; both are emptied at the end of GenerateLevel.
    /// </summary>
    List<OctagonPart> parts;
    List<OctagonPart> obstacles;

    /// <summary>
    /// The part each pattern continues from: its pivot and side seed the next pattern, and null
    /// means nothing has been placed yet in this level.
    /// </summary>
    OctagonPart currentOctagonPart;
    int currentSide;
    /// <summary>
    /// currentZ is how far the level reaches so far; prevCurrentZ is its value before the latest
    /// part advanced it, so their difference is the last step, which PrepareContinuity checks.
    /// </summary>
    float currentZ;
    float prevCurrentZ;
    /// <summary>
    /// Set false by a pattern that must not run twice in a row; GenerateLevel checks it on the next
    /// draw, then sets it back to true before calling the next pattern.
    /// </summary>
    bool canRepeatPrevGenerator;

    /// <summary>
    /// difficultyMultiplier, between 0.5 and 1.0, moves each pattern's part length and distance
    /// from their maxima toward their minima. difficultyMaxGenTypes is the inclusive top of the
    /// draw in CallGeneratorVariant.
    /// </summary>
    float difficultyMultiplier;
    int difficultyMaxGenTypes;
    /// <summary>
    /// Target z for the level; GenerateLevel may raise it to the end of the last part.
    /// </summary>
    float levelLength;

    int selectedLevel;
    bool isEndlessMode;

    /// <summary>
    /// Non-endless level thresholds: from level 20, patterns 0000 and 0001 add blind parts; from
    /// level 25, patterns 0000 to 0002 redraw the part distance as 0..5 after each part. Endless
    /// mode uses z 3000 and 4000 instead. MAX_GENERATORS_EASY is the size of the starting pool.
    /// </summary>
    int BLIND_PARTS = 20;
    int HARD_OVERLOAD = 25;
    int MAX_GENERATORS = 38;
    int MAX_GENERATORS_EASY = 6;

    /// <summary>
    /// The order of this list is the order in which patterns unlock: maxGeneratorIndex only grows,
    /// and it picks from index 0 up to maxGeneratorIndex. The length must stay equal to
    /// MAX_GENERATORS (38), because maxGeneratorIndex is capped at MAX_GENERATORS - 1 and used as
    /// an index.
    /// </summary>
    int[] generatorTypes = {
                               0, 1, 30, 40, 50, 60, 10, 53, 55, 56, 31, 41, 51, 52, 54, 70, 73, 72, 62, 11, 1053, 1054,
                               2, 20, 32, 71, 61, 3,  63, 1052, 1051, 1060, 1070, 1050, 1020, 1001, 1000, 2000
                           };
    

    /// <summary>
    /// One generator shared by every instance through the static RandomInt helpers; the tunnel and
    /// spiral helpers use UnityEngine.Random instead.
    /// </summary>
    private static System.Random randomizer = new System.Random();


    // Singleton
    public static OctagonGenerator Instance
	{
		get { return instance; }
	}

	// Use this for initialization
	void Awake ()
	{
        // Instance returns the most recently awakened generator; OnDestroy clears it.
        instance = this;

        // Side width 2·r·tan 22.5° along x, about 8.28 for r = 10. LeftPivot and RightPivot shift
        // by it after rotating it to the side in use.
        rightPivotOffset = new Vector2(Mathf.Tan(22.5f * Mathf.Deg2Rad) * octagonRadius * 2, 0);
        rightOuterPivotOffset = new Vector2(2 * octagonRadius * Mathf.Sin(45.0f * Mathf.Deg2Rad), 2 * octagonRadius * Mathf.Cos(45 * Mathf.Deg2Rad) - 2 * octagonRadius);
       
        parts = new List<OctagonPart>();
        obstacles = new List<OctagonPart>();
    }

    // Use this for initialization
    void Start ()
	{
	}

	// Update is called once per frame
	void Update ()
	{
	}

	void OnDestroy()
	{
		// Clears the static reference so Instance returns null once this object is gone.
		instance = null;
	}


    /// <summary>
    /// Builds the whole level and returns its final length. Parts are appended to octagonParts
    /// after any earlier entries, floor parts before obstacles. pivot and side receive the last
    /// floor part's values. All generation state is reset first, so calls can follow one another.
    /// </summary>
    public float GenerateLevel(int levelIndex, bool _isEndlessMode, List<OctagonPart> octagonParts, ref Vector2 pivot, ref int side)
    {
        selectedLevel = levelIndex;
        isEndlessMode = _isEndlessMode;

        currentZ = 0;
        prevCurrentZ = 0;
        currentSide = 0;
        currentOctagonPart = null;
        canRepeatPrevGenerator = true;
        int maxGeneratorIndex = 0;


        // Endless mode starts with the easiest settings and a fixed 26450 target, then ramps them
        // by z inside the loop below.
        if (isEndlessMode)
        {
            levelLength = 26450;
            maxGeneratorIndex = MAX_GENERATORS_EASY - 1;
            difficultyMaxGenTypes = 0;
            difficultyMultiplier = 0.5f;
        }
        else
        {
            // Levels 0 and 1 get 1240, levels 2 to 4 get 1860, and level 5 and up get 2645, before
            // the speed scaling.
            if (selectedLevel < 2)
                levelLength = 1240;
            else if (selectedLevel > 1 && selectedLevel < 5)
                levelLength = 1860;
            else
                levelLength = 2645;

            // This scales by maxSpeed / 45, since (v / 60) / 0.75 = v / 45. With maxSpeed 45 the
            // base length stays the same, and with 90 it doubles.
            levelLength *= (player.maxSpeed / 60.0f) / 0.75f;

            // maxGeneratorIndex is the inclusive top index into generatorTypes. Level 0 gives 5 (the
            // first six entries), and each level unlocks two more. Level 16 reaches 37, and higher
            // levels stay capped there.
            maxGeneratorIndex = MAX_GENERATORS_EASY - 1 + selectedLevel*2;
            if (maxGeneratorIndex >= MAX_GENERATORS)
                maxGeneratorIndex = MAX_GENERATORS - 1;

            // Levels 3 to 5 allow variant draws up to 1, level 6 and up allow draws up to 2, and
            // lower levels draw only 0.
            difficultyMaxGenTypes = 0;
            if (selectedLevel > 2 && selectedLevel < 6)
                difficultyMaxGenTypes = 1;
            else if (selectedLevel > 5)
                difficultyMaxGenTypes = 2;

            // Starting multiplier; the loop then ramps levels 0 to 2 by z toward the start value
            // of the next level.
            if (selectedLevel == 0)
                difficultyMultiplier = 0.5f;
            else if (selectedLevel == 1)
                difficultyMultiplier = 0.75f;
            else if (selectedLevel == 2)
                difficultyMultiplier = 0.875f;
            else
                difficultyMultiplier = 1.0f;
        }

        int prevGen = -1;
        // Each pass runs one pattern, which moves currentZ on. Patterns also stop at levelLength,
        // so the last one may end early.
        while (currentZ < levelLength)
        {
            // Uniform over 0..maxGeneratorIndex, both ends included.
            int randGen = RandomInt(maxGeneratorIndex);
            // Only a generator that cleared canRepeatPrevGenerator blocks a repeat. prevGen starts
            // at -1, so the first draw is never blocked. The random offset, 1..maxGeneratorIndex,
            // wraps within 0..maxGeneratorIndex and never lands on prevGen again.
            if (!canRepeatPrevGenerator)
            {
                 if (randGen == prevGen)
                {
                    // For example, with maxGeneratorIndex 5 and prevGen 3, an offset of 4 gives 7
                    // % 6 = 1.
                    randGen = prevGen + RandomInt(1, maxGeneratorIndex);
                    randGen %= maxGeneratorIndex + 1;
                }
            }

            prevGen = randGen;
            canRepeatPrevGenerator = true;
            // ToString("0000") pads to four digits, so type 53 calls Generator0053 and 1053 calls
            // Generator1053. A pattern is only found if its method follows this naming.
            string methodName = "Generator" + generatorTypes[randGen].ToString("0000");
            MethodInfo methodInfo = typeof(OctagonGenerator).GetMethod(methodName, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
            if (methodInfo == null)
                Debug.Log("not found <" + methodName + ">");

            // Invoked with no arguments: patterns take all input from the shared fields and leave
            // their output there.
            methodInfo.Invoke(this, null);

            if (!isEndlessMode)
            {
                // Ramps within the level by the fraction done. Level 0 at the halfway point gets
                // 0.5 + 0.5·0.25 = 0.625 and reaches 0.75 at the end, which is level 1's start
                // value.
                if (selectedLevel == 0)
                    difficultyMultiplier = 0.5f + (currentZ / levelLength) * 0.25f;
                else if (selectedLevel == 1)
                    difficultyMultiplier = 0.75f + (currentZ / levelLength) * 0.125f;
                else if (selectedLevel == 2)
                    difficultyMultiplier = 0.875f + (currentZ / levelLength) * 0.125f;


                if (difficultyMultiplier > 1.0f)
                    difficultyMultiplier = 1.0f;

                
            }
            else
            {
                // Endless difficulty grows linearly to 1.0 at z 5290, so at z 2645 it is 0.75.
                difficultyMultiplier = 0.5f + (currentZ / 5290.0f) * 0.5f;

                if (difficultyMultiplier > 1.0f)
                    difficultyMultiplier = 1.0f;

                if (currentZ < 1322.5f)
                    maxGeneratorIndex = MAX_GENERATORS_EASY - 1;
                else
                {
                    // In endless mode the pool stays at the first six entries until z 1322.5, then
                    // widens linearly over the next 3967.5 units. At z 3306.25, alpha is 0.5 and
                    // maxGeneratorIndex = 6 + 16 - 1 = 21. From z 5290 on, all 38 entries are in
                    // play.
                    float alpha = (currentZ - 1322.5f) / 3967.5f;
                    int generatorDifference = MAX_GENERATORS - MAX_GENERATORS_EASY;
                    maxGeneratorIndex = MAX_GENERATORS_EASY + (int)(alpha * generatorDifference);
                    maxGeneratorIndex = maxGeneratorIndex - 1;
                }
                if (maxGeneratorIndex >= MAX_GENERATORS)
                    maxGeneratorIndex = MAX_GENERATORS - 1;


                // The variant range widens in two steps, at z 1322.5 and at z 3967.5.
                if (currentZ < 1322.5f)
                    difficultyMaxGenTypes = 0;
                else if (currentZ < 3967.5f)
                    difficultyMaxGenTypes = 1;
                else
                    difficultyMaxGenTypes = 2;
            }
        }
        
        // If the last floor part falls short of the target, it is stretched to reach it. If it
        // already runs past, the target grows to match. Either way, the returned length equals
        // that part's end.
        OctagonPart last = parts.Last();
        pivot = last.GetPivot();
        side = last.GetSide();
        if (last.GetToPos() < levelLength)
            last.SetToPos(levelLength);
        else
            levelLength = last.GetToPos();

        foreach (OctagonPart part in parts)
        {
            octagonParts.Add(part);
        }

        foreach (OctagonPart obs in obstacles)
        {
            octagonParts.Add(obs);
        }

        // Cleared so the next GenerateLevel call starts with empty lists.
        parts.Clear();
        obstacles.Clear();

        return levelLength;
    }


    /// <summary>
    /// Rotates about z by 45° per side, so side 2 turns (1, 0) into (0, 1). This lets offsets
    /// written for side 0 apply to any side.
    /// </summary>
    public Vector2 TransformVectorFromBottomSideSpaceToAnySideSpace(Vector2 vector, int side)
    {
        Quaternion q = Quaternion.Euler(0,0,45*side);

        return q * vector;
    }

    /// <summary>
    /// Shifts the pivot by one side width along the side's own direction, negative for left and
    /// positive for right. For side 0 with r = 10, RightPivot moves (0, 0) to about (8.28, 0).
    /// </summary>
    public Vector2 LeftPivot(Vector2 pivot, int side)
    {
        return pivot + TransformVectorFromBottomSideSpaceToAnySideSpace(rightPivotOffset * -1.0f, side);
    }
    public Vector2 RightPivot(Vector2 pivot, int side)
    {
        return pivot + TransformVectorFromBottomSideSpaceToAnySideSpace(rightPivotOffset, side);
    }

    /// <summary>
    /// The RightOuterPivot offset mirrored in x before rotating, so side 0 gives about (-14.14,
    /// -5.86) with r = 10. It pairs with LeftOuterSide.
    /// </summary>
    public Vector2 LeftOuterPivot(Vector2 pivot, int side)
    {
        return pivot + TransformVectorFromBottomSideSpaceToAnySideSpace(new Vector2(-rightOuterPivotOffset.x, rightOuterPivotOffset.y), side);
    }

    public Vector2 RightOuterPivot(Vector2 pivot, int side)
    {
        return pivot + TransformVectorFromBottomSideSpaceToAnySideSpace(rightOuterPivotOffset, side);
    }

    /// <summary>
    /// Shifts by twice the radius in the direction 45°·side - 90°. Side 0 points down, giving (0,
    /// -20) for r = 10, and side 2 gives (20, 0).
    /// </summary>
    public Vector2 OpposingPivot(Vector2 pivot, int side)
    {
        float rad = 45.0f * side - 90.0f;
        rad *= Mathf.Deg2Rad;
        return pivot + new Vector2(Mathf.Cos(rad), Mathf.Sin(rad)) * octagonRadius * 2;
    }

    /// <summary>
    /// For sides 0..7, outer steps go +1 for left and -1 (written as +7) for right, and inner steps
    /// go the other way. So LeftOuterSide equals RightInnerSide, and RightOuterSide equals
    /// LeftInnerSide. Adding 7 keeps side 0 at 7 rather than -1.
    /// </summary>
    public int LeftOuterSide(int side)
    {
        return (side + 1) % 8;
    }
    public int RightOuterSide(int side)
    {
        return (side + 7) % 8;
    }
    public int LeftInnerSide(int side)
    {
        return (side + 7) % 8;
    }
    public int RightInnerSide(int side)
    {
        return (side + 1) % 8;
    }
    /// <summary>
    /// Half a turn: 0 and 4 swap, as do 3 and 7.
    /// </summary>
    public int OpposingSide(int side)
    {
        return (side + 4) % 8;
    }
    

    void UpdatePivotSideToPosFromPart(OctagonPart part, ref Vector2 pivot, ref int side, ref float toPos)
    {
        pivot = part.GetPivot();
        side = part.GetSide();
        toPos = part.GetToPos();
    }
    
        
	/// <summary>
	/// Creates and registers a floor part. Every floor part of the level passes through here, so
	/// parts holds them in creation order and Last() in GenerateLevel is the one added last.
	/// </summary>
	OctagonPart AddPart(float fromPos, float toPos, Vector2 pivot, int side)
	{
		GameObject gameObject = (GameObject)Instantiate(octagonPartPrefab);
		OctagonPart octPart = gameObject.GetComponent<OctagonPart>();
        octPart.SetAsOctagonPart();
        octPart.SetPart(pivot, side, fromPos, toPos);

        parts.Add(octPart);

        return octPart;
    }

    OctagonPart AddPart(float fromPos, float toPos, int side)
    {
        return AddPart(fromPos, toPos, Vector2.zero, side);
    }

    /// <summary>
    /// Places a part on the outer neighbour to the right or left. The pivot moves by the outer
    /// offset and the side moves by one, so both change together.
    /// </summary>
    OctagonPart AddOutPart(float fromPos, float toPos, Vector2 pivot, int side, bool right)
    {
        if (right) return AddPart(fromPos, toPos, RightOuterPivot(pivot, side), RightOuterSide(side));
        else return AddPart(fromPos, toPos, LeftOuterPivot(pivot, side), LeftOuterSide(side));
    }

    /// <summary>
    /// Places a part on the same side of the neighbouring octagon, one side width to the right or
    /// left.
    /// </summary>
    OctagonPart AddNextPart(float fromPos, float toPos, Vector2 pivot, int side, bool right)
    {
        if (right) return AddPart(fromPos, toPos, RightPivot(pivot, side), side);
        else return AddPart(fromPos, toPos, LeftPivot(pivot, side), side);
    }

    /// <summary>
    /// Registers an obstacle at z pos on the given side and picks a prefab that joins to obstacles
    /// already at the same z on the outer neighbours. Matching allows z within 0.01 and pivot
    /// within 0.1 (0.01 squared), and needs the side to match exactly.
    /// </summary>
    OctagonPart AddObstacle(float pos, Vector2 pivot, int side)
    {
        Vector2 leftPivot = LeftOuterPivot(pivot, side);
        Vector2 rightPivot = RightOuterPivot(pivot, side);
        int leftSide = LeftOuterSide(side);
        int rightSide = RightOuterSide(side);

        bool hasLeftJoin = false;
        bool hasRightJoin = false;
        
        // The loop stops early once both joins are found; otherwise it scans every obstacle made
        // so far this level.
        foreach (OctagonPart obstacle in obstacles)
        {
            if (Mathf.Abs(obstacle.GetFromPos() - pos) < 0.01f)
            {
                if ((obstacle.GetPivot() - leftPivot).sqrMagnitude < 0.01f && obstacle.GetSide() == leftSide)
                {
                    hasLeftJoin = true;
                    if (hasRightJoin) break;
                }
                if ((obstacle.GetPivot() - rightPivot).sqrMagnitude < 0.01f && obstacle.GetSide() == rightSide)
                {
                    hasRightJoin = true;
                    if (hasLeftJoin) break;
                }
            }
        }

        GameObject gameObject;
        OctagonPart.ObstacleJoinType obstacleJoinType = OctagonPart.ObstacleJoinType.None;
        if (hasLeftJoin && !hasRightJoin)
        {
            gameObject = (GameObject)Instantiate(obstacleLeftPrefab);
            obstacleJoinType = OctagonPart.ObstacleJoinType.Left;
        }
        else if (!hasLeftJoin && hasRightJoin)
        {
            gameObject = (GameObject)Instantiate(obstacleRightPrefab);
            obstacleJoinType = OctagonPart.ObstacleJoinType.Right;
        }
        else if(hasLeftJoin && hasRightJoin)
        {
            gameObject = (GameObject)Instantiate(obstacleLeftRightPrefab);
            obstacleJoinType = OctagonPart.ObstacleJoinType.LeftRight;
        }
        else
            gameObject = (GameObject)Instantiate(obstaclePrefab);
        
        
        OctagonPart octPart = gameObject.GetComponent<OctagonPart>();
        octPart.SetAsObstacle(obstacleJoinType);
        // Obstacles span half the part height along z, starting at pos.
        octPart.SetPart(pivot, side, pos, pos + octagonPartHeight * 0.5f);

        obstacles.Add(octPart);

        return octPart;
    }

    OctagonPart AddObstacle(float pos, int side)
    {
        return AddObstacle(pos, Vector2.zero, side);
    }

    /// <summary>
    /// Surrounds one pivot with eight 100-long parts, one per side from 0 to 7, each with a 10%
    /// chance of an obstacle 15 past fromPos. It returns the side-7 part.
    /// </summary>
    OctagonPart AddTunel(Vector2 pivot, int side, float fromPos)
    {
        OctagonPart lastOctPart = null;
        for (int i = 0; i < 8; i++)
        {
            if (UnityEngine.Random.value < 0.1)
                AddObstacle(fromPos + 15, pivot, i);
            lastOctPart = AddPart(fromPos, fromPos + 100, pivot, i);
        }
        return lastOctPart;
    }

    /// <summary>
    /// Ten 50-long parts on one side, each starting 40 after the last, so neighbours overlap by 10.
    /// The pivot steps left on even passes and right on odd ones, so the path swings one side width
    /// and back. The run spans fromPos to fromPos + 410.
    /// </summary>
    OctagonPart AddZigZag(Vector2 pivot, int side, float fromPos)
    {
        OctagonPart lastOctPart = null;
        for (int i = 0; i < 10; i++)
        {
            if (UnityEngine.Random.value < 0.1)
                AddObstacle(fromPos + 15, pivot, side);
            lastOctPart = AddPart(fromPos, fromPos + 50, pivot, side);

            if (i % 2 == 0)
            {
                pivot = LeftPivot(pivot, side);
            }
            else
            {
                pivot = RightPivot(pivot, side);
            }

            fromPos += 40;
        }
        return lastOctPart;
    }

    /// <summary>
    /// Ten 30-long parts at one pivot, starting every 20. The side turns one step per part, in a
    /// direction picked once by coin toss.
    /// </summary>
    OctagonPart AddInnerSpiral(Vector2 pivot, int side, float fromPos)
    {
        OctagonPart lastOctPart = null;
        bool spiralLeft = UnityEngine.Random.value < 0.5;
        for (int i = 0; i < 10; i++)
        {
            if (UnityEngine.Random.value < 0.1)
                AddObstacle(fromPos + 15, pivot, side);
            lastOctPart = AddPart(fromPos, fromPos + 30, pivot, side);

            if (spiralLeft)
            {
                side = LeftInnerSide(side);
            }
            else
            {
                side = RightInnerSide(side);
            }

            fromPos += 20;
        }
        return lastOctPart;
    }

    /// <summary>
    /// Like the inner spiral, but each step also moves to the outer neighbour's pivot, so pivot and
    /// side change together.
    /// </summary>
    OctagonPart AddOuterSpiral(Vector2 pivot, int side, float fromPos)
    {
        OctagonPart lastOctPart = null;
        bool spiralLeft = UnityEngine.Random.value < 0.5;
        for (int i = 0; i < 10; i++)
        {
            if (UnityEngine.Random.value < 0.1)
                AddObstacle(fromPos + 15, pivot, side);
            lastOctPart = AddPart(fromPos, fromPos + 30, pivot, side);

            if (spiralLeft)
            {
                pivot = LeftOuterPivot(pivot, side);
                side = LeftOuterSide(side);
            }
            else
            {
                pivot = RightOuterPivot(pivot, side);
                side = RightOuterSide(side);
            }

            fromPos += 20;
        }
        return lastOctPart;
    }

    /// <summary>
    /// Eight 100-long parts, all starting at fromPos and each with an obstacle 15 past it, walking
    /// left through the outer neighbours.
    /// </summary>
    OctagonPart AddOuterTunel(Vector2 pivot, int side, float fromPos)
    {
        OctagonPart lastOctPart = null;
        for (int i = 0; i < 8; i++)
        {
            AddObstacle(fromPos + 15, pivot, side);
            lastOctPart = AddPart(fromPos, fromPos + 100, pivot, side);
            pivot = LeftOuterPivot(pivot, side);
            side = LeftOuterSide(side);
        }
        return lastOctPart;
    }
    
    /// <summary>
    /// Draws 0..difficultyMaxGenTypes and casts it to GeneratorVariant. For SideMove or Opposite,
    /// it runs GeneratorS or GeneratorO plus the given number in place of the base pattern and
    /// returns true, and the caller then returns at once. For any other value it returns false and
    /// the base pattern goes on.
    /// </summary>
    bool CallGeneratorVariant(string generatorNumber)
    {
        GeneratorVariant gv = (GeneratorVariant)RandomInt(difficultyMaxGenTypes);
        if (gv == GeneratorVariant.SideMove)
        {
            string methodName = "GeneratorS" + generatorNumber;
            MethodInfo methodInfo = this.GetType().GetMethod(methodName, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
            if (methodInfo == null)
                Debug.Log("not found <" + methodName + ">");

            methodInfo.Invoke(this, null);
            return true;
        }

        if (gv == GeneratorVariant.Opposite)
        {
            string methodName = "GeneratorO" + generatorNumber;
            MethodInfo methodInfo = this.GetType().GetMethod(methodName, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
            if (methodInfo == null)
                Debug.Log("not found <" + methodName + ">");

            methodInfo.Invoke(this, null);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Makes sure the part a new pattern attaches to is long enough for the step back by the part
    /// distance. If the last advance was shorter than requiredLength + 10, both the current part
    /// and currentZ grow by that amount. With requiredLength 18 and a last step of 20, 20 &lt; 28,
    /// so 28 is added. With no part placed yet, it does nothing.
    /// </summary>
    void PrepareContinuity(float requiredLength)
    {
        if (currentOctagonPart == null)
            return;
        float distance = currentZ - prevCurrentZ;
        requiredLength += 10.0f;
        if (distance >= requiredLength)
            return;

        currentOctagonPart.SetToPos(currentOctagonPart.GetToPos() + requiredLength);
        currentZ += requiredLength;
    }

    /// <summary>
    /// C# % keeps the sign of its operand, so 8 is added back: the result is in 0..7 for any side.
    /// </summary>
    int ClampSide(int side)
    {
        return (side % 8 + 8) % 8;
    }

    /// <summary>
    /// Both bounds are inclusive, since Next excludes its upper bound: RandomInt(3, 6) gives 3..6
    /// and RandomInt(1) gives 0 or 1.
    /// </summary>
    public static int RandomInt(int fromValue, int toValue)
    {
        return randomizer.Next(fromValue, toValue + 1);
    }

    public static int RandomInt(int toValue)
    {
        return randomizer.Next(toValue + 1);

    }

    /// <summary>
    /// A staircase of parts at one pivot. Each part sits one side further on, in a direction picked
    /// once, and starts partLength - partDistance after the previous, so neighbours overlap by
    /// partDistance.
    /// </summary>
    void Generator0000()//top
    {
        if (CallGeneratorVariant("0000"))
            return;

        int MIN_ANGLES = 3;
        int MAX_ANGLES = 13;

        float MAX_PART_LENGTH = 80.0f;
        float MAX_PART_DISTANCE = 30.0f;

        float MIN_PART_LENGTH = 20.0f;
        float MIN_PART_DISTANCE = 5.0f;

        // At difficulty 0.5: partLength = round(80 - 60·0.5) = 50 and partDistance = round(30 -
        // 25·0.5) = round(17.5) = 18. At 1.0 they are 20 and 5.
        float partLength = Mathf.Round(MAX_PART_LENGTH - (MAX_PART_LENGTH- MIN_PART_LENGTH) * difficultyMultiplier);
        float partDistance = Mathf.Round(MAX_PART_DISTANCE - (MAX_PART_DISTANCE - MIN_PART_DISTANCE)*difficultyMultiplier);
        
        if ((selectedLevel >= HARD_OVERLOAD && !isEndlessMode) ||
            (isEndlessMode && currentZ > 4000f))
        {
            partDistance = RandomInt((int)MIN_PART_DISTANCE);
        }

        // Gives -1 or +1.
        int rotationDir = RandomInt(1) * 2 - 1;

        float diff = partLength - partDistance;
        // This is a z budget, not a count: the first part uses partLength and each later one uses
        // diff. With 50 and 18, diff is 32 and the range is 109..429. That allows 3 parts (50 + 32
        // + 32 = 114 > 109) up to 13 (50 + 12·32 = 434 > 429), so the -5 makes the ends come out
        // at exactly MIN_ANGLES and MAX_ANGLES.
        float nPartsToGenerate = RandomInt((int)((MIN_ANGLES - 1) * diff + partLength - 5.0f),
                                           (int)((MAX_ANGLES - 1) * diff + partLength - 5.0f));

        // Runs before the step back below, so the part being stepped back into is long enough.
        PrepareContinuity(partDistance);

        Vector2 pivot = new Vector2();
        if (currentOctagonPart)
        {
            currentSide = currentOctagonPart.GetSide();
            pivot = currentOctagonPart.GetPivot();

            // Steps back so the first new part overlaps the last one by partDistance.
            currentZ -= partDistance;

            currentSide = currentSide + rotationDir;
            currentSide = ClampSide(currentSide);
        }

        
        float fromPos = currentZ;
        float lastFromPos = currentZ;
        // The loop also stops at levelLength, so a pattern near the end may place fewer parts.
        while (nPartsToGenerate > 0 && currentZ < levelLength)
        {
            OctagonPart newPart = null;
            if (!currentOctagonPart)
            {
                newPart = AddPart(fromPos, fromPos + partLength, pivot, currentSide);
            }
            else
                newPart = AddPart(fromPos, fromPos + partLength, currentOctagonPart.GetPivot(), currentSide);
            
            currentOctagonPart = newPart;

            // The delta is how far this part's end passes the previous part's end, so currentZ
            // follows the furthest end reached.
            float deltaLenth = fromPos + partLength - lastFromPos;
            nPartsToGenerate -= deltaLenth;
            prevCurrentZ = currentZ;
            currentZ += deltaLenth;

            lastFromPos = fromPos + partLength;
            fromPos += partLength - partDistance;

            currentSide = currentSide + rotationDir;

            currentSide = ClampSide(currentSide);


            if ((selectedLevel >= HARD_OVERLOAD && !isEndlessMode) ||
               (isEndlessMode && currentZ > 4000f))
            {
                partDistance = RandomInt((int)MIN_PART_DISTANCE);
            }
            
            if ((selectedLevel >= BLIND_PARTS && !isEndlessMode) ||
               (isEndlessMode && currentZ > 3000f))
            {
                // A blind part is a half-length part over the middle of the part just placed, on a
                // side 2..6 steps from the next side. For a part spanning 100..150, it covers
                // 112.5..137.5.
                int _side = RandomInt(2, 6) + currentSide;
                _side = ClampSide(_side);

                float blindPartLength = currentOctagonPart.GetToPos() - currentOctagonPart.GetFromPos();
                float blindPartFrom = currentOctagonPart.GetFromPos() + blindPartLength * 0.25f;
                float blindPartTo = blindPartFrom + blindPartLength * 0.5f;

                AddPart(blindPartFrom, blindPartTo, currentOctagonPart.GetPivot(), _side);
            }
        }
        // Undoes the last step, so currentSide again matches the side of the last part placed.
        currentSide = currentSide - rotationDir;
        currentSide = ClampSide(currentSide);

        
    }

    /// <summary>
    /// Same as 0000, except the turning direction flips after every 3..6 parts, so the path swings
    /// back and forth instead of winding one way.
    /// </summary>
    void Generator0001()//top + morePeaky
    {
        if (CallGeneratorVariant("0001"))
            return;

        int MIN_ANGLES = 3;
        int MAX_ANGLES = 13;

        float MAX_PART_LENGTH = 80.0f;
        float MAX_PART_DISTANCE = 30.0f;

        float MIN_PART_LENGTH = 20.0f;
        float MIN_PART_DISTANCE = 5.0f;

        float partLength = Mathf.Round(MAX_PART_LENGTH - (MAX_PART_LENGTH - MIN_PART_LENGTH) * difficultyMultiplier);
        float partDistance = Mathf.Round(MAX_PART_DISTANCE - (MAX_PART_DISTANCE - MIN_PART_DISTANCE) * difficultyMultiplier);
        
        if ((selectedLevel >= HARD_OVERLOAD && !isEndlessMode) ||
            (isEndlessMode && currentZ > 4000f))
        {
            partDistance = RandomInt((int)MIN_PART_DISTANCE);
        }

        int rotationDir = RandomInt(1) * 2 - 1;
        int peakyPartness = RandomInt(3, 6);

        float diff = partLength - partDistance;
        float nPartsToGenerate = RandomInt((int)((MIN_ANGLES - 1) * diff + partLength - 5.0f),
                                           (int)((MAX_ANGLES - 1) * diff + partLength - 5.0f));
        
        PrepareContinuity(partDistance);

        Vector2 pivot = new Vector2();
        if (currentOctagonPart)
        {
            currentSide = currentOctagonPart.GetSide();
            pivot = currentOctagonPart.GetPivot();

            currentZ -= partDistance;

            currentSide = currentSide + rotationDir;
            currentSide = ClampSide(currentSide);
        }


        float fromPos = currentZ;
        float lastFromPos = currentZ;
        while (nPartsToGenerate > 0 && currentZ < levelLength)
        {
            OctagonPart newPart = null;
            if (!currentOctagonPart)
            {
                newPart = AddPart(fromPos, fromPos + partLength, pivot, currentSide);
            }
            else
                newPart = AddPart(fromPos, fromPos + partLength, currentOctagonPart.GetPivot(), currentSide);

            currentOctagonPart = newPart;



            // A counter checked after each part. When it reaches 0, it is redrawn and the
            // direction reverses for the next step.
            peakyPartness--;
            if (peakyPartness == 0)
            {
                peakyPartness = RandomInt(3, 6);
                rotationDir *= -1;
            }

            float deltaLenth = fromPos + partLength - lastFromPos;
            nPartsToGenerate -= deltaLenth;
            prevCurrentZ = currentZ;
            currentZ += deltaLenth;

            lastFromPos = fromPos + partLength;
            fromPos += partLength - partDistance;

            currentSide = currentSide + rotationDir;

            currentSide = ClampSide(currentSide);



            if ((selectedLevel >= HARD_OVERLOAD && !isEndlessMode) ||
               (isEndlessMode && currentZ > 4000f))
            {
                partDistance = RandomInt((int)MIN_PART_DISTANCE);
            }

            if ((selectedLevel >= BLIND_PARTS && !isEndlessMode) ||
               (isEndlessMode && currentZ > 3000f))
            {
                int _side = RandomInt(2, 6) + currentSide;
                _side = ClampSide(_side);

                float blindPartLength = currentOctagonPart.GetToPos() - currentOctagonPart.GetFromPos();
                float blindPartFrom = currentOctagonPart.GetFromPos() + blindPartLength * 0.25f;
                float blindPartTo = blindPartFrom + blindPartLength * 0.5f;

                AddPart(blindPartFrom, blindPartTo, currentOctagonPart.GetPivot(), _side);
            }
        }
        currentSide = currentSide - rotationDir;
        currentSide = ClampSide(currentSide);
    }

    /// <summary>
    /// Fans out from the starting side in both directions at once: one arm rises a side per part
    /// and the other falls, and they meet on the opposite side.
    /// </summary>
    void Generator0002()//top sides
    {
        if (CallGeneratorVariant("0002"))
            return;

        // Fixed budgets: 4 passes when continuing, and 5 when starting a level, where the first
        // part sits alone on the starting side.
        int MIN_ANGLES = 4;
        int MAX_ANGLES = 4;

        if (!currentOctagonPart)
        {
            MIN_ANGLES = 5;
            MAX_ANGLES = 5;
        }

        float MAX_PART_LENGTH = 80.0f;
        float MAX_PART_DISTANCE = 30.0f;

        float MIN_PART_LENGTH = 20.0f;
        float MIN_PART_DISTANCE = 5.0f;

        float partLength = Mathf.Round(MAX_PART_LENGTH - (MAX_PART_LENGTH - MIN_PART_LENGTH) * difficultyMultiplier);
        float partDistance = Mathf.Round(MAX_PART_DISTANCE - (MAX_PART_DISTANCE - MIN_PART_DISTANCE) * difficultyMultiplier);
        
        if ((selectedLevel >= HARD_OVERLOAD && !isEndlessMode) ||
            (isEndlessMode && currentZ > 4000f))
        {
            partDistance = RandomInt((int)MIN_PART_DISTANCE);
        }

        float diff = partLength - partDistance;
        float nPartsToGenerate = RandomInt((int)((MIN_ANGLES - 1) * diff + partLength - 5.0f),
                                           (int)((MAX_ANGLES - 1) * diff + partLength - 5.0f));

        PrepareContinuity(partDistance);

        Vector2 pivot = new Vector2();
        int firstSide = currentSide;

        if (currentOctagonPart)
        {
            currentSide = currentOctagonPart.GetSide();
            pivot = currentOctagonPart.GetPivot();

            firstSide = currentSide;

            currentZ -= partDistance;

            currentSide = currentSide + 1;
            currentSide = ClampSide(currentSide);
        }

        
        float fromPos = currentZ;
        float lastFromPos = currentZ;

        int genNr = 0;

        while (nPartsToGenerate > 0 && currentZ < levelLength)
        {
            OctagonPart newPart = null;
            OctagonPart newPart2 = null;
            if (!currentOctagonPart)
            {
                newPart = AddPart(fromPos, fromPos + partLength, pivot, currentSide);
                newPart2 = newPart;
            }
            else
            {
                newPart = AddPart(fromPos, fromPos + partLength, currentOctagonPart.GetPivot(), currentSide);

                // Trace when continuing from side s: passes 1 to 3 add s+1 and s-1, s+2 and s-2,
                // s+3 and s-3. Pass 4 adds only s+4, which is also s-4, so the arms close without
                // a double part.
                if (genNr != 3)
                {
                    firstSide--;
                    firstSide = ClampSide(firstSide);
                    newPart2 = AddPart(fromPos, fromPos + partLength, currentOctagonPart.GetPivot(), firstSide);
                }
                genNr++;
            }

            // Once, on the pass that sets genNr to 2, a coin toss picks one of the two parts just
            // added, and that part gets an obstacle at its middle.
            if ((MIN_ANGLES == 4 && genNr == 2) ||
                (MIN_ANGLES == 5 && genNr == 2))
            {
                OctagonPart first = newPart;
                if (RandomInt(1) != 0)
                    first = newPart2;
                float from = partLength * 0.5f + fromPos;
                AddObstacle(from, currentOctagonPart.GetPivot(), first.GetSide());
            }

            currentOctagonPart = newPart;

            float deltaLenth = fromPos + partLength - lastFromPos;
            nPartsToGenerate -= deltaLenth;
            prevCurrentZ = currentZ;
            currentZ += deltaLenth;

            lastFromPos = fromPos + partLength;
            fromPos += partLength - partDistance;

            currentSide = currentSide + 1;

            currentSide = ClampSide(currentSide);



            if ((selectedLevel >= HARD_OVERLOAD && !isEndlessMode) ||
               (isEndlessMode && currentZ > 4000f))
            {
                partDistance = RandomInt((int)MIN_PART_DISTANCE);
            }
        }
        currentSide = currentSide - 1;
        currentSide = ClampSide(currentSide);
    }

    /// <summary>
    /// Like 0000, but with longer minimums (22 and 9) and obstacles at part ends. There is no
    /// random part distance here.
    /// </summary>
    void Generator0003()//top side-one-block
    {
        if (CallGeneratorVariant("0003"))
            return;

        int MIN_ANGLES = 3;
        int MAX_ANGLES = 10;

        float MAX_PART_LENGTH = 80.0f;
        float MAX_PART_DISTANCE = 30.0f;

        float MIN_PART_LENGTH = 22.0f;
        float MIN_PART_DISTANCE = 9.0f;

        float partLength = Mathf.Round(MAX_PART_LENGTH - (MAX_PART_LENGTH - MIN_PART_LENGTH) * difficultyMultiplier);
        float partDistance = Mathf.Round(MAX_PART_DISTANCE - (MAX_PART_DISTANCE - MIN_PART_DISTANCE) * difficultyMultiplier);
        
        int rotationDir = RandomInt(1) * 2 - 1;

        float diff = partLength - partDistance;
        float nPartsToGenerate = RandomInt((int)((MIN_ANGLES - 1) * diff + partLength - 5.0f),
                                           (int)((MAX_ANGLES - 1) * diff + partLength - 5.0f));

        // Asks for 4 less than the part distance, so the stretch it ensures is partDistance + 6.
        PrepareContinuity(partDistance - 4);

        Vector2 pivot = new Vector2();
        if (currentOctagonPart)
        {
            currentSide = currentOctagonPart.GetSide();
            pivot = currentOctagonPart.GetPivot();

            currentZ -= partDistance;

            currentSide = currentSide + rotationDir;
            currentSide = ClampSide(currentSide);
        }

        
        float fromPos = currentZ;
        float lastFromPos = currentZ;

        int generateNr = 0;
        OctagonPart lastPart = null;

        // When true, each end of a part gets an obstacle by its own coin toss; when false, both
        // ends always get one.
        bool doubleObstacle = RandomInt(1) != 0;

        while (nPartsToGenerate > 0 && currentZ < levelLength)
        {
            OctagonPart newPart = null;

            // From the third part on, obstacles are placed 0.25 inside each end of the previous
            // part.
            if (lastPart && generateNr > 1)
            {
                if (doubleObstacle)
                {
                    if (RandomInt(1) != 0)
                        AddObstacle(lastPart.GetFromPos() + 0.25f, lastPart.GetPivot(), lastPart.GetSide());
                    if (RandomInt(1) != 0)
                        AddObstacle(lastPart.GetToPos() - 0.25f, lastPart.GetPivot(), lastPart.GetSide());
                }
                else
                {
                    AddObstacle(lastPart.GetFromPos() + 0.25f, lastPart.GetPivot(), lastPart.GetSide());
                    AddObstacle(lastPart.GetToPos() - 0.25f, lastPart.GetPivot(), lastPart.GetSide());
                }
            }
            

            if (!currentOctagonPart)
            {
                newPart = AddPart(fromPos, fromPos + partLength, pivot, currentSide);
            }
            else
                newPart = AddPart(fromPos, fromPos + partLength, currentOctagonPart.GetPivot(), currentSide);

            generateNr++;
            currentOctagonPart = newPart;
            // lastPart is read on the next pass, so obstacles land on the second through the
            // next-to-last part, and the first and last parts of the run get none.
            lastPart = newPart;

            float deltaLenth = fromPos + partLength - lastFromPos;
            nPartsToGenerate -= deltaLenth;
            prevCurrentZ = currentZ;
            currentZ += deltaLenth;

            lastFromPos = fromPos + partLength;
            fromPos += partLength - partDistance;

            currentSide = currentSide + rotationDir;

            currentSide = ClampSide(currentSide);

            
        }

        currentSide = currentSide - rotationDir;
        currentSide = ClampSide(currentSide);        
    }
    
    /// <summary>
    /// Alternates between a side and its opposite with each part, a jump of four sides. Setting
    /// canRepeatPrevGenerator to false keeps GenerateLevel from running it twice in a row. It never
    /// hands over to a variant.
    /// </summary>
    void Generator0010()//opposite
    {
        canRepeatPrevGenerator = false;

        int MIN_ANGLES = 2;
        int MAX_ANGLES = 4;

        float MAX_PART_LENGTH = 80.0f;
        float MAX_PART_DISTANCE = 15.0f;

        float MIN_PART_LENGTH = 35.0f;
        float MIN_PART_DISTANCE = 5.0f;

        // At difficulty 1.0: length 35 and distance 5, so diff is 30 and the budget range is
        // 60..120, which gives 2 to 4 parts.
        float partLength = Mathf.Round(MAX_PART_LENGTH - (MAX_PART_LENGTH - MIN_PART_LENGTH) * difficultyMultiplier);
        float partDistance = Mathf.Round(MAX_PART_DISTANCE - (MAX_PART_DISTANCE - MIN_PART_DISTANCE) * difficultyMultiplier);

        float diff = partLength - partDistance;
        float nPartsToGenerate = RandomInt((int)((MIN_ANGLES - 1) * diff + partLength - 5.0f),
                                           (int)((MAX_ANGLES - 1) * diff + partLength - 5.0f));

        PrepareContinuity(partDistance);

        Vector2 pivot = new Vector2();
        if (currentOctagonPart)
        {
            currentSide = currentOctagonPart.GetSide();
            pivot = currentOctagonPart.GetPivot();

            currentZ -= partDistance;

            currentSide = currentSide + 4;
            currentSide = ClampSide(currentSide);
        }

        
        float fromPos = currentZ;
        float lastFromPos = currentZ;
        while (nPartsToGenerate > 0 && currentZ < levelLength)
        {
            OctagonPart newPart = null;
            if (!currentOctagonPart)
            {
                newPart = AddPart(fromPos, fromPos + partLength, pivot, currentSide);
            }
            else
                newPart = AddPart(fromPos, fromPos + partLength, currentOctagonPart.GetPivot(), currentSide);
            
            currentOctagonPart = newPart;

            float deltaLenth = fromPos + partLength - lastFromPos;
            nPartsToGenerate -= deltaLenth;
            prevCurrentZ = currentZ;
            currentZ += deltaLenth;

            lastFromPos = fromPos + partLength;
            fromPos += partLength - partDistance;

            currentSide = currentSide + 4;

            currentSide = ClampSide(currentSide);
        }
        // Undoes the last jump, so currentSide is the side of the last part placed.
        currentSide = currentSide - 4;
        currentSide = ClampSide(currentSide);
    }

    /// <summary>
    /// Opposite alternation with shorter parts, 50 down to 25, and end obstacles placed as in 0003.
    /// It is also blocked from running twice in a row.
    /// </summary>
    void Generator0011()//opposite side-one-block
    {
        canRepeatPrevGenerator = false;

        int MIN_ANGLES = 2;
        int MAX_ANGLES = 4;

        float MAX_PART_LENGTH = 50.0f;
        float MAX_PART_DISTANCE = 15.0f;

        float MIN_PART_LENGTH = 25.0f;
        float MIN_PART_DISTANCE = 5.0f;

        // At 0.5: length round(37.5) = 38 and distance 10. At 1.0: 25 and 5.
        float partLength = Mathf.Round(MAX_PART_LENGTH - (MAX_PART_LENGTH - MIN_PART_LENGTH) * difficultyMultiplier);
        float partDistance = Mathf.Round(MAX_PART_DISTANCE - (MAX_PART_DISTANCE - MIN_PART_DISTANCE) * difficultyMultiplier);

        float diff = partLength - partDistance;
        float nPartsToGenerate = RandomInt((int)((MIN_ANGLES - 1) * diff + partLength - 5.0f),
                                           (int)((MAX_ANGLES - 1) * diff + partLength - 5.0f));

        PrepareContinuity(partDistance);

        Vector2 pivot = new Vector2();
        if (currentOctagonPart)
        {
            currentSide = currentOctagonPart.GetSide();
            pivot = currentOctagonPart.GetPivot();

            currentZ -= partDistance;

            currentSide = currentSide + 4;
            currentSide = ClampSide(currentSide);
        }

        
        float fromPos = currentZ;
        float lastFromPos = currentZ;

        int generateNr = 0;
        OctagonPart lastPart = null;

        bool doubleObstacle = RandomInt(1) != 0;

        while (nPartsToGenerate > 0 && currentZ < levelLength)
        {
            OctagonPart newPart = null;

            // Obstacles sit 0.25 inside each end of the previous part, from the third pass on, as
            // in Generator0003.
            if (lastPart && generateNr > 1)
            {
                if (doubleObstacle)
                {
                    if (RandomInt(1) != 0)
                        AddObstacle(lastPart.GetFromPos() + 0.25f, lastPart.GetPivot(), lastPart.GetSide());
                    if (RandomInt(1) != 0)
                        AddObstacle(lastPart.GetToPos() - 0.25f, lastPart.GetPivot(), lastPart.GetSide());
                }
                else
                {
                    AddObstacle(lastPart.GetFromPos() + 0.25f, lastPart.GetPivot(), lastPart.GetSide());
                    AddObstacle(lastPart.GetToPos() - 0.25f, lastPart.GetPivot(), lastPart.GetSide());
                }
            }

            if (!currentOctagonPart)
            {
                newPart = AddPart(fromPos, fromPos + partLength, pivot, currentSide);
            }
            else
                newPart = AddPart(fromPos, fromPos + partLength, currentOctagonPart.GetPivot(), currentSide);
            
            generateNr++;
            currentOctagonPart = newPart;
            lastPart = newPart;

            float deltaLenth = fromPos + partLength - lastFromPos;
            nPartsToGenerate -= deltaLenth;
            prevCurrentZ = currentZ;
            currentZ += deltaLenth;

            lastFromPos = fromPos + partLength;
            fromPos += partLength - partDistance;

            currentSide = currentSide + 4;

            currentSide = ClampSide(currentSide);
        }
        currentSide = currentSide - 4;
        currentSide = ClampSide(currentSide);
    }
}
