/*
 * Builds tunnel segments out of OctagonPart pieces, each placed on a side index around a shared
 * pivot and spanning a z range, sometimes with obstacles added on a side. The methods share class
 * state: currentZ (where the next segment starts), currentSide and currentOctagonPart (the piece
 * the next segment continues from), prevCurrentZ, levelLength, and difficultyMultiplier, which
 * moves every length from its max value at 0 to its min value at 1. Most methods first let
 * CallGeneratorVariant take over, and all call PrepareContinuity before reading
 * currentOctagonPart. They then loop until a random length budget, repeatZ, runs out or currentZ
 * reaches levelLength. Each finishes by leaving currentOctagonPart and currentSide set for the
 * next generator.
 */
using UnityEngine;

public partial class OctagonGenerator : MonoBehaviour
{
    /// <summary>
    /// Lays pairs of parts on neighbouring sides. Each pair starts partZ - spaceZ after the
    /// previous one, so consecutive pairs overlap by spaceZ in z, and each pair begins four side
    /// indices on from the previous pair's second side.
    /// </summary>
    private void Generator0020()
    {
        // When CallGeneratorVariant returns true for this id, the rest of the pattern is skipped.
        if (CallGeneratorVariant("0020"))
            return;

        int minCount = 2;
        int maxCount = 4;

        float maxPartZ = 80;
        float maxSpaceZ = 15;
        float minPartZ = 35;
        float minSpaceZ = 5;

        // Linear blend from the max value at difficultyMultiplier 0 to the min value at 1, rounded
        // with Mathf.Round. At 0.5, partZ = round(80 - 45 × 0.5) = round(57.5) = 58 and spaceZ =
        // 15 - 10 × 0.5 = 10.
        float partZ = Mathf.Round(maxPartZ - (maxPartZ - minPartZ) * difficultyMultiplier);
        float spaceZ = Mathf.Round(maxSpaceZ - (maxSpaceZ - minSpaceZ) * difficultyMultiplier);

        // Maps a RandomInt(1) result of 0 to -1 and 1 to +1; this is the direction the second part
        // of each pair steps from the first.
        int sideDir = RandomInt(1) * 2 - 1;

        // minZ is how far each pair after the first advances currentZ.
        float minZ = partZ - spaceZ;
        // With partZ 58 and spaceZ 10, minZ is 48 and the range is 101..197. The first pair uses
        // 58 and later pairs 48 each, so 101 runs out after two pairs (101 - 106 = -5) and 197
        // after four (197 - 58 - 3 × 48 = -5). The -5 makes the last wanted pair push repeatZ
        // below zero.
        float repeatZ = RandomInt((int)(((minCount - 1) * minZ) + partZ - 5), (int)(((maxCount - 1) * minZ) + partZ - 5));

        // PrepareContinuity runs before currentOctagonPart and its pivot are read below.
        PrepareContinuity(0);

        Vector2 pivot = new Vector2();
        // With an incoming part, the segment starts spaceZ before currentZ so the first pair
        // overlaps it, around the same pivot and four side indices from the incoming side.
        // Otherwise pivot stays the zero vector and currentSide is used as it is.
        if (currentOctagonPart)
        {
            currentSide = currentOctagonPart.GetSide();
            pivot = currentOctagonPart.GetPivot();
            currentZ -= spaceZ;

            currentSide += 4;
            currentSide = ClampSide(currentSide);

        }

        // fromPos is where the next pair starts and beginFromPos is where the previous pair ended,
        // so their difference measures the new length each pair adds.
        float fromPos = currentZ;
        float beginFromPos = currentZ;
        OctagonPart part1 = null;
        OctagonPart part2 = null;
        // Stops when the budget is spent or the segment has reached levelLength, whichever comes
        // first.
        while (repeatZ > 0 && currentZ < levelLength)
        {
            part1 = AddPart(fromPos, fromPos + partZ, pivot, currentSide);

            currentSide += sideDir;
            currentSide = ClampSide(currentSide);

            part2 = AddPart(fromPos, fromPos + partZ, pivot, currentSide);

            // On the first pass beginFromPos equals fromPos, so lastPartZ = partZ. On later passes
            // fromPos has moved partZ - spaceZ past the old start while beginFromPos is the old
            // end, so lastPartZ = partZ - spaceZ. For example, with currentZ 90, partZ 58 and
            // spaceZ 10, the pairs cover 90..148 and then 138..196, and currentZ goes to 148 and
            // then 196.
            float lastPartZ = fromPos + partZ - beginFromPos;
            repeatZ -= lastPartZ;
            currentZ += lastPartZ;

            prevCurrentZ = currentZ;

            beginFromPos = fromPos + partZ;
            fromPos += partZ - spaceZ;

            // The next pair begins four side indices away from this pair's second side.
            currentSide += 4;
            currentSide = ClampSide(currentSide);
        }

        // Undoes the last +4, so currentSide is the side of the final part2.
        currentSide -= 4;
        currentSide = ClampSide(currentSide);

        // Picks which part of the last pair continues the track. Choosing part1 also steps
        // currentSide back by sideDir onto part1's side, so currentSide names the chosen part's
        // side. If the loop never ran, both parts are null and currentOctagonPart is set to null.
        if (RandomInt(1) != 0)
        {
            currentOctagonPart = part1;
            currentSide -= sideDir;
            currentSide = ClampSide(currentSide);
        }
        else
        {
            currentOctagonPart = part2;
        }
    }

