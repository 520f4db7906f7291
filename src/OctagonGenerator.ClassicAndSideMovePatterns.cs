/*
 * Builds level patterns by laying overlapping track parts and obstacles along z. Each method sizes
 * its pieces from difficultyMultiplier, which runs from the largest value at 0 to the smallest at
 * 1, and calls PrepareContinuity. It then appends pieces through AddPart, AddNextPart and
 * AddObstacle. Every pattern reads and updates the shared generator state: currentZ, prevCurrentZ,
 * currentSide and currentOctagonPart. When currentOctagonPart is set, a pattern continues from
 * that part's pivot and side, and it leaves behind the part the next pattern should continue from.
 * Most loops stop when the pattern's length budget is spent or currentZ reaches levelLength. Under
 * the hard condition (selectedLevel at or above HARD_OVERLOAD outside endless mode, or currentZ
 * past 4000 in endless mode), several patterns replace their gap width with a small random value.
 */
using UnityEngine;

public partial class OctagonGenerator : MonoBehaviour
{
	#region Patterns

	/// <summary>
	/// Each loop round places parts on both neighbours of currentSide with one obstacle between
	/// them, then a part back on currentSide. Each placement advances currentZ by circularStep, and
	/// each part is width long and overlaps the previous one by space.
	/// </summary>
	private void Generator0062 ()
	{
		// head on, big space + circle
		if (CallGeneratorVariant ("0062")) {
			return;
		}

		int minOctagons = 1;
		int maxOctagons = 3;
		// The count is always even because the draw is doubled.
		int octagonSides = RandomInt (minOctagons, maxOctagons) * 2;
		float maxWidth = 50f;
		float maxSpace = 15f;
		float minWidth = 20f;
		float minSpace = 5f;
		// With difficultyMultiplier 0.5, width = round(50 - 30 * 0.5) = 35 and space = round(15 -
		// 10 * 0.5) = 10. At 0 they are 50 and 15; at 1 they are 20 and 5.
		float width = Mathf.Round (maxWidth - (maxWidth - minWidth) * difficultyMultiplier);
		float space = Mathf.Round (maxSpace - (maxSpace - minSpace) * difficultyMultiplier);

		// The hard condition replaces the difficulty-based gap with RandomInt(5), so space no
		// longer follows difficultyMultiplier.
		if ((selectedLevel >= HARD_OVERLOAD && !isEndlessMode) || (isEndlessMode && currentZ > 4000f)) {
			space = RandomInt ((int)minSpace);
		}

		float octagonStep = width - space; // octagon progress step (space)
		// This is the z budget the loop spends. With width 35, space 10 and octagonSides 4 it is 3
		// * 25 + 35 - 5 = 105.
		float length = (octagonSides - 1) * octagonStep + width - 5f;
		
		PrepareContinuity (space);
		
		float newCurrentZ = currentZ;	// part position
		float lastCurrentZ = currentZ;	// last position/size z
		Vector2 pivot = new Vector2 ();
		
		// When continuing, the pivot and side are inherited and placement starts space before
		// currentZ, so the first new parts overlap the previous part.
		if (currentOctagonPart) {
			pivot = currentOctagonPart.GetPivot ();
			currentSide = currentOctagonPart.GetSide ();
			newCurrentZ -= space;
		}
		
		// With no part to continue from, a base part on currentSide is laid first and currentZ
		// moves past it without spending the budget.
		if (!currentOctagonPart) {
			currentOctagonPart = AddPart (newCurrentZ, newCurrentZ + width, pivot, currentSide);
			
			prevCurrentZ = currentZ;
			currentZ += width;
			
			lastCurrentZ = newCurrentZ + width;
			newCurrentZ += width - space;
		}
		
		int obstacleSide = currentSide - 1;
		obstacleSide = ClampSide (obstacleSide);
		
		int circularSide = currentSide + 1;
		circularSide = ClampSide (circularSide);
		
		// Both branches make this width - space. With a prior part, newCurrentZ is currentZ -
		// space and lastCurrentZ is currentZ; without one, they are start + width - space and
		// start + width. With width 35 and space 10 that gives 25.
		float circularStep = newCurrentZ + width - lastCurrentZ;
		
		// Each round spends circularStep twice. Tracing budget 105 with step 25 gives 55, then 5,
		// then -45, so three rounds run unless levelLength is reached first.
		while (length > 0 && currentZ < levelLength) {
			AddPart (newCurrentZ, newCurrentZ + width, pivot, obstacleSide);
			AddPart (newCurrentZ, newCurrentZ + width, pivot, circularSide);
			
			// The single obstacle goes on one of the two flanking sides, picked by a coin flip,
			// leaving the other flank open.
			int obstacleOrCircularSide = obstacleSide;
			if (RandomInt (1) != 0) {
				obstacleOrCircularSide = circularSide;
			}
			
			// The obstacle sits at the middle of the flanking parts.
			float addObstaclePos = newCurrentZ + width/2f;
			AddObstacle (addObstaclePos, pivot, obstacleOrCircularSide);
			
			length -= circularStep;
			
			prevCurrentZ = currentZ;
			currentZ += circularStep;
			
			newCurrentZ += width - space;
			
			//circular
			currentOctagonPart = AddPart (newCurrentZ, newCurrentZ + width, pivot, currentSide);
			
			// The centre part just added becomes currentOctagonPart, so a following pattern
			// continues from currentSide.
			length -= circularStep;
			
			prevCurrentZ = currentZ;
			currentZ += circularStep;
			
			newCurrentZ += width - space;
		}
	}

