/*
 * Builds runs of track as OctagonPart pieces and obstacles along z, with one private method per
 * pattern. Each method blends its lengths from a start value to an end value by
 * difficultyMultiplier and calls PrepareContinuity. If currentOctagonPart is set, it takes that
 * part's side and pivot and moves the start position back so the new pieces overlap it. Most
 * methods then loop, adding pieces with AddPart and AddOutPart and obstacles with AddObstacle,
 * until a length budget is spent or currentZ reaches levelLength. All methods share currentZ,
 * prevCurrentZ, currentSide and currentOctagonPart, and whatever they leave there is where the
 * next pattern starts; several also clear canRepeatPrevGenerator.
 */
using UnityEngine;

public partial class OctagonGenerator : MonoBehaviour
{
	private void GeneratorO0002()
	{
		// Four out parts when continuing from an existing part. Five on a fresh start, because the
		// first pass then lays one plain part before the four out parts.
		int minPartCount = 4;
		int maxPartCount = 4;
		if (!currentOctagonPart)
		{
			minPartCount = 5;
			maxPartCount = 5;
		}
		float partLengthStart = 80f;
		float gapLengthStart = 30f;
		float partLengthEnd = 20f;
		float gapLengthEnd = 5f;
		// Linear blend from the start value at difficultyMultiplier 0 to the end value at 1, then
		// rounded. At 0.5 the part is 80 - 60*0.5 = 50, and the gap is 30 - 25*0.5 = 17.5, which
		// Mathf.Round turns into 18.
		float partLength = Mathf.Round(partLengthStart - (partLengthStart - partLengthEnd) * difficultyMultiplier);
		float gapLength = Mathf.Round(gapLengthStart - (gapLengthStart - gapLengthEnd) * difficultyMultiplier);
		// On levels at or above HARD_OVERLOAD outside endless mode, or past z 4000 in endless
		// mode, the gap is a RandomInt draw on gapLengthEnd instead of the blended value. The loop
		// draws it again after each part, but diffLength and the budget below keep this first
		// value.
		if ((selectedLevel >= HARD_OVERLOAD && !isEndlessMode) || (isEndlessMode && currentZ > 4000f))
		{
			gapLength = RandomInt((int)gapLengthEnd);
		}
		float diffLength = partLength - gapLength;
		// The budget is set so the loop lays between minPartCount and maxPartCount parts. The
		// first part uses up partLength and each later one uses diffLength, and the 5 keeps a
		// budget of exactly n parts from allowing one more. At difficultyMultiplier 0 (part 80,
		// gap 30, diff 50) with 4 parts the range is 3*50+80-5 = 225 to the same 225, which
		// gives 4 parts.
		float remainingLength = RandomInt((int)((minPartCount - 1) * diffLength + partLength - 5f), (int)((maxPartCount - 1) * diffLength + partLength - 5f));
		// Called with the gap before currentZ is pulled back by that same amount.
		PrepareContinuity(gapLength);
		Vector2 pivot = new Vector2();
		// When continuing, the new parts start one gap before currentZ, so they overlap the end of
		// the current part by gapLength.
		if (currentOctagonPart)
		{
			currentSide = currentOctagonPart.GetSide();
			pivot = currentOctagonPart.GetPivot();
			currentZ -= gapLength;
		}
		float fromPos = currentZ;
		// toPosPrev holds the end of the last part laid. Starting it at currentZ makes the first
		// step count as a full partLength.
		float toPosPrev = currentZ;
		int outPartCount = 0;
		// prevSidePart tracks the second branch. On a fresh start the first pass sets it to the
		// plain part, so both branches grow from that one part.
		OctagonPart prevSidePart = currentOctagonPart;
		// outPartCount caps the run at four out passes, whatever budget is left.
		while (remainingLength > 0f && currentZ < levelLength && outPartCount < 4)
		{
			OctagonPart mainPart = null;
			OctagonPart sidePart = null;
			if (!currentOctagonPart)
			{
				// Fresh start: one plain part is the root of both branches, and the out counter
				// does not move on this pass.
				mainPart = AddPart(fromPos, fromPos + partLength, pivot, currentSide);
				sidePart = mainPart;
			}
			else
			{
				// Each pass grows both branches by one out part: the main branch from the last
				// main part with true, the side branch from the last side part with false. The
				// fourth out pass adds no side part, so sidePart is null there and the loop stops
				// as outPartCount reaches four.
				mainPart = AddOutPart(fromPos, fromPos + partLength, currentOctagonPart.GetPivot(), currentOctagonPart.GetSide(), true);
				if (outPartCount != 3)
				{
					sidePart = AddOutPart(fromPos, fromPos + partLength, prevSidePart.GetPivot(), prevSidePart.GetSide(), false);
				}
				outPartCount++;
			}
			// minPartCount is only ever 4 or 5 here, so this test reduces to outPartCount == 2.
			if ((minPartCount == 4 && outPartCount == 2) || (minPartCount == 5 && outPartCount == 2))
			{
				// One obstacle at the middle of the second out pass, on either branch by coin
				// flip. With fromPos 300 and part 80 it sits at 340.
				OctagonPart obstaclePart = mainPart;
				if (RandomInt(1) != 0)
				{
					obstaclePart = sidePart;
				}
				float obstaclePos = partLength * 0.5f + fromPos;
				AddObstacle(obstaclePos, obstaclePart.GetPivot(), obstaclePart.GetSide());
			}
			currentOctagonPart = mainPart;
			prevSidePart = sidePart;
			// On the first pass this equals partLength. After that, fromPos has moved by part-gap
			// and toPosPrev sits at the previous end, so each step is partLength - gapLength. With
			// part 80 and gap 30, currentZ moves 80, then 50, 50 and so on.
			float stepLength = fromPos + partLength - toPosPrev;
			remainingLength -= stepLength;
			prevCurrentZ = currentZ;
			currentZ += stepLength;
			toPosPrev = fromPos + partLength;
			// fromPos moves on by part minus gap, so each part overlaps the one before it by
			// gapLength.
			fromPos += partLength - gapLength;
			// Drawn again for every part, so on hard settings each overlap can differ.
			if ((selectedLevel >= HARD_OVERLOAD && !isEndlessMode) || (isEndlessMode && currentZ > 4000f))
			{
				gapLength = RandomInt((int)gapLengthEnd);
			}
		}
	}