    /// <summary>
    /// Builds rings of eight parts, one per side index 0..7, each partZ long. The incoming part is
    /// stretched through the ring instead of being duplicated on its side, and a random side of the
    /// finished ring becomes the next incoming part. This method has no CallGeneratorVariant check.
    /// </summary>
    private void Generator0030()
    {
        int minCount = 2;
        int maxCount = 4;

        float maxPartZ = 50;
        float maxSpaceZ = 20;
        float minPartZ = 40;
        float minSpaceZ = 15;

        float partZ = Mathf.Round(maxPartZ - (maxPartZ - minPartZ) * difficultyMultiplier);
        float spaceZ = Mathf.Round(maxSpaceZ - (maxSpaceZ - minSpaceZ) * difficultyMultiplier);

        // Each ring is charged a full stepZ, although currentZ advances only partZ per ring.
        float stepZ = partZ + spaceZ;

        // The range is minCount × stepZ - 5 to maxCount × stepZ - 5, which gives two to four
        // rings. At difficulty 0 (partZ 50, spaceZ 20), stepZ is 70 and the range is 135..275; 135
        // ends after two rings (135 - 140 = -5) and 275 after four (275 - 280 = -5).
        float repeatZ = RandomInt((int)(minCount * stepZ - 5), (int)(maxCount * stepZ - 5));

        // parts holds the ring being built, indexed by side, so parts[currentSide] can be looked
        // up once the ring is complete.
        OctagonPart[] parts = new OctagonPart[8];
        for (int i = 7; i >= 0; i--)
        {
            parts[i] = null;
        }

        while (repeatZ > 0 && currentZ < levelLength)
        {
            // Called on every ring with spaceZ - 10 (10 at difficulty 0, 5 at 1), before
            // currentOctagonPart and its pivot are read.
            PrepareContinuity(spaceZ - 10);

            Vector2 pivot = new Vector2();
            if (currentOctagonPart)
            {
                pivot = currentOctagonPart.GetPivot();
                // Extends the kept part by partZ so it runs through this ring on its own side; the
                // loop below then skips that side.
                currentOctagonPart.SetToPos(currentOctagonPart.GetToPos() + partZ);
            }

            for (int i = 7; i >= 0; i--)
            {
                OctagonPart part = null;
                // Every side gets a new part from currentZ to currentZ + partZ except the side the
                // kept part already covers. That slot stores the kept part, so all eight entries
                // are filled.
                if (!currentOctagonPart || currentOctagonPart.GetSide() != i)
                {
                    part = AddPart(currentZ, currentZ + partZ, pivot, i);
                    parts[i] = part;
                }
                else
                {
                    parts[i] = currentOctagonPart;
                }
            }

            // The randomly chosen ring piece becomes currentOctagonPart and is the one stretched
            // on the next pass.
            currentSide = RandomInt(7);
            currentOctagonPart = parts[currentSide];

            repeatZ = repeatZ - (partZ + spaceZ);
            currentZ += partZ;

            prevCurrentZ = currentZ;
        }
    }

    /// <summary>
    /// Builds the same rings as Generator0030 plus a second carried piece on another random side.
    /// That piece is stretched by partZ + spaceZ on each ring and gets an obstacle on its side half
    /// a spaceZ before currentZ, so two sides continue from ring to ring and one of them carries an
    /// obstacle.
    /// </summary>
    private void Generator0031()
    {
        int minCount = 2;
        int maxCount = 4;

        float maxPartZ = 50;
        float maxSpaceZ = 20;
        float minPartZ = 40;
        float minSpaceZ = 15;

        float partZ = Mathf.Round(maxPartZ - (maxPartZ - minPartZ) * difficultyMultiplier);
        float spaceZ = Mathf.Round(maxSpaceZ - (maxSpaceZ - minSpaceZ) * difficultyMultiplier);

        float stepZ = partZ + spaceZ;

        float repeatZ = RandomInt((int)(minCount * stepZ - 5), (int)(maxCount * stepZ - 5));

        OctagonPart[] parts = new OctagonPart[8];
        for (int i = 7; i >= 0; i--)
        {
            parts[i] = null;
        }

        // carriedPart starts null, so the first ring gets no obstacle and reuses at most the
        // incoming part.
        OctagonPart carriedPart = null;

        while (repeatZ > 0 && currentZ < levelLength)
        {
            PrepareContinuity(spaceZ - 10);

            Vector2 pivot = new Vector2();
            if (currentOctagonPart)
            {
                pivot = currentOctagonPart.GetPivot();
                currentOctagonPart.SetToPos(currentOctagonPart.GetToPos() + partZ);
            }

            if (carriedPart)
            {
                // carriedPart is stretched by a full step (partZ + spaceZ) so it bridges the gap the
                // other sides leave.
                carriedPart.SetToPos(carriedPart.GetToPos() + partZ + spaceZ);

                // For example, with spaceZ 20 and currentZ 500 the obstacle sits at 490, on the
                // carried part's side and at the pivot read above.
                float obstacleZ = currentZ - spaceZ * 0.5f;
                AddObstacle(obstacleZ, pivot, carriedPart.GetSide());
            }

            // Sides owned by either continuing piece reuse that piece; every other side gets a
            // fresh part.
            for (int i = 7; i >= 0; i--)
            {
                OctagonPart part = null;
                if (!currentOctagonPart || currentOctagonPart.GetSide() != i)
                {
                    if (!carriedPart || carriedPart.GetSide() != i)
                    {
                        part = AddPart(currentZ, currentZ + partZ, pivot, i);
                        parts[i] = part;
                    }
                    else
                    {
                        // Only reached when carriedPart owns side i; the later check lets
                        // currentOctagonPart win if both share the side.
                        if (carriedPart && carriedPart.GetSide() == i)
                        {
                            parts[i] = carriedPart;
                        }
                        if (currentOctagonPart && currentOctagonPart.GetSide() == i)
                        {
                            parts[i] = currentOctagonPart;
                        }
                    }
                }
                else
                {
                    if (carriedPart && carriedPart.GetSide() == i)
                    {
                        parts[i] = carriedPart;
                    }
                    if (currentOctagonPart && currentOctagonPart.GetSide() == i)
                    {
                        parts[i] = currentOctagonPart;
                    }
                }
            }

            currentSide = RandomInt(7);
            currentOctagonPart = parts[currentSide];

            // Redrawn until it differs from currentSide, so carriedPart and currentOctagonPart are
            // always on different sides.
            int carriedSide = RandomInt(7);
            while (carriedSide == currentSide)
            {
                carriedSide = RandomInt(7);
            }
            // carriedPart is taken from the ring just built, so on the next pass it is the piece
            // that gets stretched and given the obstacle.
            carriedPart = parts[carriedSide];

            repeatZ = repeatZ - (partZ + spaceZ);
            currentZ += partZ;

            prevCurrentZ = currentZ;
        }
    }

