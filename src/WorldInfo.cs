using System.Text;
using UnityEngine;

/// <summary>
/// define world informations such as stars or locked/unlocked
/// </summary>
public class WorldInfo
{
    private int worldNum;
    private int stars;
    private bool unlocked;

    public WorldInfo()
    {
    }

    public int WorldNum
    {
        get { return this.worldNum; }
        set { this.worldNum = value; }
    }

    public int Stars
    {
        get { return this.stars; }
        set { this.stars = value; }
    }

    public bool Unlocked
    {
        get { return this.unlocked; }
        set { this.unlocked = value; }
    }

    /// <summary>
    /// Format is "worldNum;stars;unlocked", for example "3;27;True".
    /// </summary>
    public string getStringValue()
    {
        var sb = new StringBuilder();
        sb.Append(this.worldNum.ToString()).Append(";");
        sb.Append(this.stars.ToString()).Append(";");
        sb.Append(this.unlocked.ToString());
        return sb.ToString();
    }

    /// <summary>
    /// string have to respect your format, if you need to modify,
    /// you have to change getStringValue too
    /// </summary>
    public WorldInfo loadStringValue(string val)
    {
        string[] temp = val.Split(';');
        this.worldNum = int.Parse(temp[0]);
        this.stars = int.Parse(temp[1]);
        this.unlocked = bool.Parse(temp[2]);
        return this;
    }
}
