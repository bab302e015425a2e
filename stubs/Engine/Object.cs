// Stands in for the Unity engine: the base object (null after Destroy), cloning, destroying and finding.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized] internal bool dead;
		[NonSerialized] string mName;
		public virtual string name { get => mName; set => mName = value; }

		// Like Unity: a destroyed object equals null.
		public static bool operator ==(Object a, Object b)
		{
			bool an = ReferenceEquals(a, null), bn = ReferenceEquals(b, null);
			if (an && bn) return true;
			if (bn) return a.dead;
			if (an) return b.dead;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.dead;
		public override string ToString() => name + " (" + GetType().Name + ")";

		// Applied at the end of the current (or next) frame, or after t seconds of scaled time.
		public static void Destroy(Object obj, float t = 0) { if (!ReferenceEquals(obj, null)) Host.destroys.Add((obj, Time.timeD + t)); }

		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
			// Any object gets marked here, a child as well, while Unity applies DontDestroyOnLoad
			// only to root objects and components on them.
			if (go != null) go.keep = true;
		}

		public static Object FindObjectOfType(Type t) => FindObjectsOfType(t).FirstOrDefault();
		public static Object[] FindObjectsOfType(Type t)
		{
			var list = new List<Object>();
			foreach (GameObject go in Host.objects.ToArray())
			{
				if (!go.activeInHierarchy) continue;
				if (t.IsInstanceOfType(go)) list.Add(go);
				foreach (Component c in go.comps) if (t.IsInstanceOfType(c)) list.Add(c);
			}
			return list.ToArray();
		}

		// Clones the whole hierarchy; fields that point inside it point to the clones.
		public static T Instantiate<T>(T original) where T : Object => Clone(original, null, null);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Clone(original, position, rotation);

		static T Clone<T>(T original, Vector3? pos, Quaternion? rot) where T : Object
		{
			GameObject src = original as GameObject ?? ((Component)(Object)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject copy;
			Host.hold++;
			try
			{
				copy = CloneTree(src, map);
				foreach (var pair in map.ToArray())
					if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map);
				copy.name = src.name + "(Clone)";
				copy.transform.position = pos ?? src.transform.position;
				copy.transform.rotation = rot ?? src.transform.rotation;
			}
			finally { Host.hold--; }
			Host.Refresh(copy);
			return (T)map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name) { tag = src.tag, layer = src.layer };
			go.active = src.activeSelf;
			map[src] = go;
			map[src.transform] = go.transform;
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			foreach (Component c in src.comps)
			{
				if (c is Transform) continue;
				var nc = (Component)Activator.CreateInstance(c.GetType(), true);
				go.Attach(nc);
				map[c] = nc;
			}
			foreach (Transform child in src.transform)
				CloneTree(child.gameObject, map).transform.SetParentRaw(go.transform);
			return go;
		}

		static readonly object Skip = new object();
		static readonly Assembly stubs = typeof(Object).Assembly;

		// Unity copies public and [SerializeField] fields; the stand-ins' own fields are all copied.
		static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != null && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || f.IsInitOnly) continue;
					if (!f.IsPublic && t.Assembly != stubs && f.GetCustomAttribute<SerializeField>() == null) continue;
					object v = CloneValue(f.GetValue(from), map);
					if (v != Skip) f.SetValue(to, v);
				}
		}

		static object CloneValue(object v, Dictionary<Object, Object> map)
		{
			// Structs are returned as they are, so an Object reference held inside a struct keeps
			// pointing at the original, while Unity remaps references inside serializable structs
			// too.
			if (v == null || v is string || v.GetType().IsValueType) return v;
			if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
			Type t = v.GetType();
			if (v is Array a)
			{
				Array na = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) { object e = CloneValue(a.GetValue(i), map); na.SetValue(e == Skip ? a.GetValue(i) : e, i); }
				return na;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var nl = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) { object c = CloneValue(e, map); nl.Add(c == Skip ? e : c); }
				return nl;
			}
			if (t.IsClass && !typeof(Delegate).IsAssignableFrom(t) && (t.Assembly == stubs || ((t.Attributes & TypeAttributes.Serializable) != 0 && t.Assembly != typeof(object).Assembly)))
			{
				object n = RuntimeHelpers.GetUninitializedObject(t);
				// Every instance field of such an object is copied, private and [NonSerialized]
				// ones included, while Unity carries over only the serialized fields of nested
				// serializable objects.
				for (Type k = t; k != null && k != typeof(object); k = k.BaseType)
					foreach (FieldInfo f in k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						object e = CloneValue(f.GetValue(v), map);
						f.SetValue(n, e == Skip ? f.GetValue(v) : e);
					}
				return n;
			}
			return Skip;
		}
	}

	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}

namespace UnityEngine.UI { internal class Marker { } }
namespace UnityEngine.SocialPlatforms { internal class Marker { } }
