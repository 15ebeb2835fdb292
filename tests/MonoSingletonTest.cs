/*
 * Tests MonoSingleton lookup: inst_noneCreate gives null when there is no instance, inst creates
 * an object named after the type or finds one placed in the scene, and a later instance destroys
 * its own object when it wakes.
 */
using UnityEngine;
using Xunit;

public class MonoSingletonTest : GameTest
{
	[Fact]
	public void FindsCreatesAndKeepsTheFirstInstance()
	{
		Assert.Null(MonoSingleton<LevelManager>.inst_noneCreate);
		LevelManager created = MonoSingleton<LevelManager>.inst;
		Assert.Equal("LevelManager", created.gameObject.name);
		// The reset clears the created instance, so the next lookup finds the one in the scene.
		Host.Reset();

		GameObject first = new GameObject("Level");
		LevelManager inScene = first.AddComponent<LevelManager>();
		Assert.Same(inScene, MonoSingleton<LevelManager>.inst);

		// A second instance that wakes destroys its own object; the first stays.
		GameObject second = new GameObject("Level2");
		second.AddComponent<LevelManager>();
		Assert.True(second == null);
		Assert.Same(inScene, MonoSingleton<LevelManager>.inst);
		Assert.False(first == null);
	}
}