    /// <summary>
    /// Same as Generator0031, except the carried piece is not a second random pick. It is the piece
    /// four side indices from the newly chosen currentSide.
    /// </summary>
    private void Generator0032()
    {
        int minCount = 2;
        int maxCount = 4;

        float maxPartZ = 50;
        float maxSpaceZ = 20;
        float minPartZ = 40;
        float minSpaceZ = 15;

        float partZ = Mathf.Round(maxPartZ - (maxPartZ - minPartZ) * difficultyMultiplier);
        float spaceZ = Mathf.Round(maxSpaceZ - (maxSpaceZ - minSpaceZ) * difficultyMultiplier);

        float stepZ = partZ + spaceZ;

        float repeatZ = RandomInt((int)(minCount * stepZ - 5), (int)(maxCount * stepZ - 5));

        OctagonPart[] parts = new OctagonPart[8];
        for (int i = 7; i >= 0; i--)
        {
            parts[i] = null;
        }

        OctagonPart carriedPart = null;

        while (repeatZ > 0 && currentZ < levelLength)
        {
            PrepareContinuity(spaceZ - 10);

            Vector2 pivot = new Vector2();
            if (currentOctagonPart)
            {
                pivot = currentOctagonPart.GetPivot();
                currentOctagonPart.SetToPos(currentOctagonPart.GetToPos() + partZ);
            }

            if (carriedPart)
            {
                carriedPart.SetToPos(carriedPart.GetToPos() + partZ + spaceZ);

                float obstacleZ = currentZ - spaceZ * 0.5f;
                AddObstacle(obstacleZ, pivot, carriedPart.GetSide());
            }

            for (int i = 7; i >= 0; i--)
            {
                OctagonPart part = null;
                if (!currentOctagonPart || currentOctagonPart.GetSide() != i)
                {
                    if (!carriedPart || carriedPart.GetSide() != i)
                    {
                        part = AddPart(currentZ, currentZ + partZ, pivot, i);
                        parts[i] = part;
                    }
                    else
                    {
                        if (carriedPart && carriedPart.GetSide() == i)
                        {
                            parts[i] = carriedPart;
                        }
                        if (currentOctagonPart && currentOctagonPart.GetSide() == i)
                        {
                            parts[i] = currentOctagonPart;
                        }
                    }
                }
                else
                {
                    if (carriedPart && carriedPart.GetSide() == i)
                    {
                        parts[i] = carriedPart;
                    }
                    if (currentOctagonPart && currentOctagonPart.GetSide() == i)
                    {
                        parts[i] = currentOctagonPart;
                    }
                }
            }

            currentSide = RandomInt(7);
            currentOctagonPart = parts[currentSide];

            // The carried side is currentSide + 4 passed through ClampSide; that part gets the
            // stretch and the obstacle on the next ring.
            int carriedSide = currentSide + 4;
            carriedSide = ClampSide(carriedSide);
            carriedPart = parts[carriedSide];

            repeatZ = repeatZ - (partZ + spaceZ);
            currentZ += partZ;

            prevCurrentZ = currentZ;
        }
    }

    /// <summary>
    /// Places a band of rowCount obstacle rows across two adjacent parts: part1 (the incoming part,
    /// or a new one) and a new part sideDir away. The obstacle alternates between the two sides
    /// from row to row.
    /// </summary>
    private void Generator0040()
    {
        if (CallGeneratorVariant("0040"))
            return;

        float maxSpaceZ = 40;
        float maxRowZ = 20;
        float minSpaceZ = 20;
        float minRowZ = 10;

        // At difficulty 0, spaceZ is 40 and rowZ is 20; at 1 they are 20 and 10. For
        // difficultyMultiplier in 0..1, spaceZ - rowZ stays at least 10, so the last row at rowZ +
        // (rowCount - 1) × spaceZ falls before the band's end at rowCount × spaceZ.
        float spaceZ = Mathf.Round(maxSpaceZ - (maxSpaceZ - minSpaceZ) * difficultyMultiplier);
        float rowZ = Mathf.Round(maxRowZ - (maxRowZ - minRowZ) * difficultyMultiplier);

        int sideDir = RandomInt(1) * 2 - 1;
        // allRowZ, the band length, is rowCount × spaceZ. For example, 3 rows at spaceZ 40 give
        // 120.
        int rowCount = RandomInt(2, 5);
        // Decides whether the first obstacle goes on part1's side (true) or on the neighbouring
        // side (false).
        bool sideType = RandomInt(1) != 0;

        float allRowZ = rowCount * spaceZ;

        Vector2 pivot = new Vector2();

        PrepareContinuity(allRowZ);

        // With an incoming part, the band starts allRowZ before currentZ on that part's side and
        // pivot, and the incoming part itself serves as part1 without being stretched.
        if (currentOctagonPart)
        {
            currentZ -= allRowZ;

            currentSide = currentOctagonPart.GetSide();
            pivot = currentOctagonPart.GetPivot();
        }

        OctagonPart part1 = null;
        OctagonPart part2 = null;

        int partSide = currentSide;

        if (!currentOctagonPart)
        {
            // Without an incoming part, part1 is a new piece on currentSide covering the band.
            part1 = AddPart(currentZ, currentZ + allRowZ, pivot, currentSide);
        }
        else
        {
            part1 = currentOctagonPart;
        }

        currentSide += sideDir;
        currentSide = ClampSide(currentSide);

        if (!sideType)
        {
            partSide = currentSide;
        }

        // part2 is always new, on the side sideDir from part1, spanning the same z band.
        part2 = AddPart(currentZ, currentZ + allRowZ, pivot, currentSide);

        float obstacleZ = currentZ + rowZ;
        // Toggling sideType before each move makes partSide swing back and forth: from part2's
        // side it steps -sideDir onto part1's side, and from part1's side +sideDir onto part2's.
        // For example, 3 rows starting at z 100 with rowZ 20 and spaceZ 40 put obstacles at 120,
        // 160 and 200 on alternating sides.
        for (int i=0; i<rowCount; i++)
        {
            AddObstacle(obstacleZ, pivot, partSide);

            sideType = !sideType;
            if (sideType)
            {
                partSide -= sideDir;
            }
            else
            {
                partSide += sideDir;
            }
            partSide = ClampSide(partSide);

            obstacleZ += spaceZ;
        }

        // When an incoming part existed, this cancels the earlier subtraction, so currentZ ends at
        // its value after PrepareContinuity. Otherwise currentZ advances by allRowZ.
        currentZ += allRowZ;
        prevCurrentZ = currentZ;

        // Same hand-off as in Generator0020: choosing part1 moves currentSide back onto part1's
        // side.
        if (RandomInt(1) != 0)
        {
            currentOctagonPart = part1;
            currentSide -= sideDir;
            currentSide = ClampSide(currentSide);
        }
        else
        {
            currentOctagonPart = part2;
        }
    }

