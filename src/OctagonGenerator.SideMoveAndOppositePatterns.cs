/*
 * Lays procedural track patterns forward along Z by calling AddPart for straight pieces,
 * AddNextPart or AddOutPart for pieces placed off an existing part's pivot, and AddObstacle. Every
 * method reads and writes the same fields: currentOctagonPart is the piece the next one chains
 * from, currentSide and currentZ say where it goes, prevCurrentZ keeps currentZ from before its
 * latest advance, and generation stops once currentZ reaches levelLength. Sizes come from
 * difficultyMultiplier, which moves each length from its max at 0 toward its min at 1. On hard
 * levels, or deep into endless mode, most methods re-roll the overlap height with RandomInt. Each
 * method calls PrepareContinuity with the overlap it will use before pulling its start back so its
 * first piece overlaps the previous one.
 */
using UnityEngine;

public partial class OctagonGenerator : MonoBehaviour {
	/** L */
	private void GeneratorS0052() {
		// Groups of three lines: the first is a straight AddPart at the saved group pivot, and the
		// next two are side parts chained from the pivot of the part just placed. The side index
		// moves 4 on between groups. S0053 to S0056 also clear canRepeatPrevGenerator.
		canRepeatPrevGenerator = false;
		
		int minNumberOfLines = 2;
		int maxNumberOfLines = 3;
		
		// A multiple of 3, so while lineHeight stays fixed the loop, which places one line per
		// pass, ends on a whole group.
		int numberOfLines = RandomInt(minNumberOfLines, maxNumberOfLines) * 3;
		
		float maxLineWidth = 80;
		float maxLineHeight = 30;
		float minLineWidth = 20;
		float minLineHeight = 5;
		
		// Linear step from max to min by difficultyMultiplier: at 0.4, lineWidth = round(80 -
		// 60*0.4) = 56 and lineHeight = round(30 - 25*0.4) = 20. lineHeight is how far each line
		// overlaps the one before it in Z.
		float lineWidth = Mathf.Round(maxLineWidth - (maxLineWidth - minLineWidth) * difficultyMultiplier);
		float lineHeight = Mathf.Round(maxLineHeight - (maxLineHeight - minLineHeight) * difficultyMultiplier);
		
		// && binds tighter than ||, so this holds for a non-endless level at or above
		// HARD_OVERLOAD, or in endless mode once currentZ passes 4000. The overlap then comes from
		// RandomInt((int)minLineHeight) instead of the scaled value.
		if(selectedLevel >= HARD_OVERLOAD && !isEndlessMode || isEndlessMode && currentZ > 4000f) {
			lineHeight = RandomInt((int)minLineHeight);
		}
		
		int direction = RandomInt(1) * 2 - 1; //generate 1 or -1
		int jumpCounter = 3;
		float lineDist = lineWidth - lineHeight;
		// The first line adds its full width and each later line adds lineDist. With 6 lines,
		// width 56 and overlap 20, lineDist is 36 and dis = 5*36 + 56 - 5 = 231. The loop takes 56
		// and then 36 five times, reaching -5 after exactly six lines.
		float dis = (numberOfLines - 1) * lineDist + lineWidth - 5;
		
		// Called with the overlap before currentZ is pulled back by that same amount below.
		PrepareContinuity(lineHeight);
		
		//line pivot
		Vector2 pivot = new Vector2();
		// Continues from the previous generator's last part: reuses its pivot, starts lineHeight
		// earlier so the first line overlaps it, and moves the side index 4 on through ClampSide.
		if(currentOctagonPart) {
			currentSide = currentOctagonPart.GetSide();
			pivot = currentOctagonPart.GetPivot();
			
			currentZ -= lineHeight;
			currentSide += 4;
			currentSide = ClampSide(currentSide);
		}
		
		//positions
		float prevLineZ = currentZ;
		// recordedLineZ is the far end of the last placed line; prevLineZ is where the next line
		// starts.
		float recordedLineZ = currentZ;
		
		//generation
		while(dis > 0 && currentZ < levelLength) {
			// A missing current part, or the start of a group, gets a straight part at the group
			// pivot. Otherwise the part branches from the pivot of the one just placed, to the
			// side chosen by direction.
			if(!currentOctagonPart || jumpCounter == 3) {
				currentOctagonPart = AddPart(prevLineZ, prevLineZ + lineWidth, pivot, currentSide);
			} else if(direction == 1) {
				currentOctagonPart = AddNextPart(prevLineZ, prevLineZ + lineWidth, currentOctagonPart.GetPivot(), currentSide, true);
			} else {
				currentOctagonPart = AddNextPart(prevLineZ, prevLineZ + lineWidth, currentOctagonPart.GetPivot(), currentSide, false);
			}
			
			// Only the length past the previous line's end counts: lineWidth on the first pass,
			// and lineWidth - lineHeight after that. prevCurrentZ keeps currentZ from before this
			// advance.
			float by = prevLineZ + lineWidth - recordedLineZ;
			dis -= by;
			
			prevCurrentZ = currentZ;
			currentZ += by;
			
			recordedLineZ = prevLineZ + lineWidth;
			
			// The next line starts lineHeight before this one ends.
			prevLineZ += lineWidth - lineHeight;
			
			jumpCounter--;
			
			// When a group is done, the next straight part starts from this last part's pivot on a
			// side 4 indices on. The extra flip here cancels the one below, so every group uses
			// the same order: straight, then -d, then d, where d is the starting direction.
			if(jumpCounter == 0) {
				jumpCounter = 3;
				currentSide += 4;
				direction *= -1;
				
				//also reset pivot
				pivot = currentOctagonPart.GetPivot();
			}
			
			currentSide = ClampSide(currentSide);
			
			direction *= -1;
			
			// Re-rolled every pass in hard play, which changes the step and so how many lines fit
			// into dis.
			if(selectedLevel >= HARD_OVERLOAD && !isEndlessMode || isEndlessMode && currentZ > 4000f) {
				lineHeight = RandomInt((int)minLineHeight);
			}
		}
		
		// Moves the side index 4 further on before handing off to the next generator.
		currentSide += 4;
		currentSide = ClampSide(currentSide);
	}
	
