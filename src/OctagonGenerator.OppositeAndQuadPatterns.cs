/*
 * Builds sections of an octagon track by placing main parts, branch parts and obstacles along z
 * through AddPart, AddNextPart, AddOutPart and AddObstacle, one layout per method. Every method
 * reads the part and side left by the previous generator in currentOctagonPart and currentSide,
 * calls PrepareContinuity, and scales its panel and overlap sizes down as difficultyMultiplier
 * rises. Most methods loop until a distance budget is used up or currentZ reaches levelLength.
 * Each then leaves currentZ, prevCurrentZ, currentSide and usually currentOctagonPart set so that
 * the next generator can attach to its end.
 */
using UnityEngine;

public partial class OctagonGenerator : MonoBehaviour {

	/// <summary>
	/// Alternates between a main part and a pair of out parts that share one z span, with one flag
	/// each, and puts an obstacle on one of the pair picked at random; pivot and currentSide stay
	/// fixed for the whole run.
	/// </summary>
	void GeneratorO0062() { //TEST GENERATOR
		int minSegments = 1;
		int maxSegments = 3;
		// The segment count is always even, and it only feeds the distance budget below.
		int segments = RandomInt(minSegments, maxSegments) * 2;

		float maxSideLength = 50.0f;
		float maxFillLength = 15.0f;
		float minSideLength = 20.0f;
		float minFillLength = 5.0f;

		// Both lengths shrink linearly with difficulty: at 0.5, sideLength = round(50 - 30*0.5) =
		// 35 and fillLength = round(15 - 10*0.5) = 10.
		float sideLength = Mathf.Round(maxSideLength - (maxSideLength - minSideLength) * difficultyMultiplier);
		float fillLength = Mathf.Round(maxFillLength - (maxFillLength - minFillLength) * difficultyMultiplier);

		// On hard levels, or past z 4000 in endless mode, the overlap becomes RandomInt(5). This
		// runs before baseJumpDistance is derived, so the budget uses the new overlap.
		if( (selectedLevel >= HARD_OVERLOAD && !isEndlessMode) || (isEndlessMode && currentZ > 4000)) {
			fillLength = RandomInt((int)minFillLength);
		}

		float baseJumpDistance = sideLength - fillLength;
		// With segments 4 and the sizes above: 3*25 + 35 - 5 = 105.
		float restDistance = (segments - 1) * baseJumpDistance + sideLength - 5f;
		PrepareContinuity(fillLength);
		// currentZConn is the start z of the next panel, and prevZ is where the last placed panel
		// ended; leftW is measured between them.
		float currentZConn = currentZ;
		float prevZ = currentZ;
		Vector2 pivot = new Vector2();

		// When continuing, the first panel takes the previous part's pivot and side and starts
		// fillLength earlier, so the two overlap.
		if(currentOctagonPart) {
			pivot = currentOctagonPart.GetPivot();
			currentSide = currentOctagonPart.GetSide();
			currentZConn -= fillLength;
		}

		// enter octagon
		if (!currentOctagonPart) {
			// Only on a fresh start, an entry panel at full sideLength, which moves currentZ by
			// the whole panel rather than by leftW.
			currentOctagonPart = AddPart(currentZConn, currentZConn + sideLength, pivot, currentSide);
			prevCurrentZ = currentZ;
			currentZ += sideLength;
			prevZ = currentZConn + sideLength;
			currentZConn += sideLength - fillLength;
		}

		// Both starts give sideLength - fillLength, e.g. 25: with an entry panel, currentZConn = z
		// + side - fill and prevZ = z + side; when continuing, currentZConn = z - fill and prevZ =
		// z.
		float leftW = currentZConn + sideLength - prevZ;

		// Each pass takes two steps of leftW. A budget of 105 with leftW 25 goes 105, 55, 5, -45,
		// so three passes, and currentZConn moves by sideLength - fillLength per step.
		while (restDistance > 0 && currentZ < levelLength) {
			
			// Both out parts cover the same z range with opposite flags. The obstacle goes at the
			// middle of that range, on the pivot and side of whichever one RandomInt(1) selects.
			OctagonPart straightLine = AddOutPart(currentZConn, currentZConn + sideLength, pivot, currentSide, true);
			OctagonPart sideLineRight = AddOutPart(currentZConn, currentZConn + sideLength, pivot, currentSide, false);
			OctagonPart useSide = straightLine;
			if(RandomInt(1) != 0) {
				useSide = sideLineRight;
			}
			float obstacleZ = currentZConn + sideLength * 0.5f;
			AddObstacle(obstacleZ, useSide.GetPivot(), useSide.GetSide());
			restDistance -= leftW;
			prevCurrentZ = currentZ;
			currentZ += leftW;
			currentZConn += sideLength - fillLength;
			// The main part between pairs keeps the original pivot and currentSide, and it is what
			// the next generator continues from.
			currentOctagonPart = AddPart(currentZConn, currentZConn + sideLength, pivot, currentSide);
			restDistance -= leftW;
			prevCurrentZ = currentZ;
			currentZ += leftW;
			currentZConn += sideLength - fillLength;
		}
	}
	/// <summary>
	/// Chains main parts that each split into two AddOutPart branches, one cut to 40% of
	/// sideLength. The full-length branch becomes the next part, and the next main part sits on its
	/// side plus 4, passed through ClampSide.
	/// </summary>
	void GeneratorO0063() {
		int minSegments = 1;
		int maxSegments = 3;
		int segments = RandomInt(minSegments, maxSegments) * 2;

		float maxSideLength = 50.0f;
		float maxFillLength = 15.0f;
		float minSideLength = 26;
		float minFillLength = 5.0f;

		float sideLength = Mathf.Round(maxSideLength - (maxSideLength - minSideLength) * difficultyMultiplier);
		float fillLength = Mathf.Round(maxFillLength - (maxFillLength - minFillLength) * difficultyMultiplier);

		if( (selectedLevel >= HARD_OVERLOAD && !isEndlessMode) || (isEndlessMode && currentZ > 4000)) {
			fillLength = RandomInt((int)minFillLength);
		}

		float baseJumpDistance = sideLength - fillLength;
		float restDistance = (segments - 1) * baseJumpDistance + sideLength - 5f;
		PrepareContinuity(fillLength);
		float currentZConn = currentZ;
		float prevZ = currentZ;
		Vector2 pivot = new Vector2();

		if(currentOctagonPart) {
			pivot = currentOctagonPart.GetPivot();
			// The starting side is offset by 4 from the previous part, and the offset is taken
			// back after the loop.
			currentSide = currentOctagonPart.GetSide() + 4;
			currentSide = ClampSide(currentSide);
			currentZConn -= fillLength;
		}
		// When continuing this is sideLength - fillLength; the entry branch below recomputes it on
		// a fresh start.
		float leftW = currentZConn + sideLength - prevZ;
		while (restDistance > 0 && currentZ < levelLength) {
			// A fresh start places an entry panel that moves currentZ by the full sideLength
			// without touching restDistance. Later passes attach to the current part's pivot and
			// spend one leftW.
			if(!currentOctagonPart) {
				currentOctagonPart = AddPart(currentZConn, currentZConn + sideLength, pivot, currentSide);
				prevCurrentZ = currentZ;
				currentZ += sideLength;
				prevZ = currentZConn + sideLength;
				currentZConn += sideLength - fillLength;
				leftW = currentZConn + sideLength - prevZ;
			} else {
				currentOctagonPart = AddPart(currentZConn, currentZConn + sideLength, currentOctagonPart.GetPivot(), currentSide);
				restDistance -= leftW;
				prevCurrentZ = currentZ;
				currentZ += leftW;
				currentZConn += sideLength - fillLength;
			}
			float rightLength = sideLength;
			float leftLength = sideLength;
			// With sideLength 35 the shortened branch is 14 long.
			if(RandomInt(1) != 0) {
				rightLength *= 0.4f;
			} else {
				leftLength *= 0.4f;
			}

			OctagonPart rightBranch = AddOutPart(currentZConn, currentZConn + rightLength, currentOctagonPart.GetPivot(), currentSide, true);
			OctagonPart leftBranch = AddOutPart(currentZConn, currentZConn + leftLength, currentOctagonPart.GetPivot(), currentSide, false);
			// Only the full-length branch is kept: if the right one was shortened, the chain goes
			// on from the left one.
			if(rightLength < sideLength) {
				currentOctagonPart = leftBranch;
			} else {
				currentOctagonPart = rightBranch;
			}
			restDistance -= leftW;
			prevCurrentZ = currentZ;
			currentZ += leftW;
			currentZConn += sideLength - fillLength;
			currentSide = currentOctagonPart.GetSide() + 4;
			currentSide = ClampSide(currentSide);
		}

		// Takes back the +4 applied at the end of the last pass.
		currentSide = currentSide - 4;
		currentSide = ClampSide(currentSide);
	}