    /// <summary>
    /// Builds the same band as Generator0040, but each row's obstacle side is chosen by its own
    /// coin flip, so consecutive rows can land on the same side.
    /// </summary>
    private void Generator0041()
    {
        if (CallGeneratorVariant("0041"))
            return;

        float maxSpaceZ = 40;
        float maxRowZ = 20;
        float minSpaceZ = 20;
        float minRowZ = 10;

        float spaceZ = Mathf.Round(maxSpaceZ - (maxSpaceZ - minSpaceZ) * difficultyMultiplier);
        float rowZ = Mathf.Round(maxRowZ - (maxRowZ - minRowZ) * difficultyMultiplier);

        int sideDir = RandomInt(1) * 2 - 1;
        int rowCount = RandomInt(2, 5);

        float allRowZ = rowCount * spaceZ;

        Vector2 pivot = new Vector2();

        PrepareContinuity(allRowZ);

        if (currentOctagonPart)
        {
            currentZ -= allRowZ;

            currentSide = currentOctagonPart.GetSide();
            pivot = currentOctagonPart.GetPivot();
        }

        OctagonPart part1 = null;
        OctagonPart part2 = null;

        if (!currentOctagonPart)
        {
            part1 = AddPart(currentZ, currentZ + allRowZ, pivot, currentSide);
        }
        else
        {
            part1 = currentOctagonPart;
        }

        currentSide += sideDir;
        currentSide = ClampSide(currentSide);

        part2 = AddPart(currentZ, currentZ + allRowZ, pivot, currentSide);

        float obstacleZ = currentZ + rowZ;
        for (int i = 0; i < rowCount; i++)
        {
            // Sides are read from the parts themselves, so a row follows part1's side even when
            // part1 is the incoming part.
            int partSide = part1.GetSide();
            if (RandomInt(1) != 0)
            {
                partSide = part2.GetSide();
            }
            AddObstacle(obstacleZ, pivot, partSide);
            obstacleZ += spaceZ;
        }

        currentZ += allRowZ;
        prevCurrentZ = currentZ;

        if (RandomInt(1) != 0)
        {
            currentOctagonPart = part1;
            currentSide -= sideDir;
            currentSide = ClampSide(currentSide);
        }
        else
        {
            currentOctagonPart = part2;
        }
    }

    /// <summary>
    /// Builds a zig-zag run of single parts alternating between two neighbouring sides. Each part
    /// starts partZ - spaceZ after the previous one, so neighbours overlap by spaceZ.
    /// </summary>
    private void Generator0050()
    {
        if (CallGeneratorVariant("0050"))
            return;

        int minCount = 2;
        int maxCount = 4;

        float maxPartZ = 80;
        float maxSpaceZ = 30;
        float minPartZ = 20;
        float minSpaceZ = 5;

        float partZ = Mathf.Round(maxPartZ - (maxPartZ - minPartZ) * difficultyMultiplier);
        float spaceZ = Mathf.Round(maxSpaceZ - (maxSpaceZ - minSpaceZ) * difficultyMultiplier);
        // Grouped as (selectedLevel >= HARD_OVERLOAD and not endless) or (endless and currentZ >
        // 4000). In that case spaceZ becomes RandomInt(5), and it is redrawn after every part, so
        // the overlap varies; stepZ and repeatZ below still use the value drawn here.
        if (selectedLevel >= HARD_OVERLOAD && !isEndlessMode || isEndlessMode && currentZ > 4000)
        {
            spaceZ = RandomInt((int)minSpaceZ);
        }

        int sideDir = RandomInt(1) * 2 - 1;

        float stepZ = partZ - spaceZ;
        // Same budget scheme as Generator0020: the first part uses partZ and each later part
        // stepZ, and the -5 makes the last wanted part push repeatZ below zero. This gives 2 to 4
        // parts while spaceZ stays fixed.
        float repeatZ = RandomInt((int)(((minCount - 1) * stepZ) + partZ - 5), (int)(((maxCount - 1) * stepZ) + partZ - 5));

        PrepareContinuity(spaceZ);

        Vector2 pivot = new Vector2();
        if (currentOctagonPart)
        {
            currentSide = currentOctagonPart.GetSide();
            pivot = currentOctagonPart.GetPivot();
            currentZ -= spaceZ;

            // Starts one sideDir step from the incoming side P and flips sideDir, so the first
            // move inside the loop returns to P; the parts go on P+d, P, P+d and so on.
            currentSide += sideDir;
            currentSide = ClampSide(currentSide);

            sideDir *= -1;
        }

        float fromPos = currentZ;
        float beginFromPos = currentZ;
        while (repeatZ > 0 && currentZ < levelLength)
        {
            currentOctagonPart = AddPart(fromPos, fromPos + partZ, pivot, currentSide);

            float lastPartZ = fromPos + partZ - beginFromPos;
            repeatZ -= lastPartZ;
            // Here prevCurrentZ keeps the value currentZ had before this part's advance.
            prevCurrentZ = currentZ;
            currentZ += lastPartZ;

            beginFromPos = fromPos + partZ;
            fromPos += partZ - spaceZ;

            currentSide += sideDir;
            currentSide = ClampSide(currentSide);

            sideDir *= -1;

            if (selectedLevel >= HARD_OVERLOAD && !isEndlessMode || isEndlessMode && currentZ > 4000)
            {
                spaceZ = RandomInt((int)minSpaceZ);
            }
        }
        // After the loop, currentSide has already moved one step past the last part and sideDir
        // has been flipped, so adding sideDir once more puts currentSide back on
        // currentOctagonPart's side.
        currentSide += sideDir;
        currentSide = ClampSide(currentSide);
    }