	private void GeneratorO0003()
	{
		// Lays one chain of three to ten parts. At difficulty 0 (part 80, gap 30) the budget falls
		// between 2*50+75 = 175 and 9*50+75 = 525.
		int minPartCount = 3;
		int maxPartCount = 10;
		float partLengthStart = 80f;
		float gapLengthStart = 30f;
		float partLengthEnd = 22f;
		float gapLengthEnd = 9f;
		float partLength = Mathf.Round(partLengthStart - (partLengthStart - partLengthEnd) * difficultyMultiplier);
		float gapLength = Mathf.Round(gapLengthStart - (gapLengthStart - gapLengthEnd) * difficultyMultiplier);
		// direction is -1 or 1 and is chosen once, so every out part in this chain uses the same
		// AddOutPart flag.
		int direction = RandomInt(1) * 2 - 1;
		float diffLength = partLength - gapLength;
		float remainingLength = RandomInt((int)((minPartCount - 1) * diffLength + partLength - 5f), (int)((maxPartCount - 1) * diffLength + partLength - 5f));
		// Prepared with four less than the gap, while currentZ below is still pulled back by the
		// full gap.
		PrepareContinuity(gapLength - 4f);
		Vector2 pivot = new Vector2();
		if (currentOctagonPart)
		{
			currentZ -= gapLength;
			currentSide = currentOctagonPart.GetSide();
			pivot = currentOctagonPart.GetPivot();
		}
		float fromPos = currentZ;
		float toPosPrev = currentZ;
		int generateNr = 0;
		OctagonPart lastPart = null;
		// When false, both ends of each obstacle-bearing part get an obstacle. When true, each end
		// gets one only on its own coin flip.
		bool sparseObstacles = RandomInt(1) != 0;
		while (remainingLength > 0f && currentZ < levelLength)
		{
			OctagonPart newPart = null;
			// Obstacles go on the part laid in the previous pass, 0.25 in from each of its ends,
			// and only once two parts exist. The first part therefore never carries any, and
			// neither does the last, since no pass follows it.
			if (lastPart && generateNr > 1)
			{
				if (!sparseObstacles || RandomInt(1) != 0)
				{
					AddObstacle(lastPart.GetFromPos() + 0.25f, lastPart.GetPivot(), lastPart.GetSide());
				}
				if (!sparseObstacles || RandomInt(1) != 0)
				{
					AddObstacle(lastPart.GetToPos() - 0.25f, lastPart.GetPivot(), lastPart.GetSide());
				}
			}
			// Only the first pass of a fresh start lays a plain part; every later part hangs off
			// the one before it.
			if (!currentOctagonPart)
			{
				newPart = AddPart(fromPos, fromPos + partLength, pivot, currentSide);
			}
			else if (direction == 1)
			{
				newPart = AddOutPart(fromPos, fromPos + partLength, currentOctagonPart.GetPivot(), currentOctagonPart.GetSide(), true);
			}
			else
			{
				newPart = AddOutPart(fromPos, fromPos + partLength, currentOctagonPart.GetPivot(), currentOctagonPart.GetSide(), false);
			}
			generateNr++;
			currentOctagonPart = newPart;
			lastPart = newPart;
			float stepLength = fromPos + partLength - toPosPrev;
			remainingLength -= stepLength;
			prevCurrentZ = currentZ;
			currentZ += stepLength;
			toPosPrev = fromPos + partLength;
			fromPos += partLength - gapLength;
		}
	}

	private void GeneratorO0020()
	{
		int minPartCount = 2;
		int maxPartCount = 4;
		float partLengthStart = 80f;
		float gapLengthStart = 15f;
		float partLengthEnd = 35f;
		float gapLengthEnd = 5f;
		float partLength = Mathf.Round(partLengthStart - (partLengthStart - partLengthEnd) * difficultyMultiplier);
		float gapLength = Mathf.Round(gapLengthStart - (gapLengthStart - gapLengthEnd) * difficultyMultiplier);
		int direction = RandomInt(1) * 2 - 1;
		float diffLength = partLength - gapLength;
		float remainingLength = RandomInt((int)((minPartCount - 1) * diffLength + partLength - 5f), (int)((maxPartCount - 1) * diffLength + partLength - 5f));
		// No gap is passed on here, yet currentZ is still pulled back by gapLength when
		// continuing.
		PrepareContinuity(0f);
		Vector2 pivot = new Vector2();
		if (currentOctagonPart)
		{
			currentSide = currentOctagonPart.GetSide();
			pivot = currentOctagonPart.GetPivot();
			currentZ -= gapLength;
			// The first inner part goes at the current part's pivot, on its side plus four after
			// ClampSide.
			currentSide += 4;
			currentSide = ClampSide(currentSide);
		}
		float fromPos = currentZ;
		float toPosPrev = currentZ;
		OctagonPart innerPart = null;
		OctagonPart outerPart = null;
		while (remainingLength > 0f && currentZ < levelLength)
		{
			// Each pass lays a pair: a plain inner part at pivot and currentSide, and an out part
			// grown from it with the flag chosen once for the whole run.
			innerPart = AddPart(fromPos, fromPos + partLength, pivot, currentSide);
			if (direction == 1)
			{
				outerPart = AddOutPart(fromPos, fromPos + partLength, innerPart.GetPivot(), innerPart.GetSide(), true);
			}
			else
			{
				outerPart = AddOutPart(fromPos, fromPos + partLength, innerPart.GetPivot(), innerPart.GetSide(), false);
			}
			// The next pair is anchored on this out part. It uses this part's pivot, and its side
			// plus four after ClampSide.
			currentSide = outerPart.GetSide();
			pivot = outerPart.GetPivot();
			float stepLength = fromPos + partLength - toPosPrev;
			remainingLength -= stepLength;
			currentZ += stepLength;
			prevCurrentZ = currentZ;
			toPosPrev = fromPos + partLength;
			fromPos += partLength - gapLength;
			currentSide += 4;
			currentSide = ClampSide(currentSide);
		}
		// Takes back the last plus four, so currentSide ends on the final out part's side after
		// clamping.
		currentSide -= 4;
		currentSide = ClampSide(currentSide);
		// The next pattern continues from the last inner part or the last out part at random. If
		// the loop never ran, both are null and so is currentOctagonPart.
		if (RandomInt(1) != 0)
		{
			currentOctagonPart = innerPart;
		}
		else
		{
			currentOctagonPart = outerPart;
		}
	}