	/** LR */
	private void GeneratorS0053() {
		// Same layout as S0052 but in pairs: a straight part at the group pivot, followed by one
		// side part. There is no extra flip at the group end, so the per-pass flip gives every
		// pair's side part direction -d, the opposite of the starting one.
		canRepeatPrevGenerator = false;
		
		int minNumberOfLines = 2;
		int maxNumberOfLines = 4;
		
		// A multiple of 2, so while lineHeight stays fixed the lines pair into whole groups.
		int numberOfLines = RandomInt(minNumberOfLines, maxNumberOfLines) * 2;
		
		float maxLineWidth = 80;
		float maxLineHeight = 30;
		float minLineWidth = 25;
		float minLineHeight = 5;
		
		float lineWidth = Mathf.Round(maxLineWidth - (maxLineWidth - minLineWidth) * difficultyMultiplier);
		float lineHeight = Mathf.Round(maxLineHeight - (maxLineHeight - minLineHeight) * difficultyMultiplier);
		
		if(selectedLevel >= HARD_OVERLOAD && !isEndlessMode || isEndlessMode && currentZ > 4000f) {
			lineHeight = RandomInt((int)minLineHeight);
		}
		
		int direction = RandomInt(1) * 2 - 1; //generate 1 or -1
		int jumpCounter = 2;
		float lineDist = lineWidth - lineHeight;
		float dis = (numberOfLines - 1) * lineDist + lineWidth - 5;
		
		PrepareContinuity(lineHeight);
		
		//line pivot
		Vector2 pivot = new Vector2();
		if(currentOctagonPart) {
			currentSide = currentOctagonPart.GetSide();
			pivot = currentOctagonPart.GetPivot();
			
			currentZ -= lineHeight;
			currentSide += 4;
			currentSide = ClampSide(currentSide);
		}
		
		//positions
		float prevLineZ = currentZ;
		float recordedLineZ = currentZ;
		
		//generation
		while(dis > 0 && currentZ < levelLength) {
			// jumpCounter equal to 2 marks the first line of a pair.
			if(!currentOctagonPart || jumpCounter == 2) {
				currentOctagonPart = AddPart(prevLineZ, prevLineZ + lineWidth, pivot, currentSide);
			} else if(direction == 1) {
				currentOctagonPart = AddNextPart(prevLineZ, prevLineZ + lineWidth, currentOctagonPart.GetPivot(), currentSide, true);
			} else {
				currentOctagonPart = AddNextPart(prevLineZ, prevLineZ + lineWidth, currentOctagonPart.GetPivot(), currentSide, false);
			}
			
			float by = prevLineZ + lineWidth - recordedLineZ;
			dis -= by;
			
			prevCurrentZ = currentZ;
			currentZ += by;
			
			recordedLineZ = prevLineZ + lineWidth;
			
			prevLineZ += lineWidth - lineHeight;
			
			jumpCounter--;
			
			// When a pair is done, the side moves 4 on and the next straight part uses this side
			// part's pivot.
			if(jumpCounter == 0) {
				jumpCounter = 2;
				currentSide += 4;
				
				//also reset pivot
				pivot = currentOctagonPart.GetPivot();
			}
			
			currentSide = ClampSide(currentSide);
			
			direction *= -1;
			
			if(selectedLevel >= HARD_OVERLOAD && !isEndlessMode || isEndlessMode && currentZ > 4000f) {
				lineHeight = RandomInt((int)minLineHeight);
			}
		}
		
		currentSide += 4;
		currentSide = ClampSide(currentSide);
	}
	
	/** LRR */
	private void GeneratorS0054() {
		// Pairs as in S0053, but the group end also flips direction, so the side parts alternate
		// between pairs: -d in the first, d in the second, -d in the third, and so on.
		canRepeatPrevGenerator = false;
		
		int minNumberOfLines = 2;
		int maxNumberOfLines = 4;
		
		int numberOfLines = RandomInt(minNumberOfLines, maxNumberOfLines) * 2;
		
		float maxLineWidth = 80;
		float maxLineHeight = 30;
		float minLineWidth = 25;
		float minLineHeight = 5;
		
		float lineWidth = Mathf.Round(maxLineWidth - (maxLineWidth - minLineWidth) * difficultyMultiplier);
		float lineHeight = Mathf.Round(maxLineHeight - (maxLineHeight - minLineHeight) * difficultyMultiplier);
		
		if(selectedLevel >= HARD_OVERLOAD && !isEndlessMode || isEndlessMode && currentZ > 4000f) {
			lineHeight = RandomInt((int)minLineHeight);
		}
		
		int direction = RandomInt(1) * 2 - 1; //generate 1 or -1
		int jumpCounter = 2;
		float lineDist = lineWidth - lineHeight;
		float dis = (numberOfLines - 1) * lineDist + lineWidth - 5;
		
		PrepareContinuity(lineHeight);
		
		//line pivot
		Vector2 pivot = new Vector2();
		if(currentOctagonPart) {
			currentSide = currentOctagonPart.GetSide();
			pivot = currentOctagonPart.GetPivot();
			
			currentZ -= lineHeight;
			currentSide += 4;
			currentSide = ClampSide(currentSide);
		}
		
		//positions
		float prevLineZ = currentZ;
		float recordedLineZ = currentZ;
		
		//generation
		while(dis > 0 && currentZ < levelLength) {
			if(!currentOctagonPart || jumpCounter == 2) {
				currentOctagonPart = AddPart(prevLineZ, prevLineZ + lineWidth, pivot, currentSide);
			} else if(direction == 1) {
				currentOctagonPart = AddNextPart(prevLineZ, prevLineZ + lineWidth, currentOctagonPart.GetPivot(), currentSide, true);
			} else {
				currentOctagonPart = AddNextPart(prevLineZ, prevLineZ + lineWidth, currentOctagonPart.GetPivot(), currentSide, false);
			}
			
			float by = prevLineZ + lineWidth - recordedLineZ;
			dis -= by;
			
			prevCurrentZ = currentZ;
			currentZ += by;
			
			recordedLineZ = prevLineZ + lineWidth;
			
			prevLineZ += lineWidth - lineHeight;
			
			jumpCounter--;
			
			if(jumpCounter == 0) {
				jumpCounter = 2;
				currentSide += 4;
				
				//also reset pivot
				pivot = currentOctagonPart.GetPivot();
				// Together with the flip below, this leaves direction unchanged across the pair
				// boundary, which is what makes successive side parts alternate.
				direction *= -1;
			}
			
			currentSide = ClampSide(currentSide);
			
			direction *= -1;
			
			if(selectedLevel >= HARD_OVERLOAD && !isEndlessMode || isEndlessMode && currentZ > 4000f) {
				lineHeight = RandomInt((int)minLineHeight);
			}
		}
		
		currentSide += 4;
		currentSide = ClampSide(currentSide);
	}
	
