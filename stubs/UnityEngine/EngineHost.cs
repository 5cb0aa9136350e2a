// Not a Unity type: the host's handle on the engine stand-in. The Player (and the tests) reset it
// for a run, then tick frames: Start, Update, coroutines, LateUpdate, then the destroys that are due.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class EngineHost
	{
		public const float FrameStep = 1f / 60f;

		internal static readonly List<GameObject> scene = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();

		public static string DataFolder { get; private set; }

		// Frames of this run. Time.frameCount keeps counting across runs in one process, as Unity's
		// never goes back, so a fiber stepped in an earlier run is not taken as stepped this frame.
		static int runFrames;

		public static void Reset(string dataFolder, int seed)
		{
			foreach (GameObject go in scene)
			{
				go.destroyed = true;
				foreach (Component c in go.components)
					c.destroyed = true;
			}
			scene.Clear();
			behaviours.Clear();
			pendingDestroys.Clear();
			Time.timeScale = 1f;
			Time.time = 0f;
			Time.unscaledTime = 0f;
			runFrames = 0;
			Time.deltaTime = FrameStep;
			Time.unscaledDeltaTime = FrameStep;
			Screen.orientation = ScreenOrientation.AutoRotation;
			Random.InitState(seed);
			Input.SetPointer(Vector3.zero, false);
			Input.BeginFrame();
			DataFolder = Path.GetFullPath(dataFolder);
			Directory.CreateDirectory(DataFolder);
			PlayerPrefs.Open(DataFolder);
		}

		public static void Run(float seconds)
		{
			int frames = Mathf.CeilToInt(seconds / FrameStep - 0.001f);
			for (int i = 0; i < frames; i++)
				Frame();
		}

		// Real time passes with no frame, as while the app is in the background.
		public static void Sleep(float seconds)
		{
			Time.unscaledTime += seconds;
		}

		public static void Frame()
		{
			Input.BeginFrame();
			Time.frameCount++;
			runFrames++;
			Time.unscaledDeltaTime = FrameStep;
			Time.deltaTime = FrameStep * Time.timeScale;
			if (runFrames > 1)
			{
				Time.time += Time.deltaTime;
				Time.unscaledTime += FrameStep;
			}
			MonoBehaviour[] all = behaviours.ToArray();
			foreach (MonoBehaviour mb in all)
			{
				if (!mb.destroyed && !mb.started && mb.isActiveAndEnabled)
				{
					mb.started = true;
					Lifecycle.Invoke(mb, "Start", null);
				}
			}
			foreach (MonoBehaviour mb in all)
			{
				if (mb.started && !mb.destroyed && mb.isActiveAndEnabled)
					Lifecycle.Invoke(mb, "Update", null);
			}
			foreach (MonoBehaviour mb in all)
			{
				if (!mb.destroyed && mb.coroutines.Count > 0 && mb.gameObject.activeInHierarchy)
					mb.ResumeCoroutines();
			}
			foreach (MonoBehaviour mb in all)
			{
				if (mb.started && !mb.destroyed && mb.isActiveAndEnabled)
					Lifecycle.Invoke(mb, "LateUpdate", null);
			}
			foreach (KeyValuePair<Object, float> due in pendingDestroys.ToArray())
			{
				if (due.Value <= Time.time)
				{
					pendingDestroys.Remove(due);
					DestroyNow(due.Key);
				}
			}
		}

		internal static void Register(GameObject go)
		{
			scene.Add(go);
		}

		internal static GameObject[] SceneObjects()
		{
			return scene.ToArray();
		}

		internal static void ScheduleDestroy(Object target, float delay)
		{
			pendingDestroys.Add(new KeyValuePair<Object, float>(target, Time.time + delay));
		}

		internal static void DestroyNow(Object target)
		{
			if (target.destroyed)
				return;
			GameObject go = target as GameObject;
			Component component = target as Component;
			if (go != null)
			{
				if (go.transform.parent != null)
					go.transform.parent.children.Remove(go.transform);
				DestroyHierarchy(go);
			}
			else if (component is Transform)
				DestroyNow(component.gameObject);
			else if (component != null)
			{
				Lifecycle.Destroyed(component);
				component.gameObject.components.Remove(component);
				behaviours.Remove(component as MonoBehaviour);
				component.destroyed = true;
			}
			else
				target.destroyed = true;
		}

		static void DestroyHierarchy(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
				Lifecycle.Destroyed(c);
			foreach (Transform child in go.transform)
				DestroyHierarchy(child.gameObject);
			// Removed before they are marked: destroyed objects equal each other, as they equal null.
			scene.Remove(go);
			foreach (Component c in go.components)
			{
				behaviours.Remove(c as MonoBehaviour);
				c.destroyed = true;
			}
			go.destroyed = true;
		}
	}
}
