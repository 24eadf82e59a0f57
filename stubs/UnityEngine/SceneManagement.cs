// Stand-in for Unity's scene manager, not its code: the load asked for happens at the end of the
// frame, as in Unity; the host builds each scene's objects (Engine.scenes).
using System;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		public int buildIndex { get; internal set; }
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		public static event Action<Scene, LoadSceneMode> sceneLoaded;

		public static void LoadScene(int sceneBuildIndex) { Engine.pending_scene = sceneBuildIndex; }

		public static void LoadScene(string sceneName)
		{
			Engine.pending_scene = Engine.scenes.FindIndex(s => s.Key == sceneName);
		}

		public static Scene GetActiveScene() { return Make(Engine.active_scene); }

		static Scene Make(int index)
		{
			return new Scene { buildIndex = index, name = index >= 0 ? Engine.scenes[index].Key : "" };
		}

		internal static void Loaded(int index)
		{
			foreach (Delegate handler in sceneLoaded?.GetInvocationList() ?? new Delegate[0])
			{
				try
				{
					((Action<Scene, LoadSceneMode>)handler)(Make(index), LoadSceneMode.Single);
				}
				catch (Exception e)
				{
					Engine.Error(e);
				}
			}
		}

		internal static void Clear() { sceneLoaded = null; }
	}
}
