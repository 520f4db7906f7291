using UnityEngine;

public partial class OctagonGenerator : MonoBehaviour
{
    private enum GeneratorVariant
    {
        // each part will be fit to the previous one in a straight way
        Classic = 0,
        
        // each part will be fit to the pivot of the previous part 
        // changing the side of the pivot between the neighboring ones
        // and make the new part side to be this side
        SideMove = 1,
        
        // each part will be fit to the pivot of the pivot part in opposite way
        Opposite = 2
    }

    /// <summary>
    /// Builds pairs of wall parts, each new part starting where the previous one ends minus
    /// partThickness, so neighbours overlap by partThickness along Z.
    /// </summary>
    private void Generator1054()
    {
        // here we choose the main generator type
        GeneratorVariant generatorVariant = (GeneratorVariant)RandomInt(2);
        // Keeps this generator from being chosen twice in a row; the flag is read by the caller
        // that picks generators.
        canRepeatPrevGenerator = false;

        // the number of 'elements' of the level,
        // each 'element' consists of two parts and one block between them
        int minElementsCount = 4;
        int maxElementsCount = 4;
        // Min and max are equal, so this is always 4 * 2 = 8 parts.
        int elementsToGo = RandomInt(minElementsCount, maxElementsCount) * 2;

        // the source part length
        float sourcePartLength = 80f;

        // the source part thickness
        float sourcePartThickness = 30f;
        
        // the destination part length
        float destPartLength = 25f;

        // the destination part thickness
        float destPartThickness = 5f;
        
        // overall part length
        float partLength = Mathf.Round(sourcePartLength - (sourcePartLength - destPartLength) * difficultyMultiplier);

        // part thickness
        float partThickness = Mathf.Round(sourcePartThickness - (sourcePartThickness - destPartThickness) * difficultyMultiplier);
        
        // used to get a continuous series of "one of two" parts
        int oneOfTwo = RandomInt(1) * 2 - 1;

        // counts the parts of the current pair
        int pairCounter = 2;

        // the width of the segment between two adjacent parts
        float delta = partLength - partThickness;

        // how much length we should reduce from the level length?
        float elementsToGoDecrease = (elementsToGo - 1) * delta + partLength - 5f;

        // prepare the first part continuity if necessary
        PrepareContinuity(partThickness);

        // Pivot stays at the origin when there is no previous part, so the first part is centred
        // on the tunnel axis.
        Vector2 pivot = new Vector2();

        // When a previous part exists, the first new part is joined to it by starting it
        // partThickness earlier and turning it to the opposite side.
        if (currentOctagonPart)
        {
            currentSide = currentOctagonPart.GetSide();            
            
            pivot = currentOctagonPart.GetPivot();
            currentZ -= partThickness;

            // current side is the opposite one and the next side will be the same
            currentSide += 4;
            // ClampSide keeps the side within the eight octagon faces, for example 6 + 4 = 10
            // wraps to 2.
            currentSide = ClampSide(currentSide);
        }

        // make all necessary parts
        float partFromPos = currentZ;
        float prevPartToPos = currentZ;

        // Stops at whichever comes first, the planned span or the level end, so the last element
        // can be cut short.
        while (elementsToGoDecrease > 0f && currentZ < levelLength)
        {
            // make the first part
            if (generatorVariant == GeneratorVariant.Classic)
            {
                // simply fit it after the previous one
                currentOctagonPart = AddPart(partFromPos, partFromPos + partLength, pivot, currentSide);
            }
            else if (generatorVariant == GeneratorVariant.SideMove)
            {
                // The first part of each pair, or the very first part, is placed on the carried
                // pivot and side; only the second part of a pair is fitted to its predecessor.
                if (!currentOctagonPart || pairCounter == 2)
                {
                    currentOctagonPart = AddPart(partFromPos, partFromPos + partLength, pivot, currentSide);
                }
                else
                {                                                        
                    // oneOfTwo alternates between +1 and -1, which sets the direction AddNextPart
                    // turns.
                    if (oneOfTwo == 1)
                        currentOctagonPart = AddNextPart(partFromPos, partFromPos + partLength, currentOctagonPart.GetPivot(), currentOctagonPart.GetSide(), true);
                    else
                        currentOctagonPart = AddNextPart(partFromPos, partFromPos + partLength, currentOctagonPart.GetPivot(), currentOctagonPart.GetSide(), false);
                }                
            }
            else
            {
                if (!currentOctagonPart || pairCounter == 2)
                {
                    currentOctagonPart = AddPart(partFromPos, partFromPos + partLength, pivot, currentSide);
                }
                else
                {
                    if (oneOfTwo == 1)
                        currentOctagonPart = AddOutPart(partFromPos, partFromPos + partLength, currentOctagonPart.GetPivot(), currentOctagonPart.GetSide(), true);
                    else
                        currentOctagonPart = AddOutPart(partFromPos, partFromPos + partLength, currentOctagonPart.GetPivot(), currentOctagonPart.GetSide(), false);
                }
            }

            // recalculate the current Z to the end of vertical block between two parts
            float loopDelta = partFromPos + partLength - prevPartToPos;
            // loopDelta counts only the new Z covered past the previous part's end, so the overlap
            // is not counted twice. With partLength 80 and thickness 30, the first pass adds 80
            // and later passes add 50.
            elementsToGoDecrease -= loopDelta;

            prevCurrentZ = currentZ;
            currentZ += loopDelta;
            prevPartToPos = partFromPos + partLength;
            
            // re-set the beginning of the new part post-movement
            partFromPos += partLength - partThickness;

            // get the next generator variant and decrease the parts counter
            generatorVariant = (GeneratorVariant)RandomInt(2);
            // After two parts, the side is flipped by four faces and oneOfTwo is restored, so the
            // next pair begins facing the opposite way.
            pairCounter--;
            // The flip here and the one in the pair-reset branch cancel, so the next pair starts
            // with the same oneOfTwo as the current pair.
            oneOfTwo *= -1;

            // remember the previous pivot and rotation
            pivot = currentOctagonPart.GetPivot();
            currentSide = currentOctagonPart.GetSide();

            if (pairCounter == 0)
            {
                // create the last part with the opposite rotation direction
                pairCounter = 2;
                currentSide += 4;
                oneOfTwo *= -1;

            } else if (generatorVariant == GeneratorVariant.Classic)
            {
                // Only a Classic next part is turned one face here; the other variants take their
                // turn from AddNextPart or AddOutPart.
                currentSide += oneOfTwo;
            }
            
            currentSide = ClampSide(currentSide);
        }

        // Leaves currentSide set to the last placed part, for the next generator.
        currentSide = currentOctagonPart.GetSide();
    }

