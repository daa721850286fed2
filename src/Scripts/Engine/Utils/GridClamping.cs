/*
 * Snaps positions onto an XZ grid anchored at a bounds' minimum corner and turns that into a
 * per-step displacement that eases a body toward the snap point. GetAlignToXZGridDisplacement
 * clamps the position into the bounds, snaps it with ClampXZPositionToGrid, limits the move by
 * speed and timestep, then masks it with snapAxis.
 */
using UnityEngine;

public static class GridClamping
{
    public static Vector3 GetAlignToXZGridDisplacement(Bounds areaBounds, Vector3 position, Vector3 snapAxis, float alignSpeed, float cellSize, bool alignToCellCentre)
    {
        Vector3 xzGridClamp = ClampXZPositionToGrid(areaBounds, areaBounds.ClosestPoint(position), cellSize, alignToCellCentre);
        // If snapping left the point outside the bounds, it is pushed one cell toward the bounds
        // centre along the masked axes; a zero masked direction normalizes to zero and leaves it
        // unchanged.
        if (!areaBounds.Contains(xzGridClamp))
        {
            Vector3 displacement = Vector3.Scale(areaBounds.center - position, snapAxis);
            displacement.Normalize();
            xzGridClamp += displacement * cellSize;
        }

        // The step is capped at alignSpeed * fixedDeltaTime, so each call yields one physics
        // step's movement; e.g. speed 5 with a 0.02 timestep moves at most 0.1 units.
        Vector3 expectedPosition = Vector3.MoveTowards(position, xzGridClamp, alignSpeed * Time.fixedDeltaTime);
        Vector3 alignDisplacement = expectedPosition - position;
        alignDisplacement.Scale(snapAxis);

        return alignDisplacement;
    }

    public static Vector3 ClampXZPositionToGrid(Bounds areaBounds, Vector3 position, float cellSize, bool alignToCellCentre)
    {
        Vector3 clampedPosition = position;
        // Rounding relative to areaBounds.min starts grid lines at the bounds corner rather than
        // the world origin; alignToCellCentre shifts them half a cell, e.g. cellSize 2 gives
        // offset 1. Y is never changed.
        clampedPosition -= areaBounds.min;
        float xzSnapOffset = alignToCellCentre ? cellSize / 2.0f : 0.0f;
        clampedPosition.x = MathHelpers.RoundToNearestMultiple(clampedPosition.x, cellSize, xzSnapOffset);
        clampedPosition.z = MathHelpers.RoundToNearestMultiple(clampedPosition.z, cellSize, xzSnapOffset);
        clampedPosition += areaBounds.min;

        return clampedPosition;
    }
}
