/*
 * Round-trips a Hashtable and a Dictionary through toJson and back, and parses a JSON array. Each
 * parser gives null when the top-level JSON shape is not the one it reads, or when the text is not
 * JSON.
 */
using System.Collections;
using System.Collections.Generic;
using Xunit;

public class MiniJsonExtensionsTests
{
	[Fact]
	public void ObjectsAndArraysRoundTripAndNonObjectTextGivesNoHashtable()
	{
		var table = new Hashtable { ["name"] = "Île 3", ["stars"] = 2, ["done"] = true, ["list"] = new ArrayList { 1.5, "x" } };
		Hashtable back = table.toJson().hashtableFromJson();
		// Numbers come back as doubles, so the stored int 2 reads as 2.0.
		Assert.Equal(("Île 3", 2.0, true), ((string)back["name"], (double)back["stars"], (bool)back["done"]));
		Assert.Equal(new object[] { 1.5, "x" }, ((ArrayList)back["list"]).ToArray());
		Assert.Equal("v", new Dictionary<string, string> { ["k"] = "v" }.toJson().hashtableFromJson()["k"]);
		Assert.Equal(new object[] { 1.0, "a", false }, "[1,\"a\",false]".arrayListFromJson().ToArray());

		Assert.Null("[1,2]".hashtableFromJson());
		Assert.Null("\"text\"".hashtableFromJson());
		Assert.Null("not json".hashtableFromJson());
		Assert.Null("{\"a\":1}".arrayListFromJson());
	}
}