	/// <summary>
	/// Places one long main part spanning segments*firstSize, with one branch per segment on a
	/// random side and an obstacle at each branch's middle, on the main part.
	/// </summary>
	void GeneratorO0070() { // OLD
		int minSegments = 2;
		int maxSegments = 4;

		float maxSize = 80.0f;
		float minSize = 40.0f;

		// At difficulty 0.5: firstSize 60, secondSize 30, thirdSize 15.
		float firstSize = Mathf.Round(maxSize - (maxSize - minSize) * difficultyMultiplier);
		float secondSize = firstSize * 0.5f;
		float thirdSize = secondSize * 0.5f;

		int segments = RandomInt(minSegments, maxSegments);
		float maxSegmentSizes = segments * firstSize;

		PrepareContinuity(maxSegmentSizes - 10);
		Vector2 pivot = new Vector2();
		// On a fresh start a main part covers currentZ to currentZ + span, e.g. 3*60 = 180. When
		// continuing, currentZ moves back by the span instead, so the branches lie over the 180
		// units before the old currentZ, and the add at the end returns currentZ to where it was.
		if(!currentOctagonPart) {
			currentOctagonPart = AddPart(currentZ, currentZ + maxSegmentSizes, pivot, currentSide);
		} else {
			pivot = currentOctagonPart.GetPivot();
			currentSide = currentOctagonPart.GetSide();
			currentZ -= maxSegmentSizes;
		}
		// Branches start a quarter segment in. From z they span z+15..45, z+75..105 and
		// z+135..165, with obstacles at z+30, z+90 and z+150, the middle of each branch.
		float checkOctagonZ = currentZ + thirdSize;
		for (int i = 0; i < segments;  i++) {
			if(currentZ > levelLength) {
				break;
			}
			// Only a value of 1 takes the true flag; any other value takes false.
			int leftOrRight = RandomInt(1) * 2 - 1; // -1 / 1 mezi segmenty
			if(leftOrRight == 1) {
				AddOutPart(checkOctagonZ, checkOctagonZ + secondSize, currentOctagonPart.GetPivot(), currentSide, true);
			} else {
				AddOutPart(checkOctagonZ, checkOctagonZ + secondSize, currentOctagonPart.GetPivot(), currentSide, false);
			}
			AddObstacle(checkOctagonZ + thirdSize, currentOctagonPart.GetPivot(), currentSide);
			checkOctagonZ += firstSize;
		}
		
		currentZ += maxSegmentSizes;
		// prevCurrentZ ends thirdSize behind the new currentZ.
		prevCurrentZ = currentZ - thirdSize;
	}
	/// <summary>
	/// Same layout as the one above with longer segments, but each branch gets a second branch
	/// chained off it in the same direction, with its own obstacle.
	/// </summary>
	void GeneratorO0071() {
		int minSegments = 1;
		int maxSegments = 3;

		float maxSize = 110.0f;
		float minSize = 70.0f;

		// At difficulty 0.5: 90, 45 and 22.5.
		float firstSize = Mathf.Round(maxSize - (maxSize - minSize) * difficultyMultiplier);
		float secondSize = firstSize * 0.5f;
		float thirdSize = secondSize * 0.5f;

		int segments = RandomInt(minSegments, maxSegments);
		float maxSegmentSizes = segments * firstSize;

		PrepareContinuity(maxSegmentSizes - 10);
		Vector2 pivot = new Vector2();
		if(!currentOctagonPart) {
			currentOctagonPart = AddPart(currentZ, currentZ + maxSegmentSizes, pivot, currentSide);
		} else {
			pivot = currentOctagonPart.GetPivot();
			currentSide = currentOctagonPart.GetSide();
			currentZ -= maxSegmentSizes;
		}
		float checkOctagonZ = currentZ + thirdSize;
		for (int i = 0; i < segments;  i++) {
			if(currentZ > levelLength) {
				break;
			}
			int leftOrRight = RandomInt(1) * 2 - 1; // -1 / 1 mezi segmenty

			OctagonPart newOctagon;
			if(leftOrRight == 1) {
				newOctagon = AddOutPart(checkOctagonZ, checkOctagonZ + secondSize, currentOctagonPart.GetPivot(), currentSide, true);
			} else {
				newOctagon = AddOutPart(checkOctagonZ, checkOctagonZ + secondSize, currentOctagonPart.GetPivot(), currentSide, false);
			}
			AddObstacle(checkOctagonZ + thirdSize, currentOctagonPart.GetPivot(), currentSide);
			if(leftOrRight == 1) {
				// The chained branch uses the first branch's pivot and side over the same z span
				// and flag, so it continues from that branch rather than from the main part.
				AddOutPart(checkOctagonZ, checkOctagonZ + secondSize, newOctagon.GetPivot(), newOctagon.GetSide(), true);
			} else {
				AddOutPart(checkOctagonZ, checkOctagonZ + secondSize, newOctagon.GetPivot(), newOctagon.GetSide(), false);
			}
			AddObstacle(checkOctagonZ + thirdSize, newOctagon.GetPivot(), newOctagon.GetSide());
			checkOctagonZ += firstSize;
		}
		currentZ += maxSegmentSizes;
		prevCurrentZ = currentZ - thirdSize;
	}

