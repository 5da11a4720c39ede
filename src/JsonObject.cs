using System;
using System.Collections.Generic;


/// <summary>
/// 封装Json对象
/// </summary>
public class JsonObject {
    /// <summary>
    /// 数据集合
    /// </summary>
    private Dictionary<string, object> m_map;


    /// <summary>
    /// 默认构造函数
    /// </summary>
    public JsonObject() {
        m_map = new Dictionary<string, object>();
    }

    /// <summary>
    /// 自定义构造函数
    /// </summary>
    public JsonObject(Dictionary<string, object> map) {
        m_map = map;
    }

    /// <summary>
    /// 解析字符串
    /// </summary>
	public static JsonObject FromString(string data) {
	    var dic = JsonUtil.DeserializeObject<Dictionary<string, object>>(data);
	    return new JsonObject(dic);
	}


    /// <summary>
    /// 获取int值
    /// </summary>
    public int GetInt(string key) {
	    return Convert.ToInt32(m_map[key]);
	}

    /// <summary>
    /// 获取long值
    /// </summary>
    public long GetLong(string key) {
        return Convert.ToInt64(m_map[key]);
    }

	
	/// <summary> 
	/// 获取String值
	/// </summary>
	public string GetString(string key) {
        if (m_map.ContainsKey(key)) {
            return JsonUtil.SerializeObject(m_map[key]);
        }
        return null;
	}
	
	/// <summary> 
	/// 获取bool值
	/// </summary>
	public bool GetBoolean(string key) {
	    return Convert.ToBoolean(m_map[key]);
	}

    /// <summary> 
	/// 获取JsonObject值
	/// </summary>
	public JsonObject GetJsonObject(string key) {
	    return new JsonObject((Dictionary<string, object>) m_map[key]);
	}
	
	
	
	/// <summary> 
	/// 获取JsonArray值
	/// </summary>
	public JsonArray getJsonArray(string key) {
	    return new JsonArray((Dictionary<string, object>[]) m_map[key]);
	}


    /// <summary> 
    /// 获取对象值
    /// </summary>
    public object GetObject(string key) {
        return m_map[key];
    }



    /// <summary> 
    /// 插入对象
    /// </summary>
    public void Element(int key, object obj) {
        Element(key + string.Empty, obj);
    }
    /// <summary> 
    /// 插入对象
    /// </summary>
    public void Element(string key, object obj) {
        if (m_map.ContainsKey(key)) {
            m_map[key] = obj;
        }
        else {
            m_map.Add(key, obj);
        }
    }
	
	/// <summary> 
	/// 转换为字符串
	/// </summary>
	public override string ToString() {
	    return JsonUtil.SerializeObject(m_map);
	}



    /// <summary>
    /// 转换成实体类对象
    /// </summary>
    public T ToBean<T>() {
        return JsonUtil.DeserializeObject<T>(ToString());
    }


    /// <summary> 
    /// 转换字典类型
    /// </summary>
    public Dictionary<string, object> ToDictionary() {
        return m_map;
    }
}
