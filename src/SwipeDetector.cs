/*
 * Reports pointer swipes to every subscriber of the static OnSwipe event. Update keeps the press
 * position and, on release, measures the drag. Drags longer than minDistanceForSwipe pixels get
 * the direction of their larger axis, and ties go sideways.
 */
using System;
using UnityEngine;

/// <summary>
/// Turns a press and release far enough apart into one swipe in its dominant direction.
/// </summary>
public class SwipeDetector : MonoBehaviour
{
    public static event Action<SwipeData> OnSwipe;

    public float minDistanceForSwipe = 20f;

    Vector2 fingerDownPosition;

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            fingerDownPosition = Input.mousePosition;
        }
        if (Input.GetMouseButtonUp(0))
        {
            Vector2 fingerUpPosition = Input.mousePosition;
            Vector2 delta = fingerUpPosition - fingerDownPosition;
            if (delta.magnitude > minDistanceForSwipe)
            {
                SwipeData swipeData = new SwipeData();
                swipeData.StartPosition = fingerDownPosition;
                swipeData.EndPosition = fingerUpPosition;
                // Example: a delta of (30, -30) has equal axes, so it counts as horizontal and,
                // with x > 0, as Right.
                if (Mathf.Abs(delta.y) > Mathf.Abs(delta.x))
                {
                    swipeData.Direction = delta.y > 0 ? SwipeDirection.Up : SwipeDirection.Down;
                }
                else
                {
                    swipeData.Direction = delta.x > 0 ? SwipeDirection.Right : SwipeDirection.Left;
                }
                if (OnSwipe != null)
                {
                    OnSwipe(swipeData);
                }
            }
        }
    }
}