	/** LO */
	private void GeneratorS0055() {
		// Groups of three as in S0052. On the second line of each group, a mirrored side part is
		// added from the same pivot on the other side, and one of the two side parts gets an
		// obstacle at its middle.
		canRepeatPrevGenerator = false;
		
		int minNumberOfLines = 2;
		int maxNumberOfLines = 3;
		
		int numberOfLines = RandomInt(minNumberOfLines, maxNumberOfLines) * 3;
		
		float maxLineWidth = 80;
		float maxLineHeight = 30;
		float minLineWidth = 20;
		// A lower floor than S0052, which also bounds the hard-mode re-roll to RandomInt(2).
		float minLineHeight = 2;
		
		float lineWidth = Mathf.Round(maxLineWidth - (maxLineWidth - minLineWidth) * difficultyMultiplier);
		float lineHeight = Mathf.Round(maxLineHeight - (maxLineHeight - minLineHeight) * difficultyMultiplier);
		
		if(selectedLevel >= HARD_OVERLOAD && !isEndlessMode || isEndlessMode && currentZ > 4000f) {
			lineHeight = RandomInt((int)minLineHeight);
		}
		
		int direction = RandomInt(1) * 2 - 1; //generate 1 or -1
		int jumpCounter = 3;
		float lineDist = lineWidth - lineHeight;
		float dis = (numberOfLines - 1) * lineDist + lineWidth - 5;
		
		PrepareContinuity(lineHeight);
		
		//line pivot
		Vector2 pivot = new Vector2();
		if(currentOctagonPart) {
			currentSide = currentOctagonPart.GetSide();
			pivot = currentOctagonPart.GetPivot();
			
			currentZ -= lineHeight;
			currentSide += 4;
			currentSide = ClampSide(currentSide);
		}
		
		//positions
		float prevLineZ = currentZ;
		float recordedLineZ = currentZ;
		
		//generation
		while(dis > 0 && currentZ < levelLength) {
			// Captured before the new part replaces it, so the mirrored branch can grow from the
			// same pivot the new line branched from.
			OctagonPart prevOctagonPart = currentOctagonPart;
			
			if(!currentOctagonPart || jumpCounter == 3) {
				currentOctagonPart = AddPart(prevLineZ, prevLineZ + lineWidth, pivot, currentSide);
			} else if(direction == 1) {
				currentOctagonPart = AddNextPart(prevLineZ, prevLineZ + lineWidth, currentOctagonPart.GetPivot(), currentSide, true);
			} else {
				currentOctagonPart = AddNextPart(prevLineZ, prevLineZ + lineWidth, currentOctagonPart.GetPivot(), currentSide, false);
			}
			
			//add obstacle
			if(jumpCounter == 2) {
				
				// jumpCounter is 2 only on a group's second pass, after the first pass placed a
				// part, so prevOctagonPart is set. The branch takes the side opposite to
				// direction, mirroring the part just placed.
				OctagonPart obstacleParent = null;
				
				if(direction == 1) {
					obstacleParent = AddNextPart(prevLineZ, prevLineZ + lineWidth, prevOctagonPart.GetPivot(), currentSide, false);
				} else {
					obstacleParent = AddNextPart(prevLineZ, prevLineZ + lineWidth, prevOctagonPart.GetPivot(), currentSide, true);
				}
				
				// A coin flip either keeps the mirrored branch or switches to the main side part
				// as the obstacle holder.
				if(RandomInt(1) != 0) obstacleParent = currentOctagonPart;
				
				// The midpoint of the holder's Z span: a span from 100 to 156 gives 100 + 56*0.5 =
				// 128.
				float obstaclePosition = obstacleParent.GetFromPos() + (obstacleParent.GetToPos() - obstacleParent.GetFromPos()) * 0.5f;
				AddObstacle(obstaclePosition, obstacleParent.GetPivot(), obstacleParent.GetSide());
			}
			
			float by = prevLineZ + lineWidth - recordedLineZ;
			dis -= by;
			
			prevCurrentZ = currentZ;
			currentZ += by;
			
			recordedLineZ = prevLineZ + lineWidth;
			
			prevLineZ += lineWidth - lineHeight;
			
			jumpCounter--;
			
			// With no extra flip and an odd group length, the side-part order reverses from one
			// group to the next: -d then d, then d then -d.
			if(jumpCounter == 0) {
				jumpCounter = 3;
				currentSide += 4;
				
				//also reset pivot
				pivot = currentOctagonPart.GetPivot();
			}
			
			currentSide = ClampSide(currentSide);
			
			direction *= -1;
			
			if(selectedLevel >= HARD_OVERLOAD && !isEndlessMode || isEndlessMode && currentZ > 4000f) {
				lineHeight = RandomInt((int)minLineHeight);
			}
		}
		
		currentSide += 4;
		currentSide = ClampSide(currentSide);
	}
	
