// Stand-in for FingerGestures' gesture events, as the host sends them to the level object.
using UnityEngine;

public enum SwipeDirection { Left, Right }
public enum ContinuousGesturePhase { Started, Updated, Ended }

public class SwipeGesture
{
    public SwipeDirection Direction;
}

public class DragGesture
{
    public ContinuousGesturePhase Phase;
    public Vector2 DeltaMove;
    public Vector2 TotalMove;
}