	/// <summary>
	/// Same layout as the first long-part pattern, plus a short branch on the opposite flag placed
	/// around each obstacle.
	/// </summary>
	void GeneratorO0073() {
		int minSegments = 2;
		int maxSegments = 4;

		float maxSize = 80.0f;
		float minSize = 40.0f;

		float firstSize = Mathf.Round(maxSize - (maxSize - minSize) * difficultyMultiplier);
		float secondSize = firstSize * 0.5f;
		float thirdSize = secondSize * 0.5f;
		// At difficulty 0.5: 60, 30, 15 and 3.75.
		float fourthSize = thirdSize * 0.25f;

		int segments = RandomInt(minSegments, maxSegments);
		float maxSegmentSizes = segments * firstSize;

		PrepareContinuity(maxSegmentSizes - 10);
		Vector2 pivot = new Vector2();
		if(!currentOctagonPart) {
			currentOctagonPart = AddPart(currentZ, currentZ + maxSegmentSizes, pivot, currentSide);
		} else {
			pivot = currentOctagonPart.GetPivot();
			currentSide = currentOctagonPart.GetSide();
			currentZ -= maxSegmentSizes;
		}
		float checkOctagonZ = currentZ + thirdSize;
		for (int i = 0; i < segments;  i++) {
			if(currentZ > levelLength) {
				break;
			}
			int leftOrRight = RandomInt(1) * 2 - 1; // -1 / 1
			if(leftOrRight == 1) {
				AddOutPart(checkOctagonZ, checkOctagonZ + secondSize, currentOctagonPart.GetPivot(), currentSide, true);
			} else {
				AddOutPart(checkOctagonZ, checkOctagonZ + secondSize, currentOctagonPart.GetPivot(), currentSide, false);
			}
			// The short branch is centred on the obstacle z, checkOctagonZ + thirdSize. With the
			// example sizes it runs from checkOctagonZ + 11.25 to + 18.75 around the obstacle at +
			// 15.
			float flowCheckOctagonZ = checkOctagonZ + thirdSize - fourthSize;
			if(leftOrRight == 1) {
				AddOutPart(flowCheckOctagonZ, flowCheckOctagonZ + fourthSize * 2, currentOctagonPart.GetPivot(), currentSide, false);
			} else {
				AddOutPart(flowCheckOctagonZ, flowCheckOctagonZ + fourthSize * 2, currentOctagonPart.GetPivot(), currentSide, true);
			}
			AddObstacle(checkOctagonZ + thirdSize, currentOctagonPart.GetPivot(), currentSide);
			checkOctagonZ += firstSize;
		}
		
		currentZ += maxSegmentSizes;
		prevCurrentZ = currentZ - thirdSize;
	}

