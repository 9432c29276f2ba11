// Replacement for the LevelSerializer save-game package, as the scripts call it: Checkpoint saves
// into PlayerPrefs "__RESUME__" the loaded level and, for each object of the scene by name and
// order, its active state, transform and its components' public fields of plain types. Resume
// loads that level and puts the saved values back; objects of a saved name that the save doesn't
// hold are destroyed (pages already picked up).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using UnityEngine;

public static class LevelSerializer
{
	const string Key = "__RESUME__";

	class Saved
	{
		public int Level { get; set; }
		public List<Entry> Objects { get; set; } = new List<Entry>();
	}

	class Entry
	{
		public string Name { get; set; }
		public bool Active { get; set; }
		public Dictionary<string, string> Values { get; set; } = new Dictionary<string, string>();
	}

	public static bool CanResume { get { return PlayerPrefs.HasKey(Key); } }

	public static void Checkpoint()
	{
		foreach (GameObject go in Engine.objects.ToArray()) go.SendMessage("OnSerializing", null, SendMessageOptions.DontRequireReceiver);
		Saved saved = new Saved { Level = Application.loadedLevel };
		foreach (GameObject go in Engine.objects)
		{
			Entry e = new Entry { Name = go.name, Active = go.activeSelf };
			foreach (KeyValuePair<string, Tuple<object, FieldInfo>> f in Fields(go))
				e.Values[f.Key] = Write(f.Value.Item2.GetValue(f.Value.Item1));
			saved.Objects.Add(e);
		}
		PlayerPrefs.SetString(Key, JsonSerializer.Serialize(saved));
	}

	public static void Resume()
	{
		Saved saved = JsonSerializer.Deserialize<Saved>(PlayerPrefs.GetString(Key));
		Engine.afterLoad = () => Apply(saved);
		Application.LoadLevel(saved.Level);
	}

	static void Apply(Saved saved)
	{
		Dictionary<string, int> count = new Dictionary<string, int>();
		Dictionary<string, Entry> byKey = saved.Objects.ToDictionary(e => Order(count, e.Name));
		count.Clear();
		foreach (GameObject go in Engine.objects.ToArray())
		{
			if (!byKey.TryGetValue(Order(count, go.name), out Entry e))
			{
				if (byKey.ContainsKey(go.name + "#0")) UnityEngine.Object.Destroy(go);
				continue;
			}
			go.SetActive(e.Active);
			foreach (KeyValuePair<string, Tuple<object, FieldInfo>> f in Fields(go))
				if (e.Values.TryGetValue(f.Key, out string v)) f.Value.Item2.SetValue(f.Value.Item1, Read(f.Value.Item2.FieldType, v));
		}
		foreach (GameObject go in Engine.objects.ToArray()) go.SendMessage("OnDeserialized", null, SendMessageOptions.DontRequireReceiver);
	}

	// The name with its order among the objects of that name so far.
	static string Order(Dictionary<string, int> count, string name)
	{
		count.TryGetValue(name, out int n);
		count[name] = n + 1;
		return name + "#" + n;
	}

	// Every public field of a plain type on the object's components, the transform's own three
	// included, keyed by component type, its order among its type, and field name.
	static IEnumerable<KeyValuePair<string, Tuple<object, FieldInfo>>> Fields(GameObject go)
	{
		Dictionary<string, int> count = new Dictionary<string, int>();
		foreach (Component c in go.components)
		{
			string key = Order(count, c.GetType().Name);
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
				if (Plain(f.FieldType))
					yield return new KeyValuePair<string, Tuple<object, FieldInfo>>(key + "." + f.Name, Tuple.Create((object)c, f));
		}
	}

	static bool Plain(Type t)
	{
		return t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(Vector2) || t == typeof(Vector3) || t == typeof(Quaternion) || t == typeof(Color);
	}

	static string Write(object v)
	{
		if (v is float f) return f.ToString("R", CultureInfo.InvariantCulture);
		if (v is ValueType && !v.GetType().IsPrimitive && !v.GetType().IsEnum)
			return string.Join(" ", v.GetType().GetFields().Select(x => Write(x.GetValue(v))));
		return Convert.ToString(v, CultureInfo.InvariantCulture);
	}

	static object Read(Type t, string s)
	{
		if (t.IsEnum) return Enum.Parse(t, s);
		if (t.IsPrimitive || t == typeof(string)) return Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
		object box = Activator.CreateInstance(t);
		string[] parts = s.Split(' ');
		FieldInfo[] fields = t.GetFields();
		for (int i = 0; i < fields.Length; i++) fields[i].SetValue(box, float.Parse(parts[i], CultureInfo.InvariantCulture));
		return box;
	}
}