	/// <summary>
	/// Each round lays a centre part on the side four away from the previously chosen part, flanked
	/// by one full-width part and one at 40% of width. The full-width flank becomes
	/// currentOctagonPart, and currentSide is derived from it for the next round.
	/// </summary>
	private void Generator0063 ()
	{
		// head on, small space + circle
		if (CallGeneratorVariant ("0063")) {
			return;
		}

		int minOctagons = 1;
		int maxOctagons = 3;
		int octagonSides = RandomInt (minOctagons, maxOctagons) * 2;
		float maxWidth = 50f;
		float maxSpace = 15f;
		float minWidth = 26f;
		float minSpace = 5f;
		float width = Mathf.Round (maxWidth - (maxWidth - minWidth) * difficultyMultiplier);
		float space = Mathf.Round (maxSpace - (maxSpace - minSpace) * difficultyMultiplier);

		if ((selectedLevel >= HARD_OVERLOAD && !isEndlessMode) || (isEndlessMode && currentZ > 4000f)) {
			space = RandomInt ((int)minSpace); 
		}

		float octagonStep = width - space; // octagon progress step (space)
		float length = (octagonSides - 1) * octagonStep + width - 5f;
		
		PrepareContinuity (space);
		
		float newCurrentZ = currentZ;	// part position
		float lastCurrentZ = currentZ;	// last position/size z
		Vector2 pivot = new Vector2 ();
		
		if (currentOctagonPart) {
			pivot = currentOctagonPart.GetPivot ();
			// The side is shifted by four and clamped; the shift is removed again after the loop.
			currentSide = currentOctagonPart.GetSide () + 4;
			currentSide = ClampSide (currentSide);
			newCurrentZ -= space;
		}
		
		// With a prior part this equals width - space. Without one it is recomputed right after
		// the base part is laid.
		float circularStep = newCurrentZ + width - lastCurrentZ;
		
		while (length > 0 && currentZ < levelLength) {
			
			// The first round with no prior part lays a base part and does not spend the budget;
			// later rounds spend circularStep twice per round.
			if (!currentOctagonPart) {
				currentOctagonPart = AddPart (newCurrentZ, newCurrentZ + width, pivot, currentSide);
				
				prevCurrentZ = currentZ;
				currentZ += width;
				
				lastCurrentZ = newCurrentZ + width;
				newCurrentZ += width - space;
				
				circularStep = newCurrentZ + width - lastCurrentZ;
			} else {
				currentOctagonPart = AddPart (newCurrentZ, newCurrentZ + width, pivot, currentSide);
				
				length -= circularStep;
				
				prevCurrentZ = currentZ;
				currentZ += circularStep;
				
				newCurrentZ += width - space;
			}

			int obstacle1Side = currentSide - 1;
			obstacle1Side = ClampSide (obstacle1Side);
			
			int obstacle2Side = currentSide + 1;
			obstacle2Side = ClampSide (obstacle2Side);

			float multiplierWidth1 = width;
			float multiplierWidth2 = width;
			// One flank is shortened to 40% of width, chosen at random. With width 38 that flank
			// is 15.2 long and the other stays 38.
			int obstacle = RandomInt (1);
			if (obstacle != 0) {
				multiplierWidth1 *= 0.4f;
			} else {
				multiplierWidth2 *= 0.4f;
			}
			
			OctagonPart circular1 = AddPart (newCurrentZ, newCurrentZ + multiplierWidth1, pivot, obstacle1Side);
			OctagonPart circular2 = AddPart (newCurrentZ, newCurrentZ + multiplierWidth2, pivot, obstacle2Side);
			
			// The full-length flank becomes the part the pattern continues from.
			if (multiplierWidth1 < width) {
				currentOctagonPart = circular2;
			} else {
				currentOctagonPart = circular1;
			}
			
			length -= circularStep;
			
			prevCurrentZ = currentZ;
			currentZ += circularStep;
			
			newCurrentZ += width - space;
			
			// The next centre part lies four sides from the chosen flank.
			currentSide = currentOctagonPart.GetSide () + 4;
			currentSide = ClampSide (currentSide);
		}
		
		// Removing the pending shift leaves currentSide on the side of the last chosen flank.
		currentSide -= 4;
		currentSide = ClampSide (currentSide);
	}

	/// <summary>
	/// Repeated short lines on a neighbour of currentSide, each paired with an obstacle on
	/// currentSide itself.
	/// </summary>
	private void Generator0070 ()
	{
		// next side lines
		if (CallGeneratorVariant ("0070")) {
			return;
		}

		int minLines = 2;
		int maxLines = 4;
		float maxWidth = 80f;
		float minWidth = 40f;
		float width = Mathf.Round(maxWidth - (maxWidth - minWidth) * difficultyMultiplier);
		float lineWidth = width * 0.5f;
		// With width 60, lineWidth is 30 and lineSpaceWidth is 15.
		float lineSpaceWidth = lineWidth * 0.5f;	// = side space

		int lines = RandomInt (minLines, maxLines);
		float length = lines * width;
		
		// PrepareContinuity receives the pattern length minus 10.
		PrepareContinuity (length - 10f);
		
		Vector2 pivot = new Vector2 ();
		// With no part to continue from, a single base part spans the whole pattern. Otherwise the
		// pivot and side are inherited and the lines are laid over the length units ending at the
		// current position.
		if (!currentOctagonPart) {
			currentOctagonPart = AddPart (currentZ, currentZ + length, pivot, currentSide);
		} else {
			pivot = currentOctagonPart.GetPivot ();
			currentSide = currentOctagonPart.GetSide ();
			// This subtraction and the addition after the loop cancel, so in this branch currentZ
			// ends where it was after PrepareContinuity.
			currentZ -= length;
		}

		// The first line starts a quarter width in and lines repeat every width. For width 60 the
		// lines run from 15 to 45 and from 75 to 105 past currentZ, with obstacles at 30 and 90.
		float zPos = currentZ + lineSpaceWidth;
		for (int i=0; i<lines; i++) {
			// currentZ is not changed inside the loop, so this check either stops on the first
			// pass or never.
			if (currentZ > levelLength) {
				break;
			}

			// This maps a 0/1 draw to -1 or +1, the neighbour to the left or right of currentSide.
			int dir = RandomInt (1) * 2 - 1;
			int side = currentSide + dir;
			side = ClampSide (side);
			AddPart (zPos, zPos + lineWidth, pivot, side);
			
			AddObstacle (zPos + lineSpaceWidth, pivot, currentSide);
			
			zPos += width;
		}
		
		currentZ += length;
		
		// prevCurrentZ is left lineSpaceWidth short of the new currentZ.
		prevCurrentZ = currentZ - lineSpaceWidth;
	}

	/// <summary>
	/// Like the single-line pattern, but each row is two adjacent lines stepping outward in one
	/// random direction, with obstacles both on the nearer line and on currentSide.
	/// </summary>
	private void Generator0071 ()
	{
		// next side double lines
		if (CallGeneratorVariant ("0071")) {
			return;
		}

		int minLines = 1;
		int maxLines = 3;
		float maxWidth = 110f;
		float minWidth = 70f;
		float width = Mathf.Round(maxWidth - (maxWidth - minWidth) * difficultyMultiplier);
		float lineWidth = width * 0.5f;
		float lineSpaceWidth = lineWidth * 0.5f;	// = side space

		int lines = RandomInt (minLines, maxLines);
		float length = lines * width;
		
		PrepareContinuity (length - 10f);
		
		Vector2 pivot = new Vector2 ();
		if (!currentOctagonPart) {
			currentOctagonPart = AddPart (currentZ, currentZ + length, pivot, currentSide);
		} else {
			pivot = currentOctagonPart.GetPivot ();
			currentSide = currentOctagonPart.GetSide ();
			currentZ -= length;
		}

		float zPos = currentZ + lineSpaceWidth;
		for (int i=0; i<lines; i++) {
			if (currentZ > levelLength) {
				break;
			}
			
			int dir = RandomInt (1) * 2 - 1;
			int side = currentSide + dir;
			side = ClampSide (side);
			AddPart (zPos, zPos + lineWidth, pivot, side);
			
			// The first obstacle sits on the nearer line, at its middle.
			AddObstacle (zPos + lineSpaceWidth, pivot, side);
			
			// The second line is one more side out in the same direction, so currentSide 3 with
			// dir -1 gives lines on 2 and 1 before clamping.
			side += dir;
			side = ClampSide (side);
			
			AddPart (zPos, zPos + lineWidth, pivot, side);
			
			// A second obstacle at the same z lands on currentSide itself.
			AddObstacle (zPos + lineSpaceWidth, pivot, currentSide);
			
			zPos += width;
		}
		
		currentZ += length;
		
		prevCurrentZ = currentZ - lineSpaceWidth;
	}

