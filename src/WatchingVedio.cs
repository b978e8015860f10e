/*
 * Reports whether a video played by raising an event that passes a success or failure ad type to
 * its subscribers.
 */
using System;
using UnityEngine;

public class WatchingVedio : IWatchingVeido
{
    public Action _mPlayFailure;
    public Action _mPlaySuccess;

    public event OnPlayerInfoChangeDelage _eventPlayerInfoChanged;

    /// <summary>
    /// Subscribers get only the ad type, so they tell success from failure by its value.
    /// </summary>
    public delegate void OnPlayerInfoChangeDelage(AdType type);

    public WatchingVedio(Action PlayFailure, Action PlaySuccess)
    {
        _mPlayFailure = PlayFailure;
        _mPlaySuccess = PlaySuccess;
    }

    public virtual void PlayFailure()
    {
        _eventPlayerInfoChanged(AdType.WatchiVedio_Failure);
    }

    public virtual void PlaySuccess()
    {
        _eventPlayerInfoChanged(AdType.WatchiVedio_Success);
    }
}
