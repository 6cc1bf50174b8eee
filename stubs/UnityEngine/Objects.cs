// Stand-in for Unity's objects and components (Unity, the host that loads src/, is not rebuilt
// here): only the members that src/ calls, plus the scene list that the example host reads.
using System;
using System.Collections.Generic;
using System.Reflection;
using Quat = System.Numerics.Quaternion;
using Vec = System.Numerics.Vector3;

namespace UnityEngine
{
	public class Object
	{
		private bool destroyed;

		public virtual string name { get; set; }

		public static implicit operator bool(Object o)
		{
			return (object) o != null && !o.destroyed;
		}

		public static Object Instantiate(Object original)
		{
			// Unity clones any Object and copies serialized fields deeply. This stub throws unless
			// given a GameObject, and its shallow MemberwiseClone leaves reference fields shared
			// with the original, except Renderer materials.
			GameObject source = (GameObject) original;
			GameObject clone = new GameObject(source.name + "(Clone)");
			clone.tag = source.tag;
			clone.components.Clear();
			foreach (Component component in source.components)
			{
				Component copy = (Component) component.MemberwiseClone();
				copy.gameObject = clone;
				if (copy is Renderer renderer)
				{
					renderer.material = new Material { color = renderer.material.color };
				}
				clone.components.Add(copy);
			}
			return clone;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject clone = (GameObject) Instantiate(original);
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			return clone;
		}

		public static void Destroy(Object obj)
		{
			// Unity destroys at the end of the frame and also invalidates a GameObject's
			// components. This stub acts at once, and the components of a destroyed GameObject
			// still test true.
			obj.destroyed = true;
			if (obj is GameObject gameObject)
			{
				GameObject.scene.Remove(gameObject);
			}
			if (obj is Component component)
			{
				component.gameObject.components.Remove(component);
			}
		}
	}

	public class GameObject : Object
	{
		/// <summary>The live objects of the loaded scene; the host clears it to load another.</summary>
		public static readonly List<GameObject> scene = new List<GameObject>();
		public readonly List<Component> components = new List<Component>();
		public string tag = "Untagged";

		public GameObject(string name)
		{
			this.name = name;
			AddComponent<Transform>();
			scene.Add(this);
		}

		public Transform transform
		{
			get { return (Transform) components[0]; }
		}

		public Renderer renderer
		{
			get { return (Renderer) GetComponent(typeof (Renderer)); }
		}

		public static GameObject Find(string name)
		{
			return scene.Find(gameObject => gameObject.name == name);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T) AddComponent(typeof (T));
		}

		private Component AddComponent(Type type)
		{
			foreach (RequireComponent required in type.GetCustomAttributes(typeof (RequireComponent), true))
			{
				if (!GetComponent(required.type))
				{
					AddComponent(required.type);
				}
			}
			Component component = (Component) Activator.CreateInstance(type);
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public Component GetComponent(Type type)
		{
			return components.Find(type.IsInstanceOfType);
		}

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null);
		}

		public void SendMessage(string methodName, object value)
		{
			bool received = false;
			foreach (Component component in components.ToArray())
			{
				// Unity also calls non-public methods, but GetMethod here finds public ones only.
				MethodInfo method = component is MonoBehaviour ? component.GetType().GetMethod(methodName) : null;
				if (method != null)
				{
					received = true;
					method.Invoke(component, method.GetParameters().Length == 1 ? new[] { value } : null);
				}
			}
			if (!received)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public override string name
		{
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public string tag
		{
			get { return gameObject.tag; }
		}

		public AudioSource audio
		{
			get { return (AudioSource) GetComponent(typeof (AudioSource)); }
		}

		public Component GetComponent(Type type)
		{
			return gameObject.GetComponent(type);
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
	}

	/// <summary>A root object's transform: local and world values are the same, as there is no parenting.</summary>
	public class Transform : Component
	{
		public Vector3 position;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Quaternion rotation = Quaternion.identity;

		public Vector3 localPosition
		{
			get { return position; }
			set { position = value; }
		}

		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			Rotate(new Vector3(xAngle, yAngle, zAngle), Space.Self);
		}

		public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo)
		{
			Rotate(new Vector3(xAngle, yAngle, zAngle), relativeTo);
		}

		public void Rotate(Vector3 eulers)
		{
			Rotate(eulers, Space.Self);
		}

		/// <summary>Turns z, then x, then y degrees about the object's own axes, or the world's.</summary>
		public void Rotate(Vector3 eulers, Space relativeTo)
		{
			Quat turn = Euler(eulers.x, eulers.y, eulers.z);
			rotation.value = relativeTo == Space.World ? turn * rotation.value : rotation.value * turn;
		}

		public Vector3 TransformDirection(Vector3 direction)
		{
			Vec turned = Vec.Transform(new Vec(direction.x, direction.y, direction.z), rotation.value);
			return new Vector3(turned.X, turned.Y, turned.Z);
		}

		/// <summary>Points the forward (z) axis at the point, keeping the world's up.</summary>
		public void LookAt(Vector3 worldPosition)
		{
			Vector3 direction = worldPosition - position;
			direction.Normalize();
			rotation.value = Euler(-MathF.Asin(direction.y) * 180 / MathF.PI, MathF.Atan2(direction.x, direction.z) * 180 / MathF.PI, 0);
		}

		private static Quat Euler(float x, float y, float z)
		{
			const float radians = MathF.PI / 180;
			return Quat.CreateFromYawPitchRoll(y * radians, x * radians, z * radians);
		}
	}

	public enum Space
	{
		World,
		Self
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public Type type;

		public RequireComponent(Type requiredComponent)
		{
			type = requiredComponent;
		}
	}
}
