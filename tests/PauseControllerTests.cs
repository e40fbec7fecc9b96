/*
 * Checks that PauseController stops the behaviours its active filters select, leaves the others
 * updating, and restores them on resume. Controller configures the controller on a prefab,
 * instantiates the prefab and resets the copy. Part makes tagged, layered objects that each carry
 * a Ticker. SetPause sets activatePause and runs one frame, so the switch has taken effect before
 * any assert.
 */
using System.Collections.Generic;
using UnityEngine;
using WelnoVan;
using WelnoVan.PauseTypes;
using Xunit;

public class PauseControllerTests
{
	/// <summary>
	/// Update raises count once per frame, so a count that stops growing shows the behaviour was
	/// paused.
	/// </summary>
	public class Ticker : MonoBehaviour { public int count; void Update() { count++; } }
	public class Marker : MonoBehaviour {}
	/// <summary>
	/// Selects only the object named a, and on it only Ticker components.
	/// </summary>
	public class TickersOfA : PauseCustomFilter
	{
		public override bool ShouldFilterThisObject(GameObject go, PauseController pc, Object data) { return go.name == "a"; }
		public override bool FilterBehaviour(Component c, PauseController pc, Object data) { return c is Ticker; }
	}

	// As GameManager does: instantiate the AnimPauseControler prefab, then ResetMe(); pausing is activatePause.
	static PauseController Controller(ActiveFilterMask mask, System.Action<PauseController> configure)
	{
		GameObject prefab = Host.Prefab("AnimPauseControler");
		// The configure callback writes to the prefab's component, so the live instance gets those
		// values through Instantiate.
		PauseController pc = prefab.AddComponent<PauseController>();
		pc.activeFilterMask = mask;
		configure(pc);
		PauseController live = Object.Instantiate(prefab).GetComponent<PauseController>();
		live.ResetMe();
		return live;
	}

	static Ticker Part(string name, string tag = "Untagged", int layer = 0)
	{
		return new GameObject(name) { tag = tag, layer = layer }.AddComponent<Ticker>();
	}

	static void SetPause(PauseController pc, bool on)
	{
		pc.activatePause = on;
		Host.Frame();
	}

	[Theory]
	[InlineData(ActiveFilterMask.TagsFilter)]
	[InlineData(ActiveFilterMask.LayerFilter)]
	[InlineData(ActiveFilterMask.GameObjectsFilter)]
	[InlineData(ActiveFilterMask.BehaviourFilter)]
	[InlineData(ActiveFilterMask.CustomFilter)]
	public void EachFilterPausesWhatItSelectsAndLeavesTheRestRunning(ActiveFilterMask filter)
	{
		Host.Reset();
		// a carries the Bubble tag, layer 8, the name a and a Marker, so every filter in the
		// theory selects it; b keeps the defaults and matches none.
		Ticker a = Part("a", "Bubble", 8), b = Part("b");
		a.gameObject.AddComponent<Marker>();
		TickersOfA custom = new GameObject("filter").AddComponent<TickersOfA>();
		PauseController pc = Controller(filter, c =>
		{
			c.gameObjectTags = new List<string> { "Bubble" };
			// A layer bit mask: 1 << 8 is 256, which selects layer 8 alone.
			c.selectedLayers = 1 << 8;
			c.gameObjectAttributes = new List<GameObjectAttributes> { new GameObjectAttributes { gameObject = a.gameObject } };
			// With TheGameObject as its scope, a Marker pauses its whole object, so a's Ticker
			// stops too.
			c.selectedTypes = new List<TypeAttributes> { new TypeAttributes { script = new Object { name = "Marker" }, affects = TypeAttributes.PausingAffects.TheGameObject } };
			c.customFilters = new List<PauseCustomFilter> { custom };
		});
		SetPause(pc, true);
		// Counts are read after the pause frame; three more frames must leave a unchanged and add
		// exactly 3 to b.
		int ca = a.count, cb = b.count;
		Host.Frames(3);
		Assert.Equal((false, ca), (a.enabled, a.count));
		Assert.Equal((true, cb + 3), (b.enabled, b.count));
	}

	[Fact]
	public void PauseDisablesBehavioursAndFreezesBodiesAndResumeRestoresThem()
	{
		Host.Reset();
		Ticker a = Part("a", "Bubble", 8);
		Marker off = a.gameObject.AddComponent<Marker>();
		// It is disabled before the pause and must stay disabled after resume, because resume
		// restores each saved state rather than enabling everything.
		off.enabled = false;
		Rigidbody rb = a.gameObject.AddComponent<Rigidbody>();
		rb.velocity = new Vector3(1, 2, 3);
		rb.angularVelocity = new Vector3(0, 4, 0);
		// Listed by two filters: still paused, and its state saved, only once.
		PauseController pc = Controller(ActiveFilterMask.TagsFilter | ActiveFilterMask.LayerFilter, c =>
		{
			c.gameObjectTags = new List<string> { "Bubble" };
			c.selectedLayers = 1 << 8;
		});
		SetPause(pc, true);
		Assert.Equal((false, false), (a.enabled, off.enabled));
		Assert.Equal((true, Vector3.zero, Vector3.zero), (rb.isKinematic, rb.velocity, rb.angularVelocity));
		SetPause(pc, false);
		Assert.Equal((true, false), (a.enabled, off.enabled));
		Assert.Equal((false, new Vector3(1, 2, 3), new Vector3(0, 4, 0)), (rb.isKinematic, rb.velocity, rb.angularVelocity));
	}

	[Fact]
	public void DontPauseKeepsItsSelectionRunningThroughAnotherFiltersPause()
	{
		Host.Reset();
		Ticker a = Part("a", "Untagged", 8), b = Part("b", "Keep", 8);
		PauseController pc = Controller(ActiveFilterMask.LayerFilter | ActiveFilterMask.TagsFilter, c =>
		{
			c.selectedLayers = 1 << 8;
			// DontPause turns the tag list into an exemption, so b stays enabled even though it is
			// on layer 8 and the layer filter picks it.
			c.tagPausing = PauseInclusion.DontPause;
			c.gameObjectTags = new List<string> { "Keep" };
		});
		SetPause(pc, true);
		Host.Frame();
		Assert.False(a.enabled);
		Assert.True(b.enabled);
	}

	[Fact]
	public void APartDestroyedWhilePausedIsSkippedOnResume()
	{
		Host.Reset();
		Ticker a = Part("a", "Bubble"), gone = Part("gone", "Bubble");
		Rigidbody goneBody = gone.gameObject.AddComponent<Rigidbody>();
		PauseController pc = Controller(ActiveFilterMask.TagsFilter, c => c.gameObjectTags = new List<string> { "Bubble" });
		SetPause(pc, true);
		// Unity destroys the object at the end of the frame, so the next frame completes the
		// destroy before resume.
		Object.Destroy(gone.gameObject);
		Host.Frame();
		SetPause(pc, false);
		Assert.True(a.enabled);
		// The destroyed parts are left as the pause put them.
		Assert.Equal((false, true), (gone.enabled, goneBody.isKinematic));
	}
}
