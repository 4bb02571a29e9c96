using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts a fresh engine in the named scene, with the per-user folder in a new temporary
// place and the working folder where the build put the game's data, as a Unity player has it.
public abstract class Scene : IDisposable
{
	protected readonly string userData = Path.Combine(Path.GetTempPath(), "crabtests-" + Guid.NewGuid().ToString("N"));

	protected Scene()
	{
		Directory.CreateDirectory(userData);
		Environment.SetEnvironmentVariable("XDG_DATA_HOME", userData);
		Environment.CurrentDirectory = AppContext.BaseDirectory;
		Engine.Reset("Level1");
	}

	protected string userDatabase { get { return userData + "/CrabCakesRescue/SqliteDB.db"; } }

	protected static T Make<T>(string name, Vector3 position = default(Vector3)) where T : Component
	{
		var go = new GameObject(name);
		go.transform.position = position;
		return go.AddComponent<T>();
	}

	public virtual void Dispose()
	{
		Engine.Reset();
	}
}