	/** LOO */
	private void GeneratorS0056() {
		// Groups of three as in S0055. On each group's second line there are three parallel parts:
		// the main side part, its mirror, and a straight part on prevOctagonPart's side. Two
		// different parts among them get obstacles.
		canRepeatPrevGenerator = false;
		
		int minNumberOfLines = 2;
		int maxNumberOfLines = 3;
		
		int numberOfLines = RandomInt(minNumberOfLines, maxNumberOfLines) * 3;
		
		float maxLineWidth = 80;
		float maxLineHeight = 30;
		float minLineWidth = 20;
		float minLineHeight = 2;
		
		float lineWidth = Mathf.Round(maxLineWidth - (maxLineWidth - minLineWidth) * difficultyMultiplier);
		float lineHeight = Mathf.Round(maxLineHeight - (maxLineHeight - minLineHeight) * difficultyMultiplier);
		
		// This method has no hard-mode re-roll, so lineHeight keeps its scaled value for the whole
		// run.
		int direction = RandomInt(1) * 2 - 1; //generate 1 or -1
		int jumpCounter = 3;
		float lineDist = lineWidth - lineHeight;
		float dis = (numberOfLines - 1) * lineDist + lineWidth - 5;
		
		PrepareContinuity(lineHeight);
		
		//line pivot
		Vector2 pivot = new Vector2();
		if(currentOctagonPart) {
			currentSide = currentOctagonPart.GetSide();
			pivot = currentOctagonPart.GetPivot();
			
			currentZ -= lineHeight;
			currentSide += 4;
			currentSide = ClampSide(currentSide);
		}
		
		//positions
		float prevLineZ = currentZ;
		float recordedLineZ = currentZ;
		
		//generation
		while(dis > 0 && currentZ < levelLength) {
			OctagonPart prevOctagonPart = currentOctagonPart;
			
			if(!currentOctagonPart || jumpCounter == 3) {
				currentOctagonPart = AddPart(prevLineZ, prevLineZ + lineWidth, pivot, currentSide);
			} else if(direction == 1) {
				currentOctagonPart = AddNextPart(prevLineZ, prevLineZ + lineWidth, currentOctagonPart.GetPivot(), currentSide, true);
			} else {
				currentOctagonPart = AddNextPart(prevLineZ, prevLineZ + lineWidth, currentOctagonPart.GetPivot(), currentSide, false);
			}
			
			//add obstacle
			if(jumpCounter == 2) {
				
				OctagonPart otherOctagonPart = null;
				
				if(direction == 1) {
					otherOctagonPart = AddNextPart(prevLineZ, prevLineZ + lineWidth, prevOctagonPart.GetPivot(), currentSide, false);
				} else {
					otherOctagonPart = AddNextPart(prevLineZ, prevLineZ + lineWidth, prevOctagonPart.GetPivot(), currentSide, true);
				}
				
				// A straight part from the same pivot over the same Z range as the two side parts.
				OctagonPart anotherOctagonPart = AddPart(prevLineZ, prevLineZ + lineWidth, prevOctagonPart.GetPivot(), prevOctagonPart.GetSide());
				
				//randomize obstacle parent
				int obstacleParentIndex1 = RandomInt(2);
				int obstacleParentIndex2 = RandomInt(2);
				
				// Re-rolls until the second index differs, so the two obstacles never land on the
				// same part.
				while(obstacleParentIndex2 == obstacleParentIndex1) {
					obstacleParentIndex2 = RandomInt(2);
				}
				
				OctagonPart obstacleParent = currentOctagonPart;
				if(obstacleParentIndex1 == 1) {
					obstacleParent = anotherOctagonPart;
				} else if(obstacleParentIndex1 == 2) {
					obstacleParent = otherOctagonPart;
				}
				
				//position
				float obstaclePosition = obstacleParent.GetFromPos() + (obstacleParent.GetToPos() - obstacleParent.GetFromPos()) * 0.5f;
				AddObstacle(obstaclePosition, obstacleParent.GetPivot(), obstacleParent.GetSide());
				
				obstacleParent = currentOctagonPart;
				if(obstacleParentIndex2 == 1) {
					obstacleParent = anotherOctagonPart;
				} else if(obstacleParentIndex2 == 2) {
					obstacleParent = otherOctagonPart;
				}
				
				//position
				obstaclePosition = obstacleParent.GetFromPos() + (obstacleParent.GetToPos() - obstacleParent.GetFromPos()) * 0.5f;
				AddObstacle(obstaclePosition, obstacleParent.GetPivot(), obstacleParent.GetSide());
			}
			
			float by = prevLineZ + lineWidth - recordedLineZ;
			dis -= by;
			
			prevCurrentZ = currentZ;
			currentZ += by;
			
			recordedLineZ = prevLineZ + lineWidth;
			
			prevLineZ += lineWidth - lineHeight;
			
			jumpCounter--;
			
			if(jumpCounter == 0) {
				jumpCounter = 3;
				currentSide += 4;
				
				//also reset pivot
				pivot = currentOctagonPart.GetPivot();
			}
			
			currentSide = ClampSide(currentSide);
			
			direction *= -1;
		}
		
		currentSide += 4;
		currentSide = ClampSide(currentSide);
	}
	
	/** 0 */
	private void GeneratorS0060() {
		// Each pass places a left and a right side part over the same Z span, with obstacles on
		// one of them, then a straight part after them. All parts use the pivot and side taken
		// from the previous part at the start.
		int minNumberOfLines = 1;
		int maxNumberOfLines = 3;
		
		int numberOfLines = RandomInt(minNumberOfLines, maxNumberOfLines) * 2;
		
		float maxLineWidth = 80;
		float maxLineHeight = 15;
		float minLineWidth = 40;
		float minLineHeight = 5;
		
		float lineWidth = Mathf.Round(maxLineWidth - (maxLineWidth - minLineWidth) * difficultyMultiplier);
		float lineHeight = Mathf.Round(maxLineHeight - (maxLineHeight - minLineHeight) * difficultyMultiplier);
		
		if(selectedLevel >= HARD_OVERLOAD && !isEndlessMode || isEndlessMode && currentZ > 4000f) {
			lineHeight = RandomInt((int)minLineHeight);
		}
		
		float lineDist = lineWidth - lineHeight;
		float dis = (numberOfLines - 1) * lineDist + lineWidth - 5;
		
		PrepareContinuity(lineHeight);
		
		//positions
		float prevLineZ = currentZ;
		float recordedLineZ = currentZ;
		
		//line pivot
		Vector2 pivot = new Vector2();
		if(currentOctagonPart) {
			pivot = currentOctagonPart.GetPivot();
			currentSide = currentOctagonPart.GetSide();
			// Only the line start moves back for the overlap; currentZ stays where it was.
			prevLineZ -= lineHeight;
		}
		
		//add first
		if(!currentOctagonPart) {
			currentOctagonPart = AddPart(prevLineZ, prevLineZ + lineWidth, pivot, currentSide);
			prevCurrentZ = currentZ;
			currentZ += lineWidth;
			recordedLineZ = prevLineZ + lineWidth;
			prevLineZ += lineWidth - lineHeight;
		}
		
		// This works out to lineDist either way. With a previous part, prevLineZ is currentZ -
		// lineHeight and recordedLineZ is currentZ. After a first part, prevLineZ + lineWidth
		// exceeds recordedLineZ by lineDist. Width 60 with overlap 10 gives 50.
		float dist = prevLineZ + lineWidth - recordedLineZ;
		
		// Each pass places two lines and takes 2 * dist from dis. With width 60, overlap 10 and 4
		// lines, dis = 3*50 + 60 - 5 = 205, which falls to 105, then 5, then -95, so three passes
		// run.
		while(dis > 0 && currentZ < levelLength) {
			OctagonPart nl = AddNextPart(prevLineZ, prevLineZ + lineWidth, pivot, currentSide, true);
			OctagonPart nr = AddNextPart(prevLineZ, prevLineZ + lineWidth, pivot, currentSide, false);
			
			// Obstacles split the width evenly, lineWidth / (count + 1) apart, so 2 obstacles on
			// width 60 sit 20 and 40 into the line.
			int maxNumberOfObs = RandomInt(1, 3);
			OctagonPart obstacleParent = nl;
			
			if(RandomInt(1) != 0) obstacleParent = nr;
			
			float division = lineWidth / (maxNumberOfObs + 1);
			
			for(int i = 1; i <= maxNumberOfObs; i++) {
				float position = prevLineZ + division * i;
				// The obstacle uses the chosen branch's pivot but currentSide rather than that
				// branch's own side.
				AddObstacle(position, obstacleParent.GetPivot(), currentSide);
			}
			
			dis -= dist;
			
			prevCurrentZ = currentZ;
			currentZ += dist;
			
			// The straight part placed next starts lineHeight before the side parts end.
			prevLineZ += lineWidth - lineHeight;
			
			//extra
			currentOctagonPart = AddPart(prevLineZ, prevLineZ + lineWidth, pivot, currentSide);
			
			dis -= dist;
			
			prevCurrentZ = currentZ;
			currentZ += dist;
			
			prevLineZ += lineWidth - lineHeight;
		}
	}
	