	/// <summary>
	/// Unlike its neighbours, this pattern has no CallGeneratorVariant check, so it always builds
	/// its own layout.
	/// </summary>
	private void Generator0072 ()
	{
		// next side lines, separeted obstacles
		int minLines = 2;
		int maxLines = 4;
		float maxWidth = 80f;
		float minWidth = 52f;
		float width = Mathf.Round(maxWidth - (maxWidth - minWidth) * difficultyMultiplier);
		float lineWidth = width * 0.5f;
		float lineSpaceWidth = lineWidth * 0.5f;	// = side space
		
		int lines = RandomInt (minLines, maxLines);
		float length = lines * width;
		
		PrepareContinuity (length - 10f);

		Vector2 pivot = new Vector2 ();
		if (!currentOctagonPart) {
			currentOctagonPart = AddPart (currentZ, currentZ + length, pivot, currentSide);
		} else {
			pivot = currentOctagonPart.GetPivot ();
			currentSide = currentOctagonPart.GetSide ();
			currentZ -= length;
		}

		float zPos = currentZ + lineSpaceWidth;
		for (int i=0; i<lines; i++) {
			if (currentZ > levelLength) {
				break;
			}
			
			// The line is placed four sides from currentSide.
			int side = currentSide + 4;
			side = ClampSide (side);
			AddPart (zPos, zPos + lineWidth, pivot, side);
			
			// Between one and three obstacles share each line's span, evenly spaced. With
			// lineWidth 33 and a divider of 2 they fall at zPos + 11 and zPos + 22.
			int lateralObstaclesDivider = RandomInt (1, 3);
			float zPosObstacle = lineWidth / (lateralObstaclesDivider + 1);

			for (int j=1; j<=lateralObstaclesDivider; j++) {
				float obstacleZPos = zPos + zPosObstacle * j;
				
				AddObstacle (obstacleZPos, pivot, currentSide);
			}

			zPos += width;
		}
		
		currentZ += length;
		
		prevCurrentZ = currentZ - lineSpaceWidth;
	}

	/// <summary>
	/// Each row puts a line on one neighbour of currentSide and a short part on the other
	/// neighbour, with an obstacle on currentSide between them.
	/// </summary>
	private void Generator0073 ()
	{
		// next side lines, separeted obstacles
		if (CallGeneratorVariant ("0073")) {
			return;
		}

		int minLines = 2;
		int maxLines = 4;
		float maxWidth = 80f;
		float minWidth = 40f;
		float width = Mathf.Round(maxWidth - (maxWidth - minWidth) * difficultyMultiplier);
		float lineWidth = width * 0.5f;
		float lineSpaceWidth = lineWidth * 0.5f;	// = side space
		
		// The radius is width / 16, so width 64 gives lineSpaceWidth 16 and radius 4.
		float circularOctagonRadius = lineSpaceWidth * 0.25f;
		
		int lines = RandomInt (minLines, maxLines);
		float length = lines * width;
		
		PrepareContinuity (length - 10f);
		
		Vector2 pivot = new Vector2 ();
		if (!currentOctagonPart) {
			currentOctagonPart = AddPart (currentZ, currentZ + length, pivot, currentSide);
		} else {
			pivot = currentOctagonPart.GetPivot ();
			currentSide = currentOctagonPart.GetSide ();
			currentZ -= length;
		}

		float zPos = currentZ + lineSpaceWidth;
		for (int i=0; i<lines; i++) {
			if (currentZ > levelLength) {
				break;
			}
			
			int dir = RandomInt (1) * 2 - 1;
			int side = currentSide + dir;
			side = ClampSide (side);

			// The short part goes on the neighbour opposite the one chosen for the line.
			int otherSide = currentSide - dir;
			otherSide = ClampSide (otherSide);
			
			// The short part is centred on the line's midpoint and is twice the radius long. With
			// lineSpaceWidth 16 and radius 4 it runs from zPos + 12 to zPos + 20.
			float circularZPos = zPos + lineSpaceWidth - circularOctagonRadius;
			AddPart (circularZPos, circularZPos + (circularOctagonRadius + circularOctagonRadius), pivot, otherSide);
			
			AddPart (zPos, zPos + lineWidth, pivot, side);
			AddObstacle (zPos + lineSpaceWidth, pivot, currentSide);
			
			zPos += width;
		}
		
		currentZ += length;
		
		prevCurrentZ = currentZ - lineSpaceWidth;
	}

	/// <summary>
	/// Three parts share one z span, and rows of obstacles block two of them at a time, alternating
	/// which outer slot is blocked.
	/// </summary>
	private void Generator0080 ()
	{
		// middle lurch
		float maxObstacleWidth = 40f;
		float maxObstacleSpaceWidth = 20f;
		float minObstacleWidth = 20f;
		float minObstacleSpaceWidth = 10f;
		float obstacleWidth = Mathf.Round(maxObstacleWidth - (maxObstacleWidth - minObstacleWidth) * difficultyMultiplier);
		float obstacleSpaceWidth = Mathf.Round(maxObstacleSpaceWidth - (maxObstacleSpaceWidth - minObstacleSpaceWidth) * difficultyMultiplier);
		
		// A coin flip chooses the layout: two parts stepping outward in one direction, or one part
		// on each neighbour of currentSide.
		bool paralelObstacles = RandomInt (1) != 0;
		
		int dir = RandomInt (1) * 2 - 1;	// -1 or 1
		
		int octagonSides = RandomInt (2, 5);
		
		float length = octagonSides * obstacleWidth;
		PrepareContinuity (length);

		// A continued pattern overlays the length units ending at the current position; currentZ
		// is restored after the loop.
		if (currentOctagonPart) {
			currentZ -= length;
		}
		
		OctagonPart[] octagonParts = new OctagonPart[3];
		for (int i=2; i>=0; i--) {
			octagonParts [i] = null;
		}
		// Slot 0 holds the existing part, or a new base part spanning the whole length.
		if (currentOctagonPart == null) {
			octagonParts [0] = AddPart (currentZ, currentZ + length, currentSide);
		} else {
			octagonParts [0] = currentOctagonPart;
		}

		// In this layout currentSide itself moves two steps in dir, ending on the outermost part.
		if (paralelObstacles) {
			currentSide += dir;
			currentSide = ClampSide (currentSide);
			octagonParts [1] = AddPart (currentZ, currentZ + length, currentSide);
			
			currentSide += dir;
			currentSide = ClampSide (currentSide);
			octagonParts [2] = AddPart (currentZ, currentZ + length, currentSide);
		} else {
			octagonParts [1] = AddPart (currentZ, currentZ + length, ClampSide (currentSide + 1));
			octagonParts [2] = AddPart (currentZ, currentZ + length, ClampSide (currentSide - 1));
		}
		
		float zPos = currentZ + obstacleSpaceWidth;
		
		// idx starts at slot 0 or slot 2.
		int idx = RandomInt (1) * 2;

		// Every row blocks slot 1 plus slot idx, and idx then toggles between 0 and 2. Starting at
		// 0, rows block slots 0 and 1, then 2 and 1, then 0 and 1, spaced obstacleWidth apart.
		for (int i=0; i<octagonSides; i++) {
			AddObstacle (zPos, octagonParts [idx].GetSide ());
			
			if (idx == 0) {
				AddObstacle (zPos, octagonParts [idx + 1].GetSide ());	// 0 -> 2 
				idx = 2;
			} else {
				AddObstacle (zPos, octagonParts [idx - 1].GetSide ());	// 2 -> 0
				idx = 0;
			}

			zPos += obstacleWidth;
		}
		
		currentZ += length;
		
		prevCurrentZ = currentZ;
		
		// The pattern continues from one of the three parts, drawn by RandomInt(2).
		currentOctagonPart = octagonParts [RandomInt (2)];
		currentSide = currentOctagonPart.GetSide ();
	}