	private void GeneratorO0040()
	{
		// Lays one section in which an inner part and an out part run side by side, with obstacles
		// alternating between the two lanes.
		float obstacleSpacingStart = 40f;
		float obstacleOffsetStart = 20f;
		float obstacleSpacingEnd = 20f;
		float obstacleOffsetEnd = 10f;
		float obstacleSpacing = Mathf.Round(obstacleSpacingStart - (obstacleSpacingStart - obstacleSpacingEnd) * difficultyMultiplier);
		float obstacleOffset = Mathf.Round(obstacleOffsetStart - (obstacleOffsetStart - obstacleOffsetEnd) * difficultyMultiplier);
		int direction = RandomInt(1) * 2 - 1;
		// At difficulty 0 the spacing is 40 and the offset 20. With three obstacles the section is
		// 120 long and they sit 20, 60 and 100 past its start.
		int obstacleCount = RandomInt(2, 5);
		bool onInnerPart = RandomInt(1) != 0;
		float sectionLength = obstacleCount * obstacleSpacing;
		Vector2 pivot = new Vector2();
		PrepareContinuity(sectionLength);
		// When continuing, the section is pulled back over the last sectionLength of the current
		// part, and that part serves as the inner lane.
		if (currentOctagonPart)
		{
			currentZ -= sectionLength;
			currentSide = currentOctagonPart.GetSide();
			pivot = currentOctagonPart.GetPivot();
		}
		OctagonPart innerPart = null;
		OctagonPart part = null;
		OctagonPart obstacleTarget = null;
		// A fresh start needs its own plain part along the whole section.
		if (currentOctagonPart == null)
		{
			innerPart = AddPart(currentZ, currentZ + sectionLength, pivot, currentSide);
		}
		else
		{
			innerPart = currentOctagonPart;
		}
		if (direction == 1)
		{
			part = AddOutPart(currentZ, currentZ + sectionLength, innerPart.GetPivot(), innerPart.GetSide(), true);
		}
		else
		{
			part = AddOutPart(currentZ, currentZ + sectionLength, innerPart.GetPivot(), innerPart.GetSide(), false);
		}
		// onInnerPart picks the first obstacle's lane. The loop then flips it after each obstacle,
		// so the lanes alternate.
		if (!onInnerPart)
		{
			obstacleTarget = part;
		}
		else
		{
			obstacleTarget = innerPart;
		}
		float obstaclePos = currentZ + obstacleOffset;
		for (int i = 0; i < obstacleCount; i++)
		{
			AddObstacle(obstaclePos, obstacleTarget.GetPivot(), obstacleTarget.GetSide());
			onInnerPart = !onInnerPart;
			if (onInnerPart)
			{
				obstacleTarget = innerPart;
			}
			else
			{
				obstacleTarget = part;
			}
			obstaclePos += obstacleSpacing;
		}
		// When continuing, this cancels the earlier pull-back and currentZ ends where it began; a
		// fresh start advances it by sectionLength.
		currentZ += sectionLength;
		prevCurrentZ = currentZ;
		// Either lane becomes the part the next pattern builds from.
		if (RandomInt(1) != 0)
		{
			currentOctagonPart = innerPart;
		}
		else
		{
			currentOctagonPart = part;
		}
	}

	private void GeneratorO0041()
	{
		// Same section layout as the alternating variant, but each obstacle picks the inner or
		// outer lane by its own coin flip. Several obstacles in a row can therefore share a lane.
		float obstacleSpacingStart = 40f;
		float obstacleOffsetStart = 20f;
		float obstacleSpacingEnd = 20f;
		float obstacleOffsetEnd = 10f;
		float obstacleSpacing = Mathf.Round(obstacleSpacingStart - (obstacleSpacingStart - obstacleSpacingEnd) * difficultyMultiplier);
		float obstacleOffset = Mathf.Round(obstacleOffsetStart - (obstacleOffsetStart - obstacleOffsetEnd) * difficultyMultiplier);
		int direction = RandomInt(1) * 2 - 1;
		int obstacleCount = RandomInt(2, 5);
		float sectionLength = obstacleCount * obstacleSpacing;
		Vector2 pivot = new Vector2();
		PrepareContinuity(sectionLength);
		if (currentOctagonPart)
		{
			currentZ -= sectionLength;
			currentSide = currentOctagonPart.GetSide();
			pivot = currentOctagonPart.GetPivot();
		}
		OctagonPart innerPart = null;
		OctagonPart outerPart = null;
		if (currentOctagonPart == null)
		{
			innerPart = AddPart(currentZ, currentZ + sectionLength, pivot, currentSide);
		}
		else
		{
			innerPart = currentOctagonPart;
		}
		if (direction == 1)
		{
			outerPart = AddOutPart(currentZ, currentZ + sectionLength, innerPart.GetPivot(), innerPart.GetSide(), true);
		}
		else
		{
			outerPart = AddOutPart(currentZ, currentZ + sectionLength, innerPart.GetPivot(), innerPart.GetSide(), false);
		}
		float obstaclePos = currentZ + obstacleOffset;
		for (int i = 0; i < obstacleCount; i++)
		{
			// pivot is reused as scratch here; its earlier value is no longer needed once both
			// lanes exist.
			int side = innerPart.GetSide();
			pivot = innerPart.GetPivot();
			if (RandomInt(1) != 0)
			{
				side = outerPart.GetSide();
				pivot = outerPart.GetPivot();
			}
			AddObstacle(obstaclePos, pivot, side);
			obstaclePos += obstacleSpacing;
		}
		// As in the alternating section, a continuing call leaves currentZ where it began.
		currentZ += sectionLength;
		prevCurrentZ = currentZ;
		if (RandomInt(1) != 0)
		{
			currentOctagonPart = innerPart;
		}
		else
		{
			currentOctagonPart = outerPart;
		}
	}