    // divine stuff
    private void Generator1060()
    {
        // Each element places an internal part and an external part side by side at the same Z,
        // each on a different variant, then a plain part that continues along the carried pivot.
        GeneratorVariant generatorVariant = GeneratorVariant.Classic;

        // the number of 'elements' of the level,
        // each 'element' consists of two parts and one block between them
        int minElementsCount = 1;
        int maxElementsCount = 3;
        // RandomInt(1, 3) * 2 gives 2, 4 or 6, if RandomInt includes both bounds.
        int elementsToGo = RandomInt(minElementsCount, maxElementsCount) * 2;

        // the source part length
        float sourcePartLength = 80f;

        // the source part thickness
        float sourcePartThickness = 15f;

        // the destination part length
        float destPartLength = 40f;

        // the destination part thickness
        float destPartThickness = 5f;

        // overall part length
        float partLength = Mathf.Round(sourcePartLength - (sourcePartLength - destPartLength) * difficultyMultiplier);

        // part thickness
        float partThickness = Mathf.Round(sourcePartThickness - (sourcePartThickness - destPartThickness) * difficultyMultiplier);
        
        // the width of the segment between two adjacent parts
        float delta = partLength - partThickness;

        // how much length we should reduce from the level length?
        float elementsToGoDecrease = (elementsToGo - 1) * delta + partLength - 5f;

        // prepare the first part continuity if necessary
        PrepareContinuity(partThickness);

        // make all necessary parts
        float partFromPos = currentZ;
        float prevPartToPos = currentZ;

        Vector2 pivot = new Vector2();

        // ensure continuity with the current octagon part
        if (currentOctagonPart)
        {
            pivot = currentOctagonPart.GetPivot();
            currentSide = currentOctagonPart.GetSide();
            // When continuing from an existing part, the loop's first parts start partThickness
            // before currentZ so they overlap it.
            partFromPos -= partThickness;
        }
        else
        {            
            // With no previous part, a starting part is laid first so the split has something to
            // branch from.
            currentOctagonPart = AddPart(partFromPos, partFromPos + partLength, pivot, currentSide);

            prevCurrentZ = currentZ;
            currentZ += partLength;

            prevPartToPos = partFromPos + partLength;
            partFromPos += partLength - partThickness;
        }

        // loopDelta is worked out once and reused for both advances in each pass. It equals delta
        // (partLength - partThickness), because both paths leave partFromPos exactly that far
        // behind prevPartToPos.
        float loopDelta = partFromPos + partLength - prevPartToPos;

        while (elementsToGoDecrease > 0f && currentZ < levelLength)
        {
            generatorVariant = (GeneratorVariant)RandomInt(2);

            // make internal and external parts
            OctagonPart internalPart = null;
            OctagonPart externalPart = null;

            if (generatorVariant == GeneratorVariant.Classic)
            {
                int newInternalSide = currentSide + 1;
                newInternalSide = ClampSide(newInternalSide);

                // simply fit it after the previous one
                internalPart = AddPart(partFromPos, partFromPos + partLength, pivot, newInternalSide);
            }
            else if (generatorVariant == GeneratorVariant.SideMove)
            {
                internalPart = AddNextPart(partFromPos, partFromPos + partLength, pivot, currentSide, true);
            }
            else
            {
                internalPart = AddOutPart(partFromPos, partFromPos + partLength, pivot, currentSide, true);
            }

            // choose the other generator variant
            GeneratorVariant nextGeneratorVariant = (GeneratorVariant)RandomInt(2);
            // Repeats the draw until the external part uses a different variant from the internal
            // part, so the two branches never take the same shape.
            while (nextGeneratorVariant == generatorVariant)
            {
                nextGeneratorVariant = (GeneratorVariant)RandomInt(2);
            }
            generatorVariant = nextGeneratorVariant;

            // make internal and external parts
            if (generatorVariant == GeneratorVariant.Classic)
            {
                // simply fit it after the previous one
                int newExternalSide = currentSide - 1;
                newExternalSide = ClampSide(newExternalSide);

                externalPart = AddPart(partFromPos, partFromPos + partLength, pivot, newExternalSide);
            }
            else if (generatorVariant == GeneratorVariant.SideMove)
            {
                externalPart = AddNextPart(partFromPos, partFromPos + partLength, pivot, currentSide, false);
            }
            else
            {
                externalPart = AddOutPart(partFromPos, partFromPos + partLength, pivot, currentSide, false);
            }

            // add one or more obstacles
            int obstaclesNum = RandomInt(1, 3);
            // Every obstacle in one element sits on the same branch, chosen at random.
            OctagonPart randomPart = (RandomInt(1) == 0) ? internalPart : externalPart;
            // Obstacles are spaced evenly inside the part, away from its ends. For partLength 60
            // and 2 obstacles, they sit at 20 and 40 past partFromPos.
            float partBlockLength = partLength / (obstaclesNum + 1);
            for (int i = 1; i <= obstaclesNum; i++)
            {
                float obstaclePos = partFromPos + partBlockLength * i;
                AddObstacle(obstaclePos, randomPart.GetPivot(), randomPart.GetSide());

            }


            // recalculate the current Z to the end of vertical block between two parts
            elementsToGoDecrease -= loopDelta;
            // Z moves forward twice per pass, once for the split pair and once for the following
            // plain part, so elementsToGoDecrease drops by 2 * loopDelta.
            prevCurrentZ = currentZ;
            currentZ += loopDelta;

            // re-set the beginning of the new part post-movement
            partFromPos += partLength - partThickness;

            // create the next internal part
            currentOctagonPart = AddPart(partFromPos, partFromPos + partLength, pivot, currentSide);

            // recalculate the current Z to the end of vertical block between two parts
            elementsToGoDecrease -= loopDelta;
            prevCurrentZ = currentZ;
            currentZ += loopDelta;

            // re-set the beginning of the new part post-movement
            partFromPos += partLength - partThickness;
        }
    }

