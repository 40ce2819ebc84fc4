// Stand-in for the Unity engine, which can't be had here: only the members that the scripts in src/
// call, each in its plainest working form, and the few hooks that the host in example/ uses to play
// the engine's part (scenes, frames, physics, input).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 operator -(Vector2 v) => new Vector2(-v.x, -v.y);
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0f);
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	}

	public struct Rect
	{
		public Rect(float x, float y, float width, float height) { }
	}

	public enum KeyCode { W, S, UpArrow, DownArrow }

	public class GameObject
	{
		public string name;
		public string tag = "Untagged";
		public readonly List<Component> components = new List<Component>();
		public GameObject(string name) { this.name = name; AddComponent<Transform>(); }
		public Transform transform => GetComponent<Transform>();

		public Component AddComponent(Type type)
		{
			var component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			components.Add(component);
			return component;
		}
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		/// <summary>Calls the named method, private ones too, on each script of this object.</summary>
		public void SendMessage(string methodName, object value = null)
		{
			foreach (var script in components.OfType<MonoBehaviour>().ToList())
			{
				var method = script.Method(methodName);
				method?.Invoke(script, method.GetParameters().Length == 0 ? null : new[] { value });
			}
		}
	}

	public class Component
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public string name => gameObject.name;
		public string tag => gameObject.tag;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class Transform : Component
	{
		public Vector3 position;
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public Vector2 position { get => transform.position; set => transform.position = value; }
	}

	public class Collider2D : Component
	{
		public bool isTrigger;
		public Rigidbody2D attachedRigidbody => GetComponent<Rigidbody2D>();
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1f, 1f);
		public Vector2 offset;
	}

	public class Collision2D
	{
		public Collider2D collider;
	}

	/// <summary>An orthographic camera: the screen's centre is at its position, orthographicSize world units above it is the top edge.</summary>
	public class Camera : Component
	{
		public float orthographicSize = 5f;
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float unit = 2f * orthographicSize / Screen.height;
			var at = transform.position;
			return new Vector3(at.x + (p.x - Screen.width / 2f) * unit, at.y + (p.y - Screen.height / 2f) * unit, at.z + p.z);
		}
	}

	public static class Screen
	{
		public static int width = 800;
		public static int height = 600;
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();
		public static int Range(int min, int max) => random.Next(min, max);
		public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
	}

	public static class Time
	{
		public static float time;
	}

	public static class Input
	{
		/// <summary>The keys that the host holds down.</summary>
		public static HashSet<KeyCode> held = new HashSet<KeyCode>();
		public static bool GetKey(KeyCode key) => held.Contains(key);
	}

	public class WaitForSeconds
	{
		public readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class AudioSource : Component
	{
		public float pitch = 1f;
		/// <summary>No sound device here: says which object plays.</summary>
		public void Play() => Console.WriteLine(name + " plays");
	}

	public class GUISkin { }

	public static class GUI
	{
		public static GUISkin skin;
		/// <summary>The text drawn in this frame, and the button text that the host clicks.</summary>
		public static List<string> drawn = new List<string>();
		public static string clicked;
		public static void Label(Rect position, string text) => drawn.Add(text);
		public static bool Button(Rect position, string text)
		{
			drawn.Add(text);
			return text == clicked;
		}
	}

	public static class Application
	{
		/// <summary>What the host is asked to do once the frame ends.</summary>
		public static string levelToLoad;
		public static bool quitRequested;
		public static void LoadLevel(string name) => levelToLoad = name;
		public static void Quit() => quitRequested = true;
	}

	public class MonoBehaviour : Component
	{
		readonly List<(IEnumerator routine, float due)> waiting = new List<(IEnumerator, float)>();

		internal MethodInfo Method(string name) => GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

		public void StartCoroutine(string methodName) => Step((IEnumerator)Method(methodName).Invoke(this, null));

		void Step(IEnumerator routine)
		{
			if (routine.MoveNext())
				waiting.Add((routine, Time.time + ((WaitForSeconds)routine.Current).seconds));
		}

		/// <summary>Called by the host each frame: resumes the coroutines whose wait has passed.</summary>
		public void ResumeCoroutines()
		{
			var due = waiting.FindAll(w => w.due <= Time.time + 1e-3f);
			waiting.RemoveAll(due.Contains);
			foreach (var w in due)
				Step(w.routine);
		}
	}
}