	private void GeneratorO0050()
	{
		// Lays one chain of out parts whose AddOutPart flag flips after every part, so the chain
		// zigzags.
		int minPartCount = 2;
		int maxPartCount = 4;
		float partLengthStart = 80f;
		float gapLengthStart = 30f;
		float partLengthEnd = 20f;
		float gapLengthEnd = 5f;
		float partLength = Mathf.Round(partLengthStart - (partLengthStart - partLengthEnd) * difficultyMultiplier);
		float gapLength = Mathf.Round(gapLengthStart - (gapLengthStart - gapLengthEnd) * difficultyMultiplier);
		if ((selectedLevel >= HARD_OVERLOAD && !isEndlessMode) || (isEndlessMode && currentZ > 4000f))
		{
			gapLength = RandomInt((int)gapLengthEnd);
		}
		int direction = RandomInt(1) * 2 - 1;
		float diffLength = partLength - gapLength;
		float remainingLength = RandomInt((int)((minPartCount - 1) * diffLength + partLength - 5f), (int)((maxPartCount - 1) * diffLength + partLength - 5f));
		PrepareContinuity(gapLength);
		Vector2 pivot = new Vector2();
		if (currentOctagonPart)
		{
			currentSide = currentOctagonPart.GetSide();
			pivot = currentOctagonPart.GetPivot();
			currentZ -= gapLength;
			// Continuing flips the random start direction once before the first out part.
			direction *= -1;
		}
		float fromPos = currentZ;
		float toPosPrev = currentZ;
		while (remainingLength > 0f && currentZ < levelLength)
		{
			if (!currentOctagonPart)
			{
				// Only a fresh start lays a plain first part. The flip after it still applies, so
				// the first out part uses the flipped flag.
				currentOctagonPart = AddPart(fromPos, fromPos + partLength, pivot, currentSide);
			}
			else if (direction == 1)
			{
				currentOctagonPart = AddOutPart(fromPos, fromPos + partLength, currentOctagonPart.GetPivot(), currentOctagonPart.GetSide(), true);
			}
			else
			{
				currentOctagonPart = AddOutPart(fromPos, fromPos + partLength, currentOctagonPart.GetPivot(), currentOctagonPart.GetSide(), false);
			}
			float stepLength = fromPos + partLength - toPosPrev;
			remainingLength -= stepLength;
			prevCurrentZ = currentZ;
			currentZ += stepLength;
			toPosPrev = fromPos + partLength;
			fromPos += partLength - gapLength;
			direction *= -1;
			if ((selectedLevel >= HARD_OVERLOAD && !isEndlessMode) || (isEndlessMode && currentZ > 4000f))
			{
				gapLength = RandomInt((int)gapLengthEnd);
			}
		}
	}

	private void GeneratorO0051()
	{
		canRepeatPrevGenerator = false;
		int minPartCount = 2;
		int maxPartCount = 3;
		// The part count is a multiple of three: groups of one plain part followed by two out
		// parts.
		int partCount = RandomInt(minPartCount, maxPartCount) * 3;
		float partLengthStart = 80f;
		float gapLengthStart = 30f;
		float partLengthEnd = 20f;
		float gapLengthEnd = 5f;
		float partLength = Mathf.Round(partLengthStart - (partLengthStart - partLengthEnd) * difficultyMultiplier);
		float gapLength = Mathf.Round(gapLengthStart - (gapLengthStart - gapLengthEnd) * difficultyMultiplier);
		if ((selectedLevel >= HARD_OVERLOAD && !isEndlessMode) || (isEndlessMode && currentZ > 4000f))
		{
			gapLength = RandomInt((int)gapLengthEnd);
		}
		int direction = RandomInt(1) * 2 - 1;
		int partsUntilTurn = 3;
		float diffLength = partLength - gapLength;
		// The budget is fixed, not random. For six parts at difficulty 0 it is 5*50+80-5 = 325;
		// currentZ then advances 80, 130, 180, 230, 280 and 330, and the loop stops after exactly
		// six parts.
		float remainingLength = (partCount - 1) * diffLength + partLength - 5f;
		PrepareContinuity(gapLength);
		Vector2 pivot = new Vector2();
		if (currentOctagonPart)
		{
			currentSide = currentOctagonPart.GetSide();
			pivot = currentOctagonPart.GetPivot();
			currentZ -= gapLength;
			currentSide += 4;
			currentSide = ClampSide(currentSide);
		}
		float fromPos = currentZ;
		float toPosPrev = currentZ;
		while (remainingLength > 0f && currentZ < levelLength)
		{
			// Each group opens with a plain part at the group's pivot and currentSide; the other
			// two parts chain off the part before.
			if (!currentOctagonPart || partsUntilTurn == 3)
			{
				currentOctagonPart = AddPart(fromPos, fromPos + partLength, pivot, currentSide);
			}
			else if (direction == 1)
			{
				currentOctagonPart = AddOutPart(fromPos, fromPos + partLength, currentOctagonPart.GetPivot(), currentOctagonPart.GetSide(), true);
			}
			else
			{
				currentOctagonPart = AddOutPart(fromPos, fromPos + partLength, currentOctagonPart.GetPivot(), currentOctagonPart.GetSide(), false);
			}
			float stepLength = fromPos + partLength - toPosPrev;
			remainingLength -= stepLength;
			prevCurrentZ = currentZ;
			currentZ += stepLength;
			toPosPrev = fromPos + partLength;
			fromPos += partLength - gapLength;
			// After a group's third part, the next group moves four sides on and takes its pivot
			// from that last part.
			partsUntilTurn--;
			if (partsUntilTurn == 0)
			{
				partsUntilTurn = 3;
				currentSide += 4;
				pivot = currentOctagonPart.GetPivot();
			}
			currentSide = ClampSide(currentSide);
			// Flipped after every part, including the plain one. With start d, the first group's
			// out parts use -d then d, and the second group's use d then -d, so the groups
			// alternate.
			direction *= -1;
			if ((selectedLevel >= HARD_OVERLOAD && !isEndlessMode) || (isEndlessMode && currentZ > 4000f))
			{
				gapLength = RandomInt((int)gapLengthEnd);
			}
		}
		// One more four-side step, clamped, is left in currentSide for the next pattern.
		currentSide += 4;
		currentSide = ClampSide(currentSide);
	}