    // more obstacles!
    private void Generator1070()
    {
        // Lays one long base part, then short side parts each carrying an obstacle, spaced
        // partLength apart.
        GeneratorVariant generatorVariant = (GeneratorVariant)RandomInt(2);
        
        // the number of 'obstacles'
        int minElementsCount = 2;
        int maxElementsCount = 4;

        // big part length
        float bigPartLength = 80f;

        // small part length
        float smallPartLength = 40f;

        // part length
        float partLength = Mathf.Round(bigPartLength - (bigPartLength - smallPartLength) * difficultyMultiplier);

        // part thickness
        float partThickness = partLength * 0.5f;

        // part offset
        float partOffset = partThickness * 0.5f;

        int obstaclesNum = RandomInt(minElementsCount, maxElementsCount);
        // For example, 3 obstacles at partLength 60 give totalLength 180.
        float totalLength = obstaclesNum * partLength;

        // prepare the first part continuity if necessary
        PrepareContinuity(totalLength - 10f);

        // ensure continuity with the current octagon part
        Vector2 pivot = new Vector2();

        if (!currentOctagonPart)
        {
            // With no previous part, the base part covers the whole span from currentZ.
            currentOctagonPart = AddPart(currentZ, currentZ + totalLength, pivot, currentSide);
        }
        else
        {
            pivot = currentOctagonPart.GetPivot();
            currentSide = currentOctagonPart.GetSide();
            // With a previous part, currentZ is moved back by the whole span so the obstacles sit
            // over that part; this is undone by the += totalLength after the loop.
            currentZ -= totalLength;
        }

        // With partLength 60, the thickness is 30 and the offset 15, so each side part covers
        // [Z+15, Z+45] and its obstacle sits at Z+30, the part's centre.
        float partFromPos = currentZ + partOffset;
        for (int i = 0; i < obstaclesNum; i++)
        {
            // currentZ does not change inside the loop, so this check is only met before the first
            // pass.
            if (currentZ > levelLength)
            {
                break;
            }

            if (generatorVariant == GeneratorVariant.Classic)
            {
                int oneOfTwo = RandomInt(1) * 2 - 1;
                int newOctagonSide = currentSide + oneOfTwo;
                newOctagonSide = ClampSide(newOctagonSide);

                // simply fit it after the previous one
                AddPart(partFromPos, partFromPos + partThickness, pivot, newOctagonSide);
            }
            else if (generatorVariant == GeneratorVariant.SideMove)
            {
                int oneOfTwo = RandomInt(1) * 2 - 1;
                if (oneOfTwo == 1)
                    AddNextPart(partFromPos, partFromPos + partThickness, currentOctagonPart.GetPivot(), currentSide, true);
                else
                    AddNextPart(partFromPos, partFromPos + partThickness, currentOctagonPart.GetPivot(), currentSide, false);
            }
            else
            {
                int oneOfTwo = RandomInt(1) * 2 - 1;
                if (oneOfTwo == 1)
                    AddOutPart(partFromPos, partFromPos + partThickness, currentOctagonPart.GetPivot(), currentSide, true);
                else
                    AddOutPart(partFromPos, partFromPos + partThickness, currentOctagonPart.GetPivot(), currentSide, false);
            }

            // add one obstacle
            AddObstacle(partFromPos + partOffset, pivot, currentSide);
            
            // recalculate the current Z to the end of vertical block between two parts
            partFromPos += partLength;            
            generatorVariant = (GeneratorVariant)RandomInt(2);
        }

        // Moves past the span and sets prevCurrentZ partOffset behind the new end.
        currentZ += totalLength;
        prevCurrentZ = currentZ - partOffset;
    }