	/// <summary>
	/// Builds a strip of overlapping panels, each placed by a freshly drawn variant: Classic puts a
	/// part on currentSide shifted by leftOrRight, SideMove uses AddNextPart off the previous part,
	/// and the remaining branch uses AddOutPart. The direction stays the same for the whole run.
	/// </summary>
	void Generator1000() { //=== QUAD STRIP
		GeneratorVariant generatorVariant = (GeneratorVariant)RandomInt(2);
		int minSidesInLine = 3;
		int maxSidesInLine = 13;

		float sideMaxSize = 80.0f;
		float fillMaxSize = 30.0f;
		float sideMinSize = 20.0f;
		float fillMinSize = 5.0f;
		// At difficulty 0.4: firstSize 56, fillSize 20, so baseJumpDistance is 36.
		float firstSize = Mathf.Round(sideMaxSize - (sideMaxSize - sideMinSize) * difficultyMultiplier);
		float fillSize = Mathf.Round(fillMaxSize - (fillMaxSize - fillMinSize) * difficultyMultiplier);
		int leftOrRight = RandomInt(1) * 2 - 1; // -1 / 1

		float baseJumpDistance = firstSize - fillSize;

		// The budget bounds correspond to 3 and 13 panels; with the sizes above they are 123 and
		// 483.
		float restDistance = RandomInt((int)((minSidesInLine -1) * baseJumpDistance + firstSize - 5f), (int)((maxSidesInLine -1) * baseJumpDistance + firstSize - 5f));
		PrepareContinuity(fillSize);
		Vector2 pivot = new Vector2();
		if(currentOctagonPart) {
			currentSide = currentOctagonPart.GetSide();
			pivot = currentOctagonPart.GetPivot();
			currentZ -= fillSize;
			// Classic shifts one side left or right before the first panel, and the shift is
			// undone at the end if the last draw was Classic again.
			if(generatorVariant == GeneratorVariant.Classic) {
				currentSide += leftOrRight;
				currentSide = ClampSide(currentSide);
			}
		}
		float checkOctagonZ = currentZ;
		float prevZ = currentZ;
		// The first panel spends leftW = firstSize and every later one firstSize - fillSize. A
		// budget of 123 goes 123-56 = 67, 67-36 = 31, 31-36 = -5, so exactly three panels. The
		// form (n-1)*jump + first - 5 gives n panels while fillSize stays fixed.
		while (restDistance > 0 && currentZ < levelLength) {

			OctagonPart newOctagon = null;
			if(generatorVariant == GeneratorVariant.Classic) {
				// With no part yet, every variant starts with a plain AddPart at the zero pivot.
				if(!currentOctagonPart) {
					newOctagon = AddPart(checkOctagonZ, checkOctagonZ + firstSize, pivot, currentSide);
				} else {
					newOctagon = AddPart(checkOctagonZ, checkOctagonZ + firstSize, currentOctagonPart.GetPivot(), currentSide);
				}
			} else if(generatorVariant == GeneratorVariant.SideMove) {
				if(!currentOctagonPart) {
					newOctagon = AddPart(checkOctagonZ, checkOctagonZ + firstSize, pivot, currentSide);
				} else if(leftOrRight == 1) {
					newOctagon = AddNextPart(checkOctagonZ, checkOctagonZ + firstSize, currentOctagonPart.GetPivot(), currentOctagonPart.GetSide(), true);
				} else {
					newOctagon = AddNextPart(checkOctagonZ, checkOctagonZ + firstSize, currentOctagonPart.GetPivot(), currentOctagonPart.GetSide(), false);
				}
			} else {
				if(!currentOctagonPart) {
					newOctagon = AddPart(checkOctagonZ, checkOctagonZ + firstSize, pivot, currentSide);
				} else if(leftOrRight == 1) {
					newOctagon = AddOutPart(checkOctagonZ, checkOctagonZ + firstSize, currentOctagonPart.GetPivot(), currentOctagonPart.GetSide(), true);
				} else {
					newOctagon = AddOutPart(checkOctagonZ, checkOctagonZ + firstSize, currentOctagonPart.GetPivot(), currentOctagonPart.GetSide(), false);
				}
			}
			currentOctagonPart = newOctagon;
			
			float leftW = (checkOctagonZ + firstSize - prevZ);
			restDistance -= leftW;
			prevCurrentZ = currentZ;
			currentZ += leftW;
			prevZ = checkOctagonZ + firstSize;
			checkOctagonZ += firstSize - fillSize;
			generatorVariant = (GeneratorVariant)RandomInt(2);

			// The Classic shift for the next panel is taken from the side of the part just placed.
			if(generatorVariant == GeneratorVariant.Classic) {
				currentSide = currentOctagonPart.GetSide();
				currentSide += leftOrRight;
				currentSide = ClampSide(currentSide);
			}

			// Here the overlap can shrink mid-run, after the budget was fixed. That lengthens
			// later steps and so changes how many panels fit.
			if( (selectedLevel >= HARD_OVERLOAD && !isEndlessMode) || (isEndlessMode && currentZ > 4000)) {
				fillSize = RandomInt((int)fillMinSize);
			}
		}

		// Undone only when the last draw is Classic, matching the shift applied in the final pass.
		if(generatorVariant == GeneratorVariant.Classic) {
			currentSide = currentSide - leftOrRight;
			currentSide = ClampSide(currentSide);
		}
	}

	/// <summary>
	/// Same strip as the one above, but leftOrRight reverses after runs of panels whose length is
	/// drawn from RandomInt(3, 6); there is no overlap shrink on hard levels.
	/// </summary>
	void Generator1001() { //=== QUAD MOVE
		GeneratorVariant generatorVariant = (GeneratorVariant)RandomInt(2);
		int minSidesInLine = 3;
		int maxSidesInLine = 13;

		float sideMaxSize = 80.0f;
		float fillMaxSize = 30.0f;
		float sideMinSize = 20.0f;
		float fillMinSize = 5.0f;
		float firstSize = Mathf.Round(sideMaxSize - (sideMaxSize - sideMinSize) * difficultyMultiplier);
		float fillSize = Mathf.Round(fillMaxSize - (fillMaxSize - fillMinSize) * difficultyMultiplier);
		int leftOrRight = RandomInt(1) * 2 - 1; // -1 / 1
		int steepness = RandomInt(3, 6);

		float baseJumpDistance = firstSize - fillSize;

		float restDistance = RandomInt((int)((minSidesInLine -1) * baseJumpDistance + firstSize - 5f), (int)((maxSidesInLine -1) * baseJumpDistance + firstSize - 5f));
		PrepareContinuity(fillSize);
		Vector2 pivot = new Vector2();
		if(currentOctagonPart) {
			currentSide = currentOctagonPart.GetSide();
			pivot = currentOctagonPart.GetPivot();
			currentZ -= fillSize;
			if(generatorVariant == GeneratorVariant.Classic) {
				currentSide += leftOrRight;
				currentSide = ClampSide(currentSide);
			}
		}
		float checkOctagonZ = currentZ;
		float prevZ = currentZ;
		while (restDistance > 0 && currentZ < levelLength) {

			OctagonPart newOctagon = null;
			if(generatorVariant == GeneratorVariant.Classic) {
				if(!currentOctagonPart) {
					newOctagon = AddPart(checkOctagonZ, checkOctagonZ + firstSize, pivot, currentSide);
				} else {
					newOctagon = AddPart(checkOctagonZ, checkOctagonZ + firstSize, currentOctagonPart.GetPivot(), currentSide);
				}
			} else if(generatorVariant == GeneratorVariant.SideMove) {
				if(!currentOctagonPart) {
					newOctagon = AddPart(checkOctagonZ, checkOctagonZ + firstSize, pivot, currentSide);
				} else if(leftOrRight == 1) {
					newOctagon = AddNextPart(checkOctagonZ, checkOctagonZ + firstSize, currentOctagonPart.GetPivot(), currentOctagonPart.GetSide(), true);
				} else {
					newOctagon = AddNextPart(checkOctagonZ, checkOctagonZ + firstSize, currentOctagonPart.GetPivot(), currentOctagonPart.GetSide(), false);
				}
			} else {
				if(!currentOctagonPart) {
					newOctagon = AddPart(checkOctagonZ, checkOctagonZ + firstSize, pivot, currentSide);
				} else if(leftOrRight == 1) {
					newOctagon = AddOutPart(checkOctagonZ, checkOctagonZ + firstSize, currentOctagonPart.GetPivot(), currentOctagonPart.GetSide(), true);
				} else {
					newOctagon = AddOutPart(checkOctagonZ, checkOctagonZ + firstSize, currentOctagonPart.GetPivot(), currentOctagonPart.GetSide(), false);
				}
			}
			currentOctagonPart = newOctagon;

			// E.g. with steepness 4, four panels use one direction, then a new count is drawn and
			// the direction reverses. The reversal comes before the Classic update, so the next
			// Classic shift already uses the new direction.
			steepness--;
			if(steepness == 0) {
				steepness = RandomInt(3, 6);
				leftOrRight *= -1;
			}
			
			float leftW = (checkOctagonZ + firstSize - prevZ);
			restDistance -= leftW;
			prevCurrentZ = currentZ;
			currentZ += leftW;
			prevZ = checkOctagonZ + firstSize;
			checkOctagonZ += firstSize - fillSize;
			generatorVariant = (GeneratorVariant)RandomInt(2);
			
			if(generatorVariant == GeneratorVariant.Classic) {
				currentSide = currentOctagonPart.GetSide();
				currentSide += leftOrRight;
				currentSide = ClampSide(currentSide);
			}
		}

		if(generatorVariant == GeneratorVariant.Classic) {
			currentSide = currentSide - leftOrRight;
			currentSide = ClampSide(currentSide);
		}
	}