	/// <summary>
	/// Lays a straight run of parts on currentSide, each starting at the previous part's end and
	/// using the previous part's pivot.
	/// </summary>
	private void Generator0090 ()
	{
		// V
		int minOctagonSides = 3;
		int maxOctagonSides = 3;

		float maxOctagonWidth = 80f;
		float minOctagonWidth = 20f;
		float octagonWidth = Mathf.Round(maxOctagonWidth - (maxOctagonWidth - minOctagonWidth) * difficultyMultiplier);
		
		// Three widths serve as the PrepareContinuity argument, the step back when continuing, and
		// the first part's length.
		float offset = octagonWidth + octagonWidth + octagonWidth;
		PrepareContinuity (offset);

		// Both bounds are 3, so for that draw the budget is 7 widths.
		float length = (RandomInt (minOctagonSides, maxOctagonSides) * 2 + 1) * octagonWidth;
		
		Vector2 pivot = new Vector2 ();
		if (currentOctagonPart) {
			currentSide = currentOctagonPart.GetSide ();
			pivot = currentOctagonPart.GetPivot ();
			
			currentZ -= offset;
		}
		
		float zPos = currentZ;
		// With width 50 and no prior part, steps of 150, 100 and 100 use up 350 in three parts.
		// With a prior part, every step is 100, so four parts are laid.
		while (length > 0 && currentZ < levelLength) {
			
			OctagonPart octagonPart = null;
			float step = offset;
			
			if (!currentOctagonPart) {
				octagonPart = AddPart (zPos, zPos + step, pivot, currentSide);
			} else {
				// Once a part exists, each further part is two widths long and takes its pivot
				// from the previous part.
				step = octagonWidth + octagonWidth;
				octagonPart = AddPart (zPos, zPos + step, currentOctagonPart.GetPivot (), currentSide);
			}
			
			currentOctagonPart = octagonPart;
			
			length -= step;
			
			prevCurrentZ = currentZ;
			currentZ += step;
			
			zPos += step;
		}
	}
	
	#endregion
	
	#region Spiral Patterns

	/// <summary>
	/// Builds a spiral in which each part is produced by AddNextPart from the previous part's pivot
	/// and side, always turning the same way.
	/// </summary>
	private void GeneratorS0000 ()
	{
		// spiral
		int minOctagonSides = 3;
		int maxOctagonSides = 13;

		float maxOctagonWidth = 80; 	
		float minOctagonWidth = 20f;
		float maxSpaceWidth = 30f;
		float minSpaceWidth = 5f;
		float octagonWidth = Mathf.Round(maxOctagonWidth - (maxOctagonWidth - minOctagonWidth) * difficultyMultiplier);
		float spaceWidth = Mathf.Round(maxSpaceWidth - (maxSpaceWidth - minSpaceWidth) * difficultyMultiplier);

		if ((selectedLevel >= HARD_OVERLOAD && !isEndlessMode) || (isEndlessMode && currentZ > 4000f)) {
			spaceWidth = RandomInt ((int)minSpaceWidth); 
		}

		int newSide = RandomInt (1) * 2 - 1;	// dirección es [-1] o [1] -> [ccw o cw]
		
		float octagonStep = octagonWidth - spaceWidth;
		// The budget is drawn between the lengths for 3 and 13 parts. With width 44 and space 15
		// the step is 29, giving bounds of 97 and 387.
		float length = RandomInt ((int)((minOctagonSides - 1) * octagonStep + octagonWidth - 5f), (int)((maxOctagonSides - 1) * octagonStep + octagonWidth - 5f));
		
		PrepareContinuity (spaceWidth);

		Vector2 pivot = new Vector2 ();
		if (currentOctagonPart) {
			// Stepping back by spaceWidth makes the first new part overlap the previous pattern's
			// last part.
			currentZ -= spaceWidth;
			
			currentSide = currentOctagonPart.GetSide ();
			pivot = currentOctagonPart.GetPivot ();
		}

		float newCurrentZ = currentZ;
		float lastCurrentZ = currentZ;

		while (length > 0 && currentZ < levelLength) {
			OctagonPart octagonPart = null;
			if (!currentOctagonPart) {
				octagonPart = AddPart (newCurrentZ, newCurrentZ + octagonWidth, pivot, currentSide);
			} else {
				// The turn flag is fixed for the whole spiral by the newSide draw.
				if (newSide == 1) {
					octagonPart = AddNextPart (newCurrentZ, newCurrentZ + octagonWidth, currentOctagonPart.GetPivot (), currentOctagonPart.GetSide (), true);
				} else {
					octagonPart = AddNextPart (newCurrentZ, newCurrentZ + octagonWidth, currentOctagonPart.GetPivot (), currentOctagonPart.GetSide (), false);
				}
			}
			currentOctagonPart = octagonPart;

			// The first step is the full width and later ones are width minus the previous gap.
			// With width 44 and space 15, a budget of 97 goes to 53, then 24, then -5, which is
			// three parts.
			float step = newCurrentZ + octagonWidth - lastCurrentZ;
			length -= step;
			
			prevCurrentZ = currentZ;
			currentZ += step;
			
			lastCurrentZ = newCurrentZ + octagonWidth;
			
			newCurrentZ += octagonWidth - spaceWidth;

			// Under the hard condition the gap is redrawn for every part and takes effect from the
			// next advance.
			if ((selectedLevel >= HARD_OVERLOAD && !isEndlessMode) || (isEndlessMode && currentZ > 4000f)) {
				spaceWidth = RandomInt ((int)minSpaceWidth); 
			}
		}
	}

