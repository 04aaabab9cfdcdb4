// Stand-in for Unity (UnityEngine), not the engine: the objects and components that the scripts in
// src/ use, holding the state the scripts read and set. See README.md.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		// True while the object exists.
		public static implicit operator bool(Object exists)
		{
			return (object)exists != null && exists.Alive();
		}

		internal virtual bool Alive()
		{
			return true;
		}

		// Copies the GameObject behind original with each of its components, field by field; what
		// pointed at the original's own object or components points at the clone's.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			// In this stub the clone always starts active and without children. Unity copies the
			// original's active state and its whole hierarchy of child objects.
			GameObject clone = new GameObject(source.name + "(Clone)");
			clone.tag = source.tag;
			clone.layer = source.layer;
			Dictionary<Object, Object> counterpart = new Dictionary<Object, Object>();
			counterpart[source] = clone;
			for (int i = 0; i < source.components.Count; i++)
			{
				Component copy = i == 0 ? clone.transform : (Component)Activator.CreateInstance(source.components[i].GetType());
				if (i > 0)
					clone.components.Add(copy);
				counterpart[source.components[i]] = copy;
			}
			foreach (Component c in source.components)
			{
				for (Type type = c.GetType(); type != typeof(Object); type = type.BaseType)
				{
					foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						object value = field.GetValue(c);
						Object reference = value as Object;
						// Transform fields are copied too, so in this stub the clone keeps the
						// original's parent. In Unity, Instantiate with only a position and
						// rotation gives a clone with no parent.
						field.SetValue(counterpart[c], reference != null && counterpart.ContainsKey(reference) ? counterpart[reference] : value);
					}
				}
			}
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			return counterpart[original];
		}

		// Takes effect at the end of the step.
		public static void Destroy(Object obj)
		{
			// Only a GameObject can be passed here. A component throws an invalid cast in this
			// stub, whereas Unity's Destroy on a component removes just that component.
			Engine.doomed.Add((GameObject)obj);
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public int layer;
		internal List<Component> components = new List<Component>();
		internal bool destroyed;

		public GameObject(string name)
		{
			this.name = name;
			AddComponent<Transform>();
			activeSelf = true;
			Engine.objects.Add(this);
		}

		public bool activeSelf { get; private set; }

		internal bool activeInHierarchy
		{
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		internal override bool Alive()
		{
			return !destroyed;
		}

		public void SetActive(bool value)
		{
			activeSelf = value;
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in components)
			{
				if (c is T)
					return (T)c;
			}
			return null;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		// The first active object with the tag, else null.
		public static GameObject FindWithTag(string tag)
		{
			// A tag that is not defined gives null in this stub, unlike Unity, which throws.
			foreach (GameObject go in Engine.objects)
			{
				if (go.tag == tag && go.activeInHierarchy && go)
					return go;
			}
			return null;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public ParticleSystem particleSystem { get { return gameObject.particleSystem; } }

		internal override bool Alive()
		{
			return gameObject;
		}

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
	}

	// A child's world position and rotation follow its parent's; scale is its own.
	public class Transform : Component
	{
		public Transform parent;
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		Quaternion localRotation = Quaternion.identity;

		public Vector3 position
		{
			get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
			set { localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
		}

		public Quaternion rotation
		{
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
		}

		public Vector3 localEulerAngles
		{
			get { return localRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler(value.x, value.y, value.z); }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }

		public Vector3 TransformDirection(Vector3 direction)
		{
			return rotation * direction;
		}
	}

	// Mass 1; forces and torques act over one step.
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public bool freezeRotation;

		public Vector3 position { get { return transform.position; } }

		public void AddForce(Vector3 force)
		{
			velocity = velocity + force * Time.fixedDeltaTime;
		}

		public void AddTorque(Vector3 torque)
		{
			angularVelocity = angularVelocity + torque * Time.fixedDeltaTime;
		}
	}

	// A box centred on its transform's position, as large as its localScale.
	public class Collider : Component
	{
		internal Vector3 min { get { return transform.position - transform.localScale / 2; } }
		internal Vector3 max { get { return transform.position + transform.localScale / 2; } }

		public Vector3 ClosestPointOnBounds(Vector3 position)
		{
			return new Vector3(Mathf.Clamp(position.x, min.x, max.x), Mathf.Clamp(position.y, min.y, max.y), Mathf.Clamp(position.z, min.z, max.z));
		}
	}

	public class Material
	{
		public Color color = new Color(1, 1, 1);
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
	}

	public class LineRenderer : Renderer
	{
		public float startWidth;
		public float endWidth;
		public Vector3[] positions = new Vector3[2];

		public void SetWidth(float start, float end)
		{
			startWidth = start;
			endWidth = end;
		}

		public void SetPosition(int index, Vector3 position)
		{
			positions[index] = position;
		}
	}

	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
		}
	}

	// Plays nothing aloud: it only records that it was started.
	public class AudioSource : Behaviour
	{
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
		}
	}

	public class GUIText : Behaviour
	{
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;

		// The active camera tagged "MainCamera".
		public static Camera main
		{
			get
			{
				GameObject go = GameObject.FindWithTag("MainCamera");
				return go == null ? null : go.GetComponent<Camera>();
			}
		}

		// From the camera's position through that point of a square view at its field of view.
		public Ray ViewportPointToRay(Vector3 position)
		{
			float half = (float)Math.Tan(fieldOfView * Math.PI / 360);
			return new Ray(transform.position, transform.rotation * new Vector3((position.x - 0.5f) * 2 * half, (position.y - 0.5f) * 2 * half, 1));
		}
	}
}