	/// <summary>
	/// Places panels in pairs over the same z span: the left one on currentSide and the right one
	/// by the drawn variant. Each next pair starts 4 sides on from the right panel, and one panel
	/// of the last pair becomes the part to continue from.
	/// </summary>
	void Generator1020() { //=== QUAD DOUBLE
		GeneratorVariant generatorVariant = (GeneratorVariant)RandomInt(2);
		int minSidesInLine = 2;
		int maxSidesInLine = 4;

		float sideMaxSize = 80.0f;
		float fillMaxSize = 15.0f;
		float sideMinSize = 35.0f;
		float fillMinSize = 5.0f;
		// At difficulty 0.4: firstSize 62, fillSize 11, jump 51, so the budget lies between 108
		// and 210, which gives two to four pairs.
		float firstSize = Mathf.Round(sideMaxSize - (sideMaxSize - sideMinSize) * difficultyMultiplier);
		float fillSize = Mathf.Round(fillMaxSize - (fillMaxSize - fillMinSize) * difficultyMultiplier);
		int leftOrRight = RandomInt(1) * 2 - 1; // -1 / 1

		float baseJumpDistance = firstSize - fillSize;

		float restDistance = RandomInt((int)((minSidesInLine -1) * baseJumpDistance + firstSize - 5f), (int)((maxSidesInLine -1) * baseJumpDistance + firstSize - 5f));
		PrepareContinuity(0);
		Vector2 pivot = new Vector2();
		if(currentOctagonPart) {
			currentSide = currentOctagonPart.GetSide();
			pivot = currentOctagonPart.GetPivot();
			currentZ -= fillSize;
			currentSide += 4;
			currentSide = ClampSide(currentSide);
		}
		float checkOctagonZ = currentZ;
		float prevZ = currentZ;
		OctagonPart partLeft = null;
		OctagonPart partRight = null;
		while (restDistance > 0 && currentZ < levelLength) {

			// pivot is the zero vector on a fresh start. SideMove and the out-part branch later
			// set it from the right panel, while Classic leaves it unchanged.
			partLeft = AddPart(checkOctagonZ, checkOctagonZ + firstSize, pivot, currentSide);
			if(generatorVariant == GeneratorVariant.Classic) {
				// The Classic right panel shares the pivot, and its leftOrRight shift stays in
				// currentSide for the next pair.
				currentSide += leftOrRight;
				currentSide = ClampSide(currentSide);
				partRight = AddPart(checkOctagonZ, checkOctagonZ + firstSize, pivot, currentSide);
			} else if(generatorVariant == GeneratorVariant.SideMove) {
				if(leftOrRight == 1) {
					partRight = AddNextPart(checkOctagonZ, checkOctagonZ + firstSize, partLeft.GetPivot(), partLeft.GetSide(), true);
				} else {
					partRight = AddNextPart(checkOctagonZ, checkOctagonZ + firstSize, partLeft.GetPivot(), partLeft.GetSide(), false);
				}
				currentSide = partRight.GetSide();
				pivot = partRight.GetPivot();
				// Only SideMove pairs alternate the direction.
				leftOrRight *= -1;
			} else {
				if(leftOrRight == 1) {
					partRight = AddOutPart(checkOctagonZ, checkOctagonZ + firstSize, partLeft.GetPivot(), partLeft.GetSide(), true);
				} else {
					partRight = AddOutPart(checkOctagonZ, checkOctagonZ + firstSize, partLeft.GetPivot(), partLeft.GetSide(), false);
				}
				currentSide = partRight.GetSide();
				pivot = partRight.GetPivot();
			}
			float leftW = (checkOctagonZ + firstSize - prevZ);
			generatorVariant = (GeneratorVariant)RandomInt(2);
			restDistance -= leftW;
			currentZ += leftW;
			prevCurrentZ = currentZ;
			prevZ = checkOctagonZ + firstSize;
			checkOctagonZ += firstSize - fillSize;
			// The next pair begins 4 sides on from the side the right panel ended on.
			currentSide += 4;
			currentSide = ClampSide(currentSide);

		}
		// The loop never sets currentOctagonPart. If it runs zero times because currentZ is
		// already at levelLength, both pair variables are null and currentOctagonPart becomes null
		// below.
		currentSide = currentSide - 4;
		currentSide = ClampSide(currentSide);
		// Either panel of the final pair, chosen at random, becomes the part the next generator
		// continues from. For Classic, choosing the left panel also steps the side back by the
		// same shift.
		if(generatorVariant == GeneratorVariant.Classic) {
			if(RandomInt(1) != 0) {
				currentOctagonPart = partLeft;
				currentSide -= leftOrRight;
				currentSide = ClampSide(currentSide);
			}
			else {
				currentOctagonPart = partRight;
			}
		} else {
			if(RandomInt(1) != 0) {
				currentOctagonPart = partLeft;
			}
			else {
				currentOctagonPart = partRight;
			}
		}


	}