	/** 00 */
	private void GeneratorS0061() {
		// Same pass structure as S0060 but without obstacles. A coin flip halves the length of one
		// of the two side parts, so it covers only the first half of the line's Z span.
		int minNumberOfLines = 1;
		int maxNumberOfLines = 3;
		
		int numberOfLines = RandomInt(minNumberOfLines, maxNumberOfLines) * 2;
		
		float maxLineWidth = 50;
		float maxLineHeight = 15;
		float minLineWidth = 26;
		float minLineHeight = 5;
		
		float lineWidth = Mathf.Round(maxLineWidth - (maxLineWidth - minLineWidth) * difficultyMultiplier);
		float lineHeight = Mathf.Round(maxLineHeight - (maxLineHeight - minLineHeight) * difficultyMultiplier);
		
		if(selectedLevel >= HARD_OVERLOAD && !isEndlessMode || isEndlessMode && currentZ > 4000f) {
			lineHeight = RandomInt((int)minLineHeight);
		}
		
		float lineDist = lineWidth - lineHeight;
		float dis = (numberOfLines - 1) * lineDist + lineWidth - 5;
		
		PrepareContinuity(lineHeight);
		
		//positions
		float prevLineZ = currentZ;
		float recordedLineZ = currentZ;
		
		//line pivot
		Vector2 pivot = new Vector2();
		if(currentOctagonPart) {
			pivot = currentOctagonPart.GetPivot();
			currentSide = currentOctagonPart.GetSide();
			prevLineZ -= lineHeight;
		}
		
		//add first
		if(!currentOctagonPart) {
			currentOctagonPart = AddPart(prevLineZ, prevLineZ + lineWidth, pivot, currentSide);
			prevCurrentZ = currentZ;
			currentZ += lineWidth;
			recordedLineZ = prevLineZ + lineWidth;
			prevLineZ += lineWidth - lineHeight;
		}
		
		float dist = prevLineZ + lineWidth - recordedLineZ;
		
		while(dis > 0 && currentZ < levelLength) {
			float leftPos = lineWidth;
			float rightPos = lineWidth;
			
			// At difficulty 0.5 the width is 38, so one side part is 38 long and the other 19.
			if(RandomInt(1) != 0) leftPos *= 0.5f;
			else rightPos *= 0.5f;
			
			// The returned parts are not kept; only the straight parts below become
			// currentOctagonPart.
			AddNextPart(prevLineZ, prevLineZ + leftPos, pivot, currentSide, true);
			AddNextPart(prevLineZ, prevLineZ + rightPos, pivot, currentSide, false);
			
			dis -= dist;
			
			prevCurrentZ = currentZ;
			currentZ += dist;
			
			prevLineZ += lineWidth - lineHeight;
			
			//extra
			currentOctagonPart = AddPart(prevLineZ, prevLineZ + lineWidth, pivot, currentSide);
			
			dis -= dist;
			
			prevCurrentZ = currentZ;
			currentZ += dist;
			
			prevLineZ += lineWidth - lineHeight;
		}
	}
	
	/** 00O */
	private void GeneratorS0062() {
		// Like S0060, but with a single obstacle per pass at the middle of the line, on the pivot
		// of one randomly chosen side part.
		int minNumberOfLines = 1;
		int maxNumberOfLines = 3;
		
		int numberOfLines = RandomInt(minNumberOfLines, maxNumberOfLines) * 2;
		
		float maxLineWidth = 50;
		float maxLineHeight = 15;
		float minLineWidth = 20;
		float minLineHeight = 5;
		
		float lineWidth = Mathf.Round(maxLineWidth - (maxLineWidth - minLineWidth) * difficultyMultiplier);
		float lineHeight = Mathf.Round(maxLineHeight - (maxLineHeight - minLineHeight) * difficultyMultiplier);
		
		if(selectedLevel >= HARD_OVERLOAD && !isEndlessMode || isEndlessMode && currentZ > 4000f) {
			lineHeight = RandomInt((int)minLineHeight);
		}
		
		float lineDist = lineWidth - lineHeight;
		float dis = (numberOfLines - 1) * lineDist + lineWidth - 5;
		
		PrepareContinuity(lineHeight);
		
		//positions
		float prevLineZ = currentZ;
		float recordedLineZ = currentZ;
		
		//line pivot
		Vector2 pivot = new Vector2();
		if(currentOctagonPart) {
			pivot = currentOctagonPart.GetPivot();
			currentSide = currentOctagonPart.GetSide();
			prevLineZ -= lineHeight;
		}
		
		//add first
		if(!currentOctagonPart) {
			currentOctagonPart = AddPart(prevLineZ, prevLineZ + lineWidth, pivot, currentSide);
			prevCurrentZ = currentZ;
			currentZ += lineWidth;
			recordedLineZ = prevLineZ + lineWidth;
			prevLineZ += lineWidth - lineHeight;
		}
		
		float dist = prevLineZ + lineWidth - recordedLineZ;
		
		while(dis > 0 && currentZ < levelLength) {
			OctagonPart nl = AddNextPart(prevLineZ, prevLineZ + lineWidth, pivot, currentSide, true);
			OctagonPart nr = AddNextPart(prevLineZ, prevLineZ + lineWidth, pivot, currentSide, false);
			
			OctagonPart obstacleParent = nl;
			if(RandomInt(1) != 0) obstacleParent = nr;
			
			// The middle of the full line: width 35 puts it 17.5 into the line.
			float obstaclePos = prevLineZ + lineWidth * 0.5f;
			AddObstacle(obstaclePos, obstacleParent.GetPivot(), currentSide);
			
			dis -= dist;
			
			prevCurrentZ = currentZ;
			currentZ += dist;
			
			prevLineZ += lineWidth - lineHeight;
			
			//extra
			currentOctagonPart = AddPart(prevLineZ, prevLineZ + lineWidth, pivot, currentSide);
			
			dis -= dist;
			
			prevCurrentZ = currentZ;
			currentZ += dist;
			
			prevLineZ += lineWidth - lineHeight;
		}
	}
	
