// Stand-in for the Unity engine: scenes, filled by builders registered under the scene's name (RegisterBuilder, stand-in's own).
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single = 0, Additive = 1 }

	internal sealed class SceneData
	{
		static int s_NextHandle;
		internal readonly int m_Handle = ++s_NextHandle;
		internal string m_Name;
		internal bool m_Loaded;
	}

	public struct Scene
	{
		internal readonly SceneData m_Data;
		internal Scene(SceneData data) { m_Data = data; }

		public string name { get { return m_Data?.m_Name; } }
		public bool isLoaded { get { return m_Data != null && m_Data.m_Loaded; } }
		public int handle { get { return m_Data?.m_Handle ?? 0; } }
		public bool IsValid() { return m_Data != null; }
		public GameObject[] GetRootGameObjects()
		{
			if (!isLoaded) throw new ArgumentException("The scene is not loaded.");
			return SceneManager.Roots(m_Data).ToArray();
		}
		public static bool operator ==(Scene a, Scene b) { return a.m_Data == b.m_Data; }
		public static bool operator !=(Scene a, Scene b) { return a.m_Data != b.m_Data; }
		public override bool Equals(object o) { return o is Scene s && s == this; }
		public override int GetHashCode() { return handle; }
	}

	public static class SceneManager
	{
		sealed class Op { internal SceneData m_Scene; internal LoadSceneMode m_Mode; internal bool m_Unload; internal AsyncOperation m_Async; internal int m_Frame; }

		static readonly Dictionary<string, Action> s_Builders = new Dictionary<string, Action>();
		static readonly List<SceneData> s_Scenes = new List<SceneData>();
		static readonly List<Op> s_Ops = new List<Op>();
		static SceneData s_Active, s_Building, s_DontDestroy;
		static List<GameObject> s_Created;

		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

		// The builder creates the scene's objects, as Unity would load them from the scene asset.
		public static void RegisterBuilder(string sceneName, Action build) { s_Builders[sceneName] = build; }

		public static Scene GetSceneByName(string name)
		{
			foreach (SceneData d in s_Scenes) if (d.m_Name == name) return new Scene(d);
			return new Scene(null);
		}

		// Loads at once (the builder runs inside the call); Start comes with the next frame.
		public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
		{
			if (!Known(sceneName)) return;
			SceneData d = new SceneData { m_Name = sceneName };
			s_Scenes.Add(d);
			Build(d, mode);
		}

		// Completes on a later frame (one scene load per frame, in call order).
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
		{
			if (!Known(sceneName)) return null;
			SceneData d = new SceneData { m_Name = sceneName };
			s_Scenes.Add(d);
			return Queue(new Op { m_Scene = d, m_Mode = mode });
		}

		public static AsyncOperation UnloadSceneAsync(string sceneName) { return UnloadSceneAsync(GetSceneByName(sceneName)); }
		public static AsyncOperation UnloadSceneAsync(Scene scene)
		{
			// Unlike Unity, this stub has no check for the last loaded scene, which Unity refuses
			// to unload with an error.
			if (!scene.isLoaded) return null;
			return Queue(new Op { m_Scene = scene.m_Data, m_Unload = true });
		}

		static bool Known(string sceneName)
		{
			if (s_Builders.ContainsKey(sceneName)) return true;
			Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
			return false;
		}

		static AsyncOperation Queue(Op op)
		{
			op.m_Async = new AsyncOperation();
			op.m_Frame = Time.frameCount;
			s_Ops.Add(op);
			return op.m_Async;
		}

		static void Build(SceneData d, LoadSceneMode mode)
		{
			if (mode == LoadSceneMode.Single)
			{
				foreach (SceneData other in s_Scenes.ToArray()) if (other != d && other.m_Loaded) Unload(other);
				s_Active = d;
			}
			List<GameObject> created = s_Created = new List<GameObject>();
			s_Building = d;
			try { s_Builders[d.m_Name](); }
			finally { s_Building = null; s_Created = null; }
			d.m_Loaded = true;
			if (s_Active == null) s_Active = d;
			foreach (GameObject go in created) go.m_Deferred = false;
			foreach (GameObject go in created) if (Object.Alive(go) && go.activeInHierarchy) Life.WakeObject(go);
			if (sceneLoaded == null) return;
			foreach (UnityAction<Scene, LoadSceneMode> h in sceneLoaded.GetInvocationList())
			{
				try { h(new Scene(d), mode); }
				catch (Exception e) { Debug.LogException(e); }
			}
		}

		static void Unload(SceneData d)
		{
			// This stub raises no unload event, unlike Unity, whose sceneUnloaded fires after a
			// scene is unloaded.
			foreach (GameObject go in Roots(d)) Life.DestroyNow(go);
			d.m_Loaded = false;
			s_Scenes.Remove(d);
			if (s_Active == d) s_Active = s_Scenes.Count > 0 ? s_Scenes[0] : null;
		}

		internal static List<GameObject> Roots(SceneData d)
		{
			List<GameObject> roots = new List<GameObject>();
			foreach (GameObject go in GameObject.s_All)
				if (Object.Alive(go) && (object)go.m_Transform.m_Parent == null && go.m_Scene == d) roots.Add(go);
			return roots;
		}

		static SceneData ActiveData()
		{
			if (s_Active == null)
			{
				s_Active = new SceneData { m_Name = "Untitled", m_Loaded = true };
				s_Scenes.Add(s_Active);
			}
			return s_Active;
		}

		internal static SceneData DontDestroyScene()
		{
			return s_DontDestroy ?? (s_DontDestroy = new SceneData { m_Name = "DontDestroyOnLoad", m_Loaded = true });
		}

		internal static void OnCreated(GameObject go)
		{
			go.m_Scene = s_Building ?? ActiveData();
			if (s_Building == null) return;
			go.m_Deferred = true;
			s_Created.Add(go);
		}

		internal static void Step()
		{
			bool loaded = false;
			while (s_Ops.Count > 0 && s_Ops[0].m_Frame < Time.frameCount && (s_Ops[0].m_Unload || !loaded))
			{
				Op op = s_Ops[0];
				// A Single load first stands loaded, not yet activated (progress 0.9), for a frame.
				if (!op.m_Unload && op.m_Mode == LoadSceneMode.Single && op.m_Async.m_Progress < 0.9f) { op.m_Async.m_Progress = 0.9f; break; }
				s_Ops.RemoveAt(0);
				if (op.m_Unload) { if (op.m_Scene.m_Loaded) Unload(op.m_Scene); }
				else { Build(op.m_Scene, op.m_Mode); loaded = true; }
				op.m_Async.m_Done = true;
			}
		}

		internal static void Reset()
		{
			s_Scenes.Clear();
			s_Ops.Clear();
			s_Active = s_Building = s_DontDestroy = null;
			s_Created = null;
			sceneLoaded = null;
		}
	}
}