    /// <summary>
    /// Builds groups of three parts on sides A, A+d, A, then jumps four side indices and repeats
    /// the group leaning the other way (A+4, A+4-d, A+4). Neighbouring parts overlap by spaceZ. It
    /// also clears canRepeatPrevGenerator.
    /// </summary>
    private void Generator0051()
    {
        if (CallGeneratorVariant("0051"))
            return;

        canRepeatPrevGenerator = false;

        //repeat count
        int minCount = 2;
        int maxCount = 3;
        // A multiple of three, so a run that is not cut short by levelLength ends on a full group.
        int repeatCount = RandomInt(minCount, maxCount) * 3;

        float maxPartZ = 80;
        float maxSpaceZ = 30;
        float minPartZ = 20;
        float minSpaceZ = 5;

        float partZ = Mathf.Round(maxPartZ - (maxPartZ - minPartZ) * difficultyMultiplier);
        float spaceZ = Mathf.Round(maxSpaceZ - (maxSpaceZ - minSpaceZ) * difficultyMultiplier);
        if (selectedLevel >= HARD_OVERLOAD && !isEndlessMode || isEndlessMode && currentZ > 4000)
        {
            spaceZ = RandomInt((int)minSpaceZ);
        }

        int sideDir = RandomInt(1) * 2 - 1;

        int sideCount = 3;
        float stepZ = (partZ - spaceZ);
        // Sized for exactly repeatCount parts. With partZ 80, spaceZ 30 and repeatCount 6, repeatZ
        // = 5 × 50 + 80 - 5 = 325; the parts use 80 and then 50 each, leaving -5 after the sixth.
        // A redrawn spaceZ changes each step and so can change the count.
        float repeatZ = ((repeatCount - 1) * stepZ) + partZ - 5;

        PrepareContinuity(spaceZ);

        Vector2 pivot = new Vector2();
        if (currentOctagonPart)
        {
            currentSide = currentOctagonPart.GetSide();
            pivot = currentOctagonPart.GetPivot();
            currentZ -= spaceZ;

            // The first group starts four side indices from the incoming part's side.
            currentSide += 4;
            currentSide = ClampSide(currentSide);
        }

        float fromPos = currentZ;
        float beginFromPos = currentZ;

        while (repeatZ > 0 && currentZ < levelLength)
        {
            currentOctagonPart = AddPart(fromPos, fromPos + partZ, pivot, currentSide);

            float lastPartZ = fromPos + partZ - beginFromPos;
            repeatZ -= lastPartZ;
            prevCurrentZ = currentZ;
            currentZ += lastPartZ;

            beginFromPos = fromPos + partZ;
            fromPos += partZ - spaceZ;

            // sideCount counts down the parts left in the group. The +4 jump happens after the
            // third part, and the sideDir flip below runs in both branches.
            sideCount--;
            if (sideCount == 0)
            {
                sideCount = 3;
                currentSide += 4;
            }
            else
            {
                currentSide += sideDir;
            }
            currentSide = ClampSide(currentSide);

            sideDir *= -1;

            if (selectedLevel >= HARD_OVERLOAD && !isEndlessMode || isEndlessMode && currentZ > 4000)
            {
                spaceZ = RandomInt((int)minSpaceZ);
            }
        }
        // When the loop ended right after a group's third part, this undoes that final jump, so
        // currentSide matches currentOctagonPart's side.
        currentSide += 4;
        currentSide = ClampSide(currentSide);
    }

    /// <summary>
    /// Like Generator0051, but the extra sideDir flip at each group change cancels the regular
    /// flip. Every group therefore leans the same way: A, A+d, A, then A+4, A+4+d, A+4.
    /// </summary>
    private void Generator0052()
    {
        if (CallGeneratorVariant("0052"))
            return;

        canRepeatPrevGenerator = false;

        //repeat count
        int minCount = 2;
        int maxCount = 3;
        int repeatCount = RandomInt(minCount, maxCount) * 3;

        float maxPartZ = 80;
        float maxSpaceZ = 30;
        float minPartZ = 20;
        float minSpaceZ = 5;

        float partZ = Mathf.Round(maxPartZ - (maxPartZ - minPartZ) * difficultyMultiplier);
        float spaceZ = Mathf.Round(maxSpaceZ - (maxSpaceZ - minSpaceZ) * difficultyMultiplier);
        if (selectedLevel >= HARD_OVERLOAD && !isEndlessMode || isEndlessMode && currentZ > 4000)
        {
            spaceZ = RandomInt((int)minSpaceZ);
        }

        int sideDir = RandomInt(1) * 2 - 1;

        int sideCount = 3;
        float stepZ = (partZ - spaceZ);
        float repeatZ = ((repeatCount - 1) * stepZ) + partZ - 5;

        PrepareContinuity(spaceZ);

        Vector2 pivot = new Vector2();
        if (currentOctagonPart)
        {
            currentSide = currentOctagonPart.GetSide();
            pivot = currentOctagonPart.GetPivot();
            currentZ -= spaceZ;

            currentSide += 4;
            currentSide = ClampSide(currentSide);
        }

        float fromPos = currentZ;
        float beginFromPos = currentZ;

        while (repeatZ > 0 && currentZ < levelLength)
        {
            currentOctagonPart = AddPart(fromPos, fromPos + partZ, pivot, currentSide);

            float lastPartZ = fromPos + partZ - beginFromPos;
            repeatZ -= lastPartZ;
            prevCurrentZ = currentZ;
            currentZ += lastPartZ;

            beginFromPos = fromPos + partZ;
            fromPos += partZ - spaceZ;

            sideCount--;
            if (sideCount == 0)
            {
                sideCount = 3;
                currentSide += 4;
                // Together with the flip after this if/else, this leaves sideDir unchanged across
                // a group boundary.
                sideDir *=  -1;
            }
            else
            {
                currentSide += sideDir;
            }
            currentSide = ClampSide(currentSide);

            sideDir *= -1;

            if (selectedLevel >= HARD_OVERLOAD && !isEndlessMode || isEndlessMode && currentZ > 4000)
            {
                spaceZ = RandomInt((int)minSpaceZ);
            }
        }
        currentSide += 4;
        currentSide = ClampSide(currentSide);
    }

    /// <summary>
    /// Builds pairs of parts on neighbouring sides, A then A+d. The next pair starts four indices
    /// from A+d and steps d again (A+d+4, A+2d+4), so the pairs drift one side further with each
    /// jump.
    /// </summary>
    private void Generator0053()
    {
        if (CallGeneratorVariant("0053"))
            return;

        canRepeatPrevGenerator = false;

        //repeat count
        int minCount = 2;
        int maxCount = 4;
        // Always even, so a run that is not cut short ends on a full pair.
        int repeatCount = RandomInt(minCount, maxCount) * 2;

        float maxPartZ = 80;
        float maxSpaceZ = 30;
        float minPartZ = 25;
        float minSpaceZ = 5;

        float partZ = Mathf.Round(maxPartZ - (maxPartZ - minPartZ) * difficultyMultiplier);
        float spaceZ = Mathf.Round(maxSpaceZ - (maxSpaceZ - minSpaceZ) * difficultyMultiplier);
        if (selectedLevel >= HARD_OVERLOAD && !isEndlessMode || isEndlessMode && currentZ > 4000)
        {
            spaceZ = RandomInt((int)minSpaceZ);
        }

        int sideDir = RandomInt(1) * 2 - 1;

        int sideCount = 2;
        float stepZ = (partZ - spaceZ);
        // Same part-count budget as Generator0051, applied to pairs instead of triples.
        float repeatZ = ((repeatCount - 1) * stepZ) + partZ - 5;

        PrepareContinuity(spaceZ);

        Vector2 pivot = new Vector2();
        if (currentOctagonPart)
        {
            currentSide = currentOctagonPart.GetSide();
            pivot = currentOctagonPart.GetPivot();
            currentZ -= spaceZ;

            currentSide += 4;
            currentSide = ClampSide(currentSide);
        }

        float fromPos = currentZ;
        float beginFromPos = currentZ;
        while (repeatZ > 0 && currentZ < levelLength)
        {
            currentOctagonPart = AddPart(fromPos, fromPos + partZ, pivot, currentSide);

            float lastPartZ = fromPos + partZ - beginFromPos;
            repeatZ -= lastPartZ;
            prevCurrentZ = currentZ;
            currentZ += lastPartZ;

            beginFromPos = fromPos + partZ;
            fromPos += partZ - spaceZ;

            sideCount--;
            if (sideCount == 0)
            {
                sideCount = 2;
                currentSide += 4;
            }
            else
            {
                currentSide += sideDir;
            }
            currentSide = ClampSide(currentSide);

            sideDir *= -1;

            if (selectedLevel >= HARD_OVERLOAD && !isEndlessMode || isEndlessMode && currentZ > 4000)
            {
                spaceZ = RandomInt((int)minSpaceZ);
            }
        }
        // Undoes the final +4 jump when the loop stopped right after a pair, so currentSide
        // matches the last part's side.
        currentSide += 4;
        currentSide = ClampSide(currentSide);
    }