    // Random patterns
    private void Generator2000()
    {
        // Obstacle density: there are 4 elements when continuing from an existing part and 5 when
        // starting fresh.
        int minElementsCount = 4;
        int maxElementsCount = 4;

        if (!currentOctagonPart)
        {
            minElementsCount = 5;
            maxElementsCount = 5;
        }

        // the source part length
        float sourcePartLength = 80f;

        // the source part thickness
        float sourcePartThickness = 30f;

        // the destination part length
        float destPartLength = 20f;

        // the destination part thickness
        float destPartThickness = 5f;

        // overall part length
        float partLength = Mathf.Round(sourcePartLength - (sourcePartLength - destPartLength) * difficultyMultiplier);

        // part thickness
        float partThickness = Mathf.Round(sourcePartThickness - (sourcePartThickness - destPartThickness) * difficultyMultiplier);

        // the width of the segment between two adjacent parts
        float delta = partLength - partThickness;

        // how much length we should reduce from the level length?
        float elementsToGoDecrease = RandomInt((int)((minElementsCount - 1) * delta + partLength - 5f), (int)((maxElementsCount - 1) * delta + partLength - 5f));

        // prepare the first part continuity if necessary
        PrepareContinuity(partThickness);

        Vector2 pivot = new Vector2();

        if (currentOctagonPart)
        {
            currentSide = currentOctagonPart.GetSide();            
            pivot = currentOctagonPart.GetPivot();
            // Starts partThickness early so the first new part overlaps the previous part.
            currentZ -= partThickness;
        }

        // make all necessary parts
        float partFromPos = currentZ;
        float prevPartToPos = currentZ;

        int counter = 0;
        OctagonPart prev = currentOctagonPart;
        bool turnRight = true;


        while (elementsToGoDecrease > 0f && currentZ < levelLength)
        {
            OctagonPart newPartA = null;
            OctagonPart newPartB = null;
            OctagonPart newPartC = null;

            if (!currentOctagonPart)
            {
                newPartA = AddPart(partFromPos, partFromPos + partLength, pivot, currentSide);
                newPartB = newPartA;
            }
            else
            {            
                // Each step branches from the current part one way and from the part before it the
                // other way. On the step where counter reaches 3, the second branch is skipped.
                newPartA = AddNextPart(partFromPos, partFromPos + partLength, currentOctagonPart.GetPivot(), currentOctagonPart.GetSide(), turnRight);
                
                if (counter != 3)
                    newPartB = AddNextPart(partFromPos, partFromPos + partLength, prev.GetPivot(), prev.GetSide(), !turnRight);

                counter++;
                if (counter == 2)
                {
                    // On the second step a third branch is added and the turn direction flips for
                    // the steps that follow.
                    newPartC = AddNextPart(partFromPos, partFromPos + partLength, currentOctagonPart.GetPivot(), currentOctagonPart.GetSide(), !turnRight);
                    turnRight = !turnRight;
                }
            }

            // Obstacles are placed only when counter is 2. Both clauses check the same counter
            // value, so one of them always holds.
            if (minElementsCount == 4 && counter == 2 || maxElementsCount == 5 && counter == 2)
            {
                int firstBranch = RandomInt(2);
                int secondBranch = RandomInt(2);

                // Picks two different branches from A, B and C, so two obstacles never share a
                // branch at the same Z.
                while (secondBranch == firstBranch)
                    secondBranch = RandomInt(2);


                OctagonPart obstaclePart = newPartA;
                if (firstBranch == 1)
                    obstaclePart = newPartB;
                else if (firstBranch == 2)
                    obstaclePart = newPartC;

                // Both obstacles sit at the middle of the part, on different branches.
                float offset = partLength * 0.5f + partFromPos; 
                AddObstacle(offset, obstaclePart.GetPivot(), obstaclePart.GetSide());

                obstaclePart = newPartA;
                if (secondBranch == 1)
                    obstaclePart = newPartB;
                else if (secondBranch == 2)
                    obstaclePart = newPartC;

                AddObstacle(offset, obstaclePart.GetPivot(), obstaclePart.GetSide());
            }


            currentOctagonPart = newPartA;
            // prev takes B, which is null when counter is 3; it is only read again while counter
            // is 3, where B is skipped.
            prev = newPartB;

            // recalculate the current Z to the end of vertical block between two parts
            float loopDelta = partFromPos + partLength - prevPartToPos;
            elementsToGoDecrease -= loopDelta;

            
            prevCurrentZ = currentZ;
            currentZ += loopDelta;
            prevPartToPos = partFromPos + partLength;
            
            // re-set the beginning of the new part post-movement
            partFromPos += partLength - partThickness;

            // On hard levels, or in endless mode past Z 4000, the overlap becomes random and can
            // be zero, so the joins become irregular.
            if (selectedLevel >= HARD_OVERLOAD && !isEndlessMode || isEndlessMode && currentZ > 4000)
                partThickness = RandomInt((int)destPartThickness);
        }
    }
}