	private void GeneratorO0052()
	{
		// Same three-part groups as the previous pattern, but each group end adds an extra
		// direction flip.
		canRepeatPrevGenerator = false;
		int minPartCount = 2;
		int maxPartCount = 3;
		int partCount = RandomInt(minPartCount, maxPartCount) * 3;
		float partLengthStart = 80f;
		float gapLengthStart = 30f;
		float partLengthEnd = 20f;
		float gapLengthEnd = 5f;
		float partLength = Mathf.Round(partLengthStart - (partLengthStart - partLengthEnd) * difficultyMultiplier);
		float gapLength = Mathf.Round(gapLengthStart - (gapLengthStart - gapLengthEnd) * difficultyMultiplier);
		if ((selectedLevel >= HARD_OVERLOAD && !isEndlessMode) || (isEndlessMode && currentZ > 4000f))
		{
			gapLength = RandomInt((int)gapLengthEnd);
		}
		int direction = RandomInt(1) * 2 - 1;
		int partsUntilTurn = 3;
		float diffLength = partLength - gapLength;
		float remainingLength = (partCount - 1) * diffLength + partLength - 5f;
		PrepareContinuity(gapLength);
		Vector2 pivot = new Vector2();
		if (currentOctagonPart)
		{
			currentSide = currentOctagonPart.GetSide();
			pivot = currentOctagonPart.GetPivot();
			currentZ -= gapLength;
			currentSide += 4;
			currentSide = ClampSide(currentSide);
		}
		float fromPos = currentZ;
		float toPosPrev = currentZ;
		while (remainingLength > 0f && currentZ < levelLength)
		{
			if (!currentOctagonPart || partsUntilTurn == 3)
			{
				currentOctagonPart = AddPart(fromPos, fromPos + partLength, pivot, currentSide);
			}
			else if (direction == 1)
			{
				currentOctagonPart = AddOutPart(fromPos, fromPos + partLength, currentOctagonPart.GetPivot(), currentOctagonPart.GetSide(), true);
			}
			else
			{
				currentOctagonPart = AddOutPart(fromPos, fromPos + partLength, currentOctagonPart.GetPivot(), currentOctagonPart.GetSide(), false);
			}
			float stepLength = fromPos + partLength - toPosPrev;
			remainingLength -= stepLength;
			prevCurrentZ = currentZ;
			currentZ += stepLength;
			toPosPrev = fromPos + partLength;
			fromPos += partLength - gapLength;
			partsUntilTurn--;
			if (partsUntilTurn == 0)
			{
				partsUntilTurn = 3;
				currentSide += 4;
				// This flip cancels the per-part flip below, so every group repeats the same
				// sequence: with start d, its out parts use -d then d.
				direction *= -1;
				pivot = currentOctagonPart.GetPivot();
			}
			currentSide = ClampSide(currentSide);
			direction *= -1;
			if ((selectedLevel >= HARD_OVERLOAD && !isEndlessMode) || (isEndlessMode && currentZ > 4000f))
			{
				gapLength = RandomInt((int)gapLengthEnd);
			}
		}
		currentSide += 4;
		currentSide = ClampSide(currentSide);
	}

	private void GeneratorO0053()
	{
		canRepeatPrevGenerator = false;
		int minPartCount = 2;
		int maxPartCount = 4;
		// Groups of two: a plain part then one out part, so the count is a multiple of two.
		int partCount = RandomInt(minPartCount, maxPartCount) * 2;
		float partLengthStart = 80f;
		float gapLengthStart = 30f;
		float partLengthEnd = 25f;
		float gapLengthEnd = 5f;
		float partLength = Mathf.Round(partLengthStart - (partLengthStart - partLengthEnd) * difficultyMultiplier);
		float gapLength = Mathf.Round(gapLengthStart - (gapLengthStart - gapLengthEnd) * difficultyMultiplier);
		if ((selectedLevel >= HARD_OVERLOAD && !isEndlessMode) || (isEndlessMode && currentZ > 4000f))
		{
			gapLength = RandomInt((int)gapLengthEnd);
		}
		int direction = RandomInt(1) * 2 - 1;
		int partsUntilTurn = 2;
		float diffLength = partLength - gapLength;
		float remainingLength = (partCount - 1) * diffLength + partLength - 5f;
		PrepareContinuity(gapLength);
		Vector2 pivot = new Vector2();
		if (currentOctagonPart)
		{
			currentSide = currentOctagonPart.GetSide();
			pivot = currentOctagonPart.GetPivot();
			currentZ -= gapLength;
			currentSide += 4;
			currentSide = ClampSide(currentSide);
		}
		float fromPos = currentZ;
		float toPosPrev = currentZ;
		while (remainingLength > 0f && currentZ < levelLength)
		{
			if (!currentOctagonPart || partsUntilTurn == 2)
			{
				currentOctagonPart = AddPart(fromPos, fromPos + partLength, pivot, currentSide);
			}
			else if (direction == 1)
			{
				currentOctagonPart = AddOutPart(fromPos, fromPos + partLength, currentOctagonPart.GetPivot(), currentOctagonPart.GetSide(), true);
			}
			else
			{
				currentOctagonPart = AddOutPart(fromPos, fromPos + partLength, currentOctagonPart.GetPivot(), currentOctagonPart.GetSide(), false);
			}
			float stepLength = fromPos + partLength - toPosPrev;
			remainingLength -= stepLength;
			prevCurrentZ = currentZ;
			currentZ += stepLength;
			toPosPrev = fromPos + partLength;
			fromPos += partLength - gapLength;
			partsUntilTurn--;
			if (partsUntilTurn == 0)
			{
				partsUntilTurn = 2;
				// The next group's side comes from the out part just laid, plus four, not from
				// stepping on from the previous currentSide.
				currentSide = currentOctagonPart.GetSide();
				pivot = currentOctagonPart.GetPivot();
				currentSide += 4;
			}
			currentSide = ClampSide(currentSide);
			// With one flip per part and two parts per group, every group's out part gets the same
			// flag: start d gives -d each time.
			direction *= -1;
			if ((selectedLevel >= HARD_OVERLOAD && !isEndlessMode) || (isEndlessMode && currentZ > 4000f))
			{
				gapLength = RandomInt((int)gapLengthEnd);
			}
		}
		currentSide += 4;
		currentSide = ClampSide(currentSide);
	}

