using System;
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

		/// <summary>As if the process started again: every static of the game back to its first value, nothing live.</summary>
		protected void Relaunch()
		{
			EngineHost.Reset();
			foreach (Type t in typeof(GameManager).Assembly.GetTypes()) {
				if (t.Namespace == "UnityEngine" || t.IsDefined(typeof(CompilerGeneratedAttribute)) || t.ContainsGenericParameters) continue;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
				}
				if (t.TypeInitializer != null) t.TypeInitializer.Invoke(null, null);
			}
			UnityEngine.Random.InitState(7);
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