	/** 00O */
	private void GeneratorS0063() {
		// Chains a straight part, then a pair of side parts with one cut to 40 percent, and
		// continues from the full-length side part, so the run follows a branch instead of
		// returning to one pivot. The side index moves 4 on each pass and drops back 4 at the end.
		int minNumberOfLines = 1;
		int maxNumberOfLines = 3;
		
		int numberOfLines = RandomInt(minNumberOfLines, maxNumberOfLines) * 2;
		
		float maxLineWidth = 50;
		float maxLineHeight = 15;
		float minLineWidth = 26;
		float minLineHeight = 5;
		
		float lineWidth = Mathf.Round(maxLineWidth - (maxLineWidth - minLineWidth) * difficultyMultiplier);
		float lineHeight = Mathf.Round(maxLineHeight - (maxLineHeight - minLineHeight) * difficultyMultiplier);
		
		if(selectedLevel >= HARD_OVERLOAD && !isEndlessMode || isEndlessMode && currentZ > 4000f) {
			lineHeight = RandomInt((int)minLineHeight);
		}
		
		float lineDist = lineWidth - lineHeight;
		float dis = (numberOfLines - 1) * lineDist + lineWidth - 5;
		
		PrepareContinuity(lineHeight);
		
		//positions
		float prevLineZ = currentZ;
		float recordedLineZ = currentZ;
		
		//line pivot
		Vector2 pivot = new Vector2();
		if(currentOctagonPart) {
			pivot = currentOctagonPart.GetPivot();
			// Starts 4 side indices on from the previous part, where S0060 to S0062 keep its side.
			currentSide = currentOctagonPart.GetSide() + 4;
			currentSide = ClampSide(currentSide);
			prevLineZ -= lineHeight;
		}
		
		// With a previous part this is lineDist. With none it starts as lineWidth and is
		// recomputed once the first part exists.
		float dist = prevLineZ + lineWidth - recordedLineZ;
		
		while(dis > 0 && currentZ < levelLength) {
			//add first
			if(!currentOctagonPart) {
				// dis is not reduced for this first part; only the side-part step below reduces it
				// on this pass.
				currentOctagonPart = AddPart(prevLineZ, prevLineZ + lineWidth, pivot, currentSide);
				prevCurrentZ = currentZ;
				currentZ += lineWidth;
				recordedLineZ = prevLineZ + lineWidth;
				prevLineZ += lineWidth - lineHeight;
				dist = prevLineZ + lineWidth - recordedLineZ;
			} else {
				// A straight part from the pivot of the side part chosen on the previous pass.
				currentOctagonPart = AddPart(prevLineZ, prevLineZ + lineWidth, currentOctagonPart.GetPivot(), currentSide);
				
				dis -= dist;
				
				prevCurrentZ = currentZ;
				currentZ += dist;
				
				prevLineZ += lineWidth - lineHeight;
			}
			
			float leftPos = lineWidth;
			float rightPos = lineWidth;
			
			// On a 40-wide line, one side part is 40 long and the other 16.
			if(RandomInt(1) != 0) leftPos *= 0.4f;
			else rightPos *= 0.4f;
			
			OctagonPart nl = AddNextPart(prevLineZ, prevLineZ + leftPos, currentOctagonPart.GetPivot(), currentSide, true);
			OctagonPart nr = AddNextPart(prevLineZ, prevLineZ + rightPos, currentOctagonPart.GetPivot(), currentSide, false);
			
			// The full-length side part becomes the chain head: if the left one was shortened, the
			// run continues from the right.
			if(leftPos < lineWidth) currentOctagonPart = nr;
			else currentOctagonPart = nl;
			
			dis -= dist;
			
			prevCurrentZ = currentZ;
			currentZ += dist;
			
			prevLineZ += lineWidth - lineHeight;
			
			currentSide += 4;
			currentSide = ClampSide(currentSide);
		}
		
		// Takes off the 4 added at the end of the final pass before handing off.
		currentSide -= 4;
		currentSide = ClampSide(currentSide);
	}
	
	/** M0 */
	private void GeneratorS0070() {
		// Places short side parts, to one side or the other at random, along a span of the main
		// part, with an obstacle on the main line beside each, spaced height apart.
		int minNumberOfObstacles = 2;
		int maxNumberOfObstacles = 4;
		
		float unSymmetricWidth = 80;
		float unSymmetricMaxHeight = 40;
		// The spacing per obstacle, from 80 down to 40 with difficultyMultiplier. At 0.5 it is 60,
		// making each side part 30 long and halfObstHeight 15.
		float height = Mathf.Round(unSymmetricWidth - (unSymmetricWidth - unSymmetricMaxHeight) * difficultyMultiplier);
		float obstHeight = height * 0.5f;
		float halfObstHeight = obstHeight * 0.5f;
		
		int numberOfObstacles = RandomInt(minNumberOfObstacles, maxNumberOfObstacles);
		// Three obstacles at spacing 60 give a span of 180.
		float dis = numberOfObstacles * height;
		
		PrepareContinuity(dis - 10);
		
		Vector2 originPivot = new Vector2();
		// With no previous part, a straight part covers the whole span. With one, currentZ moves
		// back by dis so the obstacles lie along the last dis of that part, using its pivot and
		// side, and the currentZ += dis below returns to the starting value.
		if(!currentOctagonPart) {
			currentOctagonPart = AddPart(currentZ, currentZ + dis, originPivot, currentSide);
		} else {
			originPivot = currentOctagonPart.GetPivot();
			currentSide = currentOctagonPart.GetSide();
			
			currentZ -= dis;
		}
		
		// Side parts start a quarter spacing in: with spacing 60 and a span of 180 from z, they
		// cover z+15 to 45, z+75 to 105 and z+135 to 165.
		float zPos = currentZ + halfObstHeight;
		
		for(int i = 0; i < numberOfObstacles; i++) {
			// currentZ does not change inside this loop, so this check either stops it before the
			// first obstacle or not at all.
			if(currentZ > levelLength) break;
			
			int direction = RandomInt(1) * 2 - 1; //generate 1 or -1
			
			if(direction == 1) {
				AddNextPart(zPos, zPos + obstHeight, currentOctagonPart.GetPivot(), currentSide, true);
			} else {
				AddNextPart(zPos, zPos + obstHeight, currentOctagonPart.GetPivot(), currentSide, false);
			}
			
			// Placed on the main part's pivot, at the middle of the side part's Z span.
			AddObstacle(zPos + halfObstHeight, currentOctagonPart.GetPivot(), currentSide);
			
			zPos += height;
		}
		
		currentZ += dis;
		// prevCurrentZ ends a quarter spacing before the span end rather than at currentZ's
		// earlier value.
		prevCurrentZ = currentZ - halfObstHeight;
	}
	
