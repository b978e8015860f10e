/*
 * Holds one swipe's start and end positions and its resolved direction.
 */
using UnityEngine;

public struct SwipeData
{
    public Vector2 StartPosition;
    public Vector2 EndPosition;
    public SwipeDirection Direction;

}
public enum SwipeDirection
{
    Up,
    Down,
    Left,
    Right

}
