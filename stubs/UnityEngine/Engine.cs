// Stand-in for Unity (UnityEngine), not the engine: raycasts against collider boxes, the input that
// the host plays, and the loop that runs one frame a call. No drawing, sound or collision response.
// See README.md.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Physics
	{
		// The nearest box that the ray enters within maxDistance. Inactive objects, layers outside
		// the mask and boxes that hold the ray's origin are left out.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask = ~(1 << 2))
		{
			hitInfo = new RaycastHit();
			float nearest = maxDistance;
			foreach (GameObject go in Engine.objects)
			{
				Collider box = go.GetComponent<Collider>();
				if (box == null || !go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0)
					continue;
				float enter = float.NegativeInfinity;
				float exit = float.PositiveInfinity;
				if (Slab(ray.origin.x, ray.direction.x, box.min.x, box.max.x, ref enter, ref exit)
					&& Slab(ray.origin.y, ray.direction.y, box.min.y, box.max.y, ref enter, ref exit)
					&& Slab(ray.origin.z, ray.direction.z, box.min.z, box.max.z, ref enter, ref exit)
					&& enter <= exit && enter > 0 && enter <= nearest)
				{
					nearest = enter;
					hitInfo.point = ray.origin + ray.direction * enter;
					hitInfo.collider = box;
				}
			}
			return hitInfo.collider != null;
		}

		static bool Slab(float origin, float direction, float min, float max, ref float enter, ref float exit)
		{
			if (direction == 0)
				return origin >= min && origin <= max;
			float near = (min - origin) / direction;
			float far = (max - origin) / direction;
			enter = Math.Max(enter, Math.Min(near, far));
			exit = Math.Min(exit, Math.Max(near, far));
			return true;
		}
	}

	// The host sets this frame's mouse move and the buttons held.
	public static class Input
	{
		public static float mouseX;
		public static float mouseY;
		public static HashSet<string> buttons = new HashSet<string>();
		internal static HashSet<string> lastButtons = new HashSet<string>();

		// "Mouse Yi" is Mouse Y inverted, as the project's input settings have it.
		public static float GetAxis(string axisName)
		{
			// Any other axis name gives 0 here, whereas Unity throws an ArgumentException for an
			// axis that is not set up in the input settings.
			switch (axisName)
			{
				case "Mouse X": return mouseX;
				case "Mouse Y": return mouseY;
				case "Mouse Yi": return -mouseY;
				default: return 0;
			}
		}

		public static bool GetButton(string buttonName)
		{
			// An unknown button name gives false here, whereas Unity throws an ArgumentException.
			return buttons.Contains(buttonName);
		}

		public static bool GetButtonDown(string buttonName)
		{
			return buttons.Contains(buttonName) && !lastButtons.Contains(buttonName);
		}

		public static bool GetButtonUp(string buttonName)
		{
			return !buttons.Contains(buttonName) && lastButtons.Contains(buttonName);
		}
	}

	// The host's entry: Step runs one frame, Clear empties the scene.
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<GameObject> doomed = new List<GameObject>();
		static HashSet<Behaviour> started = new HashSet<Behaviour>();
		static HashSet<Tuple<Collider, Collider>> touching = new HashSet<Tuple<Collider, Collider>>();
		static Dictionary<Type, Dictionary<string, MethodInfo>> methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();
		/// <summary>
		/// Only these messages are ever sent. Unlike in Unity, Awake, OnEnable, LateUpdate,
		/// OnDisable and OnDestroy are never called.
		/// </summary>
		static readonly string[] messages = { "Start", "FixedUpdate", "Update", "OnTriggerEnter", "OnTriggerStay", "OnTriggerExit" };

		public static void Step()
		{
			List<GameObject> active = objects.FindAll(go => go.activeInHierarchy);
			List<MonoBehaviour> scripts = new List<MonoBehaviour>();
			foreach (GameObject go in active)
			{
				foreach (Component c in go.components)
				{
					if (c is MonoBehaviour)
						scripts.Add((MonoBehaviour)c);
				}
			}
			foreach (MonoBehaviour script in scripts)
			{
				if (Runs(script) && started.Add(script))
					Call(script, "Start");
			}
			foreach (MonoBehaviour script in scripts)
			{
				if (Runs(script))
					Call(script, "FixedUpdate");
			}
			foreach (GameObject go in active)
			{
				Rigidbody body = go.rigidbody;
				if (body == null)
					continue;
				go.transform.position = go.transform.position + body.velocity * Time.fixedDeltaTime;
				float turn = body.angularVelocity.magnitude * Time.fixedDeltaTime * 180 / (float)Math.PI;
				if (!body.freezeRotation && turn > 0)
					go.transform.rotation = Quaternion.AngleAxis(turn, body.angularVelocity) * go.transform.rotation;
			}
			Triggers(active.FindAll(go => go.activeInHierarchy));
			foreach (MonoBehaviour script in scripts)
			{
				if (Runs(script))
					Call(script, "Update");
			}
			foreach (GameObject go in objects)
			{
				for (Transform t = go.transform; t != null; t = t.parent)
					go.destroyed |= doomed.Contains(t.gameObject);
			}
			objects.RemoveAll(go => go.destroyed);
			doomed.Clear();
			Input.lastButtons = new HashSet<string>(Input.buttons);
		}

		public static void Clear()
		{
			objects.Clear();
			doomed.Clear();
			started.Clear();
			touching.Clear();
			Input.buttons.Clear();
			Input.lastButtons.Clear();
			Input.mouseX = 0;
			Input.mouseY = 0;
		}

		static bool Runs(Behaviour script)
		{
			return script.enabled && script.gameObject.activeInHierarchy;
		}

		// Enter on the first step two boxes overlap, Stay while they do, Exit when they part.
		static void Triggers(List<GameObject> active)
		{
			List<Collider> boxes = active.ConvertAll(go => go.GetComponent<Collider>()).FindAll(c => c != null);
			HashSet<Tuple<Collider, Collider>> overlapping = new HashSet<Tuple<Collider, Collider>>();
			for (int i = 0; i < boxes.Count; i++)
			{
				for (int j = i + 1; j < boxes.Count; j++)
				{
					Collider a = boxes[i];
					Collider b = boxes[j];
					// Any two overlapping active boxes get trigger messages here, with no check
					// for a trigger flag or a Rigidbody. Unity sends them only when one collider
					// is a trigger and at least one of the pair has a Rigidbody.
					if (a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y && a.min.z < b.max.z && b.min.z < a.max.z)
					{
						Tuple<Collider, Collider> pair = Tuple.Create(a, b);
						overlapping.Add(pair);
						Send(pair, touching.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter");
					}
				}
			}
			foreach (Tuple<Collider, Collider> pair in touching)
			{
				if (!overlapping.Contains(pair) && pair.Item1 && pair.Item2)
					Send(pair, "OnTriggerExit");
			}
			touching = overlapping;
		}

		static void Send(Tuple<Collider, Collider> pair, string message)
		{
			foreach (Component c in pair.Item1.gameObject.components.ToArray())
				Call(c, message, pair.Item2);
			foreach (Component c in pair.Item2.gameObject.components.ToArray())
				Call(c, message, pair.Item1);
		}

		// The scripts' lifecycle and trigger methods are private: found by reflection, once a type.
		static void Call(Component target, string message, params object[] args)
		{
			Dictionary<string, MethodInfo> found;
			if (!methods.TryGetValue(target.GetType(), out found))
			{
				found = new Dictionary<string, MethodInfo>();
				foreach (string name in messages)
				{
					MethodInfo method = target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
					if (method != null)
						found[name] = method;
				}
				methods[target.GetType()] = found;
			}
			MethodInfo call;
			if (found.TryGetValue(message, out call))
				call.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
		}
	}
}
