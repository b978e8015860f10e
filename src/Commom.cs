/*
 * Shared game-wide types: EscapeType names screens, AdType the outcomes passed to AndroidUtil's
 * event, IWatchingVeido a success and failure callback pair, and generic delegates returning
 * object.
 */
using Assets.Scripts.Commom;

/// <summary>
/// 大厅公共数据结构
/// </summary>
public enum EscapeType
{
    Home,
    Gaming,
    Setup,
    HomeSettings,
    LevelSelect,
    SucceedPanel,
    FailurePanel,
    SubMenu,
    AD
}


public interface IWatchingVeido
{
    void PlaySuccess();
    void PlayFailure();
}

public enum AdType
{
    WatchiVedio_Success,
    WatchiVedio_Failure,
    Active_showRate,
}

public delegate object DelayFunction1<T>(T arg1);
public delegate object DelayFunction2<T, U>(T arg1, U arg2);
public delegate object DelayFunction3<T, U, V>(T arg1, U arg2, V arg3);
