using UnityEngine;
using System.Collections;

/// <summary>
/// IEnumerator Coroutine 等待带返回结果的协程
/// </summary>
public class DoneCoroutine
{
    /// <summary>
    /// Starts false; the waiting side treats true as the coroutine having finished.
    /// </summary>
    public bool isDoneCoroutine = false;//Coroutine加载结束，提示用
}

public class WaitCoroutine
{
    public bool isDoneCoroutine = false;//Coroutine加载结束，提示用
    public WWW DownWWW;
}
