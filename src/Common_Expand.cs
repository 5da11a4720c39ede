/*
 * Extensions for vector rotation, Spine animation lengths, random picks, lookups with defaults,
 * delayed calls, enum positions and small UI tweaks. Static dictionaries hold state shared by the
 * whole program: time locks keyed by string, stopwatch start times keyed by string, per-GameObject
 * user data, and cached enum position tables. The timing helpers read Time.realtimeSinceStartup,
 * so timeScale does not affect them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public static class Common_Expand
{
	#region 极少是Unity系统范围使用的扩充

	/// <summary>
	/// 向量旋转
	/// </summary>
	public static Vector2 rotate(this Vector2 v, float a)
	{
		a *= Mathf.Deg2Rad;  //转弧度
		double cosA = System.Math.Cos(a);  //计算cos值
		double sinA = System.Math.Sin(a);  //计算sin值
		// Standard 2D rotation, counterclockwise for positive degrees: (1,0) rotated by 90 gives
		// (cos 90, sin 90), about (0,1).
		double x1 = v.x * cosA - v.y * sinA;
		double y1 = v.x * sinA + v.y * cosA;
		return new Vector2((float)x1, (float)y1);  //返回旋转后的坐标
	}

	public static Vector3 rotateZ(this Vector3 v, float a)
	{
		a *= Mathf.Deg2Rad;  //转弧度
		double cosA = System.Math.Cos(a);  //计算cos值
		double sinA = System.Math.Sin(a);  //计算sin值
		double x1 = v.x * cosA - v.y * sinA;
		double y1 = v.x * sinA + v.y * cosA;
		// Z passes through unchanged, so this rotates about the Z axis only.
		return new Vector3((float)x1, (float)y1, v.z);  //返回旋转后的坐标
	}

	/// <summary>
	/// (spine) 获取某个动画的时长
	/// </summary>
	public static float getDuration(this Spine.AnimationState state, string aniName)
    {
		var ani = state.Data.skeletonData.FindAnimation(aniName);
		if (ani == null)
        {
			throw new ArgumentException("Animation not found: " + aniName);
        }
		return ani.duration;
	}

	/// <summary>
	/// 随机取出数组中的一个
	/// </summary>
	public static T randGet<T>(this T[] list)
	{
		if (list.Length == 0) { return default(T); }
		// The int overload of Random.Range excludes the upper bound, so every index from 0 to
		// Length-1 can be picked.
		int i = UnityEngine.Random.Range(0, list.Length);
		return list[i];
	}

	/// <summary>
	/// 随机取出表中的一个
	/// </summary>
	public static T randGet<T>(this List<T> list)
    {
		if (list.Count == 0) { return default(T); }
		int i = UnityEngine.Random.Range(0, list.Count);
		return list[i];
	}
	/// <summary>
	/// 取出表中的值
	/// </summary>
	public static T getVal<T>(this IDictionary<string, T> dict, string key, T defVal)
	{
		T val;
		if (dict.TryGetValue(key, out val)) { return val; }
		return defVal;
	}

	/// <summary>
	/// 取出表中的值
	/// </summary>
	public static T getVal<T>(this object[] list, int index, T defVal)
	{
		// An out-of-range index returns the default and does not throw.
		if (index < 0 || index > list.Length - 1) { return defVal; }
		object val = list[index];

		try
		{
			// Null (Empty) and non-primitive (Object) values are cast directly; primitives are
			// converted to defVal's runtime type, so an int 5 read with defVal 0f becomes 5f. Any
			// failed cast or conversion, including a null defVal, falls back to defVal.
			switch (Convert.GetTypeCode(val))
			{
				case TypeCode.Empty:
				case TypeCode.Object:
					return (T)val;
				default:
					return (T)Convert.ChangeType(val, defVal.GetType());
			}
		}
		catch
		{
			return defVal;
		}
	}

	/// <summary>
	/// 表是否存在这个值
	/// </summary>
	public static bool contains<T>(this T[] list, T val)
	{
		for (int i = 0; i < list.Length; i++)
		{
			if (val.Equals(list[i]))
			{
				return true;
			}
		}
		return false;
	}

	static Dictionary<string, float> _timeLockList = new Dictionary<string, float>(32);

	/// <summary>
	/// 时间锁，用于定时操作
	/// </summary>
	/// <param name="lockTime">锁定时间，单位秒</param>
	/// <returns>true 时间已经锁住，false 没锁住或者时间已经过了</returns>
	public static bool isTimeLock(this string key, float lockTime = 1)
	{
		float lastTime;
		if (!_timeLockList.TryGetValue(key, out lastTime))
		{
			// Starting an hour in the past lets the first call for a new key pass for any lockTime
			// up to an hour.
			lastTime = -3600; //默认的时间是1小时
		}

		float curTime = Time.realtimeSinceStartup;
		float delTime = curTime - lastTime;
		// While locked, the stored time is not refreshed, so the window counts from the last call
		// that returned false. With lockTime 1: a call at 10.0 returns false, 10.4 returns true,
		// 11.1 returns false and restarts the window.
		if (delTime < lockTime)
		{
			return true;
		}
		_timeLockList[key] = Time.realtimeSinceStartup;
		return false;
	}

	/// <summary>
	/// 重置时间锁
	/// </summary>
	public static void ResetTimeLock(this string key)
	{
		// Restarts an existing lock's window from now; keys never used stay absent and so stay
		// unlocked.
		if (_timeLockList.ContainsKey(key))
		{
			_timeLockList[key] = Time.realtimeSinceStartup;
		}
	}
	#endregion

	#region 与MAC框架有关的自定义扩充

	/// <summary>
	/// 以[匿名方式]向控制台输出信息
	/// </summary>
	public static void logConsole(this System.Object obj, Color color = new Color(), bool cls = false)
	{
		DebugConsole.log(obj, color, cls);
	}
    #endregion
    #region 与Unity有关的自定义扩充

    /// <summary>
    /// [代码]延时调用功能，加强版
    /// </summary>
    public static void delayCall(this MonoBehaviour obj, Action func, float delayTime)
    {
        // 无效参数，不执行
        if(func == null || obj == null) { return; }

        // Zero runs the action synchronously before returning; every other delay, negative ones
        // included, goes through a tween.
        if (delayTime == 0)
        {
            func();
            return;
        }

        int timer = 0;
        // Tweens a throwaway int from 0 to 1 only to get a completion callback after delayTime
        // seconds. The tween is not tied to obj, so it still completes after obj is destroyed, and
        // the Unity null check below then skips func. The overloads differ only by delay type:
        // delayCall(f, 2) picks frames, delayCall(f, 2f) picks seconds.
        DOTween.To(()=> timer, x=> timer = x, 1, delayTime).OnComplete(
            delegate()
            {
                if (obj == null)
                {
                    Debug.Log("dotween 延时对象不在了！");
                }
                else
                {
                    func();
                }
            }
        );
    }

    /// <summary>
    /// [协程]延时调用
    /// </summary>
    private static IEnumerator coDelayCall(Action func, float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        func();
    }

    /// <summary>
    /// [代码]帧调用
    /// </summary>
    public static void delayCall(this MonoBehaviour obj, Action func, int frameNum )
    {
        if (func == null) { return; }

        // The coroutine runs on obj, so it stops if obj is destroyed or deactivated before the
        // frames elapse.
        obj.StartCoroutine(coDelayCallFrame(func, frameNum));
    }

    /// <summary>
    /// [协程]帧调用
    /// </summary>
    static IEnumerator coDelayCallFrame(Action func, int frameNum)
    {
        // Clamped so the action runs at least one frame later and never in the calling frame.
        if (frameNum < 1) { frameNum = 1; }
        for (int i = 0; i < frameNum; ++i )
        {
            yield return null;
        }

        func();
    }

    /// <summary>
    /// Per-GameObject user data shared by getUserdata and setUserdata; entries stay until gc
    /// removes those whose object reports null.
    /// </summary>
    static Dictionary<GameObject, System.Object> _userDataDict = new Dictionary<GameObject, object>(128);

    //手动进行垃圾回收
    public static void gc()
    {
        // The loop walks a copy, because removing from the dictionary being enumerated would
        // throw.
        Dictionary<GameObject, System.Object> tempDict = new Dictionary<GameObject, object>(_userDataDict);
        foreach (var item in tempDict)
        {
            if (item.Key == null)
            {
                _userDataDict.Remove(item.Key);
            }
        }
    }

    /// <summary>
    /// 取用户数据
    /// </summary>
    public static T getUserdata<T>(this GameObject obj, T defVal)
    {
        object val;
        if (!_userDataDict.TryGetValue(obj, out val))
        {
            return defVal;
        }

        // Same conversion rules as getVal: a direct cast for null and objects, ChangeType to
        // defVal's type for primitives, and defVal on any failure.
        try
        {
            switch (Convert.GetTypeCode(val))
            {
                case TypeCode.Empty:
                case TypeCode.Object:
                    return (T)val;
                default:
                    return (T)Convert.ChangeType(val, defVal.GetType());
            }
        }
        catch
        {
            return defVal;
        }
    }

    /// <summary>
    /// 取用户数据
    /// </summary>
    public static System.Object getUserdata(this GameObject obj, System.Object defVal)
    {
        System.Object val;
        if (!_userDataDict.TryGetValue(obj, out val))
        {
            return defVal;
        }
        return val;
    }

    /// <summary>
    /// 保存用户数据
    /// </summary>
    public static void setUserdata(this GameObject obj, System.Object val)
    {
        _userDataDict[obj] = val;
    }

    /// <summary>
    /// 设置透明度
    /// </summary>
    public static void setAlpha(this UnityEngine.UI.Graphic graphic, float a)
    {
        Color c = graphic.color;
        c.a = a;
        graphic.color = c;
    }

    /// <summary>
    /// 使用特定值来初始化数组
    /// </summary>
    public static void init<T>(this T[] list, T val)
    {
        for (int i = 0; i < list.Length; i++)
        {
            list[i] = val;
        }
    }

    /// <summary>
    /// Destroy 自己
    /// </summary>
    public static void destroy(this GameObject obj)
    {
        UnityEngine.Object.Destroy(obj);
    }


    public static void setLabel(this GameObject obj, string key, string val)
    {
        // key is a path relative to obj, as Transform.Find accepts; a missing child or Text
        // component makes the call do nothing.
        UnityEngine.Transform trans = obj.transform.Find(key);
        if (trans == null) { return; }
        UnityEngine.UI.Text label = trans.GetComponent<UnityEngine.UI.Text>();
        if (label == null) { return; }
        label.text = val;
    }

	/// <summary>
	/// 将另一个颜色值赋值在此颜色上(从设计师角度思考的赋值接口：另一个颜色没修改，那么实际上并不合法，这样也不用特别区分隐式设置和显式设置)
	/// </summary>
	/// <param name="newColor"></param>
	/// <param name="targetColor"></param>
	public static void parseWithoutA(this Color newColor, ref Color targetColor)
	{
		//	设计师将光绘的半透明部分抠掉后会有0.004的残余值分布于rgb上
		if (newColor.r < 0.005f && newColor.g < 0.005f && newColor.b < 0.005f)
		{
			// A near-black color counts as unset, so targetColor keeps its current value.
			return;
		}
		// Only RGB is written back through the ref; targetColor's alpha is kept.
		targetColor.r = newColor.r;
		targetColor.g = newColor.g;
		targetColor.b = newColor.b;
	}

	/// <summary>
	/// 枚举类型的信息对象，拥有各个枚举成员的index与最大元素个数等几项属性
	/// 枚举类型的信息需求需要通过反射来进行，所以也属于一项消耗品，故而缓存其值，供是否声明加速
	/// 但是注意当枚举顺序改变时，缓存的值也需修改
	/// 
	/// 
	/// 注意：
	/// 该接口可以高频率重复调用
	/// </summary>
	static Dictionary<System.Type, Dictionary<int, int>> _enumInfoBuf = new Dictionary<Type, Dictionary<int, int>>(32);
	static Dictionary<int, int> getEnumInfo(Type eType)
	{
		Dictionary<int, int> info;
		if (!_enumInfoBuf.TryGetValue(eType, out info))
		{
			System.Array values = System.Enum.GetValues(eType);
			info = new Dictionary<int, int>(values.Length);
			for (int i = 0; i < values.Length; i++)
			{
				// Maps each underlying value to its position in Enum.GetValues order, which is
				// sorted by value. Aliased members share one value, so the later position
				// overwrites the earlier and Count is the number of distinct values.
				info[(int)values.GetValue(i)] = i;
			}
			_enumInfoBuf[eType] = info;
		}
		return info;
	}

	/// <summary>
	/// 枚举类型变量所属枚举类型的全部成员个数
	/// 举例：GuiDirection eDir -> 传入eDir调用此接口会返回3，因为eDir是GuiDirection的范畴
	/// 
	/// 
	/// 注意：
	/// 该接口可以高频率重复调用
	/// </summary>
	public static int enumCount(this System.Enum e)
	{
		Type eType = e.GetType();
		var info = getEnumInfo(eType);
		// For any ThemesState value this returns 5.
		return info.Count;
	}

	/// <summary>
	/// 枚举类型变量当前类型成员值与全部成员列表的序对(注意指的是列表而不是游戏逻辑)
	/// 举例：GuiDirection eDir -> eDir = GuiDirection.LEFT -> 传入eDir调用此接口会返回2，因为eDir是GuiDirection范畴当中的第2个成员(从0开始)
	/// 
	/// 
	/// 注意：
	/// 该接口可以高频率重复调用
	/// </summary>
	public static int enumIndex(this System.Enum e)
	{
		Type eType = e.GetType();
		var info = getEnumInfo(eType);
		if (info.Count < 1) { return -1; }
		// ThemesState.Night has value 2 at position 2, so it returns 2. A value with no declared
		// member is missing from the table, and the indexer throws.
		return info[Convert.ToInt32(e)];
	}

	static Dictionary<string, float> _dTimeList = new Dictionary<string, float>(16);

	/// <summary>
	/// 记录“时刻”
	/// </summary>
	/// <param name="key"></param>
	public static void timeStart(this string key)
	{
		_dTimeList[key] = Time.realtimeSinceStartup;
	}
	
	/// <summary>
	/// 记录“时刻并输出时长”
	/// </summary>
	/// <param name="key"></param>
	public static float timeEnd(this string key)
	{
		float tStart;
		// A key never started leaves tStart at 0, so the result is the time since startup.
		_dTimeList.TryGetValue(key, out tStart);
		float tDelta = Time.realtimeSinceStartup - tStart;
		tDelta.logConsole();
		return tDelta;
	}

	/// <summary>
	/// 批量隐藏或显示物体
	/// </summary>
	public static void setChildrenActive(this GameObject obj, bool b)
    {
        Transform parentTran = obj.transform;
        int count = parentTran.childCount;
        // Only direct children are touched, and SetActive is skipped for those already in the
        // wanted state.
        for (int i = 0; i < count; i++)
        {
            Transform tempTran = parentTran.GetChild(i);
            if (tempTran.gameObject.activeSelf != b)
            {
                tempTran.gameObject.SetActive(b);
            }
        }
    }


    /// <summary>
    /// 整型转换成bool型
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public static bool IntToBool(this int value)
	{
		return value != 0 ? true : false;
	}
	/// <summary>
	/// bool型转换成int型
	/// </summary>
	public static int BoolToInt(this bool value)
	{
		if (value)
			return 1;
		else
			return 0;
	}
	/// <summary>
	/// Gets the or add gui event.
	/// </summary>
	/// <returns>The or add gui event.</returns>
	/// <param name="obj">Object.</param>
	public static GuiEvt onGui(this GameObject obj)
    {
        // Same get-or-add pattern as GetComponentOrAdd, fixed to GuiEvt.
        GuiEvt evt = obj.GetComponent<GuiEvt>();
        if (evt == null)
        {
            evt = obj.AddComponent<GuiEvt>();
        }
        return evt;
    }
    #endregion
}
