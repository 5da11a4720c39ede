/*
 * Resource references that store a Resources path and load the asset on demand. Reading loaded
 * loads the asset synchronously on every read. Assigning to asyncLoad queues a callback and starts
 * one shared load coroutine. That coroutine runs on a lazily created, persistent RefResLoader,
 * because a plain serializable class cannot run coroutines.
 */
using System;
using System.Collections;
using UnityEngine;

namespace CommonCode
{
    public class RefResLoader : MonoBehaviour
    {
        static RefResLoader _loader;
        /// <summary>
        /// Created on first use and kept across scene loads, so a scene change does not stop the
        /// coroutines it runs.
        /// </summary>
        static RefResLoader Loader
        {
            get
            {
                if(_loader == null)
                {
                    var go = new GameObject("RefResLoader");
                    _loader = go.AddComponent<RefResLoader>();
                    DontDestroyOnLoad(go);
                }
                return _loader;
            }
        }

        public static void load(IEnumerator co)
        {
            Loader.StartCoroutine(co);
        }
    }

    [System.Serializable]
    public class RefRes<T> : IRefRes where T : UnityEngine.Object
    {
        [SerializeField] T _res;
        ResourceRequest _coLoading;

        public RefRes()
        {
        }

        public RefRes(string path)
        {
            _assetPath = path;
        }

        public T loaded
        {
            get
            {
                // An empty path means no asset is set, and no load is attempted.
                if(_assetPath.Length == 0)
                {
                    return null;
                }
                return Resources.Load<T>(_assetPath);
            }
        }
        event Action<T> _onAsyncLoaded;
        [SerializeField] string _assetPath = string.Empty;
        public Action<T> asyncLoad
        {
            set
            {
                if(_assetPath.Length == 0)
                {
                    return;
                }
                _onAsyncLoaded += value;
                // When a load is already running, it will also invoke the newly added handler, so
                // no second request starts.
                if(_coLoading != null)
                {
                    return;
                }
                RefResLoader.load(coLoading());
            }
        }
        /// <summary>
        /// Starts a new request on every read, separate from the shared request that asyncLoad
        /// uses.
        /// </summary>
        public ResourceRequest asyncLoadReq { get { return Resources.LoadAsync<T>(_assetPath); } }
        private IEnumerator coLoading()
        {
            _coLoading = Resources.LoadAsync<T>(_assetPath);
            yield return _coLoading;
            // Handlers get null if the asset is missing or is not of type T. The handlers and the
            // request are then reset, so a later assignment starts a new load.
            _onAsyncLoaded(_coLoading.asset as T);
            _onAsyncLoaded = null;
            _coLoading = null;
        }

        public void loadInEditor()
        {
        }

        public void unloadToPath()
        {
            Debug.Log("unloadToPath");
        }

        public string getPath()
        {
            return _assetPath;
        }
    }

    [System.Serializable]
    public class RefObject : RefRes<UnityEngine.Object>
    {
    }

    [System.Serializable]
    public class RefGameObject : RefRes<GameObject>
    {
    }

    [System.Serializable]
    public class RefAudioClip : RefRes<AudioClip>
    {
    }
}