	private void GeneratorO0054()
	{
		canRepeatPrevGenerator = false;
		int minPartCount = 2;
		int maxPartCount = 4;
		// Same two-part groups as the previous pattern, plus an extra flip at each group end.
		int partCount = RandomInt(minPartCount, maxPartCount) * 2;
		float partLengthStart = 80f;
		float gapLengthStart = 30f;
		float partLengthEnd = 25f;
		float gapLengthEnd = 5f;
		float partLength = Mathf.Round(partLengthStart - (partLengthStart - partLengthEnd) * difficultyMultiplier);
		float gapLength = Mathf.Round(gapLengthStart - (gapLengthStart - gapLengthEnd) * difficultyMultiplier);
		if ((selectedLevel >= HARD_OVERLOAD && !isEndlessMode) || (isEndlessMode && currentZ > 4000f))
		{
			gapLength = RandomInt((int)gapLengthEnd);
		}
		int direction = RandomInt(1) * 2 - 1;
		int partsUntilTurn = 2;
		float diffLength = partLength - gapLength;
		float remainingLength = (partCount - 1) * diffLength + partLength - 5f;
		PrepareContinuity(gapLength);
		Vector2 pivot = new Vector2();
		if (currentOctagonPart)
		{
			currentSide = currentOctagonPart.GetSide();
			pivot = currentOctagonPart.GetPivot();
			currentZ -= gapLength;
			currentSide += 4;
			currentSide = ClampSide(currentSide);
		}
		float fromPos = currentZ;
		float toPosPrev = currentZ;
		while (remainingLength > 0f && currentZ < levelLength)
		{
			if (!currentOctagonPart || partsUntilTurn == 2)
			{
				currentOctagonPart = AddPart(fromPos, fromPos + partLength, pivot, currentSide);
			}
			else if (direction == 1)
			{
				currentOctagonPart = AddOutPart(fromPos, fromPos + partLength, currentOctagonPart.GetPivot(), currentOctagonPart.GetSide(), true);
			}
			else
			{
				currentOctagonPart = AddOutPart(fromPos, fromPos + partLength, currentOctagonPart.GetPivot(), currentOctagonPart.GetSide(), false);
			}
			float stepLength = fromPos + partLength - toPosPrev;
			remainingLength -= stepLength;
			prevCurrentZ = currentZ;
			currentZ += stepLength;
			toPosPrev = fromPos + partLength;
			fromPos += partLength - gapLength;
			partsUntilTurn--;
			if (partsUntilTurn == 0)
			{
				partsUntilTurn = 2;
				currentSide = currentOctagonPart.GetSide();
				pivot = currentOctagonPart.GetPivot();
				currentSide += 4;
				// With this extra flip the groups alternate: start d gives -d for the first
				// group's out part, then d, then -d.
				direction *= -1;
			}
			currentSide = ClampSide(currentSide);
			direction *= -1;
			if ((selectedLevel >= HARD_OVERLOAD && !isEndlessMode) || (isEndlessMode && currentZ > 4000f))
			{
				gapLength = RandomInt((int)gapLengthEnd);
			}
		}
		currentSide += 4;
		currentSide = ClampSide(currentSide);
	}

	private void GeneratorO0055()
	{
		canRepeatPrevGenerator = false;
		int minPartCount = 2;
		int maxPartCount = 3;
		int partCount = RandomInt(minPartCount, maxPartCount) * 3;
		float partLengthStart = 80f;
		float gapLengthStart = 30f;
		float partLengthEnd = 20f;
		// A gapLengthEnd of 2 narrows the end gap, and in hard mode the random gap is a RandomInt
		// draw on 2.
		float gapLengthEnd = 2f;
		float partLength = Mathf.Round(partLengthStart - (partLengthStart - partLengthEnd) * difficultyMultiplier);
		float gapLength = Mathf.Round(gapLengthStart - (gapLengthStart - gapLengthEnd) * difficultyMultiplier);
		if ((selectedLevel >= HARD_OVERLOAD && !isEndlessMode) || (isEndlessMode && currentZ > 4000f))
		{
			gapLength = RandomInt((int)gapLengthEnd);
		}
		int direction = RandomInt(1) * 2 - 1;
		int partsUntilTurn = 3;
		float diffLength = partLength - gapLength;
		float remainingLength = (partCount - 1) * diffLength + partLength - 5f;
		PrepareContinuity(gapLength);
		Vector2 pivot = new Vector2();
		if (currentOctagonPart)
		{
			currentSide = currentOctagonPart.GetSide();
			pivot = currentOctagonPart.GetPivot();
			currentZ -= gapLength;
			currentSide += 4;
			currentSide = ClampSide(currentSide);
		}
		float fromPos = currentZ;
		float toPosPrev = currentZ;
		while (remainingLength > 0f && currentZ < levelLength)
		{
			// prevPart keeps the part laid in the last pass; on a group's second pass that is the
			// group's plain part.
			OctagonPart prevPart = currentOctagonPart;
			if (!currentOctagonPart || partsUntilTurn == 3)
			{
				currentOctagonPart = AddPart(fromPos, fromPos + partLength, pivot, currentSide);
			}
			else if (direction == 1)
			{
				currentOctagonPart = AddOutPart(fromPos, fromPos + partLength, currentOctagonPart.GetPivot(), currentOctagonPart.GetSide(), true);
			}
			else
			{
				currentOctagonPart = AddOutPart(fromPos, fromPos + partLength, currentOctagonPart.GetPivot(), currentOctagonPart.GetSide(), false);
			}
			// A group's second part forks. Another out part grows from the plain part with the
			// opposite flag, and one obstacle goes halfway along one of the two branches. A branch
			// from 200 to 280 gets its obstacle at 240.
			if (partsUntilTurn == 2)
			{
				OctagonPart sidePart = null;
				if (direction == 1)
				{
					sidePart = AddOutPart(fromPos, fromPos + partLength, prevPart.GetPivot(), prevPart.GetSide(), false);
				}
				else
				{
					sidePart = AddOutPart(fromPos, fromPos + partLength, prevPart.GetPivot(), prevPart.GetSide(), true);
				}
				OctagonPart obstacleTarget = sidePart;
				if (RandomInt(1) != 0)
				{
					obstacleTarget = currentOctagonPart;
				}
				float obstaclePos = obstacleTarget.GetFromPos() + (obstacleTarget.GetToPos() - obstacleTarget.GetFromPos()) * 0.5f;
				AddObstacle(obstaclePos, obstacleTarget.GetPivot(), obstacleTarget.GetSide());
			}
			float stepLength = fromPos + partLength - toPosPrev;
			remainingLength -= stepLength;
			prevCurrentZ = currentZ;
			currentZ += stepLength;
			toPosPrev = fromPos + partLength;
			fromPos += partLength - gapLength;
			partsUntilTurn--;
			if (partsUntilTurn == 0)
			{
				partsUntilTurn = 3;
				currentSide += 4;
				pivot = currentOctagonPart.GetPivot();
			}
			currentSide = ClampSide(currentSide);
			direction *= -1;
			if ((selectedLevel >= HARD_OVERLOAD && !isEndlessMode) || (isEndlessMode && currentZ > 4000f))
			{
				gapLength = RandomInt((int)gapLengthEnd);
			}
		}
		currentSide += 4;
		currentSide = ClampSide(currentSide);
	}

