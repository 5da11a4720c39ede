/*
 * On-screen log that appends coloured lines to a UI Text and keeps only the newest _maxLine
 * entries in a static queue. The console is created lazily from a Resources prefab on the first
 * log or clear call, and only if that prefab has _isOn set. Otherwise both calls return without
 * doing anything.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DebugConsole : MonoBehaviour
{
    static Queue<string> _logList = new Queue<string>();
    [SerializeField] bool _isOn;
    [SerializeField] Text _log;
    static DebugConsole _con;
    static bool _isInit = false;
    [SerializeField] int _maxLine = 20;

    static DebugConsole Con
    {
        // Runs once: if the prefab is switched off, _con stays null and is never looked up again.
        // A missing prefab throws on every call, because _isInit stays false.
        get
        {
            if(_isInit == false)
            {

                var prefab = Resources.Load<GameObject>("DebugConsole");
                if(prefab == null)
                {
                    throw new UnityException("no pfb DebugConsole");
                }
                var prefabConsole = prefab.GetComponent<DebugConsole>();
                if(prefabConsole._isOn)
                {
                    var go = Instantiate(prefab);
                    go.name = prefab.name;
                    _con = go.GetComponent<DebugConsole>();
                }
                _isInit = true;
            }
            return _con;
        }
    }

    void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
    }

    public static void log(object msg, Color color = new Color(), bool cls = false)
    {
        if(Con == null)
        {
            return;
        }
        // The default Color has alpha 0, so omitting the colour or passing any translucent colour
        // gives white.
        if(color.a < 1.0f)
        {
            color = Color.white;
        }
        int red = (int)(color.r * 255.0f);
        int green = (int)(color.g * 255.0f);
        int blue = (int)(color.b * 255.0f);
        int alpha = (int)(color.a * 255.0f);
        if(cls) clear();
        // Builds an RRGGBBAA hex tag, e.g. opaque pure red gives ff0000ff.
        var colStr = string.Format("{0}{1}{2}{3}", red.ToString("x2"), green.ToString("x2"), blue.ToString("x2"), alpha.ToString("x2"));
        var colLog = string.Format("<color=#{0}>{1}</color>", colStr, msg.ToString());
        _logList.Enqueue(colLog);
        // Each call adds one line, so removing one keeps the queue at _maxLine lines at most.
        if(_logList.Count > _con._maxLine)
        {
            _logList.Dequeue();
        }
        var sb = new System.Text.StringBuilder();
        foreach(var log in _logList)
        {
            sb.Append(log).Append('\n');
        }
        //   最后一个换行符删一下
        sb.Remove(sb.Length - 1, 1);
        _con._log.text = sb.ToString();
    }

    public static void clear()
    {
        if(Con == null)
        {
            return;
        }
        _logList.Clear();
        _con._log.text = string.Empty;
    }
}
