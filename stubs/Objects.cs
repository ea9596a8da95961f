// Stand-in for the engine's object model (UnityEngine): objects, GameObjects with names, tags, active
// state and children, components, and the plain holders that the scripts use. No physics and no drawing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Has no overloaded == or bool conversion, so a destroyed object still compares unequal to
	/// null, unlike the engine's Object.
	/// </summary>
	public class Object
	{
		public string name;

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Engine.Instantiate(original, position, rotation);
		}

		public static void Destroy(Object obj)
		{
			// Only GameObjects are destroyed; any other object, such as a component, is ignored,
			// whereas the engine removes a destroyed component.
			var go = obj as GameObject;
			if (go != null) Engine.Destroy(go);
		}

		/// <summary>
		/// Returns just the name, whereas the engine's ToString appends the type in parentheses.
		/// </summary>
		public override string ToString() { return name; }
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		internal bool activeSelfField = true;
		internal Scene scene;
		internal bool destroyed;
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			scene = Engine.sceneForNew;
			if (scene != null) scene.objects.Add(this);
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
		}

		public Transform transform { get; private set; }

		public bool activeSelf { get { return activeSelfField; } }

		public bool activeInHierarchy
		{
			get { return activeSelfField && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public bool active
		{
			get { return activeInHierarchy; }
			set { SetActive(value); }
		}

		public void SetActive(bool value)
		{
			if (activeSelfField == value) return;
			var before = Engine.Tree(this).Where(g => g.activeInHierarchy).ToList();
			activeSelfField = value;
			Engine.ActivationChanged(this, before);
		}

		public T GetComponent<T>()
		{
			foreach (var c in components)
			{
				if (c is T) return (T)(object)c;
			}
			return default(T);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T();
			c.gameObject = this;
			components.Add(c);
			var mb = c as MonoBehaviour;
			if (mb != null && scene != null && !Engine.building && activeInHierarchy) Engine.Awaken(mb);
			return c;
		}

		/// <summary>
		/// Calls the named method on every script of this object that has it, with or without the value.
		/// </summary>
		public void SendMessage(string methodName, object value = null)
		{
			// A method that no script has is skipped silently, whereas the engine's default
			// SendMessage logs an error when nothing receives it.
			foreach (var mb in components.OfType<MonoBehaviour>().ToList())
			{
				Engine.Call(mb, methodName, value);
			}
		}

		public static GameObject Find(string name)
		{
			// Matches the whole name only, whereas the engine's Find also accepts a
			// slash-separated path.
			return Engine.ActiveObjects().FirstOrDefault(go => go.name == name);
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			// An undefined tag just finds nothing here, whereas the engine throws.
			return Engine.ActiveObjects().FirstOrDefault(go => go.tag == tag);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine.ActiveObjects().Where(go => go.tag == tag).ToArray();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
	}

	/// <summary>
	/// Position, rotation and scale. A child's position follows its parent's; rotation and scale are
	/// the object's own.
	/// </summary>
	public sealed class Transform : Component
	{
		Vector3 localPositionField;
		Transform parentField;
		internal readonly List<Transform> children = new List<Transform>();

		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Vector3 localPosition
		{
			get { return localPositionField; }
			set { localPositionField = value; }
		}

		public Vector3 position
		{
			// Adds only the parent's position, ignoring the parent's rotation and scale, which the
			// engine applies.
			get { return parentField == null ? localPositionField : parentField.position + localPositionField; }
			set { localPositionField = parentField == null ? value : value - parentField.position; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 localEulerAngles
		{
			get { return eulerAngles; }
			set { eulerAngles = value; }
		}

		/// <summary>
		/// Setting the parent keeps the world position.
		/// </summary>
		public Transform parent
		{
			get { return parentField; }
			set
			{
				Vector3 world = position;
				if (parentField != null) parentField.children.Remove(this);
				parentField = value;
				if (value != null) value.children.Add(this);
				position = world;
			}
		}

		public Transform GetChild(int index) { return children[index]; }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Engine.StartCoroutine(this, routine);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine(methodName, null);
		}

		/// <summary>
		/// Starts the named method, which returns an IEnumerator and takes the value, or nothing.
		/// </summary>
		public Coroutine StartCoroutine(string methodName, object value)
		{
			var method = Engine.FindMethod(GetType(), methodName);
			object[] args = method.GetParameters().Length == 1 ? new[] { value } : null;
			return StartCoroutine((IEnumerator)method.Invoke(this, args));
		}

		public void StopAllCoroutines()
		{
			Engine.StopCoroutines(this);
		}

		public void Invoke(string methodName, float time)
		{
			Engine.Invoke(this, methodName, time);
		}
	}

	public sealed class Coroutine { }

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Camera : Behaviour
	{
		public float orthographicSize = 5;

		public static Camera main
		{
			get
			{
				return Engine.ActiveObjects().Where(go => go.tag == "MainCamera")
					.Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null);
			}
		}
	}

	public class AudioClip : Object { }

	public sealed class AudioSource : Behaviour
	{
		public float spatialBlend = 1;

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			Engine.Print("sound", clip == null ? "(none)" : clip.name);
		}
	}

	public sealed class Material
	{
		public Color color = Color.white;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
	}

	public sealed class SpriteRenderer : Renderer
	{
		public Color color = Color.white;
	}

	public sealed class Collider : Component
	{
		public bool enabled = true;
	}

	public sealed class Rigidbody : Component
	{
		public float maxAngularVelocity = 7;
	}

	public sealed class Collision { }

	public sealed class TextMesh : Component
	{
		public string text = "";
	}

	public sealed class RectTransform : Component
	{
		public Vector2 anchoredPosition;
	}

	public sealed class NetworkView : Behaviour { }

	[AttributeUsage(AttributeTargets.Method)]
	public sealed class RPC : Attribute { }

	public enum Space { World, Self }

	public enum KeyCode { Escape }

	public enum SystemLanguage { Catalan, English, Spanish, Unknown }
}

namespace UnityEngine.UI
{
	public sealed class Text : Behaviour
	{
		public string text = "";
	}
}
