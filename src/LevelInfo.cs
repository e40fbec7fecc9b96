/*
 * Holds one level's world number, level number, star count and unlock flag, and converts them to
 * and from a semicolon-joined string such as "2;5;3;True".
 */
using UnityEngine;
using System.Text;

public class LevelInfo {
	
	int worldNum;
	int levelNum;
	int stars;
	bool unlocked;
	
	public LevelInfo() {
		
	}

	public int WorldNum {
		set {
			worldNum=value;
		}
		get {
			return worldNum;
		}
	}	
	
	public int LevelNum {
		set {
			levelNum=value;
		}
		get {
			return levelNum;
		}
	}		

	public int Stars {
		set {
			stars=value;
		}
		get {
			return stars;
		}
	}

	public bool Unlocked {
		set {
			unlocked=value;
		}
		get {
			return unlocked;
		}
	}
	
	public string getStringValue() {
		StringBuilder sb = new StringBuilder();
		sb.Append(worldNum.ToString()).Append(";");
		sb.Append(levelNum.ToString()).Append(";");
		sb.Append(stars.ToString()).Append(";");
		sb.Append(unlocked.ToString());
		return sb.ToString();
	}

	/// <summary>
	/// Parses the fields in getStringValue's order, overwrites this instance and returns it; fewer
	/// than four parts or non-numeric text throws.
	/// </summary>
	public LevelInfo loadStringValue(string val) {
		string[] splitted=val.Split(";".ToCharArray());
		worldNum=int.Parse(splitted[0]);
		levelNum=int.Parse(splitted[1]);
		stars=int.Parse(splitted[2]);
		unlocked=bool.Parse(splitted[3]);
		return this;
	}
	
	
}