	/// <summary>
	/// The same spiral, but the turn direction flips after runs of RandomInt(3, 6) parts.
	/// </summary>
	private void GeneratorS0001 ()
	{
		// spiral change
		int minOctagonSides = 3;
		int maxOctagonSides = 13;

		float maxOctagonWidth = 80; 	
		float minOctagonWidth = 20f;
		float maxSpaceWidth = 30f;
		float minSpaceWidth = 5f;
		float octagonWidth = Mathf.Round(maxOctagonWidth - (maxOctagonWidth - minOctagonWidth) * difficultyMultiplier);
		float spaceWidth = Mathf.Round(maxSpaceWidth - (maxSpaceWidth - minSpaceWidth) * difficultyMultiplier);

		if ((selectedLevel >= HARD_OVERLOAD && !isEndlessMode) || (isEndlessMode && currentZ > 4000f)) {
			spaceWidth = RandomInt ((int)minSpaceWidth); 
		}

		int newSide = RandomInt (1) * 2 - 1;	// dirección es [-1] o [1] -> [ccw o cw]
		
		int octagonRepeat = RandomInt (3, 6);

		float octagonStep = octagonWidth - spaceWidth;
		float length = RandomInt ((int)((minOctagonSides - 1) * octagonStep + octagonWidth - 5f), (int)((maxOctagonSides - 1) * octagonStep + octagonWidth - 5f));
		
		PrepareContinuity (spaceWidth);
		
		Vector2 pivot = new Vector2 ();
		if (currentOctagonPart) {
			currentSide = currentOctagonPart.GetSide ();
			pivot = currentOctagonPart.GetPivot ();
			
			currentZ -= spaceWidth;
		}
		
		float newCurrentZ = currentZ;
		float lastCurrentZ = currentZ;

		while (length > 0 && currentZ < levelLength) {
			OctagonPart octagonPart = null;
			if (!currentOctagonPart) {
				octagonPart = AddPart (newCurrentZ, newCurrentZ + octagonWidth, pivot, currentSide);
			} else {
				if (newSide == 1) {
					octagonPart = AddNextPart (newCurrentZ, newCurrentZ + octagonWidth, currentOctagonPart.GetPivot (), currentOctagonPart.GetSide (), true);
				} else {
					octagonPart = AddNextPart (newCurrentZ, newCurrentZ + octagonWidth, currentOctagonPart.GetPivot (), currentOctagonPart.GetSide (), false);
				}
			}
			currentOctagonPart = octagonPart;

			octagonRepeat--;
			
			// When a run is used up, a new run length is drawn and the turn direction reverses.
			if (octagonRepeat == 0) {
				octagonRepeat = RandomInt (3, 6);
				newSide *= -1;
			}
			
			float step = newCurrentZ + octagonWidth - lastCurrentZ;
			length -= step;
			
			prevCurrentZ = currentZ;
			currentZ += step;
			
			lastCurrentZ = newCurrentZ + octagonWidth;
			
			newCurrentZ += octagonWidth - spaceWidth;

			if ((selectedLevel >= HARD_OVERLOAD && !isEndlessMode) || (isEndlessMode && currentZ > 4000f)) {
				spaceWidth = RandomInt ((int)minSpaceWidth); 
			}
		}
	}

	/// <summary>
	/// Two chains of parts grow from one starting part in opposite turn directions, and one
	/// obstacle is placed on the second turning round.
	/// </summary>
	private void GeneratorS0002 ()
	{
		// hole
		int minOctagonSides = 4;
		int maxOctagonSides = 4;	// don't touch me :) is used for outside obstacles

		// With no part to continue from, the first round only lays a base part without counting,
		// so one extra part's length is budgeted.
		if (!currentOctagonPart) {
			minOctagonSides = 5;
			maxOctagonSides = 5;
		}

		float maxOctagonWidth = 80; 	
		float minOctagonWidth = 20f;
		float maxSpaceWidth = 30f;
		float minSpaceWidth = 5f;
		float octagonWidth = Mathf.Round(maxOctagonWidth - (maxOctagonWidth - minOctagonWidth) * difficultyMultiplier);
		float spaceWidth = Mathf.Round(maxSpaceWidth - (maxSpaceWidth - minSpaceWidth) * difficultyMultiplier);

		if ((selectedLevel >= HARD_OVERLOAD && !isEndlessMode) || (isEndlessMode && currentZ > 4000f)) {
			spaceWidth = RandomInt ((int)minSpaceWidth); 
		}

		float octagonStep = octagonWidth - spaceWidth;
		float length = RandomInt ((int)((minOctagonSides - 1) * octagonStep + octagonWidth - 5f), (int)((maxOctagonSides - 1) * octagonStep + octagonWidth - 5f));
		
		PrepareContinuity (spaceWidth);

		Vector2 pivot = new Vector2 ();
		if (currentOctagonPart) {
			currentSide = currentOctagonPart.GetSide ();
			pivot = currentOctagonPart.GetPivot ();
			currentZ -= spaceWidth;
		}

		float newCurrentZ = currentZ;
		float lastCurrentZ = currentZ;
		
		int counter = 0;
		// Both chains start from the same part.
		OctagonPart firstClockwise = currentOctagonPart;
		bool clockwise = true;

		// The counter caps the pattern at four turning rounds, whatever budget remains.
		while (length > 0 && currentZ < levelLength && counter < 4) {
			OctagonPart octagonPart = null;
			OctagonPart octagonPart2 = null;
			if (!currentOctagonPart) {
				octagonPart = AddPart (newCurrentZ, newCurrentZ + octagonWidth, pivot, currentSide);
				octagonPart2 = octagonPart;
			} else {
				octagonPart = AddNextPart (newCurrentZ, newCurrentZ + octagonWidth, currentOctagonPart.GetPivot (), currentOctagonPart.GetSide (), clockwise);
				// The second chain gets no part in the fourth turning round.
				if (counter != 3) {
					octagonPart2 = AddNextPart (newCurrentZ, newCurrentZ + octagonWidth, firstClockwise.GetPivot (), firstClockwise.GetSide (), !clockwise);
				}

				counter++;
				// After two rounds the direction flips. The first chain receives turn flags true,
				// true, false, false and the second receives false, false, true.
				if (counter == 2) {
					clockwise = !clockwise;
				}
			}

			// The obstacle check compares against the side counts set above, so changing those
			// numbers also changes whether the obstacle appears.
			if ((minOctagonSides == 4 && counter == 2) || (minOctagonSides == 5 && counter == 2)) {
				OctagonPart oct = octagonPart;
				if (RandomInt (1) != 0) {
					oct = octagonPart2;
				}

				// The obstacle goes at the middle of the part picked at random from the two
				// chains.
				float middlePos = octagonWidth * 0.5f + newCurrentZ;
				AddObstacle (middlePos, oct.GetPivot (), oct.GetSide ());
			}

			currentOctagonPart = octagonPart;
			// In the fourth round octagonPart2 is null, so firstClockwise becomes null just as the
			// loop ends.
			firstClockwise = octagonPart2;

			float step = newCurrentZ + octagonWidth - lastCurrentZ;
			length -= step;
			
			prevCurrentZ = currentZ;
			currentZ += step;
			
			lastCurrentZ = newCurrentZ + octagonWidth;
			
			newCurrentZ += octagonWidth - spaceWidth;

			if ((selectedLevel >= HARD_OVERLOAD && !isEndlessMode) || (isEndlessMode && currentZ > 4000f)) {
				spaceWidth = RandomInt ((int)minSpaceWidth); 
			}
		}
	}

