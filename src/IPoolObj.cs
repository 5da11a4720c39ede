using System;

/// <summary>
/// An object a pool hands out: Release gives it back through the function the pool set.
/// </summary>
public interface IPoolObj<T>
{
    void Release();
    void SetReleaseFun(Action<T> callFun);
}
