using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The scripts keep static state: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts as a new run of the program: the scripts' statics as they start, an empty
/// engine, PlayerPrefs in a new temporary file, the example's scene and its first frame.
/// </summary>
public abstract class FreshRun : IDisposable
{
	static readonly (FieldInfo field, object value)[] startValues = typeof(ObjectivesManagerScript).Assembly.GetTypes()
		.Where(t => t.Namespace == null && !t.ContainsGenericParameters)
		.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
		.Where(f => !f.IsInitOnly && !f.IsLiteral)
		.Select(f => (f, Copy(f.GetValue(null))))
		.ToArray();

	protected readonly Scene scene;
	readonly string prefs = Path.GetTempFileName();

	protected FreshRun()
	{
		StartStatics();
		Host.Reset();
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefs);
		scene = Scene.Build();
		Frames(1);
	}

	public void Dispose() => File.Delete(prefs);

	static object Copy(object value) => value is Array a ? a.Clone() : value;

	/// <summary>The scripts' statics as a new run of the program has them.</summary>
	protected static void StartStatics()
	{
		foreach (var (field, value) in startValues)
			field.SetValue(null, Copy(value));
	}

	protected ObjectivesManagerScript M => scene.manager;
	protected GameObject Car => scene.player;
	protected static void Frames(int count) => Scene.Frames(count);
	protected void Touch(string tag) => Assert.True(scene.Touch("OnTriggerEnter", tag));
	protected void Drive(float speed) => Car.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, speed);

	/// <summary>Enters objective n's zone and starts it from the briefing.</summary>
	protected void Play(int n)
	{
		Touch("Objective" + n);
		Frames(1);
		M.objectiveSelectionContinueButton();
	}

	protected void AssertCompleted(string reward)
	{
		Assert.True(M.objectiveCompletionScreen.activeSelf);
		Assert.Equal(reward, M.objectiveCompletionRewardText.text);
	}

	/// <summary>The objective failed: failed screen up, time held, vehicle removed, nothing paid or saved.</summary>
	protected void AssertFailed()
	{
		Assert.True(M.objectiveFailedScreen.activeSelf);
		Assert.False(M.objectiveCompletionScreen.activeSelf);
		Assert.True(Time.timeScale < 0.001f);
		Assert.Null(Car);
		Assert.Equal(0, PlayerInfo.totalCash);
		Assert.Equal(-1, PlayerPrefs.GetInt("totalCash", -1));
	}
}
