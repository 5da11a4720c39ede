/*
 * Finds or creates one instance of a component type. It searches the scene first, then tries a
 * Resources prefab named after the type without its namespace, then makes a new GameObject with
 * the component. The result is kept across scene loads.
 */
using UnityEngine;

public static class Glb<T> where T : MonoBehaviour
{
    private static T _glbInst;

    public static T Inst {
        get
        {
            if(_glbInst == null)
            {
                _glbInst = Object.FindObjectOfType<T>();
                if(_glbInst == null)
                {
                    var name = typeof(T).ToString();
                    // Strips the namespace, e.g. Game.SndMgr gives SndMgr; with no dot,
                    // LastIndexOf returns -1 and the full name stays.
                    var i = name.LastIndexOf('.') + 1;
                    name = name.Substring(i, name.Length - i);
                    var prefab = Resources.Load<T>(name);
                    if(prefab != null) _glbInst = Object.Instantiate(prefab);
                }
                if(_glbInst == null)
                {
                    var name = typeof(T).ToString();
                    var go = new GameObject(name);
                    _glbInst = go.AddComponent<T>();
                }
                Object.DontDestroyOnLoad(_glbInst.gameObject);
            }
            return _glbInst;
        }
    }
}