    /// <summary>
    /// Builds pairs of parts with no random count range, since minCount equals maxCount. The extra
    /// flip at each pair change makes the pairs run A, A+d, then A+d+4, A+4, then four further on
    /// back through the same pattern.
    /// </summary>
    private void Generator0054()
    {
        if (CallGeneratorVariant("0054"))
            return;

        canRepeatPrevGenerator = false;

        //repeat count
        int minCount = 4;
        int maxCount = 4;
        int repeatCount = RandomInt(minCount, maxCount) * 2;

        float maxPartZ = 80;
        float maxSpaceZ = 30;
        float minPartZ = 25;
        float minSpaceZ = 5;

        float partZ = Mathf.Round(maxPartZ - (maxPartZ - minPartZ) * difficultyMultiplier);
        float spaceZ = Mathf.Round(maxSpaceZ - (maxSpaceZ - minSpaceZ) * difficultyMultiplier);
        if (selectedLevel >= HARD_OVERLOAD && !isEndlessMode || isEndlessMode && currentZ > 4000)
        {
            spaceZ = RandomInt((int)minSpaceZ);
        }

        int sideDir = RandomInt(1) * 2 - 1;

        int sideCount = 2;
        float stepZ = (partZ - spaceZ);
        float repeatZ = ((repeatCount - 1) * stepZ) + partZ - 5;

        PrepareContinuity(spaceZ);

        Vector2 pivot = new Vector2();
        if (currentOctagonPart)
        {
            currentSide = currentOctagonPart.GetSide();
            pivot = currentOctagonPart.GetPivot();
            currentZ -= spaceZ;

            currentSide += 4;
            currentSide = ClampSide(currentSide);
        }

        float fromPos = currentZ;
        float beginFromPos = currentZ;
        while (repeatZ > 0 && currentZ < levelLength)
        {
            currentOctagonPart = AddPart(fromPos, fromPos + partZ, pivot, currentSide);

            float lastPartZ = fromPos + partZ - beginFromPos;
            repeatZ -= lastPartZ;
            prevCurrentZ = currentZ;
            currentZ += lastPartZ;

            beginFromPos = fromPos + partZ;
            fromPos += partZ - spaceZ;

            sideCount--;
            if (sideCount == 0)
            {
                sideCount = 2;
                currentSide += 4;
                // Together with the flip below, this keeps sideDir unchanged at a pair change,
                // which is what sends the second pair back toward A+4.
                sideDir *= -1;
            }
            else
            {
                currentSide += sideDir;
            }
            currentSide = ClampSide(currentSide);

            sideDir *= -1;

            if (selectedLevel >= HARD_OVERLOAD && !isEndlessMode || isEndlessMode && currentZ > 4000)
            {
                spaceZ = RandomInt((int)minSpaceZ);
            }
        }

        // Reads the side straight from the last part instead of undoing a jump, so currentSide
        // matches currentOctagonPart wherever the loop stopped.
        currentSide = currentOctagonPart.GetSide();
    }

    /// <summary>
    /// Builds triples as in Generator0051, but the middle part of each group gets a twin on the far
    /// side of the group's main side. One of the two, chosen by coin flip, receives an obstacle at
    /// its midpoint.
    /// </summary>
    private void Generator0055()
    {
        if (CallGeneratorVariant("0055"))
            return;

        canRepeatPrevGenerator = false;

        //repeat count
        int minCount = 2;
        int maxCount = 3;
        int repeatCount = RandomInt(minCount, maxCount) * 3;

        float maxPartZ = 80;
        float maxSpaceZ = 30;
        float minPartZ = 20;
        float minSpaceZ = 2;

        float partZ = Mathf.Round(maxPartZ - (maxPartZ - minPartZ) * difficultyMultiplier);
        float spaceZ = Mathf.Round(maxSpaceZ - (maxSpaceZ - minSpaceZ) * difficultyMultiplier);
        if (selectedLevel >= HARD_OVERLOAD && !isEndlessMode || isEndlessMode && currentZ > 4000)
        {
            // minSpaceZ is 2 in this method, so in the hard case the overlap comes from
            // RandomInt(2).
            spaceZ = RandomInt((int)minSpaceZ);
        }

        int sideDir = RandomInt(1) * 2 - 1;

        int sideCount = 3;
        float stepZ = (partZ - spaceZ);
        float repeatZ = ((repeatCount - 1) * stepZ) + partZ - 5;

        PrepareContinuity(spaceZ);

        Vector2 pivot = new Vector2();
        if (currentOctagonPart)
        {
            currentSide = currentOctagonPart.GetSide();
            pivot = currentOctagonPart.GetPivot();
            currentZ -= spaceZ;

            currentSide += 4;
            currentSide = ClampSide(currentSide);
        }

        float fromPos = currentZ;
        float beginFromPos = currentZ;

        while (repeatZ > 0 && currentZ < levelLength)
        {
            currentOctagonPart = AddPart(fromPos, fromPos + partZ, pivot, currentSide);

            // sideCount is 2 on the middle part of each group. There currentSide is A+d and
            // sideDir has already flipped to -d, so side3Add = A - d, mirroring the middle part
            // around A.
            if (sideCount == 2)
            {
                int side3Add = currentSide + sideDir + sideDir;
                side3Add = ClampSide(side3Add);

                OctagonPart twinPart = AddPart(fromPos, fromPos + partZ, pivot, side3Add);

                OctagonPart obstaclePart = twinPart;
                if (RandomInt(1) != 0)
                {
                    obstaclePart = currentOctagonPart;
                }
                // Midpoint of the chosen part; for example, a part from 100 to 160 gets its
                // obstacle at 130.
                float obstacleZ = obstaclePart.GetFromPos() + ((obstaclePart.GetToPos() - obstaclePart.GetFromPos()) * 0.5f);
                AddObstacle(obstacleZ, obstaclePart.GetPivot(), obstaclePart.GetSide());
            }

            float lastPartZ = fromPos + partZ - beginFromPos;
            repeatZ -= lastPartZ;
            prevCurrentZ = currentZ;
            currentZ += lastPartZ;

            beginFromPos = fromPos + partZ;
            fromPos += partZ - spaceZ;

            sideCount--;
            if (sideCount == 0)
            {
                sideCount = 3;
                currentSide += 4;
            }
            else
            {
                currentSide += sideDir;
            }
            currentSide = ClampSide(currentSide);

            sideDir *= -1;

            if (selectedLevel >= HARD_OVERLOAD && !isEndlessMode || isEndlessMode && currentZ > 4000)
            {
                spaceZ = RandomInt((int)minSpaceZ);
            }
        }

        currentSide += 4;
        currentSide = ClampSide(currentSide);
    }