	/// <summary>
	/// A single strip in which leftOrRight flips after every panel, so SideMove and out-part
	/// placements zigzag, and Classic shifts from the last part's side in the new direction.
	/// </summary>
	void Generator1050() { //=== QUAD STRIP DOUBLE
		GeneratorVariant generatorVariant = (GeneratorVariant)RandomInt(2);
		int minSidesInLine = 2;
		int maxSidesInLine = 4;

		float sideMaxSize = 80.0f;
		float fillMaxSize = 30.0f;
		float sideMinSize = 20.0f;
		float fillMinSize = 5.0f;
		float firstSize = Mathf.Round(sideMaxSize - (sideMaxSize - sideMinSize) * difficultyMultiplier);
		float fillSize = Mathf.Round(fillMaxSize - (fillMaxSize - fillMinSize) * difficultyMultiplier);
		int leftOrRight = RandomInt(1) * 2 - 1; // -1 / 1
		
		float baseJumpDistance = firstSize - fillSize;
		
		float restDistance = RandomInt((int)((minSidesInLine -1) * baseJumpDistance + firstSize - 5f), (int)((maxSidesInLine -1) * baseJumpDistance + firstSize - 5f));
		PrepareContinuity(fillSize);
		Vector2 pivot = new Vector2();
		if(currentOctagonPart) {
			currentSide = currentOctagonPart.GetSide();
			pivot = currentOctagonPart.GetPivot();
			currentZ -= fillSize;
			if(generatorVariant == GeneratorVariant.Classic) {
				currentSide += leftOrRight;
				currentSide = ClampSide(currentSide);
			}
			// The flip happens only when continuing; a fresh start keeps the drawn direction.
			leftOrRight *= -1;
		}
		float checkOctagonZ = currentZ;
		float prevZ = currentZ;


		while (restDistance > 0 && currentZ < levelLength) {

			if(generatorVariant == GeneratorVariant.Classic) {
				// Classic always uses pivot, which stays the zero vector until a Classic draw
				// copies the pivot of a placed part.
				currentOctagonPart = AddPart(checkOctagonZ, checkOctagonZ + firstSize, pivot, currentSide);
			} else if(generatorVariant == GeneratorVariant.SideMove) {
				if(!currentOctagonPart) {
					currentOctagonPart = AddPart(checkOctagonZ, checkOctagonZ + firstSize, pivot, currentSide);
				} else if(leftOrRight == 1) {
					currentOctagonPart = AddNextPart(checkOctagonZ, checkOctagonZ + firstSize, currentOctagonPart.GetPivot(), currentOctagonPart.GetSide(), true);
				} else {
					currentOctagonPart = AddNextPart(checkOctagonZ, checkOctagonZ + firstSize, currentOctagonPart.GetPivot(), currentOctagonPart.GetSide(), false);
				}
			} else {
				if(!currentOctagonPart) {
					currentOctagonPart = AddPart(checkOctagonZ, checkOctagonZ + firstSize, pivot, currentSide);
				} else if(leftOrRight == 1) {
					currentOctagonPart = AddOutPart(checkOctagonZ, checkOctagonZ + firstSize, currentOctagonPart.GetPivot(), currentOctagonPart.GetSide(), true);
				} else {
					currentOctagonPart = AddOutPart(checkOctagonZ, checkOctagonZ + firstSize, currentOctagonPart.GetPivot(), currentOctagonPart.GetSide(), false);
				}
			}

			float leftW = (checkOctagonZ + firstSize - prevZ);
			restDistance -= leftW;
			prevCurrentZ = currentZ;
			currentZ += leftW;
			prevZ = checkOctagonZ + firstSize;
			checkOctagonZ += firstSize - fillSize;
			generatorVariant = (GeneratorVariant)RandomInt(2);
			leftOrRight *= -1;
			if(generatorVariant == GeneratorVariant.Classic) {
				pivot = currentOctagonPart.GetPivot();
				currentSide = currentOctagonPart.GetSide();
				currentSide += leftOrRight;
				currentSide = ClampSide(currentSide);
			}
		}

		if(generatorVariant == GeneratorVariant.Classic) {
			currentSide -= leftOrRight;
			currentSide = ClampSide(currentSide);
		}
	}

