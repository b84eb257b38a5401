// Stand-in for the Unity engine, which can't be had here: not the engine, only the members that this
// project calls, and EnginePlayer, which runs the frames in the engine's place.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => a + b * -1;
		public static Vector3 operator * (Vector3 a, float d) => new Vector3 (a.x * d, a.y * d, a.z * d);
		public float magnitude => (float)Math.Sqrt (x * x + y * y + z * z);
		public Vector3 normalized => magnitude > 0 ? this * (1 / magnitude) : this;
		public static float Distance (Vector3 a, Vector3 b) => (a - b).magnitude;
	}
	public struct Quaternion { internal double yaw; }	//a turn about the vertical axis, in radians
	public struct Color
	{
		public float r, g, b, a;
		public static Color red => new Color { r = 1, a = 1 };
		public static Color white => new Color { r = 1, g = 1, b = 1, a = 1 };
	}
	public static class Random
	{
		static System.Random rng = new System.Random ();
		public static int Range (int min, int max) => rng.Next (min, max);
		public static float Range (float min, float max) => min + (float)rng.NextDouble () * (max - min);
	}
	public static class Time
	{
		public static float time { get; internal set; }
		/// <summary>
		/// Fixed at 0.05 s per frame, unlike Unity, where it is the measured frame time.
		/// </summary>
		public static float deltaTime => 0.05f;
		public static int frameCount { get; internal set; }
	}
	public static class Debug
	{
		/// <summary>
		/// Writes to standard output with the game time prefixed, unlike Unity, which sends the
		/// bare message to its own log.
		/// </summary>
		public static void Log (object message) => Console.WriteLine ($"[{Time.time:0.00}] {message}");
	}
#pragma warning disable 660, 661
	public class Object
	{
		internal bool destroyed;
		public virtual string name { get; set; }
		public static implicit operator bool (Object o) => !(o is null) && !o.destroyed;
		public static bool operator == (Object a, Object b) => a ? (object)a == b : !b;
		public static bool operator != (Object a, Object b) => !(a == b);
		/// <summary>
		/// Marks the objects destroyed at once, unlike Unity, which destroys them at the end of the
		/// frame.
		/// </summary>
		public static void Destroy (Object o)
		{
			if (o is GameObject g) {
				g.components.ForEach (c => c.destroyed = true);
			}
			o.destroyed = true;
		}
		/// <summary>
		/// Gives a blank object that copies no components or position, unlike Unity, which clones
		/// the original.
		/// </summary>
		public static Object Instantiate (Object original) => new GameObject (original.name + "(Clone)");
		public static T FindObjectOfType<T> () where T : Component
		{
			GameObject g = EnginePlayer.scene.Find (s => s.GetComponent<T> ());
			return g ? g.GetComponent<T> () : null;
		}
	}
	public class GameObject : Object
	{
		internal List<Component> components = new List<Component> ();
		public Transform transform;
		public GameObject (string name)
		{
			this.name = name;
			transform = AddComponent<Transform> ();
			EnginePlayer.scene.Add (this);
		}
		public T AddComponent<T> () where T : Component, new()
		{
			T c = new T { gameObject = this };
			components.Add (c);
			return c;
		}
		public T GetComponent<T> () where T : Component => components.Find (c => c is T) as T;
	}
	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public T GetComponent<T> () where T : Component => gameObject.GetComponent<T> ();
	}
	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation;
		public Vector3 forward {
			get => new Vector3 ((float)Math.Sin (rotation.yaw), 0, (float)Math.Cos (rotation.yaw));
			// Keeps only the turn about the vertical axis, unlike Unity, which also tilts toward
			// the vector's height.
			set => rotation.yaw = Math.Atan2 (value.x, value.z);
		}
	}
	public class Animator : Component
	{
		Dictionary<string, object> values = new Dictionary<string, object> ();
		/// <summary>
		/// The trigger stays set, unlike Unity, which resets it once a transition uses it.
		/// </summary>
		public void SetTrigger (string name) => values [name] = true;
		public void SetBool (string name, bool value) => values [name] = value;
		public void SetFloat (string name, float value) => values [name] = value;
		public bool GetBool (string name) => values.TryGetValue (name, out object v) && (bool)v;
	}
	public class AudioClip : Object { }
	public class AudioSource : Component
	{
		public void PlayOneShot (AudioClip clip) => Debug.Log (name + " ♪ " + clip.name);
	}
	public static class Resources
	{
		//no art ships: a blank object named after the path's last part
		public static Object Load (string path) => new GameObject (path.Substring (path.LastIndexOf ('/') + 1));
	}
	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}
	public sealed class Coroutine
	{
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal bool done;
		object wait;
		float until;
		int frame = -1;
		internal void Step ()
		{
			done |= !owner;
			if (done || (wait is WaitForSeconds ? Time.time < until : wait is Coroutine c ? !c.done : frame == Time.frameCount)) {
				return;
			}
			frame = Time.frameCount;
			done = !routine.MoveNext ();
			wait = done ? null : routine.Current;
			if (wait is WaitForSeconds w) {
				until = Time.time + w.seconds;
			}
		}
	}
	public class MonoBehaviour : Component
	{
		internal bool started;
		public Coroutine StartCoroutine (IEnumerator routine)
		{
			Coroutine c = new Coroutine { routine = routine, owner = this };
			EnginePlayer.routines.Add (c);
			c.Step ();
			return c;
		}
	}
	//The engine's player: each frame calls Start once, then Update, then resumes the coroutines.
	public static class EnginePlayer
	{
		internal static List<GameObject> scene = new List<GameObject> ();
		internal static List<Coroutine> routines = new List<Coroutine> ();
		public static void NewScene ()
		{
			scene.ForEach (Object.Destroy);
			scene.Clear ();
			routines.Clear ();
		}
		public static void Run (float seconds)
		{
			for (float end = Time.time + seconds; Time.time < end; Time.time += Time.deltaTime, Time.frameCount++) {
				MonoBehaviour[] live = scene.SelectMany (g => g.components).OfType<MonoBehaviour> ().Where (b => b).ToArray ();
				foreach (MonoBehaviour b in live.Where (b => !b.started)) {
					b.started = true;
					if (Call (b, "Start") is IEnumerator e) {
						b.StartCoroutine (e);
					}
				}
				foreach (MonoBehaviour b in live.Where (b => b)) {
					Call (b, "Update");
				}
				foreach (Coroutine c in routines.ToArray ()) {
					c.Step ();
				}
				routines.RemoveAll (c => c.done);
			}
		}
		static object Call (MonoBehaviour b, string method) => b.GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke (b, null);
	}
}