    /// <summary>
    /// Like Generator0055 but without the hard-mode spaceZ override. The middle of each group is
    /// widened to three neighbouring sides (A+d, A, A-d), and two different ones of the three get a
    /// midpoint obstacle, leaving one without.
    /// </summary>
    private void Generator0056()
    {
        if (CallGeneratorVariant("0056"))
            return;

        canRepeatPrevGenerator = false;

        //repeat count
        int minCount = 2;
        int maxCount = 3;
        int repeatCount = RandomInt(minCount, maxCount) * 3;

        float maxPartZ = 80;
        float maxSpaceZ = 30;
        float minPartZ = 20;
        float minSpaceZ = 2;

        float partZ = Mathf.Round(maxPartZ - (maxPartZ - minPartZ) * difficultyMultiplier);
        float spaceZ = Mathf.Round(maxSpaceZ - (maxSpaceZ - minSpaceZ) * difficultyMultiplier);

        int sideDir = RandomInt(1) * 2 - 1;

        int sideCount = 3;
        float stepZ = (partZ - spaceZ);
        float repeatZ = ((repeatCount - 1) * stepZ) + partZ - 5;

        PrepareContinuity(spaceZ);

        Vector2 pivot = new Vector2();
        if (currentOctagonPart)
        {
            currentSide = currentOctagonPart.GetSide();
            pivot = currentOctagonPart.GetPivot();
            currentZ -= spaceZ;

            currentSide += 4;
            currentSide = ClampSide(currentSide);
        }

        float fromPos = currentZ;
        float beginFromPos = currentZ;

        while (repeatZ > 0 && currentZ < levelLength)
        {
            currentOctagonPart = AddPart(fromPos, fromPos + partZ, pivot, currentSide);

            if (sideCount == 2)
            {
                // With sideDir already flipped to -d on the middle part, side2Add is A and
                // side3Add is A - d.
                int side2Add = currentSide + sideDir;
                side2Add = ClampSide(side2Add);

                int side3Add = currentSide + sideDir + sideDir;
                side3Add = ClampSide(side3Add);

                OctagonPart oneSideOverPart = AddPart(fromPos, fromPos + partZ, pivot, side2Add);
                OctagonPart twoSidesOverPart = AddPart(fromPos, fromPos + partZ, pivot, side3Add);

                // 0 selects the middle part, 1 oneSideOverPart and 2 twoSidesOverPart. The second
                // pick is redrawn until it differs, so the two obstacles never land on the same
                // part.
                int whichObstacle = RandomInt(2);

                int whichSecondObstacle = RandomInt(2);
                while (whichSecondObstacle == whichObstacle)
                {
                    whichSecondObstacle = RandomInt(2);
                }

                OctagonPart obstaclePart = currentOctagonPart;
                if(whichObstacle == 1)
                {
                    obstaclePart = oneSideOverPart;
                }
                else if (whichObstacle == 2)
                {
                    obstaclePart = twoSidesOverPart;
                }
                float obstacleZ = obstaclePart.GetFromPos() + ((obstaclePart.GetToPos() - obstaclePart.GetFromPos()) * 0.5f);
                AddObstacle(obstacleZ, obstaclePart.GetPivot(), obstaclePart.GetSide());

                obstaclePart = currentOctagonPart;
                if (whichSecondObstacle == 1)
                {
                    obstaclePart = oneSideOverPart;
                }
                else if (whichSecondObstacle == 2)
                {
                    obstaclePart = twoSidesOverPart;
                }
                obstacleZ = obstaclePart.GetFromPos() + ((obstaclePart.GetToPos() - obstaclePart.GetFromPos()) * 0.5f);
                AddObstacle(obstacleZ, obstaclePart.GetPivot(), obstaclePart.GetSide());
            }

            float lastPartZ = fromPos + partZ - beginFromPos;
            repeatZ -= lastPartZ;
            prevCurrentZ = currentZ;
            currentZ += lastPartZ;

            beginFromPos = fromPos + partZ;
            fromPos += partZ - spaceZ;

            sideCount--;
            if (sideCount == 0)
            {
                sideCount = 3;
                currentSide += 4;
            }
            else
            {
                currentSide += sideDir;
            }
            currentSide = ClampSide(currentSide);

            sideDir *= -1;
        }

        currentSide += 4;
        currentSide = ClampSide(currentSide);
    }