	private void GeneratorO0056()
	{
		canRepeatPrevGenerator = false;
		int minPartCount = 2;
		int maxPartCount = 3;
		int partCount = RandomInt(minPartCount, maxPartCount) * 3;
		float partLengthStart = 80f;
		float gapLengthStart = 30f;
		float partLengthEnd = 20f;
		float gapLengthEnd = 2f;
		float partLength = Mathf.Round(partLengthStart - (partLengthStart - partLengthEnd) * difficultyMultiplier);
		float gapLength = Mathf.Round(gapLengthStart - (gapLengthStart - gapLengthEnd) * difficultyMultiplier);
		// No hard-mode gap override here, so the gap stays at its blended value throughout.
		int direction = RandomInt(1) * 2 - 1;
		int partsUntilTurn = 3;
		float diffLength = partLength - gapLength;
		float remainingLength = (partCount - 1) * diffLength + partLength - 5f;
		PrepareContinuity(gapLength);
		Vector2 pivot = new Vector2();
		if (currentOctagonPart)
		{
			currentSide = currentOctagonPart.GetSide();
			pivot = currentOctagonPart.GetPivot();
			currentZ -= gapLength;
			currentSide += 4;
			currentSide = ClampSide(currentSide);
		}
		float fromPos = currentZ;
		float toPosPrev = currentZ;
		while (remainingLength > 0f && currentZ < levelLength)
		{
			OctagonPart prevPart = currentOctagonPart;
			if (!currentOctagonPart || partsUntilTurn == 3)
			{
				currentOctagonPart = AddPart(fromPos, fromPos + partLength, pivot, currentSide);
			}
			else if (direction == 1)
			{
				currentOctagonPart = AddOutPart(fromPos, fromPos + partLength, currentOctagonPart.GetPivot(), currentOctagonPart.GetSide(), true);
			}
			else
			{
				currentOctagonPart = AddOutPart(fromPos, fromPos + partLength, currentOctagonPart.GetPivot(), currentOctagonPart.GetSide(), false);
			}
			if (partsUntilTurn == 2)
			{
				OctagonPart sidePart = null;
				if (direction == 1)
				{
					sidePart = AddOutPart(fromPos, fromPos + partLength, prevPart.GetPivot(), prevPart.GetSide(), false);
				}
				else
				{
					sidePart = AddOutPart(fromPos, fromPos + partLength, prevPart.GetPivot(), prevPart.GetSide(), true);
				}
				// A third lane: a plain part on the group's plain part's side and pivot, over the
				// same span as the two out parts.
				OctagonPart middlePart = AddPart(fromPos, fromPos + partLength, prevPart.GetPivot(), prevPart.GetSide());
				// Two different lanes get obstacles and one stays open; the second draw repeats
				// until it differs from the first. Value 1 picks the middle lane, 2 the side
				// branch, and any other value the main out part.
				int firstObstacleLane = RandomInt(2);
				int secondObstacleLane;
				for (secondObstacleLane = RandomInt(2); secondObstacleLane == firstObstacleLane; secondObstacleLane = RandomInt(2))
				{
				}
				OctagonPart obstacleTarget = currentOctagonPart;
				if (firstObstacleLane == 1)
				{
					obstacleTarget = middlePart;
				}
				else if (firstObstacleLane == 2)
				{
					obstacleTarget = sidePart;
				}
				float obstaclePos = obstacleTarget.GetFromPos() + (obstacleTarget.GetToPos() - obstacleTarget.GetFromPos()) * 0.5f;
				AddObstacle(obstaclePos, obstacleTarget.GetPivot(), obstacleTarget.GetSide());
				obstacleTarget = currentOctagonPart;
				if (secondObstacleLane == 1)
				{
					obstacleTarget = middlePart;
				}
				else if (secondObstacleLane == 2)
				{
					obstacleTarget = sidePart;
				}
				obstaclePos = obstacleTarget.GetFromPos() + (obstacleTarget.GetToPos() - obstacleTarget.GetFromPos()) * 0.5f;
				AddObstacle(obstaclePos, obstacleTarget.GetPivot(), obstacleTarget.GetSide());
			}
			float stepLength = fromPos + partLength - toPosPrev;
			remainingLength -= stepLength;
			prevCurrentZ = currentZ;
			currentZ += stepLength;
			toPosPrev = fromPos + partLength;
			fromPos += partLength - gapLength;
			partsUntilTurn--;
			if (partsUntilTurn == 0)
			{
				partsUntilTurn = 3;
				currentSide += 4;
				pivot = currentOctagonPart.GetPivot();
			}
			currentSide = ClampSide(currentSide);
			direction *= -1;
		}
		currentSide += 4;
		currentSide = ClampSide(currentSide);
	}

