// Stand-in for the Unity engine (UnityEngine.CoreModule): a plain object model with no rendering,
// physics or audio. Objects, game objects, components and transforms, Instantiate that clones a
// hierarchy, Destroy, and a frame step (Host.Step) that the host program calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Imitates Unity's object model without rendering or physics: every object gets an id and
	/// joins a global list, destroyed objects compare equal to null, Instantiate copies a game
	/// object tree with its serialized fields and points references inside the tree at the copies,
	/// and components are woken (Awake) once their game object is active in the scene.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	public class Object
	{
		private static int s_nextId;
		internal static readonly List<Object> s_all = new();
		private int m_id;
		internal bool m_destroyed;
		private string m_name = "";

		public Object()
		{
			m_id = ++s_nextId;
			s_all.Add(this);
		}

		public virtual string name { get => m_name; set => m_name = value ?? ""; }

		public int GetInstanceID() => m_id;

		public override string ToString() => name;

		public override bool Equals(object? other) => other is Object o ? this == o : other is null && !this;

		public override int GetHashCode() => m_id;

		public static bool operator ==(Object? a, Object? b)
		{
			bool aNull = a is null || a.m_destroyed;
			bool bNull = b is null || b.m_destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object? a, Object? b) => !(a == b);

		public static implicit operator bool(Object? o) => o is not null && !o.m_destroyed;

		public static T Instantiate<T>(T original) where T : Object => Clone(original, null, false, null);

		public static T Instantiate<T>(T original, Transform parent) where T : Object => Instantiate(original, parent, false);

		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object =>
			Clone(original, parent, worldPositionStays, null);

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
			Clone(original, null, false, (position, rotation));

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object =>
			Clone(original, parent, false, (position, rotation));

		public static void Destroy(Object obj) => Destroy(obj, 0f);

		public static void Destroy(Object obj, float t)
		{
			if (!obj) return;
			// With no delay the object is destroyed at once here, whereas Unity defers destruction
			// until after the current frame's update loop.
			if (t > 0f) Host.Schedule(Time.time + t, () => Destroy(obj));
			else obj.DestroyNow();
		}

		/// <summary>
		/// Does nothing here; Unity keeps the object alive across scene loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) { }

		/// <summary>
		/// Includes components on inactive game objects here, whereas Unity's FindObjectsOfType
		/// skips inactive objects by default.
		/// </summary>
		public static T[] FindObjectsOfType<T>() where T : Object =>
			s_all.OfType<T>().Where(o => o && !(o is Component c && c.gameObject.m_isAsset)).ToArray();

		internal virtual void DestroyNow()
		{
			m_destroyed = true;
			s_all.Remove(this);
		}

		// Instantiate: a new object of the same type for each object in the hierarchy, whose
		// serialized fields are copied, references inside the hierarchy pointing at the copies.
		private static T Clone<T>(T original, Transform? parent, bool worldPositionStays, (Vector3, Quaternion)? at) where T : Object
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject? rootSource = original as GameObject ?? (original as Component)?.gameObject;
			if (rootSource == null)
			{
				var copy = (Object)Activator.CreateInstance(original.GetType(), true)!;
				map[original] = copy;
				Serialization.CopyFields(original, copy, map);
				copy.name = original.name + "(Clone)";
				return (T)copy;
			}

			GameObject root = CloneTree(rootSource, map);
			foreach (var pair in map.ToList())
				if (pair.Key is Component)
					Serialization.CopyFields(pair.Key, pair.Value, map);
			root.name = rootSource.name + "(Clone)";
			if (parent != null) root.transform.SetParent(parent, worldPositionStays);
			if (at.HasValue)
			{
				root.transform.position = at.Value.Item1;
				root.transform.rotation = at.Value.Item2;
			}

			root.WakeUp();
			return (T)map[original];
		}

		private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(source.name, false) { m_activeSelf = source.m_activeSelf, layer = source.layer, tag = source.tag };
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			foreach (var component in source.m_components)
			{
				if (component is Transform) continue;
				var clone = (Component)Activator.CreateInstance(component.GetType(), true)!;
				copy.Attach(clone);
				map[component] = clone;
			}

			foreach (var child in source.transform.m_children)
				CloneTree(child.gameObject, map).transform.SetParent(copy.transform, false);
			return copy;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new();
		internal bool m_activeSelf = true;
		internal bool m_isAsset;
		public int layer;
		/// <summary>
		/// Any string is accepted as a tag here, whereas Unity throws when a tag that is not
		/// defined is assigned.
		/// </summary>
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, false) { }

		internal GameObject(string name, bool asset)
		{
			this.name = name;
			m_isAsset = asset;
			m_transform = new Transform();
			Attach(m_transform);
		}

		/// <summary>An asset that is not in the scene (a prefab): its components do not wake.</summary>
		internal static GameObject CreateAsset(string name) => new(name, true);

		private readonly Transform m_transform;

		public Transform transform => m_transform;
		public GameObject gameObject => this;

		public bool activeInHierarchy =>
			m_activeSelf && !m_isAsset && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		/// <summary>
		/// Deactivating only clears the flag here; Unity also calls OnDisable on the object's
		/// enabled behaviours.
		/// </summary>
		public void SetActive(bool value)
		{
			m_activeSelf = value;
			if (value) WakeUp();
		}

		internal void Attach(Component component)
		{
			component.m_gameObject = this;
			m_components.Add(component);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type)
		{
			var component = (Component)Activator.CreateInstance(type, true)!;
			Attach(component);
			if (activeInHierarchy) component.Wake();
			return component;
		}

		internal void WakeUp()
		{
			if (!activeInHierarchy) return;
			foreach (var component in m_components.ToList()) component.Wake();
			foreach (var child in transform.m_children.ToList()) child.gameObject.WakeUp();
		}

		public T? GetComponent<T>() => m_components.OfType<T>().FirstOrDefault();

		public T? GetComponentInChildren<T>(bool includeInactive = false) =>
			GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var found = new List<T>();
			Collect(this, includeInactive, found);
			return found.ToArray();
		}

		private static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
		{
			if (!includeInactive && !go.m_activeSelf) return;
			found.AddRange(go.m_components.OfType<T>());
			foreach (var child in go.transform.m_children) Collect(child.gameObject, includeInactive, found);
		}

		internal override void DestroyNow()
		{
			if (m_destroyed) return;
			var own = transform;
			own.parent?.m_children.Remove(own);
			foreach (var child in own.m_children.ToList()) child.gameObject.DestroyNow();
			foreach (var component in m_components.ToList()) component.DestroyNow();
			base.DestroyNow();
		}
	}

	public class Component : Object
	{
		internal GameObject m_gameObject = null!;
		internal bool m_awoken;

		public GameObject gameObject => m_gameObject;
		public Transform transform => m_gameObject.transform;
		public override string name { get => m_gameObject.name; set => m_gameObject.name = value; }
		public string tag => m_gameObject.tag;

		public T? GetComponent<T>() => m_gameObject.GetComponent<T>();
		public T? GetComponentInChildren<T>(bool includeInactive = false) => m_gameObject.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_gameObject.GetComponentsInChildren<T>(includeInactive);

		internal void Wake()
		{
			if (m_awoken || m_destroyed) return;
			m_awoken = true;
			if (this is MonoBehaviour behaviour) Host.Register(behaviour);
			Host.Call(this, "Awake");
		}

		internal override void DestroyNow()
		{
			if (m_destroyed) return;
			if (m_awoken) Host.Call(this, "OnDestroy");
			m_gameObject.m_components.Remove(this);
			base.DestroyNow();
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
		public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_started;

		public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);

		public void Invoke(string methodName, float time) =>
			Host.Schedule(Time.time + time, () => { if (this) Host.Call(this, methodName); });
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

		public static ScriptableObject CreateInstance(Type type)
		{
			var instance = (ScriptableObject)Activator.CreateInstance(type, true)!;
			Host.Call(instance, "Awake");
			return instance;
		}
	}

	public sealed class Transform : Component, IEnumerable
	{
		internal Transform? m_parent;
		internal readonly List<Transform> m_children = new();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;

		public Transform? parent
		{
			get => m_parent;
			set => SetParent(value, true);
		}


		/// <summary>
		/// Only adds up the parents' local positions here; Unity also applies each parent's
		/// rotation and scale.
		/// </summary>
		public Vector3 position
		{
			get => m_parent == null ? localPosition : m_parent.position + localPosition;
			set => localPosition = m_parent == null ? value : value - m_parent.position;
		}

		/// <summary>
		/// Same as localRotation here, even under a parent, whereas Unity combines it with the
		/// parents' rotations.
		/// </summary>
		public Quaternion rotation
		{
			get => localRotation;
			set => localRotation = value;
		}

		public void SetParent(Transform? newParent) => SetParent(newParent, true);

		public void SetParent(Transform? newParent, bool worldPositionStays)
		{
			Vector3 world = position;
			m_parent?.m_children.Remove(this);
			m_parent = newParent;
			newParent?.m_children.Add(this);
			if (worldPositionStays) position = world;
		}

		public Transform GetChild(int index) => m_children[index];

		public Transform? Find(string path)
		{
			Transform? current = this;
			foreach (string part in path.Split('/'))
			{
				current = current.m_children.FirstOrDefault(c => c.name == part);
				if (current == null) return null;
			}

			return current;
		}

		public void SetSiblingIndex(int index)
		{
			if (m_parent == null) return;
			m_parent.m_children.Remove(this);
			m_parent.m_children.Insert(Math.Clamp(index, 0, m_parent.m_children.Count), this);
		}

		public IEnumerator GetEnumerator() => m_children.ToList().GetEnumerator();
	}

	/// <summary>Copies an object's serialized fields the way Instantiate does.</summary>
	internal static class Serialization
	{
		private static readonly MethodInfo MemberwiseCloneMethod =
			typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic)!;

		internal static void CopyFields(object source, object target, Dictionary<Object, Object> map)
		{
			for (Type? t = source.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				foreach (var field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!IsSerialized(field)) continue;
					field.SetValue(target, Copy(field.GetValue(source), map));
				}
			}
		}

		private static bool IsSerialized(FieldInfo field) =>
			!field.IsNotSerialized && !field.IsInitOnly && (field.IsPublic || field.IsDefined(typeof(SerializeField)))
			&& IsSerializableType(field.FieldType);

		private static bool IsSerializableType(Type type)
		{
			if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type.IsValueType) return true;
			if (typeof(Object).IsAssignableFrom(type)) return true;
			if (type.IsArray) return IsSerializableType(type.GetElementType()!);
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
				return IsSerializableType(type.GetGenericArguments()[0]);
			return type.IsSerializable && !typeof(Delegate).IsAssignableFrom(type) && !typeof(IDictionary).IsAssignableFrom(type);
		}

		private static object? Copy(object? value, Dictionary<Object, Object> map)
		{
			switch (value)
			{
				case null:
					return null;
				case Object o:
					return map.TryGetValue(o, out var mapped) ? mapped : o;
				case string:
				case Delegate:
					return value;
				case Array array:
				{
					var copy = Array.CreateInstance(array.GetType().GetElementType()!, array.Length);
					for (int i = 0; i < array.Length; i++) copy.SetValue(Copy(array.GetValue(i), map), i);
					return copy;
				}
				case IList list when value.GetType().IsGenericType:
				{
					var copy = (IList)Activator.CreateInstance(value.GetType())!;
					foreach (var item in list) copy.Add(Copy(item, map));
					return copy;
				}
			}

			Type type = value.GetType();
			if (type.IsValueType) return value;
			var clone = MemberwiseCloneMethod.Invoke(value, null)!;
			foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				Type ft = field.FieldType;
				if (ft.IsValueType || ft == typeof(string) || typeof(Delegate).IsAssignableFrom(ft)) continue;
				bool deep = typeof(IList).IsAssignableFrom(ft) || typeof(Object).IsAssignableFrom(ft) || IsSerializableType(ft);
				if (deep) field.SetValue(clone, Copy(field.GetValue(value), map));
			}
			return clone;
		}
	}
}
