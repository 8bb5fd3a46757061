using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Horizon.Resource {
	/// <summary>
	/// Loads scenes out of asset bundles and keeps at most one scene bundle loaded at a time.
	/// Listeners waiting on a scene are invoked once it has loaded.
	/// </summary>
	public class SceneBundleMgr {
		private ResMgr owner;

		private ResLoader Loader {
			get {
				return owner.Loader;
			}
		}

		private ResIdxMap IdxMap {
			get {
				return owner.ResIdxMap;
			}
		}

		// tell if the requested scene is loaded completely
		private bool isSceneLoaded = false;
		// store the loaded scene level
		private string loadedSceneName;
		// store the load scene listeners, maybe many-to-one
		// key = scene name, value = scene listeners
		private Dictionary<string, List<SceneLoadListener> > scnListenerMap = new Dictionary<string, List<SceneLoadListener> >();
		// store the loaded scene level's bundle
		// always store only one bundle
		private AssetBundle loadedSceneBundle;

		public SceneBundleMgr(ResMgr owner) {
			this.owner = owner;
			SceneManager.sceneLoaded += (scene, mode) => OnLevelLoaded();
		}

		public void Start() {
		}

		public void Shutdown() {
			Clear();
		}

		public void Update() {
		}

		/// <summary>
		/// Unload(true) also releases any objects that were loaded from the bundle.
		/// </summary>
		public void Clear() {
			this.scnListenerMap.Clear();
			if (this.loadedSceneBundle != null) {
				this.loadedSceneBundle.Unload(true);
				GameObject.Destroy(this.loadedSceneBundle);
				this.loadedSceneBundle = null;
			}
		}

		/// <summary>
		/// Listeners for the scene are invoked once and then removed. isSceneLoaded is true only
		/// while they run, so a GetScene call from inside a listener is answered at once.
		/// </summary>
		public void OnLevelLoaded() {
			// record the scene is loaded completely
			this.isSceneLoaded = true;

			// process scene load event
			string curScene = this.loadedSceneName;
			if (curScene != null && this.scnListenerMap.ContainsKey(curScene)) {
				List<SceneLoadListener> callbacks = this.scnListenerMap[curScene];
				foreach (SceneLoadListener l in callbacks) {
					l.Invoke(curScene, 0);
				}
				// remove processed scene level & listeners
				this.scnListenerMap.Remove(curScene);
			}

			// clear load flag
			this.isSceneLoaded = false;
		}

		// get scene with name
		public void GetScene(string name, SceneLoadListener listener) {
			if (string.IsNullOrEmpty(name)) {
				Debug.LogWarning("illegal scene name: " + name);
				return;
			}

			if (listener == null) {
				Debug.LogWarning("listener is null");
				return;
			}

			// check scene state, invoke callback directly if the scene is loaded.
			if (name == this.loadedSceneName && this.isSceneLoaded) {
				listener.Invoke(name, 0);
				return;
			}

			// find scene's bunddle
			var bundleName = this.IdxMap.GetBundle(name);
			if (string.IsNullOrEmpty(bundleName)) {
				Debug.LogError("can not find bundle for scene: " + name);
				return;
			}

			// record scene load listener
			AddSceneLoadCallback(name, listener);
			// find bundle
			AssetBundle bundle = null;
			if (this.loadedSceneBundle != null && this.IdxMap.GetBundle(this.loadedSceneName) == bundleName) {
				// is loaded bundle
				bundle = this.loadedSceneBundle;
			}

			// load it if it is not loaded yet.
			if (bundle == null) {
				bundle = GetBundle(bundleName);
			}

			if (bundle != null) {
				// If no async callback is set, the scene loads synchronously.
				if (this.owner.AsyncLoadCallback == null) {
					DoLoadLevel(name, bundle);
				}
				else {
					DoAsyncLoadLevel(name, bundle);
				}
			}
			else {
				Debug.LogError("there is no valid bundle for scene: " + name);
			}
		}

		// record scene callback
		// IMPORTANT: do not call this func explicitly, it's too low level
		//         call GetScene() instead of calling this func, if you want to load a scene
		private void AddSceneLoadCallback(string name, SceneLoadListener listener) {
			if (listener == null) {
				return;
			}

			List<SceneLoadListener> list = null;
			if (this.scnListenerMap.ContainsKey(name)) {
				list = this.scnListenerMap[name];
			}
			else {
				list = new List<SceneLoadListener>();
				this.scnListenerMap.Add(name, list);
			}

			// add if not contain
			if (!list.Contains(listener)) {
				list.Add(listener);
			}
		}

		// do load level reslly
		private void DoLoadLevel(string name, AssetBundle bundle) {
			// Reusing the held bundle avoids unloading the bundle the scene is about to load from.
			if (bundle == this.loadedSceneBundle) {
				// same bundle, no need to relocate scene... just load it
                UnityEngine.SceneManagement.SceneManager.LoadScene(name);
                this.loadedSceneName = name;
            }
            else {
				// release current bundle...
				if (this.loadedSceneBundle != null) {
					this.loadedSceneBundle.Unload(true);
					GameObject.Destroy(this.loadedSceneBundle);
					this.loadedSceneBundle = null;
				}

				// load new level from bundle
                UnityEngine.SceneManagement.SceneManager.LoadScene(name);
                // record name & bundle
                this.loadedSceneName = name;
				this.loadedSceneBundle = bundle;
			}
		}

		// do load level reslly
		private void DoAsyncLoadLevel(string name, AssetBundle bundle) {
			if (bundle == this.loadedSceneBundle) {
				// same bundle, no need to relocate scene... just load it
				LoadLevelFromBunddle(name);
                this.loadedSceneName = name;
            }
            else {
				// release current bundle...
				if (this.loadedSceneBundle != null) {
					this.loadedSceneBundle.Unload(true);
					GameObject.Destroy(this.loadedSceneBundle);
					this.loadedSceneBundle = null;
				}

				// load new level from bundle
				LoadLevelFromBunddle(name);
                this.loadedSceneName = name;
				this.loadedSceneBundle = bundle;
			}
		}
		


        public static string CurrentScene { get; private set; }
        public static bool IsLoadingScene { get; private set; }

        #region NativeCoroutine

        static UnityEngine.Coroutine StartCoroutine(IEnumerator co)
        {
            return Coroutines.Run(co);
        }
        #endregion

        /// <summary>
        /// Stores the callback on the owner; _LoadScene clears it one frame after starting the
        /// load.
        /// </summary>
        public UnityEngine.Coroutine LoadLevel(string sceneName, Action<AsyncOperation> async)
        {
            this.owner.AsyncLoadCallback = async;
            return StartCoroutine(_LoadScene(sceneName));
        }

        public UnityEngine.Coroutine LoadLevelFromBunddle(string sceneName)
        {
            return StartCoroutine(_LoadScene(sceneName));
        }

        /// <summary>
        /// Both branches currently do the same thing. The callback receives the AsyncOperation so
        /// the caller can poll progress. IsLoadingScene is reset as soon as the load starts, not
        /// when it finishes.
        /// </summary>
        public IEnumerator _LoadScene(string sceneName)
        {
            bool useShot = true;
            if (this.owner.NoAdditiveSceneDict.ContainsKey(sceneName))
            {
                useShot = false;
            }
            IsLoadingScene = true;
            Debug.LogWarning("Loading a new Scene : " + sceneName);
            if (useShot)
            {
                var loadScene = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(sceneName);
                if (this.owner.AsyncLoadCallback != null)
                {
                    this.owner.AsyncLoadCallback(loadScene);
                }
            }
            else{
                var loadScene = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(sceneName);
                if (this.owner.AsyncLoadCallback != null)
                {
                    this.owner.AsyncLoadCallback(loadScene);
                }
            }
            CurrentScene = sceneName;
            IsLoadingScene = false;
            yield return null;
            this.owner.AsyncLoadCallback = null;
        }

        /// <summary>
        /// The bundle is kept across scene changes until it is explicitly unloaded.
        /// </summary>
        private AssetBundle GetBundle(string bdName) {
			AssetBundle bundle = AssetBundle.LoadFromFile(this.Loader.GetAssetPath(bdName));
            GameObject.DontDestroyOnLoad(bundle);
            return bundle;
		}
	}
}
