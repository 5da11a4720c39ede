using System.Collections.Generic;


/// <summary>
/// 封装Json数组
/// </summary>
public class JsonArray {
    /// <summary>
    /// 数据集合
    /// </summary>
    private List<Dictionary<string, object>> m_list;

	
	/// <summary> 
	/// 构造函数
	/// </summary>
	public JsonArray() {
	    m_list = new List<Dictionary<string, object>>();
	}
	/// <summary> 
	/// 构造函数
	/// </summary>
	public JsonArray(Dictionary<string, object>[] array) {
	    m_list = new List<Dictionary<string, object>>(array);
	}
	
	/// <summary> 
	/// 从字符串解析
	/// </summary>
	public static JsonArray FromString(string data) {
	    var ds = JsonUtil.DeserializeObject<Dictionary<string, object>[]>(data);
	    return new JsonArray(ds);
	}

    /// <summary> 
    /// 获取数据个数
    /// </summary>
    public int Count {
        get { return m_list.Count; }
    }

    /// <summary> 
    /// 获取数据对象
    /// </summary>
    public JsonObject Get(int index) {
        return new JsonObject(m_list[index]);
    }

    public void Add(JsonObject json) {
        if (json == null) {
            return;
        }
        m_list.Add(json.ToDictionary());
    }


    /// <summary> 
	/// 转换为字符串
	/// </summary>
	public override string ToString() {
	    return JsonUtil.SerializeObject(m_list);
	}
	
	
	/// <summary> 
	/// 转换字典类型
	/// </summary>
	public Dictionary<string, object>[] ToDictionaryArray() {
	    return m_list.ToArray();
	}
}