	/// <summary>
	/// Builds groups of three panels. The first panel of each group is placed on pivot and
	/// currentSide, the other two relative to the previous part unless Classic is drawn, and each
	/// group boundary adds 4 to the side. It also clears canRepeatPrevGenerator.
	/// </summary>
	void Generator1051() { //=== QUAD STRIP LONG STEP
		GeneratorVariant generatorVariant = (GeneratorVariant)RandomInt(2);
		canRepeatPrevGenerator = false;
		int minSideQuads = 2;
		int maxSideQuads = 3;
		// A multiple of three, so a full budget ends on a group boundary.
		int sideQuads = RandomInt(minSideQuads, maxSideQuads) * 3;

		float sideMaxSize = 80.0f;
		float fillMaxSize = 30.0f;
		float sideMinSize = 20.0f;
		float fillMinSize = 5.0f;
		float firstSize = Mathf.Round(sideMaxSize - (sideMaxSize - sideMinSize) * difficultyMultiplier);
		float fillSize = Mathf.Round(fillMaxSize - (fillMaxSize - fillMinSize) * difficultyMultiplier);
		int leftOrRight = RandomInt(1) * 2 - 1; // -1 / 1
		int stepSize = 3;

		float baseJumpDistance = firstSize - fillSize;

		// The overlap never changes here, so the budget gives exactly sideQuads panels: firstSize
		// for the first, one jump for each later one, leaving -5, as long as the jump exceeds 5
		// and levelLength is not reached.
		float restDistance = (sideQuads -1) * baseJumpDistance + firstSize - 5f;
		PrepareContinuity(fillSize);
		Vector2 pivot = new Vector2();
		if(currentOctagonPart) {
			currentSide = currentOctagonPart.GetSide();
			pivot = currentOctagonPart.GetPivot();
			currentZ -= fillSize;
			currentSide += 4;
			currentSide = ClampSide(currentSide);
		}
		float checkOctagonZ = currentZ;
		float prevZ = currentZ;


		while (restDistance > 0 && currentZ < levelLength) {

			OctagonPart newOctagon = null;
			if(generatorVariant == GeneratorVariant.Classic) {
				newOctagon = AddPart(checkOctagonZ, checkOctagonZ + firstSize, pivot, currentSide);
			} else if(generatorVariant == GeneratorVariant.SideMove) {
				// stepSize 3 marks the first panel of a group, which is placed on its own pivot
				// and side rather than relative to the previous part.
				if(!currentOctagonPart || stepSize == 3) {
					newOctagon = AddPart(checkOctagonZ, checkOctagonZ + firstSize, pivot, currentSide);
				} else if(leftOrRight == 1) {
					newOctagon = AddNextPart(checkOctagonZ, checkOctagonZ + firstSize, currentOctagonPart.GetPivot(), currentOctagonPart.GetSide(), true);
				} else {
					newOctagon = AddNextPart(checkOctagonZ, checkOctagonZ + firstSize, currentOctagonPart.GetPivot(), currentOctagonPart.GetSide(), false);
				}
			} else {
				if(!currentOctagonPart || stepSize == 3) {
					newOctagon = AddPart(checkOctagonZ, checkOctagonZ + firstSize, pivot, currentSide);
				} else if(leftOrRight == 1) {
					newOctagon = AddOutPart(checkOctagonZ, checkOctagonZ + firstSize, currentOctagonPart.GetPivot(), currentOctagonPart.GetSide(), true);
				} else {
					newOctagon = AddOutPart(checkOctagonZ, checkOctagonZ + firstSize, currentOctagonPart.GetPivot(), currentOctagonPart.GetSide(), false);
				}
			}
			currentOctagonPart = newOctagon;

			float leftW = (checkOctagonZ + firstSize - prevZ);
			restDistance -= leftW;
			prevCurrentZ = currentZ;
			currentZ += leftW;
			prevZ = checkOctagonZ + firstSize;
			checkOctagonZ += firstSize - fillSize;
			generatorVariant = (GeneratorVariant)RandomInt(2);
			stepSize--;
			// Starting with direction d, the relative panels get -d, d in the first group and d,
			// -d in the second, so the pattern mirrors from group to group.
			leftOrRight *= -1;


			pivot = currentOctagonPart.GetPivot();
			currentSide = currentOctagonPart.GetSide();
			if(stepSize == 0) {
				stepSize = 3;
				currentSide += 4;
			} else if(generatorVariant == GeneratorVariant.Classic) {
				currentSide += leftOrRight;
			}
			currentSide = ClampSide(currentSide);
		}
		
		// When all panels fit, the last pass has just hit a group boundary and added 4, so this
		// adds a further 4.
		currentSide += 4;
		currentSide = ClampSide(currentSide);
	}

	/// <summary>
	/// Same grouping as the one above, but the direction is flipped back at each boundary so every
	/// group repeats one pattern, and SideMove places relative to currentSide. It also clears
	/// canRepeatPrevGenerator.
	/// </summary>
	void Generator1052() { //=== QUAD STRIP LONG STEP REVERT DXCDXC
		GeneratorVariant generatorVariant = (GeneratorVariant)RandomInt(2);
		canRepeatPrevGenerator = false;
		int minSideQuads = 2;
		int maxSideQuads = 3;
		int sideQuads = RandomInt(minSideQuads, maxSideQuads) * 3;
		
		float sideMaxSize = 80.0f;
		float fillMaxSize = 30.0f;
		float sideMinSize = 20.0f;
		float fillMinSize = 5.0f;
		float firstSize = Mathf.Round(sideMaxSize - (sideMaxSize - sideMinSize) * difficultyMultiplier);
		float fillSize = Mathf.Round(fillMaxSize - (fillMaxSize - fillMinSize) * difficultyMultiplier);
		int leftOrRight = RandomInt(1) * 2 - 1; // -1 / 1
		int stepSize = 3;

		float baseJumpDistance = firstSize - fillSize;

		float restDistance = (sideQuads -1) * baseJumpDistance + firstSize - 5f;
		PrepareContinuity(fillSize);
		Vector2 pivot = new Vector2();
		if(currentOctagonPart) {
			currentSide = currentOctagonPart.GetSide();
			pivot = currentOctagonPart.GetPivot();
			currentZ -= fillSize;
			currentSide += 4;
			currentSide = ClampSide(currentSide);
		}
		float checkOctagonZ = currentZ;
		float prevZ = currentZ;
		
		while (restDistance > 0 && currentZ < levelLength) {
			
			OctagonPart newOctagon = null;
			if(generatorVariant == GeneratorVariant.Classic) {
				newOctagon = AddPart(checkOctagonZ, checkOctagonZ + firstSize, pivot, currentSide);
			} else if(generatorVariant == GeneratorVariant.SideMove) {
				if(!currentOctagonPart || stepSize == 3) {
					newOctagon = AddPart(checkOctagonZ, checkOctagonZ + firstSize, pivot, currentSide);
				} else if(leftOrRight == 1) {
					// The neighbour panel is placed relative to currentSide, which may already
					// include the Classic shift, not the previous part's own side.
					newOctagon = AddNextPart(checkOctagonZ, checkOctagonZ + firstSize, currentOctagonPart.GetPivot(), currentSide, true);
				} else {
					newOctagon = AddNextPart(checkOctagonZ, checkOctagonZ + firstSize, currentOctagonPart.GetPivot(), currentSide, false);
				}
			} else {
				if(!currentOctagonPart || stepSize == 3) {
					newOctagon = AddPart(checkOctagonZ, checkOctagonZ + firstSize, pivot, currentSide);
				} else if(leftOrRight == 1) {
					newOctagon = AddOutPart(checkOctagonZ, checkOctagonZ + firstSize, currentOctagonPart.GetPivot(), currentOctagonPart.GetSide(), true);
				} else {
					newOctagon = AddOutPart(checkOctagonZ, checkOctagonZ + firstSize, currentOctagonPart.GetPivot(), currentOctagonPart.GetSide(), false);
				}
			}
			currentOctagonPart = newOctagon;

			float leftW = (checkOctagonZ + firstSize - prevZ);
			restDistance -= leftW;
			prevCurrentZ = currentZ;
			currentZ += leftW;
			prevZ = checkOctagonZ + firstSize;
			checkOctagonZ += firstSize - fillSize;
			generatorVariant = (GeneratorVariant)RandomInt(2);
			stepSize--;
			leftOrRight *= -1;
			
			
			pivot = currentOctagonPart.GetPivot();
			currentSide = currentOctagonPart.GetSide();
			if(stepSize == 0) {
				stepSize = 3;
				currentSide += 4;
				// Starting with d, panels 2 and 3 get -d and d. After panel 3 the two flips cancel
				// and leave d, so panels 5 and 6 again get -d and d.
				leftOrRight *= -1;
			} else if(generatorVariant == GeneratorVariant.Classic) {
				currentSide += leftOrRight;
			}
			currentSide = ClampSide(currentSide);
		}
		
		currentSide += 4;
		currentSide = ClampSide(currentSide);
	}