	/// <summary>
	/// Builds a one-direction spiral in which parts after the first get obstacles near both ends,
	/// placed one round after each part is made.
	/// </summary>
	private void GeneratorS0003 ()
	{
		// withdraw
		int minOctagonSides = 3;
		int maxOctagonSides = 8;

		float maxOctagonWidth = 80; 	
		float minOctagonWidth = 22f;
		float maxSpaceWidth = 30f;
		float minSpaceWidth = 11f;
		float octagonWidth = Mathf.Round(maxOctagonWidth - (maxOctagonWidth - minOctagonWidth) * difficultyMultiplier);
		float spaceWidth = Mathf.Round(maxSpaceWidth - (maxSpaceWidth - minSpaceWidth) * difficultyMultiplier);

		int newSide = RandomInt (1) * 2 - 1;	// dirección es [-1] o [1] -> [ccw o cw]

		float octagonStep = octagonWidth - spaceWidth;
		float length = RandomInt ((int)((minOctagonSides - 1) * octagonStep + octagonWidth - 5f), (int)((maxOctagonSides - 1) * octagonStep + octagonWidth - 5f));
		
		// PrepareContinuity gets a value 4 less than the step back taken when continuing.
		PrepareContinuity (spaceWidth - 4f);

		Vector2 pivot = new Vector2 ();
		if (currentOctagonPart) {
			currentSide = currentOctagonPart.GetSide ();
			pivot = currentOctagonPart.GetPivot ();
			
			currentZ -= spaceWidth;
		}
		
		float newCurrentZ = currentZ;
		float lastCurrentZ = currentZ;
		
		int counter = 0;
		OctagonPart obstacleOctagonPart = null;
		// When halfObstacle is true, each end obstacle is kept or dropped on its own coin flip;
		// otherwise both are always placed.
		bool halfObstacle = RandomInt (1) != 0;

		while (length > 0 && currentZ < levelLength) {
			OctagonPart octagonPart = null;
			
			// IMPORTANTE: calcular la posición de los obstáculos con los datos del octágono anterior
			if (obstacleOctagonPart && counter > 1) {

				// Obstacles only appear once two parts exist, so the first part and the last part
				// added get none. Each obstacle sits 0.25 inside its part's end.
				if (!halfObstacle || RandomInt (1) != 0) {
					AddObstacle (obstacleOctagonPart.GetFromPos () + 0.25f, obstacleOctagonPart.GetPivot (), obstacleOctagonPart.GetSide ());
				}
				if (!halfObstacle || RandomInt (1) != 0) {
					AddObstacle (obstacleOctagonPart.GetToPos () - 0.25f, obstacleOctagonPart.GetPivot (), obstacleOctagonPart.GetSide ());
				}
			}
			
			if (!currentOctagonPart) {
				octagonPart = AddPart (newCurrentZ, newCurrentZ + octagonWidth, pivot, currentSide);
			} else {
				if (newSide == 1) {
					octagonPart = AddNextPart (newCurrentZ, newCurrentZ + octagonWidth, currentOctagonPart.GetPivot (), currentOctagonPart.GetSide (), true);
				} else {
					octagonPart = AddNextPart (newCurrentZ, newCurrentZ + octagonWidth, currentOctagonPart.GetPivot (), currentOctagonPart.GetSide (), false);
				}
			}

			// The counter gates obstacle placement for the next round.
			counter++;

			currentOctagonPart = octagonPart;
			obstacleOctagonPart = octagonPart;
			
			float step = newCurrentZ + octagonWidth - lastCurrentZ;
			length -= step;
			
			prevCurrentZ = currentZ;
			currentZ += step;
			
			lastCurrentZ = newCurrentZ + octagonWidth;
			
			newCurrentZ += octagonWidth - spaceWidth;
		}
	}

	/// <summary>
	/// Each round lays a part on currentSide plus one AddNextPart neighbour, then jumps four sides
	/// from that neighbour while alternating the turn direction.
	/// </summary>
	private void GeneratorS0020 ()
	{
		// spiral with corners
		int minOctagonSides = 2;
		int maxOctagonSides = 4;
		
		float maxOctagonWidth = 80; 	
		float minOctagonWidth = 35f;
		float maxSpaceWidth = 15f;
		float minSpaceWidth = 5f;
		float octagonWidth = Mathf.Round(maxOctagonWidth - (maxOctagonWidth - minOctagonWidth) * difficultyMultiplier);
		float spaceWidth = Mathf.Round(maxSpaceWidth - (maxSpaceWidth - minSpaceWidth) * difficultyMultiplier);
		
		int newSide = RandomInt (1) * 2 - 1;	// dirección es [-1] o [1] -> [ccw o cw]
		
		float octagonStep = octagonWidth - spaceWidth;
		float length = RandomInt ((int)((minOctagonSides - 1) * octagonStep + octagonWidth - 5f), (int)((maxOctagonSides - 1) * octagonStep + octagonWidth - 5f));
		
		// PrepareContinuity is passed zero here, while the step back still uses spaceWidth.
		PrepareContinuity (0f);

		Vector2 pivot = new Vector2 ();
		if (currentOctagonPart) {
			pivot = currentOctagonPart.GetPivot ();
			currentSide = currentOctagonPart.GetSide ();
			
			currentZ -= spaceWidth;
			
			// The first pair starts four sides from the part being continued.
			currentSide += 4;
			currentSide = ClampSide (currentSide);
		}

		float newCurrentZ = currentZ;
		float lastCurrentZ = currentZ;

		OctagonPart octagonPart = null;
		OctagonPart octagonPart2 = null;
		while (length > 0 && currentZ < levelLength) {
			octagonPart = AddPart (newCurrentZ, newCurrentZ + octagonWidth, pivot, currentSide);
			
			if (newSide == 1) {
				octagonPart2 = AddNextPart (newCurrentZ, newCurrentZ + octagonWidth, octagonPart.GetPivot (), octagonPart.GetSide (), true);
			} else {
				octagonPart2 = AddNextPart (newCurrentZ, newCurrentZ + octagonWidth, octagonPart.GetPivot (), octagonPart.GetSide (), false);
			}
			
			// The next pair is built from the neighbour's side and pivot.
			currentSide = octagonPart2.GetSide ();
			pivot = octagonPart2.GetPivot ();
			
			newSide *= -1;
			
			float step = newCurrentZ + octagonWidth - lastCurrentZ;
			length -= step;
			
			currentZ += step;
			
			// prevCurrentZ is set after the advance, so it equals the new currentZ.
			prevCurrentZ = currentZ;
			
			lastCurrentZ = newCurrentZ + octagonWidth;
			
			newCurrentZ += octagonWidth - spaceWidth;
			
			currentSide += 4;
			currentSide = ClampSide (currentSide);
		}
		
		// Removing the pending shift leaves currentSide on the last neighbour's side.
		currentSide -= 4;
		currentSide = ClampSide (currentSide);

		// If the loop never ran, both parts are null and currentOctagonPart becomes null.
		if (RandomInt (1) != 0) {
			currentOctagonPart = octagonPart;
		} else {
			currentOctagonPart = octagonPart2;
		}
	}

