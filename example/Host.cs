// The host's part of the engine: it starts the game on the first scene, runs frames of 1/30 s, and
// hands in taps, keys and what a scene's wiring or the physics sets, one typed command a line.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Host
{
	/// <summary>
	/// Public instance members only, so call, set and show reach no private field or method of a
	/// component.
	/// </summary>
	const BindingFlags Members = BindingFlags.Public | BindingFlags.Instance;

	public static void Start()
	{
		// Scenes must be registered first, since LoadLevel looks the name up in Engine.scenes and
		// throws on a name it lacks.
		Scenes.Register();
		Application.LoadLevel("MainMenu");
	}

	public static void Frame()
	{
		// Engine.Frame multiplies this by Time.timeScale, so at a scale of 0 the frame still runs
		// but Time.time stays put.
		Engine.Frame(1f / 30);
	}

	/// <summary>A shown object first, as a tap finds it; else a hidden one of that name.</summary>
	public static GameObject Named(string name)
	{
		return GameObject.Find(name) ?? Engine.Objects().FirstOrDefault(g => g.name == name);
	}

	public static void Do(string line)
	{
		// Empty entries are dropped, so a run of spaces counts as one; a blank line or a line
		// starting with # does nothing.
		string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0 || w[0].StartsWith("#")) return;
		// && binds tighter than ||, so the length and Static checks apply to show alone; a show
		// that names a type needs no object.
		bool onObject = w[0] == "click" || w[0] == "call" || w[0] == "set" || w[0] == "show" && w.Length > 1 && Static(w[1]) == null;
		// A tap reaches only shown objects, as Find does; the other commands also take hidden ones
		// through Named.
		GameObject g = w.Length < 2 ? null : w[0] == "click" ? GameObject.Find(w[1]) : Named(w[1]);
		if (onObject && g == null)
		{
			Console.WriteLine(w[1] + ": not shown or unknown");
			return;
		}
		switch (w[0])
		{
			case "click":
				g.SendMessage("OnClick");
				Frame();
				break;
			case "call":
				Call(g, w[2], w.Skip(3).ToArray());
				Frame();
				break;
			case "set":
				// The rest of the line is joined back with single spaces, so a text may hold
				// several words; no frame runs after a set.
				Set(g, w[2], string.Join(" ", w.Skip(3)));
				break;
			case "add":
				(g ?? new GameObject(w[1])).AddComponent(typeof(Level).Assembly.GetType(w[2]));
				break;
			case "key":
				// The key counts as pressed for one frame only: Engine.Frame clears pressed keys
				// at its end.
				Engine.Press((KeyCode)Enum.Parse(typeof(KeyCode), w[1]));
				Frame();
				break;
			case "wait":
				// Seconds become whole frames: 'wait 1.5' runs 45 frames, and 'wait 0.01' rounds
				// 0.3 down to none.
				for (int i = (int)Math.Round(float.Parse(w[1], CultureInfo.InvariantCulture) * 30); i > 0; i--) Frame();
				break;
			case "show":
				Show(w.Length > 1 ? w[1] : null, g);
				break;
			default:
				Console.WriteLine("unknown command: " + w[0]);
				break;
		}
	}

	static void Call(GameObject g, string method, string[] args)
	{
		foreach (Component c in g.GetComponents<Component>())
		{
			// The first component, in order, with a public method of that name and argument count
			// wins; among overloads of equal count the first listed is taken.
			MethodInfo m = c.GetType().GetMethods(Members).FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
			if (m == null) continue;
			Engine.Invoke(m, c, m.GetParameters().Select((p, i) => Parse(args[i], p.ParameterType)).ToArray());
			return;
		}
		Console.WriteLine(g.name + " has no " + method + " of " + args.Length + " arguments");
	}

	static void Set(GameObject g, string member, string value)
	{
		foreach (Component c in g.GetComponents<Component>())
		{
			FieldInfo f = c.GetType().GetField(member, Members);
			PropertyInfo p = c.GetType().GetProperty(member, Members);
			if (f != null) f.SetValue(c, Parse(value, f.FieldType));
			else if (p != null && p.CanWrite) p.SetValue(c, Parse(value, p.PropertyType));
			else continue;
			return;
		}
		Console.WriteLine(g.name + " has no " + member);
	}

	static object Parse(string s, Type t)
	{
		// A bare pair of double quotes gives the empty string; otherwise any quotes at either end
		// are stripped.
		if (t == typeof(string)) return s == "\"\"" ? string.Empty : s.Trim('"');
		if (t.IsEnum) return Enum.Parse(t, s);
		if (t == typeof(Vector3))
		{
			// Written x,y,z with no spaces, e.g. '0,3,-14', because a space would have split the
			// argument into separate words.
			float[] v = s.Split(',').Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray();
			return new Vector3(v[0], v[1], v[2]);
		}
		return Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
	}

	static Type Static(string name)
	{
		return typeof(Level).Assembly.GetType(name) ?? typeof(Time).Assembly.GetType("UnityEngine." + name);
	}

	static string Text(object v)
	{
		// Any ICollection prints as [a, b] with each item passed through Text again; a string is
		// not one and prints whole.
		return v is System.Collections.ICollection ? "[" + string.Join(", ", ((System.Collections.ICollection)v).Cast<object>().Select(Text)) + "]" : v == null ? "null" : v.ToString();
	}

	static void Show(string name, GameObject g)
	{
		if (name == null)
		{
			foreach (GameObject shown in Engine.Objects().Where(o => o.activeInHierarchy))
			{
				UILabel label = shown.GetComponent<UILabel>();
				Console.WriteLine(shown.name + (label != null ? ": " + label.text.Replace("\n", "\\n") : ""));
			}
		}
		else if (g == null)
		{
			Type t = Static(name);
			foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.Static)) Console.WriteLine(name + "." + f.Name + " = " + Text(f.GetValue(null)));
			foreach (PropertyInfo p in t.GetProperties(BindingFlags.Public | BindingFlags.Static)) Console.WriteLine(name + "." + p.Name + " = " + Text(p.GetValue(null)));
		}
		else
		{
			Console.WriteLine(name + (g.activeInHierarchy ? "" : " (hidden)"));
			// Each type from the component's own up to the engine bases prints only the members it
			// declares, so members such as name stay out.
			foreach (Component c in g.GetComponents<Component>())
				for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				{
					foreach (FieldInfo f in t.GetFields(Members | BindingFlags.DeclaredOnly)) Console.WriteLine("  " + t.Name + "." + f.Name + " = " + Text(f.GetValue(c)));
					foreach (PropertyInfo p in t.GetProperties(Members | BindingFlags.DeclaredOnly)) Console.WriteLine("  " + t.Name + "." + p.Name + " = " + Text(p.GetValue(c)));
				}
		}
	}
}
