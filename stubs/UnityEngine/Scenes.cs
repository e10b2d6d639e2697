// Stand-in for the Unity engine's scene management (UnityEngine.SceneManagement) and its yield instructions.
using System.Collections;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal object wait;
		internal int frame;
		internal float until;
		internal bool done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }

		public object Current
		{
			get { return null; }
		}

		public bool MoveNext()
		{
			return keepWaiting;
		}

		public void Reset()
		{
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
		public bool allowSceneActivation = true;
	}

	public partial class Application
	{
		public static void LoadLevel(string name)
		{
			SceneManager.LoadScene(name);
		}

		public static void LoadLevel(int index)
		{
			SceneManager.LoadScene(index);
		}

		public static void LoadLevelAdditive(string name)
		{
			SceneManager.LoadScene(name, LoadSceneMode.Additive);
		}

		public static void LoadLevelAdditive(int index)
		{
			SceneManager.LoadScene(index, LoadSceneMode.Additive);
		}

		public static AsyncOperation LoadLevelAsync(string name)
		{
			return SceneManager.LoadSceneAsync(name);
		}

		public static AsyncOperation LoadLevelAsync(int index)
		{
			return SceneManager.LoadSceneAsync(SceneManager.NameOf(index));
		}

		public static AsyncOperation LoadLevelAdditiveAsync(string name)
		{
			return SceneManager.LoadSceneAsync(name, LoadSceneMode.Additive);
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode
	{
		Single,
		Additive
	}

	public struct Scene
	{
		internal readonly SceneData data;

		internal Scene(SceneData data)
		{
			this.data = data;
		}

		public string name
		{
			get { return data == null ? null : data.name; }
		}

		public int buildIndex
		{
			get { return data == null ? -1 : data.buildIndex; }
		}

		public bool isLoaded
		{
			get { return data != null && data.isLoaded; }
		}

		public int handle
		{
			get { return data == null ? 0 : data.handle; }
		}

		public static bool operator ==(Scene a, Scene b)
		{
			return a.data == b.data;
		}

		public static bool operator !=(Scene a, Scene b)
		{
			return a.data != b.data;
		}

		public override bool Equals(object other)
		{
			return other is Scene && ((Scene)other).data == data;
		}

		public override int GetHashCode()
		{
			return handle;
		}
	}

	public static class SceneManager
	{
		internal static string NameOf(int buildIndex)
		{
			return buildIndex >= 0 && buildIndex < Engine.buildScenes.Count ? Engine.buildScenes[buildIndex] : "#" + buildIndex;
		}

		public static int sceneCount
		{
			get { return Engine.scenes.Count; }
		}

		public static void LoadScene(string sceneName)
		{
			LoadScene(sceneName, LoadSceneMode.Single);
		}

		public static void LoadScene(string sceneName, LoadSceneMode mode)
		{
			// Unity logs a missing name and loads nothing.
			if (string.IsNullOrEmpty(sceneName))
			{
				Debug.LogError("Cannot load scene: Invalid scene name (empty string) and invalid build index -1");
				return;
			}
			Engine.QueueLoad(sceneName, mode, false);
		}

		public static void LoadScene(int sceneBuildIndex)
		{
			LoadScene(NameOf(sceneBuildIndex), LoadSceneMode.Single);
		}

		public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode)
		{
			LoadScene(NameOf(sceneBuildIndex), mode);
		}

		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			return LoadSceneAsync(sceneName, LoadSceneMode.Single);
		}

		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
		{
			return Engine.QueueLoad(sceneName, mode, true);
		}

		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
		{
			return LoadSceneAsync(NameOf(sceneBuildIndex), LoadSceneMode.Single);
		}

		public static bool UnloadScene(string sceneName)
		{
			return UnloadScene(GetSceneByName(sceneName));
		}

		public static bool UnloadScene(Scene scene)
		{
			// Only a missing or unloaded scene is refused here; Unity also refuses to unload the
			// last loaded scene, which this stub passes on to Engine.Unload.
			if (scene.data == null || !scene.data.isLoaded)
			{
				Debug.LogError("Unloading the last loaded scene or an invalid scene is not supported.");
				return false;
			}
			Engine.Unload(scene.data);
			return true;
		}

		public static Scene CreateScene(string sceneName)
		{
			return new Scene(Engine.CreateScene(sceneName));
		}

		public static void MoveGameObjectToScene(GameObject go, Scene scene)
		{
			// Unity accepts only root objects here; this stub detaches a child from its parent
			// first.
			if (go.transform.parent != null)
				go.transform.SetParent(null);
			go.sceneData = scene.data;
		}

		public static Scene GetActiveScene()
		{
			return new Scene(Engine.activeScene);
		}

		public static bool SetActiveScene(Scene scene)
		{
			if (scene.data == null || !scene.data.isLoaded)
				return false;
			Engine.activeScene = scene.data;
			return true;
		}

		public static Scene GetSceneAt(int index)
		{
			return new Scene(Engine.scenes[index]);
		}

		public static Scene GetSceneByName(string name)
		{
			return new Scene(Engine.scenes.LastOrDefault(s => s.name == name));
		}
	}
}