	/// <summary>
	/// Two parts cover the same span, and obstacles along them alternate their pivot between the
	/// two parts.
	/// </summary>
	private void GeneratorS0040 ()
	{
		float maxOctagonWidth = 40f;	// + long min 20 octagon and 20 space
		float maxOctagonSpaceWidth = 20f;
		float minOctagonWidth = 20f;
		float minOctagonSpaceWidth = 10f;
		float octagonWidth = Mathf.Round(maxOctagonWidth - (maxOctagonWidth - minOctagonWidth) * difficultyMultiplier); // Spiral Octagon Big
		float octagonSpaceWidth = Mathf.Round(maxOctagonSpaceWidth - (maxOctagonSpaceWidth - minOctagonSpaceWidth) * difficultyMultiplier);
		
		int newSide = RandomInt (1) * 2 - 1;	// dirección es [-1] o [1] -> [ccw o cw]
		
		int octagonSides = RandomInt (2, 5);

		bool clockwise = RandomInt (1) != 0;

		// With width 30, space 15 and 3 obstacles, length is 90 and obstacles fall at 15, 45 and
		// 75 past the start.
		float length = octagonSides * octagonWidth;
		
		Vector2 pivot = new Vector2 ();
		
		PrepareContinuity (length);

		// A continued pattern overlays the length units ending at the current position; currentZ
		// is restored after the loop.
		if (currentOctagonPart) {
			currentZ -= length;
			
			currentSide = currentOctagonPart.GetSide ();
			pivot = currentOctagonPart.GetPivot ();
		}
		
		OctagonPart octagonPart = null;
		OctagonPart octagonPart2 = null;
		if (currentOctagonPart == null) {
			octagonPart = AddPart (currentZ, currentZ + length, pivot, currentSide);
		} else {
			octagonPart = currentOctagonPart;
		}
		
		// The second part covers the same span, produced by AddNextPart from the first part's
		// pivot in the newSide direction.
		if (newSide == 1) {
			octagonPart2 = AddNextPart (currentZ, currentZ + length, octagonPart.GetPivot (), currentSide, true);
		} else {
			octagonPart2 = AddNextPart (currentZ, currentZ + length, octagonPart.GetPivot (), currentSide, false);
		}
		
		// If clockwise starts true, the first obstacle uses the pivot from setup rather than the
		// second part's pivot.
		if (!clockwise) {
			pivot = octagonPart2.GetPivot ();
		}
		
		float zPos = currentZ + octagonSpaceWidth;
		for (int i=0; i<octagonSides; i++) {
			AddObstacle (zPos, pivot, currentSide);
			
			// The pivot alternates for each later obstacle, while the side stays currentSide.
			clockwise = !clockwise;
			if (clockwise) {
				pivot = octagonPart.GetPivot ();
			} else {
				pivot = octagonPart2.GetPivot ();
			}
			
			zPos += octagonWidth;
		}
		
		currentZ += length;
		
		prevCurrentZ = currentZ;
		
		if (RandomInt (1) != 0) {
			currentOctagonPart = octagonPart;
		} else {
			currentOctagonPart = octagonPart2;
		}
	}

	/// <summary>
	/// Same layout as the previous pattern, but each obstacle picks one of the two part pivots by
	/// coin flip instead of alternating.
	/// </summary>
	private void GeneratorS0041 ()
	{
		float maxOctagonWidth = 40f;	// + long min 20 octagon and 20 space
		float maxOctagonSpaceWidth = 20f;
		float minOctagonWidth = 20f;
		float minOctagonSpaceWidth = 10f;
		float octagonWidth = Mathf.Round(maxOctagonWidth - (maxOctagonWidth - minOctagonWidth) * difficultyMultiplier); // Spiral Octagon Big
		float octagonSpaceWidth = Mathf.Round(maxOctagonSpaceWidth - (maxOctagonSpaceWidth - minOctagonSpaceWidth) * difficultyMultiplier);
		
		int newSide = RandomInt (1) * 2 - 1;	// dirección es [-1] o [1] -> [ccw o cw]
		
		int octagonSides = RandomInt (2, 5);
		
		float length = octagonSides * octagonWidth;
		
		Vector2 pivot = new Vector2 ();
		
		PrepareContinuity (length);
		
		if (currentOctagonPart) {
			currentZ -= length;
			
			currentSide = currentOctagonPart.GetSide ();
			pivot = currentOctagonPart.GetPivot ();
		}
		
		OctagonPart octagonPart = null;
		OctagonPart octagonPart2 = null;
		if (currentOctagonPart == null) {
			octagonPart = AddPart (currentZ, currentZ + length, pivot, currentSide);
		} else {
			octagonPart = currentOctagonPart;
		}
		
		if (newSide == 1) {
			octagonPart2 = AddNextPart (currentZ, currentZ + length, octagonPart.GetPivot (), currentSide, true);
		} else {
			octagonPart2 = AddNextPart (currentZ, currentZ + length, octagonPart.GetPivot (), currentSide, false);
		}

		float zPos = currentZ + octagonSpaceWidth;
		for (int i=0; i<octagonSides; i++) {
			pivot = octagonPart.GetPivot ();
			if (RandomInt (1) != 0) {
				pivot = octagonPart2.GetPivot ();
			}

			AddObstacle (zPos, pivot, currentSide);
			
			zPos += octagonWidth;
		}

		currentZ += length;
		
		prevCurrentZ = currentZ;

		if (RandomInt (1) != 0) {
			currentOctagonPart = octagonPart;
		} else {
			currentOctagonPart = octagonPart2;
		}
	}

