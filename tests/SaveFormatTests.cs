/*
 * Checks that level and world records round-trip through their semicolon-joined strings, and that
 * a string one field short fails to load.
 */
using System;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SaveFormatTests
{
	[Fact]
	public void LevelAndWorldInfoRoundTripAndRejectAMissingField()
	{
		var level = new LevelInfo { WorldNum = 2, LevelNum = 15, Stars = 3, Unlocked = true };
		Assert.Equal("2;15;3;True", level.getStringValue());
		var back = new LevelInfo().loadStringValue(level.getStringValue());
		Assert.Equal((2, 15, 3, true), (back.WorldNum, back.LevelNum, back.Stars, back.Unlocked));

		var world = new WorldInfo { WorldNum = 3, Stars = 27, Unlocked = false };
		var w = new WorldInfo().loadStringValue(world.getStringValue());
		Assert.Equal((3, 27, false), (w.WorldNum, w.Stars, w.Unlocked));

		// Three fields where a level needs four, so reading the fourth throws.
		Assert.ThrowsAny<IndexOutOfRangeException>(() => new LevelInfo().loadStringValue("2;15;3"));
		Assert.ThrowsAny<IndexOutOfRangeException>(() => new WorldInfo().loadStringValue("3;27"));
	}
}
