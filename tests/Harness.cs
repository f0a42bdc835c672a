using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>A fresh run of the game in this process: engine, the game's statics and a new save file.</summary>
	public abstract class Harness : IDisposable
	{
		protected readonly string SavePath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N") + ".txt");

		protected Harness()
		{
			EngineHost.PrefsPath = SavePath;
			Relaunch();
		}

		static Dictionary<FieldInfo, object> firstValues;

		/// <summary>As if the process started again: every static of the game back to its first value, nothing live.</summary>
		protected void Relaunch()
		{
			EngineHost.Reset();
			if (firstValues == null) {
				firstValues = new Dictionary<FieldInfo, object>();
				foreach (FieldInfo f in GameStatics()) firstValues[f] = Copy(f.GetValue(null));
			}
			foreach (KeyValuePair<FieldInfo, object> kv in firstValues) {
				object value = Copy(kv.Value);
				if (!kv.Key.IsInitOnly) {
					kv.Key.SetValue(null, value);
				} else if (value is IList) {
					IList list = (IList)kv.Key.GetValue(null);
					list.Clear();
					foreach (object o in (IList)value) list.Add(o);
				}
			}
			UnityEngine.Random.InitState(7);
		}

		static IEnumerable<FieldInfo> GameStatics()
		{
			foreach (Type t in typeof(GameManager).Assembly.GetTypes()) {
				if (t.Namespace == "UnityEngine" || t.IsDefined(typeof(CompilerGeneratedAttribute)) || t.ContainsGenericParameters) continue;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (!f.IsLiteral) yield return f;
				}
			}
		}

		/// <summary>Arrays and collections are copied, so a test's changes don't reach the first values.</summary>
		static object Copy(object value)
		{
			if (value is Array) return ((Array)value).Clone();
			if (value is IEnumerable && !(value is string) && value.GetType().IsGenericType) return Activator.CreateInstance(value.GetType(), value);
			return value;
		}

		/// <summary>The start: its scenes registered, the Logo scene loaded.</summary>
		protected static void Boot()
		{
			Player.Scenes.Register();
			EngineHost.LoadScene("Logo");
		}

		protected static void Run(float seconds) { EngineHost.Run(seconds); }

		protected static GameObject Find(string path)
		{
			GameObject go = EngineHost.Find(path);
			Assert.True(go != null, "no object " + path);
			return go;
		}

		protected static void Click(string path)
		{
			Assert.True(EngineHost.Click(Find(path)), "could not touch " + path);
			EngineHost.Step();
		}

		protected static string Text(string path) { return Find(path).GetComponent<UILabel>().text; }

		public void Dispose()
		{
			Assert.Empty(EngineHost.Errors);
			EngineHost.Reset();
			File.Delete(SavePath);
		}
	}
}