	/// <summary>
	/// Same scheme with groups of two and a minimum side of 25. sideQuads is an even count, so a
	/// full budget ends on a boundary. It also clears canRepeatPrevGenerator.
	/// </summary>
	void Generator1053() { //=== QUAD STRIP LONG STEP 2 DXDX
		GeneratorVariant generatorVariant = (GeneratorVariant)RandomInt(2);
		canRepeatPrevGenerator = false;
		int minSideQuads = 2;
		int maxSideQuads = 4;
		int sideQuads = RandomInt(minSideQuads, maxSideQuads) * 2;
		
		float sideMaxSize = 80.0f;
		float fillMaxSize = 30.0f;
		float sideMinSize = 25.0f;
		float fillMinSize = 5.0f;
		float firstSize = Mathf.Round(sideMaxSize - (sideMaxSize - sideMinSize) * difficultyMultiplier);
		float fillSize = Mathf.Round(fillMaxSize - (fillMaxSize - fillMinSize) * difficultyMultiplier);
		int leftOrRight = RandomInt(1) * 2 - 1; // -1 / 1
		int stepSize = 2;
		
		float baseJumpDistance = firstSize - fillSize;
		
		float restDistance = (sideQuads -1) * baseJumpDistance + firstSize - 5f;
		PrepareContinuity(fillSize);
		Vector2 pivot = new Vector2();
		if(currentOctagonPart) {
			currentSide = currentOctagonPart.GetSide();
			pivot = currentOctagonPart.GetPivot();
			currentZ -= fillSize;
			currentSide += 4;
			currentSide = ClampSide(currentSide);
		}
		float checkOctagonZ = currentZ;
		float prevZ = currentZ;
		
		while (restDistance > 0 && currentZ < levelLength) {
			
			OctagonPart newOctagon = null;
			if(generatorVariant == GeneratorVariant.Classic) {
				newOctagon = AddPart(checkOctagonZ, checkOctagonZ + firstSize, pivot, currentSide);
			} else if(generatorVariant == GeneratorVariant.SideMove) {
				if(!currentOctagonPart || stepSize == 2) {
					newOctagon = AddPart(checkOctagonZ, checkOctagonZ + firstSize, pivot, currentSide);
				} else if(leftOrRight == 1) {
					newOctagon = AddNextPart(checkOctagonZ, checkOctagonZ + firstSize, currentOctagonPart.GetPivot(), currentOctagonPart.GetSide(), true);
				} else {
					newOctagon = AddNextPart(checkOctagonZ, checkOctagonZ + firstSize, currentOctagonPart.GetPivot(), currentOctagonPart.GetSide(), false);
				}
			} else {
				if(!currentOctagonPart || stepSize == 2) {
					newOctagon = AddPart(checkOctagonZ, checkOctagonZ + firstSize, pivot, currentSide);
				} else if(leftOrRight == 1) {
					newOctagon = AddOutPart(checkOctagonZ, checkOctagonZ + firstSize, currentOctagonPart.GetPivot(), currentOctagonPart.GetSide(), true);
				} else {
					newOctagon = AddOutPart(checkOctagonZ, checkOctagonZ + firstSize, currentOctagonPart.GetPivot(), currentOctagonPart.GetSide(), false);
				}
			}
			currentOctagonPart = newOctagon;
			
			float leftW = (checkOctagonZ + firstSize - prevZ);
			restDistance -= leftW;
			prevCurrentZ = currentZ;
			currentZ += leftW;
			prevZ = checkOctagonZ + firstSize;
			checkOctagonZ += firstSize - fillSize;
			generatorVariant = (GeneratorVariant)RandomInt(2);
			stepSize--;
			// Groups have even length, so the relative second panel of every group gets -d: after
			// panel 1 it is -d, after panel 2 it returns to d, and after panel 3 it is -d again
			// for panel 4.
			leftOrRight *= -1;
			
			
			pivot = currentOctagonPart.GetPivot();
			currentSide = currentOctagonPart.GetSide();
			if(stepSize == 0) {
				stepSize = 2;
				currentSide += 4;
			} else if(generatorVariant == GeneratorVariant.Classic) {
				currentSide += leftOrRight;
			}
			currentSide = ClampSide(currentSide);
		}
		
		// As in the three-panel version, a full run has already added 4 at its last boundary
		// before this further 4.
		currentSide += 4;
		currentSide = ClampSide(currentSide);
	}
	
}