    /// <summary>
    /// Builds a corridor that alternates two kinds of piece. First comes a pair of flanking parts
    /// on the sides either side of currentSide, with RandomInt(1, 3) evenly spaced obstacles on one
    /// of them; then a single part on currentSide. Each piece starts partZ - spaceZ after the last.
    /// </summary>
    private void Generator0060()
    {
        if (CallGeneratorVariant("0060"))
            return;

        int minCount = 1;
        int maxCount = 3;
        // Each loop pass builds two pieces and charges repeatZ twice, which is why the count is
        // doubled.
        int repeatCount = RandomInt(minCount, maxCount) * 2;

        float maxPartZ = 80;
        float maxSpaceZ = 15;
        float minPartZ = 40;
        float minSpaceZ = 5;

        float partZ = Mathf.Round(maxPartZ - (maxPartZ - minPartZ) * difficultyMultiplier);
        float spaceZ = Mathf.Round(maxSpaceZ - (maxSpaceZ - minSpaceZ) * difficultyMultiplier);
        if (selectedLevel >= HARD_OVERLOAD && !isEndlessMode || isEndlessMode && currentZ > 4000)
        {
            spaceZ = RandomInt((int)minSpaceZ);
        }

        float stepZ = partZ - spaceZ;
        float repeatZ = ((repeatCount - 1) * stepZ) + partZ - 5;

        PrepareContinuity(spaceZ);

        float fromPos = currentZ;
        float beginFromPos = currentZ;

        Vector2 pivot = new Vector2();
        if (currentOctagonPart)
        {
            pivot = currentOctagonPart.GetPivot();
            currentSide = currentOctagonPart.GetSide();
            // With an incoming part, building starts spaceZ before currentZ on its side, so the
            // first flanking pair overlaps it.
            fromPos -= spaceZ;
        }

        if (!currentOctagonPart)
        {
            // Without an incoming part, an opening part is built on currentSide before the first
            // flanking pair.
            currentOctagonPart = AddPart(fromPos, fromPos + partZ, pivot, currentSide);

            prevCurrentZ = currentZ;
            currentZ += partZ;
            beginFromPos = fromPos + partZ;
            fromPos += partZ - spaceZ;
        }

        int upSide = currentSide - 1;
        upSide = ClampSide(upSide);

        int downSide = currentSide + 1;
        downSide = ClampSide(downSide);

        // Both start branches give lastPartZ = partZ - spaceZ. With an incoming part, fromPos is
        // pulled back by spaceZ while beginFromPos stays at currentZ. Without one, the opening
        // part moves beginFromPos to its end and fromPos to partZ - spaceZ past its start.
        float lastPartZ = fromPos + partZ - beginFromPos;
        // Each pass charges lastPartZ twice. With partZ 80, spaceZ 15 and repeatCount 4, repeatZ
        // 270 goes to 140, then 10, then -120, so the loop makes three passes.
        while (repeatZ > 0 && currentZ < levelLength)
        {
            AddPart(fromPos, fromPos + partZ, pivot, upSide);
            AddPart(fromPos, fromPos + partZ, pivot, downSide);

            //obstacles
            int obstaclesCount = RandomInt(1, 3);
            int overlayCol = upSide;
            if (RandomInt(1) != 0)
            {
                overlayCol = downSide;
            }
            // Splits the part into obstaclesCount + 1 equal gaps. For example, partZ 60 with 2
            // obstacles gives diff 20 and obstacles at fromPos + 20 and fromPos + 40.
            float diff = partZ / (obstaclesCount + 1);
            for (float i=1; i<=obstaclesCount; i++)
            {
                float obstacle2Z = fromPos + (diff * i);
                AddObstacle(obstacle2Z, pivot, overlayCol);
            }

            repeatZ -= lastPartZ;
            prevCurrentZ = currentZ;
            currentZ += lastPartZ;

            fromPos += partZ - spaceZ;

            // The middle piece is rebuilt after each flanking pair and becomes currentOctagonPart,
            // so currentSide, which never changes in the loop, matches it at exit.
            currentOctagonPart = AddPart(fromPos, fromPos + partZ, pivot, currentSide);

            repeatZ -= lastPartZ;
            prevCurrentZ = currentZ;
            currentZ += lastPartZ;

            fromPos += partZ - spaceZ;
        }
    }

    /// <summary>
    /// Builds the same corridor as Generator0060 but with shorter parts and no obstacles. Instead,
    /// a coin flip cuts one flanking part in each pair to half length, while the other runs the
    /// full partZ.
    /// </summary>
    private void Generator0061()
    {
        if (CallGeneratorVariant("0061"))
            return;

        int minCount = 1;
        int maxCount = 3;
        int repeatCount = RandomInt(minCount, maxCount) * 2;

        float maxPartZ = 50;
        float maxSpaceZ = 15;
        float minPartZ = 26;
        float minSpaceZ = 5;

        float partZ = Mathf.Round(maxPartZ - (maxPartZ - minPartZ) * difficultyMultiplier);
        float spaceZ = Mathf.Round(maxSpaceZ - (maxSpaceZ - minSpaceZ) * difficultyMultiplier);
        if (selectedLevel >= HARD_OVERLOAD && !isEndlessMode || isEndlessMode && currentZ > 4000)
        {
            spaceZ = RandomInt((int)minSpaceZ);
        }

        float stepZ = partZ - spaceZ;
        float repeatZ = ((repeatCount - 1) * stepZ) + partZ - 5;

        PrepareContinuity(spaceZ);

        float fromPos = currentZ;
        float beginFromPos = currentZ;

        Vector2 pivot = new Vector2();
        if (currentOctagonPart)
        {
            pivot = currentOctagonPart.GetPivot();
            currentSide = currentOctagonPart.GetSide();
            fromPos -= spaceZ;
        }

        if (!currentOctagonPart)
        {
            currentOctagonPart = AddPart(fromPos, fromPos + partZ, pivot, currentSide);

            prevCurrentZ = currentZ;
            currentZ += partZ;
            beginFromPos = fromPos + partZ;
            fromPos += partZ - spaceZ;
        }

        int upSide = currentSide - 1;
        upSide = ClampSide(upSide);

        int downSide = currentSide + 1;
        downSide = ClampSide(downSide);

        float lastPartZ = fromPos + partZ - beginFromPos;
        while (repeatZ > 0 && currentZ < levelLength)
        {
            float upPartZ = partZ;
            float downPartZ = partZ;
            // For example, with partZ 40 one flank covers fromPos..fromPos+20 and the other
            // fromPos..fromPos+40.
            if (RandomInt(1) != 0)
            {
                upPartZ = partZ * 0.5f;
            }
            else
            {
                downPartZ = partZ * 0.5f;
            }

            AddPart(fromPos, fromPos + upPartZ, pivot, upSide);
            AddPart(fromPos, fromPos + downPartZ, pivot, downSide);

            repeatZ -= lastPartZ;
            prevCurrentZ = currentZ;
            currentZ += lastPartZ;

            fromPos += partZ - spaceZ;

            currentOctagonPart = AddPart(fromPos, fromPos + partZ, pivot, currentSide);

            repeatZ -= lastPartZ;
            prevCurrentZ = currentZ;
            currentZ += lastPartZ;

            fromPos += partZ - spaceZ;
        }
    }
}
