// Stand-in for the engine's runtime (UnityEngine): scenes by build order, messages sent as the engine
// sends them (Awake, OnEnable/OnDisable, Start, Update), coroutines and Invoke on a simulated clock of
// 60 frames a second, Instantiate and Destroy, and the static services the scripts call. The host
// registers the scenes and templates and runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal sealed class Scene
	{
		public string name;
		public readonly List<GameObject> objects = new List<GameObject>();
	}

	public static class Engine
	{
		sealed class Rutina
		{
			public MonoBehaviour owner;
			public IEnumerator routine;
			public float resumeAt;
			public bool done;
		}

		sealed class Llamada
		{
			public MonoBehaviour owner;
			public string method;
			public float at;
		}

		static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		static readonly Dictionary<string, Object> templates = new Dictionary<string, Object>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static List<Rutina> rutinas = new List<Rutina>();
		static List<Llamada> llamadas = new List<Llamada>();
		static Scene current;
		static int? pendingIndex;
		internal static Scene sceneForNew;
		internal static bool building;
		internal static KeyCode? keyDown;

		/// <summary>
		/// Where everything the player would see or hear of is printed.
		/// </summary>
		public static TextWriter Out = Console.Out;

		public static float time { get; private set; }
		public static bool quit { get; internal set; }
		public static string SceneName { get { return current == null ? null : current.name; } }
		public static readonly List<string> Errors = new List<string>();

		public static void Print(string kind, string text)
		{
			Out.WriteLine("[" + kind + "] " + text);
		}

		public static void RegisterScene(string name, Action build)
		{
			scenes.Add(new KeyValuePair<string, Action>(name, build));
		}

		/// <summary>
		/// Builds objects outside any scene, to be registered with Resources as templates.
		/// </summary>
		public static void BuildTemplates(Action build)
		{
			var before = sceneForNew;
			sceneForNew = null;
			build();
			sceneForNew = before;
		}

		public static void RegisterTemplate(string path, Object template)
		{
			templates[path] = template;
		}

		internal static IEnumerable<Object> Templates(string path, bool folder)
		{
			if (!folder) return templates.TryGetValue(path, out var t) ? new[] { t } : new Object[0];
			return templates.Where(kv => kv.Key.StartsWith(path + "/")).Select(kv => kv.Value);
		}

		/// <summary>
		/// Forgets the previous run's state and loads the scene at that build index.
		/// </summary>
		public static void Start(int index)
		{
			rutinas = new List<Rutina>();
			llamadas = new List<Llamada>();
			time = 0;
			quit = false;
			keyDown = null;
			Errors.Clear();
			FingerGestures.Reset();
			Prime31.EtceteraAndroidManager.Reset();
			Prime31.AdMobAndroidManager.Reset();
			current = null;
			Load(index);
		}

		public static IEnumerable<GameObject> Objects()
		{
			return current == null ? new GameObject[0] : current.objects.ToList();
		}

		public static IEnumerable<GameObject> ActiveObjects()
		{
			return Objects().Where(go => go.activeInHierarchy);
		}

		public static void PressKey(KeyCode key)
		{
			keyDown = key;
		}

		/// <summary>
		/// One frame: Start for new scripts, Update, due Invokes, coroutines, tweens, then a pending
		/// scene load.
		/// </summary>
		public static void Frame()
		{
			time += Time.deltaTime;
			var scripts = Scripts();
			foreach (var mb in scripts)
			{
				if (!mb.started && Runs(mb))
				{
					mb.started = true;
					Call(mb, "Start", null);
				}
			}
			foreach (var mb in scripts)
			{
				if (mb.started && Runs(mb)) Call(mb, "Update", null);
			}
			foreach (var l in llamadas.Where(l => l.at <= time + 1e-4f).ToList())
			{
				llamadas.Remove(l);
				if (!l.owner.gameObject.destroyed) Call(l.owner, l.method, null);
			}
			foreach (var r in rutinas.ToList())
			{
				if (r.done) continue;
				if (r.owner.gameObject.destroyed || !r.owner.gameObject.activeInHierarchy) r.done = true;
				else if (r.resumeAt <= time + 1e-4f) Advance(r);
			}
			rutinas.RemoveAll(r => r.done);
			DG.Tweening.DOTween.Tick(Time.deltaTime);
			iTween.Tick(Time.deltaTime);
			keyDown = null;
			if (pendingIndex.HasValue)
			{
				int index = pendingIndex.Value;
				pendingIndex = null;
				Load(index);
			}
		}

		static List<MonoBehaviour> Scripts()
		{
			return Objects().SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList();
		}

		static bool Runs(MonoBehaviour mb)
		{
			return mb.enabled && mb.awoken && !mb.gameObject.destroyed && mb.gameObject.activeInHierarchy;
		}

		internal static void LoadLevel(int index)
		{
			pendingIndex = index;
		}

		internal static void LoadLevel(string name)
		{
			int index = scenes.FindIndex(s => s.Key == name);
			if (index < 0) throw new ArgumentException("No scene named " + name);
			pendingIndex = index;
		}

		static void Load(int index)
		{
			if (current != null)
			{
				foreach (var go in current.objects.ToList()) Destroy(go);
			}
			DG.Tweening.DOTween.KillAll();
			iTween.KillAll();
			current = new Scene { name = scenes[index].Key };
			sceneForNew = current;
			building = true;
			try
			{
				scenes[index].Value();
			}
			finally
			{
				building = false;
			}
			Print("scene", current.name);
			foreach (var go in current.objects.ToList())
			{
				if (!go.activeInHierarchy) continue;
				foreach (var mb in go.components.OfType<MonoBehaviour>().ToList()) Awaken(mb);
			}
		}

		internal static void Awaken(MonoBehaviour mb)
		{
			if (mb.awoken) return;
			mb.awoken = true;
			Call(mb, "Awake", null);
			if (mb.enabled) Call(mb, "OnEnable", null);
		}

		internal static IEnumerable<GameObject> Tree(GameObject go)
		{
			yield return go;
			foreach (var child in go.transform.children.ToList())
			{
				foreach (var g in Tree(child.gameObject)) yield return g;
			}
		}

		/// <summary>
		/// OnDisable for the scripts that stopped being active, Awake or OnEnable for those that started.
		/// </summary>
		internal static void ActivationChanged(GameObject go, List<GameObject> activeBefore)
		{
			if (go.scene == null || building) return;
			foreach (var g in Tree(go).ToList())
			{
				bool was = activeBefore.Contains(g), now = g.activeInHierarchy;
				foreach (var mb in g.components.OfType<MonoBehaviour>().ToList())
				{
					if (!was && now)
					{
						if (!mb.awoken) Awaken(mb);
						else if (mb.enabled) Call(mb, "OnEnable", null);
					}
					else if (was && !now && mb.awoken && mb.enabled)
					{
						Call(mb, "OnDisable", null);
					}
				}
			}
		}

		/// <summary>
		/// Destruction happens at once and OnDestroy is never sent, whereas the engine defers
		/// destroying to the end of the frame and sends OnDestroy.
		/// </summary>
		internal static void Destroy(GameObject go)
		{
			foreach (var g in Tree(go).ToList())
			{
				if (g.destroyed) continue;
				if (g.activeInHierarchy)
				{
					foreach (var mb in g.components.OfType<MonoBehaviour>().Where(m => m.awoken && m.enabled).ToList())
					{
						Call(mb, "OnDisable", null);
					}
				}
				g.destroyed = true;
				if (g.scene != null) g.scene.objects.Remove(g);
			}
			go.transform.parent = null;
		}

		/// <summary>
		/// Clones the template with its children and its scripts' fields into the current scene;
		/// references inside the copied tree point to the copies. Awake runs on the copies.
		/// </summary>
		internal static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<object, object>();
			var copy = Clone(source, map);
			foreach (var pair in map.ToList())
			{
				var c = pair.Value as Component;
				if (c == null || c is Transform) continue;
				for (var t = c.GetType(); t != typeof(Component); t = t.BaseType)
				{
					// Every instance field is copied, private and unserialized ones included,
					// whereas the engine's Instantiate copies only serialized fields.
					foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						f.SetValue(c, Copy(f.GetValue(pair.Key), map));
					}
				}
				var mb = c as MonoBehaviour;
				if (mb != null) mb.awoken = mb.started = false;
			}
			copy.name = source.name + "(Clone)";
			copy.transform.parent = null;
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			if (copy.scene != null && !building)
			{
				foreach (var g in Tree(copy).Where(g => g.activeInHierarchy).ToList())
				{
					foreach (var mb in g.components.OfType<MonoBehaviour>().ToList()) Awaken(mb);
				}
			}
			return original is GameObject ? copy : (Object)map[original];
		}

		static GameObject Clone(GameObject source, Dictionary<object, object> map)
		{
			var copy = new GameObject(source.name) { tag = source.tag, activeSelfField = source.activeSelfField };
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.rotation = source.transform.rotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (var c in source.components.Where(c => !(c is Transform)))
			{
				var cc = (Component)Activator.CreateInstance(c.GetType());
				cc.gameObject = copy;
				copy.components.Add(cc);
				map[c] = cc;
			}
			foreach (var child in source.transform.children.ToList())
			{
				var childCopy = Clone(child.gameObject, map);
				childCopy.transform.parent = copy.transform;
				childCopy.transform.localPosition = child.localPosition;
			}
			return copy;
		}

		static object Copy(object value, Dictionary<object, object> map)
		{
			if (value == null) return null;
			if (map.TryGetValue(value, out var mapped)) return mapped;
			if (value is Material) return new Material { color = ((Material)value).color };
			var array = value as Array;
			if (array != null)
			{
				var copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Copy(array.GetValue(i), map), i);
				return copy;
			}
			return value;
		}

		internal static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.FullName + "." + name;
			if (!methods.TryGetValue(key, out var method))
			{
				for (var t = type; t != null && method == null; t = t.BaseType)
				{
					method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
				}
				methods[key] = method;
			}
			return method;
		}

		/// <summary>
		/// Sends a message: calls the named method if the script has one. An exception is printed and
		/// recorded, as the engine logs it, and the frame goes on.
		/// </summary>
		internal static void Call(MonoBehaviour mb, string name, object value)
		{
			var method = FindMethod(mb.GetType(), name);
			if (method == null) return;
			try
			{
				method.Invoke(mb, method.GetParameters().Length == 1 ? new[] { value } : null);
			}
			catch (TargetInvocationException e)
			{
				Fail(e.InnerException);
			}
		}

		/// <summary>
		/// Prints and records an exception, as the engine logs it.
		/// </summary>
		public static void Fail(Exception e)
		{
			Errors.Add(e.ToString());
			Print("exception", e.ToString());
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var r = new Rutina { owner = owner, routine = routine };
			Advance(r);
			if (!r.done) rutinas.Add(r);
			return new Coroutine();
		}

		static void Advance(Rutina r)
		{
			try
			{
				if (!r.routine.MoveNext())
				{
					r.done = true;
					return;
				}
			}
			catch (Exception e)
			{
				r.done = true;
				Fail(e);
				return;
			}
			// Any yielded value other than WaitForSeconds resumes on the next frame, half a frame
			// step ahead of the clock; unlike the engine, a yielded nested coroutine or other wait
			// instruction is not waited for.
			var wait = r.routine.Current as WaitForSeconds;
			r.resumeAt = wait != null ? time + wait.seconds : time + Time.deltaTime / 2;
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (var r in rutinas.Where(r => r.owner == owner)) r.done = true;
		}

		internal static void Invoke(MonoBehaviour owner, string method, float delay)
		{
			llamadas.Add(new Llamada { owner = owner, method = method, at = time + delay });
		}
	}

	public static class Application
	{
		/// <summary>
		/// Stored but never read: the simulated clock always steps 1/60 of a second.
		/// </summary>
		public static int targetFrameRate = -1;

		/// <summary>
		/// A folder that lasts between runs; tests point it elsewhere.
		/// </summary>
		public static string persistentDataPath =
			Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "parchis-save");

		/// <summary>
		/// Only Spanish, Catalan and English are recognised, from the current UI culture's
		/// two-letter code, and any other language gives Unknown, whereas the engine reports many
		/// more languages.
		/// </summary>
		public static SystemLanguage systemLanguage
		{
			get
			{
				switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
				{
					case "es": return SystemLanguage.Spanish;
					case "ca": return SystemLanguage.Catalan;
					case "en": return SystemLanguage.English;
					default: return SystemLanguage.Unknown;
				}
			}
		}

		public static void LoadLevel(int index) { Engine.LoadLevel(index); }
		public static void LoadLevel(string name) { Engine.LoadLevel(name); }

		/// <summary>
		/// Only prints and raises the quit flag for the host, whereas the engine closes the
		/// application.
		/// </summary>
		public static void Quit()
		{
			Engine.Print("quit", "the application quits");
			Engine.quit = true;
		}

		/// <summary>
		/// Only prints the URL, whereas the engine opens it.
		/// </summary>
		public static void OpenURL(string url) { Engine.Print("open url", url); }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed, writable sizes, whereas the engine reports the real display's size through
		/// read-only properties.
		/// </summary>
		public static int width = 1024;
		public static int height = 768;
	}

	public static class QualitySettings
	{
		static int level;

		/// <summary>
		/// Only stores the index, whereas the engine also applies that level's settings.
		/// </summary>
		public static void SetQualityLevel(int index) { level = index; }
		public static int GetQualityLevel() { return level; }
	}

	public static class Time
	{
		/// <summary>
		/// A constant 1/60 second, about 0.0167, whereas the engine measures each frame's real
		/// duration.
		/// </summary>
		public static float deltaTime { get { return 1f / 60f; } }
	}

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) { return Engine.keyDown == key; }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Print("log", message == null ? "Null" : message.ToString()); }
		public static void LogError(object message) { Engine.Print("error", message == null ? "Null" : message.ToString()); }
	}

	/// <summary>
	/// The engine's random numbers; InitState seeds them so a run repeats.
	/// </summary>
	public static class Random
	{
		static System.Random rng = new System.Random();

		public static void InitState(int seed) { rng = new System.Random(seed); }

		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
		/// <summary>
		/// Excludes max, as NextDouble never returns 1, whereas the engine's float Range includes
		/// both ends.
		/// </summary>
		public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
		/// <summary>
		/// Lies from 0 to just under 1, whereas the engine's value can also be 1.
		/// </summary>
		public static float value { get { return (float)rng.NextDouble(); } }
	}

	/// <summary>
	/// Templates and blank clips that the host registered under a path.
	/// </summary>
	public static class Resources
	{
		/// <summary>
		/// Finds only templates the host stored with RegisterTemplate, by exact path, rather than
		/// assets from Resources folders.
		/// </summary>
		public static Object Load(string path) { return Engine.Templates(path, false).FirstOrDefault(); }

		public static Object Load(string path, Type type)
		{
			return Engine.Templates(path, false).FirstOrDefault(type.IsInstanceOfType);
		}

		public static Object[] LoadAll(string path) { return Engine.Templates(path, true).ToArray(); }

		public static Object[] LoadAll(string path, Type type)
		{
			return Engine.Templates(path, true).Where(type.IsInstanceOfType).ToArray();
		}
	}
}