	/// <summary>
	/// Each new part is made by AddNextPart from the previous part's pivot, with the turn direction
	/// alternating on every part.
	/// </summary>
	private void GeneratorS0050 ()
	{
		// spiral with double parts
		int minOctagonSides = 2;
		int maxOctagonSides = 4;

		float maxOctagonWidth = 80; 	
		float minOctagonWidth = 20f;
		float maxSpaceWidth = 30f;
		float minSpaceWidth = 5f;
		float octagonWidth = Mathf.Round(maxOctagonWidth - (maxOctagonWidth - minOctagonWidth) * difficultyMultiplier);
		float spaceWidth = Mathf.Round(maxSpaceWidth - (maxSpaceWidth - minSpaceWidth) * difficultyMultiplier);

		if ((selectedLevel >= HARD_OVERLOAD && !isEndlessMode) || (isEndlessMode && currentZ > 4000f)) {
			spaceWidth = RandomInt ((int)minSpaceWidth); 
		}
		
		int newSide = RandomInt (1) * 2 - 1;	// dirección es [-1] o [1] -> [ccw o cw]
		
		float octagonStep = octagonWidth - spaceWidth;
		float length = RandomInt ((int)((minOctagonSides - 1) * octagonStep + octagonWidth - 5f), (int)((maxOctagonSides - 1) * octagonStep + octagonWidth - 5f));
		
		PrepareContinuity (spaceWidth);

		Vector2 pivot = new Vector2 ();
		if (currentOctagonPart) {
			currentSide = currentOctagonPart.GetSide ();
			pivot = currentOctagonPart.GetPivot ();
			
			currentZ -= spaceWidth;
			
			// When continuing, the first turn is flipped from the drawn direction.
			newSide *= -1;
		}
		
		float newCurrentZ = currentZ;
		float lastCurrentZ = currentZ;

		while (length > 0 && currentZ < levelLength) {
			
			if (!currentOctagonPart) {
				currentOctagonPart = AddPart (newCurrentZ, newCurrentZ + octagonWidth, pivot, currentSide);
			} else {
				if (newSide == 1) {
					// currentSide is passed rather than the previous part's side, so every turn is
					// taken from the same side index.
					currentOctagonPart = AddNextPart (newCurrentZ, newCurrentZ + octagonWidth, currentOctagonPart.GetPivot (), currentSide, true);
				} else {
					currentOctagonPart = AddNextPart (newCurrentZ, newCurrentZ + octagonWidth, currentOctagonPart.GetPivot (), currentSide, false);
				}
			}
			
			float step = newCurrentZ + octagonWidth - lastCurrentZ;
			length -= step;
			
			prevCurrentZ = currentZ;
			currentZ += step;
			
			lastCurrentZ = newCurrentZ + octagonWidth;
			
			newCurrentZ += octagonWidth - spaceWidth;
			
			newSide *= -1;

			if ((selectedLevel >= HARD_OVERLOAD && !isEndlessMode) || (isEndlessMode && currentZ > 4000f)) {
				spaceWidth = RandomInt ((int)minSpaceWidth); 
			}
		}
	}

	/// <summary>
	/// Builds spiral groups of three: a plain part followed by two AddNextPart parts turning in
	/// alternate directions. After each group the side shifts four and the pivot moves to the
	/// group's last part.
	/// </summary>
	private void GeneratorS0051 ()
	{
		// canRepeatPrevGenerator is cleared on entry, before anything else.
		canRepeatPrevGenerator = false;

		// spiral with triple parts
		int minPatterns = 2;
		int maxPatterns = 3;

		// The count of parts is a multiple of three, from RandomInt(2, 3) groups.
		int patterns = RandomInt (minPatterns, maxPatterns) * 3;
		float maxOctagonWidth = 80; 	
		float minOctagonWidth = 20f;
		float maxSpaceWidth = 30f;
		float minSpaceWidth = 5f;
		float octagonWidth = Mathf.Round(maxOctagonWidth - (maxOctagonWidth - minOctagonWidth) * difficultyMultiplier);
		float spaceWidth = Mathf.Round(maxSpaceWidth - (maxSpaceWidth - minSpaceWidth) * difficultyMultiplier);
		
		if ((selectedLevel >= HARD_OVERLOAD && !isEndlessMode) || (isEndlessMode && currentZ > 4000f)) {
			spaceWidth = RandomInt ((int)minSpaceWidth); 
		}
		
		int newSide = RandomInt (1) * 2 - 1;	// dirección es [-1] o [1] -> [ccw o cw]
		int partRepeat = 3;
		float octagonStep = octagonWidth - spaceWidth;
		// With a fixed gap this budget yields exactly patterns parts. For 6 parts, width 44 and
		// space 15 it is 5 * 29 + 39 = 184, and steps of 44 then 29 reach -5 after the sixth part.
		float length = (patterns - 1) * octagonStep + octagonWidth - 5f;
		
		PrepareContinuity (spaceWidth);

		Vector2 pivot = new Vector2 ();
		if (currentOctagonPart) {
			currentSide = currentOctagonPart.GetSide ();
			pivot = currentOctagonPart.GetPivot ();
			
			currentZ -= spaceWidth;
			
			currentSide += 4;
			currentSide = ClampSide (currentSide);
		}
		
		float newCurrentZ = currentZ;
		float lastCurrentZ = currentZ;

		while (length > 0 && currentZ < levelLength) {

			// The first part of every group is a plain AddPart on currentSide at the group's
			// pivot.
			if (!currentOctagonPart || partRepeat == 3) {
				currentOctagonPart = AddPart (newCurrentZ, newCurrentZ + octagonWidth, pivot, currentSide);
			} else {
				if (newSide == 1) {
					currentOctagonPart = AddNextPart (newCurrentZ, newCurrentZ + octagonWidth, currentOctagonPart.GetPivot (), currentSide, true);
				} else {
					currentOctagonPart = AddNextPart (newCurrentZ, newCurrentZ + octagonWidth, currentOctagonPart.GetPivot (), currentSide, false);
				}
			}
			
			float step = newCurrentZ + octagonWidth - lastCurrentZ;
			length -= step;
			
			prevCurrentZ = currentZ;
			currentZ += step;
			
			lastCurrentZ = newCurrentZ + octagonWidth;
			
			newCurrentZ += octagonWidth - spaceWidth;
			
			partRepeat--;
			// After three parts the group ends, the side moves four and the pivot comes from the
			// last part.
			if (partRepeat == 0) {
				partRepeat = 3;
				currentSide += 4;
				pivot = currentOctagonPart.GetPivot ();
			}
			
			currentSide = ClampSide (currentSide);
			
			newSide *= -1;

			if ((selectedLevel >= HARD_OVERLOAD && !isEndlessMode) || (isEndlessMode && currentZ > 4000f)) {
				spaceWidth = RandomInt ((int)minSpaceWidth); 
			}
		}
		
		// currentSide is shifted four again after the loop, and the inherited side was also
		// shifted four on entry.
		currentSide += 4;
		currentSide = ClampSide (currentSide);
	}
	
	#endregion
}