	/// <summary>
	/// Each pass forks into two out parts and then rejoins with a plain part, so it uses two steps
	/// of budget.
	/// </summary>
	private void GeneratorO0060()
	{
		int minPartCount = 1;
		int maxPartCount = 3;
		int partCount = RandomInt(minPartCount, maxPartCount) * 2;
		float partLengthStart = 80f;
		float gapLengthStart = 15f;
		float partLengthEnd = 40f;
		float gapLengthEnd = 5f;
		float partLength = Mathf.Round(partLengthStart - (partLengthStart - partLengthEnd) * difficultyMultiplier);
		float gapLength = Mathf.Round(gapLengthStart - (gapLengthStart - gapLengthEnd) * difficultyMultiplier);
		if ((selectedLevel >= HARD_OVERLOAD && !isEndlessMode) || (isEndlessMode && currentZ > 4000f))
		{
			gapLength = RandomInt((int)gapLengthEnd);
		}
		float diffLength = partLength - gapLength;
		float remainingLength = (partCount - 1) * diffLength + partLength - 5f;
		PrepareContinuity(gapLength);
		float fromPos = currentZ;
		float toPosPrev = currentZ;
		Vector2 pivot = new Vector2();
		// Continuing pulls back only fromPos; currentZ and toPosPrev stay where they are.
		if (currentOctagonPart)
		{
			pivot = currentOctagonPart.GetPivot();
			currentSide = currentOctagonPart.GetSide();
			fromPos -= gapLength;
		}
		// A fresh start first lays one plain part. It advances currentZ by partLength but leaves
		// remainingLength untouched.
		if (!currentOctagonPart)
		{
			currentOctagonPart = AddPart(fromPos, fromPos + partLength, pivot, currentSide);
			prevCurrentZ = currentZ;
			currentZ += partLength;
			toPosPrev = fromPos + partLength;
			fromPos += partLength - gapLength;
		}
		// stepLength is fixed before the loop. In both start cases it comes out as
		// partLength - gapLength, and every part uses it.
		float stepLength = fromPos + partLength - toPosPrev;
		while (remainingLength > 0f && currentZ < levelLength)
		{
			// Both flags fork from the same pivot and side, which stay fixed for the whole method.
			OctagonPart part = AddOutPart(fromPos, fromPos + partLength, pivot, currentSide, true);
			OctagonPart otherPart = AddOutPart(fromPos, fromPos + partLength, pivot, currentSide, false);
			// One lane gets one to three evenly spread obstacles and the other stays clear. With
			// part 80 and three obstacles the spacing is 80/4 = 20, so they sit 20, 40 and 60 past
			// fromPos.
			int obstacleCount = RandomInt(1, 3);
			OctagonPart obstacleTarget = part;
			if (RandomInt(1) != 0)
			{
				obstacleTarget = otherPart;
			}
			float obstacleSpacing = partLength / (obstacleCount + 1);
			for (int i = 1; i <= obstacleCount; i++)
			{
				float obstaclePos = fromPos + obstacleSpacing * i;
				AddObstacle(obstaclePos, obstacleTarget.GetPivot(), obstacleTarget.GetSide());
			}
			// The budget drops by two steps per pass. At difficulty 0 with partCount 4 it starts
			// at 3*65+75 = 270 and falls to 140, 10, then -120, so three passes run.
			remainingLength -= stepLength;
			prevCurrentZ = currentZ;
			currentZ += stepLength;
			fromPos += partLength - gapLength;
			// The rejoining plain part becomes currentOctagonPart, so each pass ends on a plain
			// part, and so does the method.
			currentOctagonPart = AddPart(fromPos, fromPos + partLength, pivot, currentSide);
			remainingLength -= stepLength;
			prevCurrentZ = currentZ;
			currentZ += stepLength;
			fromPos += partLength - gapLength;
		}
	}

	private void GeneratorO0061()
	{
		int minPartCount = 1;
		int maxPartCount = 3;
		int partCount = RandomInt(minPartCount, maxPartCount) * 2;
		// Same fork-and-rejoin rhythm as the previous pattern, with shorter parts and no
		// obstacles; instead one branch of each fork is cut to half length.
		float partLengthStart = 50f;
		float gapLengthStart = 15f;
		float partLengthEnd = 26f;
		float gapLengthEnd = 5f;
		float partLength = Mathf.Round(partLengthStart - (partLengthStart - partLengthEnd) * difficultyMultiplier);
		float gapLength = Mathf.Round(gapLengthStart - (gapLengthStart - gapLengthEnd) * difficultyMultiplier);
		if ((selectedLevel >= HARD_OVERLOAD && !isEndlessMode) || (isEndlessMode && currentZ > 4000f))
		{
			gapLength = RandomInt((int)gapLengthEnd);
		}
		float diffLength = partLength - gapLength;
		float remainingLength = (partCount - 1) * diffLength + partLength - 5f;
		PrepareContinuity(gapLength);
		float fromPos = currentZ;
		float toPosPrev = currentZ;
		Vector2 pivot = new Vector2();
		if (currentOctagonPart)
		{
			pivot = currentOctagonPart.GetPivot();
			currentSide = currentOctagonPart.GetSide();
			fromPos -= gapLength;
		}
		if (!currentOctagonPart)
		{
			currentOctagonPart = AddPart(fromPos, fromPos + partLength, pivot, currentSide);
			prevCurrentZ = currentZ;
			currentZ += partLength;
			toPosPrev = fromPos + partLength;
			fromPos += partLength - gapLength;
		}
		float stepLength = fromPos + partLength - toPosPrev;
		while (remainingLength > 0f && currentZ < levelLength)
		{
			float firstLength = partLength;
			float secondLength = partLength;
			// Exactly one branch is halved: with part 50, one runs 50 and the other 25.
			if (RandomInt(1) != 0)
			{
				firstLength *= 0.5f;
			}
			else
			{
				secondLength *= 0.5f;
			}
			// The out parts are not kept; only the rejoining plain part becomes
			// currentOctagonPart.
			AddOutPart(fromPos, fromPos + firstLength, pivot, currentSide, true);
			AddOutPart(fromPos, fromPos + secondLength, pivot, currentSide, false);
			remainingLength -= stepLength;
			prevCurrentZ = currentZ;
			currentZ += stepLength;
			fromPos += partLength - gapLength;
			currentOctagonPart = AddPart(fromPos, fromPos + partLength, pivot, currentSide);
			remainingLength -= stepLength;
			prevCurrentZ = currentZ;
			currentZ += stepLength;
			fromPos += partLength - gapLength;
		}
	}
}