	/** M1 */
	private void GeneratorS0071() {
		// Like S0070 with wider spacing. At each position two side parts are chained in the same
		// direction, the second from the first's pivot, and obstacles go on both the main pivot
		// and the first side part's pivot.
		int minNumberOfObstacles = 1;
		int maxNumberOfObstacles = 3;
		
		float symmetricWidth = 110;
		float symmetricMaxHeight = 70;
		// From 110 down to 70; at 0.5 the spacing is 90, so side parts are 45 long and start 22.5
		// in.
		float height = Mathf.Round(symmetricWidth - (symmetricWidth - symmetricMaxHeight) * difficultyMultiplier);
		float obstHeight = height * 0.5f;
		float halfObstHeight = obstHeight * 0.5f;
		
		int numberOfObstacles = RandomInt(minNumberOfObstacles, maxNumberOfObstacles);
		float dis = numberOfObstacles * height;
		
		PrepareContinuity(dis - 10);
		
		Vector2 originPivot = new Vector2();
		if(!currentOctagonPart) {
			currentOctagonPart = AddPart(currentZ, currentZ + dis, originPivot, currentSide);
		} else {
			originPivot = currentOctagonPart.GetPivot();
			currentSide = currentOctagonPart.GetSide();
			
			currentZ -= dis;
		}
		
		float zPos = currentZ + halfObstHeight;
		
		for(int i = 0; i < numberOfObstacles; i++) {
			if(currentZ > levelLength) break;
			
			int direction = RandomInt(1) * 2 - 1; //generate 1 or -1
			
			OctagonPart nextPart = null;
			
			if(direction == 1) {
				nextPart = AddNextPart(zPos, zPos + obstHeight, currentOctagonPart.GetPivot(), currentSide, true);
			} else {
				nextPart = AddNextPart(zPos, zPos + obstHeight, currentOctagonPart.GetPivot(), currentSide, false);
			}
			
			AddObstacle(zPos + halfObstHeight, currentOctagonPart.GetPivot(), currentSide);
			
			if(direction == 1) {
				AddNextPart(zPos, zPos + obstHeight, nextPart.GetPivot(), currentSide, true);
			} else {
				AddNextPart(zPos, zPos + obstHeight, nextPart.GetPivot(), currentSide, false);
			}
			
			AddObstacle(zPos + halfObstHeight, nextPart.GetPivot(), currentSide);
			
			zPos += height;
		}
		
		currentZ += dis;
		prevCurrentZ = currentZ - halfObstHeight;
	}
	
	/** MT */
	private void GeneratorS0073() {
		// Like S0070, plus a short side part on the opposite side, centred on each obstacle.
		int minNumberOfObstacles = 2;
		int maxNumberOfObstacles = 4;
		
		float unSymmetricWidth = 80;
		float unSymmetricMaxHeight = 40;
		float height = Mathf.Round(unSymmetricWidth - (unSymmetricWidth - unSymmetricMaxHeight) * difficultyMultiplier);
		float obstHeight = height * 0.5f;
		float halfObstHeight = obstHeight * 0.5f;
		// A sixteenth of the spacing: spacing 60 gives 3.75.
		float fourthObstHeight = halfObstHeight * 0.25f;
		
		int numberOfObstacles = RandomInt(minNumberOfObstacles, maxNumberOfObstacles);
		float dis = numberOfObstacles * height;
		
		PrepareContinuity(dis - 10);
		
		Vector2 originPivot = new Vector2();
		if(!currentOctagonPart) {
			currentOctagonPart = AddPart(currentZ, currentZ + dis, originPivot, currentSide);
		} else {
			originPivot = currentOctagonPart.GetPivot();
			currentSide = currentOctagonPart.GetSide();
			
			currentZ -= dis;
		}
		
		float zPos = currentZ + halfObstHeight;
		
		for(int i = 0; i < numberOfObstacles; i++) {
			if(currentZ > levelLength) break;
			
			int direction = RandomInt(1) * 2 - 1; //generate 1 or -1
			
			if(direction == 1) {
				AddNextPart(zPos, zPos + obstHeight, currentOctagonPart.GetPivot(), currentSide, true);
			} else {
				AddNextPart(zPos, zPos + obstHeight, currentOctagonPart.GetPivot(), currentSide, false);
			}
			
			// The opposite part spans 2 * fourthObstHeight centred on the obstacle. With spacing
			// 60 it runs from zPos+11.25 to zPos+18.75 around the obstacle at zPos+15.
			float opPos = zPos + halfObstHeight - fourthObstHeight;
			
			if(direction == 1) {
				AddNextPart(opPos, opPos + (fourthObstHeight + fourthObstHeight), currentOctagonPart.GetPivot(), currentSide, false);
			} else {
				AddNextPart(opPos, opPos + (fourthObstHeight + fourthObstHeight), currentOctagonPart.GetPivot(), currentSide, true);
			}
			
			AddObstacle(zPos + halfObstHeight, currentOctagonPart.GetPivot(), currentSide);
			
			zPos += height;
		}
		
		currentZ += dis;
		prevCurrentZ = currentZ - halfObstHeight;
	}
	
