/*
 * Get-or-add helpers: they return the existing component of type T, adding one first when the
 * lookup yields null; the Transform overload forwards to its GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 
///非通用型扩展方法类，获取或添加组件
/// </summary>
public static class CommonExtention
{
    //正常unity 的寻找component 或者添加组件。
    public static T GetComponentOrAdd<T>(this GameObject obj) where T : Component
    {
        T t = obj.GetComponent<T>();
        if (t == null)
        {
             t = obj.AddComponent<T>();
        }
        return t;
    }
  

    //延伸：如果物体没有这个组件则让它有这个组件
    public static T GetComponentOrAdd<T>(this Transform obj) where T : Component
    {
        return obj.gameObject.GetComponentOrAdd<T>();
    }
}