	/** W */
	private void GeneratorO0000() {
		// Chains AddOutPart pieces, each from the previous piece's pivot and side, until a
		// randomly chosen Z length is covered. direction is drawn once and never changes here. The
		// int minLineWidth and maxLineWidth act as line counts that bound that length.
		int minLineWidth = 3;
		int maxLineWidth = 13;
		float maxLineWidth2 = 80;
		float maxWallHeight = 30;
		float minLineWidth2 = 20;
		float minWallHeight = 5;
		
		float lineWidth = Mathf.Round(maxLineWidth2 - (maxLineWidth2 - minLineWidth2) * difficultyMultiplier);
		float wallHeight = Mathf.Round(maxWallHeight - (maxWallHeight - minWallHeight) * difficultyMultiplier);
		
		if(selectedLevel >= HARD_OVERLOAD && !isEndlessMode || isEndlessMode && currentZ > 4000f) {
			wallHeight = RandomInt((int)minWallHeight);
		}
		
		int direction = RandomInt(1) * 2 - 1; //generate 1 or -1
		float lineDist = lineWidth - wallHeight;
		// The bounds use S0052's length formula for 3 and 13 lines. With width 56 and wall height
		// 20, lineDist is 36 and the range is 2*36 + 51 = 123 to 12*36 + 51 = 483.
		float dis = RandomInt((int)((minLineWidth - 1) * lineDist + lineWidth - 5), (int)((maxLineWidth - 1) * lineDist + lineWidth - 5));
		
		PrepareContinuity(wallHeight);
		
		//line pivot
		Vector2 pivot = new Vector2();
		if(currentOctagonPart) {
			// Steps back by the wall height so the first piece overlaps the previous part.
			currentZ -= wallHeight;
			
			currentSide = currentOctagonPart.GetSide();
			pivot = currentOctagonPart.GetPivot();
		}
		
		//positions
		float prevLineZ = currentZ;
		float recordedLineZ = currentZ;
		
		//generation
		while(dis > 0 && currentZ < levelLength) {
			OctagonPart prevOctagonPart = null;
			
			// AddOutPart takes its side from the current part instead of currentSide, so each
			// piece is placed relative to the one before it.
			if(!currentOctagonPart) {
				prevOctagonPart = AddPart(prevLineZ, prevLineZ + lineWidth, pivot, currentSide);
			} else if(direction == 1) {
				prevOctagonPart = AddOutPart(prevLineZ, prevLineZ + lineWidth, currentOctagonPart.GetPivot(), currentOctagonPart.GetSide(), true);
			} else {
				prevOctagonPart = AddOutPart(prevLineZ, prevLineZ + lineWidth, currentOctagonPart.GetPivot(), currentOctagonPart.GetSide(), false);
			}
			
			// The new piece becomes the chain head for the next pass and for the next generator.
			currentOctagonPart = prevOctagonPart;
			
			// Same step accounting as S0052: lineWidth on the first pass, lineWidth - wallHeight
			// after that.
			float by = prevLineZ + lineWidth - recordedLineZ;
			dis -= by;
			
			prevCurrentZ = currentZ;
			currentZ += by;
			
			recordedLineZ = prevLineZ + lineWidth;
			
			prevLineZ += lineWidth - wallHeight;
			
			if(selectedLevel >= HARD_OVERLOAD && !isEndlessMode || isEndlessMode && currentZ > 4000f) {
				wallHeight = RandomInt((int)minWallHeight);
			}
		}
	}
	
	/** E0 */
	private void GeneratorO0001() {
		// O0000 with turns: direction holds for a run whose length is drawn from RandomInt(3, 6),
		// then flips and a new run length is drawn.
		int minLineWidth = 3;
		int maxLineWidth = 13;
		float maxLineWidth2 = 80;
		float maxWallHeight = 30;
		float minLineWidth2 = 20;
		float minWallHeight = 5;
		
		float lineWidth = Mathf.Round(maxLineWidth2 - (maxLineWidth2 - minLineWidth2) * difficultyMultiplier);
		float wallHeight = Mathf.Round(maxWallHeight - (maxWallHeight - minWallHeight) * difficultyMultiplier);
		
		if(selectedLevel >= HARD_OVERLOAD && !isEndlessMode || isEndlessMode && currentZ > 4000f) {
			wallHeight = RandomInt((int)minWallHeight);
		}
		
		int direction = RandomInt(1) * 2 - 1; //generate 1 or -1
		int jumpCounter = RandomInt(3, 6);
		float lineDist = lineWidth - wallHeight;
		float dis = RandomInt((int)((minLineWidth - 1) * lineDist + lineWidth - 5), (int)((maxLineWidth - 1) * lineDist + lineWidth - 5));
		
		PrepareContinuity(wallHeight);
		
		//line pivot
		Vector2 pivot = new Vector2();
		if(currentOctagonPart) {
			currentSide = currentOctagonPart.GetSide();
			pivot = currentOctagonPart.GetPivot();
			
			currentZ -= wallHeight;
		}
		
		//positions
		float prevLineZ = currentZ;
		float recordedLineZ = currentZ;
		
		//generation
		while(dis > 0 && currentZ < levelLength) {
			OctagonPart prevOctagonPart = null;
			
			if(!currentOctagonPart) {
				prevOctagonPart = AddPart(prevLineZ, prevLineZ + lineWidth, pivot, currentSide);
			} else if(direction == 1) {
				prevOctagonPart = AddOutPart(prevLineZ, prevLineZ + lineWidth, currentOctagonPart.GetPivot(), currentOctagonPart.GetSide(), true);
			} else {
				prevOctagonPart = AddOutPart(prevLineZ, prevLineZ + lineWidth, currentOctagonPart.GetPivot(), currentOctagonPart.GetSide(), false);
			}
			
			currentOctagonPart = prevOctagonPart;
			
			// Counts down once per piece; at zero, the next piece goes the other way.
			jumpCounter--;
			
			if(jumpCounter == 0) {
				jumpCounter = RandomInt(3, 6);
				direction *= -1;
			}
			
			float by = prevLineZ + lineWidth - recordedLineZ;
			dis -= by;
			
			prevCurrentZ = currentZ;
			currentZ += by;
			
			recordedLineZ = prevLineZ + lineWidth;
			
			prevLineZ += lineWidth - wallHeight;
			
			// Re-rolled each pass in hard play, so the step and the number of pieces that fit in
			// dis can change mid-run.
			if(selectedLevel >= HARD_OVERLOAD && !isEndlessMode || isEndlessMode && currentZ > 4000f) {
				wallHeight = RandomInt((int)minWallHeight);
			}
		}
	}
}
