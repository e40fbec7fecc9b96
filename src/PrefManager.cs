/*
 * Stores the player's level lists and level texts in PlayerPrefs, reached through the Instance
 * singleton set in Awake. Created levels and favorites are kept as newline-separated records under
 * lvlCreated and lvlFav, each record holding levelName, idLvl, idDevice and userName separated by
 * tabs. The level text is stored separately, under its idLvl as key. Readers split these strings
 * on every call, and writers append to or rebuild the record string and then call
 * PlayerPrefs.Save. Deleting a file also deletes its favorite.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;


public class PrefManager : MonoBehaviour {

    static PrefManager instance;

    /// <summary>
    /// Null until the first PrefManager's Awake has run.
    /// </summary>
    public static PrefManager Instance
    {
        get
        {
            return instance;
        }
    }

    void Awake()
    {
        // A second copy destroys its GameObject and leaves Instance on the first one.
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }

        instance = this;
    }

    // Use this for initialization
    void Start()
    {
    }


    #region getIdDevice

    /// <summary>
    /// Returns the id stored under gi. On first use it is built once from the current local year,
    /// month, day, hour, minute, second and millisecond joined without padding, followed by
    /// Common.int2String000 of a random integer from 1 to 999, then saved.
    /// </summary>
    public string getIdDevice()
    {
        String ret = PlayerPrefs.GetString("gi", string.Empty);
        if (ret == string.Empty)
        {
            DateTime dt = DateTime.Now;
            ret = dt.Year.ToString() + dt.Month.ToString() + dt.Day.ToString() + dt.Hour.ToString() + dt.Minute.ToString() + dt.Second.ToString() + dt.Millisecond.ToString();

            ret += Common.int2String000(UnityEngine.Random.Range(1, 1000));

            PlayerPrefs.SetString("gi", ret);
            PlayerPrefs.Save();
        }

        return ret;
    }

    #endregion getIdDevice

    #region manage favorite

    public bool haveFavorite()
    {
        String msg = PlayerPrefs.GetString("lvlFav", string.Empty);
        if (msg == string.Empty)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Matches idLvl, the second field of each record; pieces with an empty first field, such as
    /// the one after the trailing newline, are skipped.
    /// </summary>
    public bool favoriteExist(String idLevel)
    {
        String msg = PlayerPrefs.GetString("lvlFav", string.Empty);
        if (msg == string.Empty)
        {
            return false;
        }
        String[] lines = msg.Split("\n".ToCharArray());
        String[] s;
        for (int i = 0; i < lines.Length; i++)
        {
            s = lines[i].Split("\t".ToCharArray());
            if (!String.IsNullOrEmpty(s[0]))
            {
                if (s[1] == idLevel)
                {
                    return true;
                }
            }
        }

        return false;
    }


    /// <summary>
    /// Returns null when nothing is stored; otherwise returns one LevelNfo per non-empty record,
    /// with leveltxt read from the key named by its idLvl.
    /// </summary>
    public List<LevelNfo> getFavorites()
    {
        String msg = PlayerPrefs.GetString("lvlFav", string.Empty);
        if (msg == string.Empty)
        {
            return null;
        }
        List<LevelNfo> ret = new List<LevelNfo>();
        String[] lines = msg.Split("\n".ToCharArray());
        String[] s;
        LevelNfo lvl;
        for (int i = 0; i < lines.Length; i++)
        {
            if (!String.IsNullOrEmpty(lines[i]))
            {
                lvl = new LevelNfo();
                s = lines[i].Split("\t".ToCharArray());
                lvl.levelName = s[0];
                lvl.idLvl = s[1];
                lvl.idDevice = s[2];
                lvl.userName = s[3];
                lvl.leveltxt = PlayerPrefs.GetString(lvl.idLvl);

                ret.Add(lvl);
            }
        }

        return ret;
    }

    /// <summary>
    /// A record is appended only when idLvl is not already a favorite; a duplicate leaves the list
    /// unchanged, but Save is still called.
    /// </summary>
    public void saveFavorite(LevelNfo lvl)
    {
        String ret = PlayerPrefs.GetString("lvlFav", string.Empty);

        StringBuilder builder = new StringBuilder();
        if (!favoriteExist(lvl.idLvl))
        {
            if (ret != string.Empty)
            {
                builder.Append(ret);
            }

            // Example: name A, id 12, device 7 and user B give the record "A\t12\t7\tB\n".
            builder.Append(lvl.levelName).Append("\t").Append(lvl.idLvl).Append("\t").Append(lvl.idDevice).Append("\t").Append(lvl.userName).Append("\n");

            // set level if not exist
            // Level text that is already stored, for example by saveNewFile, is left unchanged.
            if (PlayerPrefs.GetString(lvl.idLvl, string.Empty) == string.Empty)
            {
                PlayerPrefs.SetString(lvl.idLvl, lvl.leveltxt);
            }

            PlayerPrefs.SetString("lvlFav", builder.ToString());
        }

        PlayerPrefs.Save();
    }

    /// <summary>
    /// Rebuilds lvlFav without any record whose name equals favoriteName. The text under that
    /// record's idLvl is deleted only when no created file has that name, because created files
    /// store their text under the same idLvl key.
    /// </summary>
    public void deleteFavorite(String favoriteName)
    {
        String ret = PlayerPrefs.GetString("lvlFav", string.Empty);
        if (ret == string.Empty)
        {
            return;
        }

        String[] tmp = ret.Split("\n".ToCharArray());
        String[] s;

        StringBuilder builder = new StringBuilder();
        for (int i = 0; i < tmp.Length; i++)
        {
            s = tmp[i].Split("\t".ToCharArray());
            if (!String.IsNullOrEmpty(s[0]))
            {
                if (s[0] != favoriteName)
                {
                    builder.Append(s[0]).Append("\t").Append(s[1]).Append("\t").Append(s[2]).Append("\t").Append(s[3]).Append("\n");
                }
                else
                {
                    if (!fileExist(favoriteName))
                    {
                        // delete the level txt
                        PlayerPrefs.DeleteKey(s[1]);
                    }
                }
            }
        }

        PlayerPrefs.SetString("lvlFav", builder.ToString());
        PlayerPrefs.Save();
    }
    #endregion

    #region file manager


    public bool haveFile()
    {
        String msg = PlayerPrefs.GetString("lvlCreated", string.Empty);
        if (msg == string.Empty)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// The trailing newline leaves an empty last piece, which is not counted. Example:
    /// "A\t…\nB\t…\n" splits into A, B and an empty piece, which gives 2.
    /// </summary>
    public int nbFiles()
    {
        String msg = PlayerPrefs.GetString("lvlCreated", string.Empty);
        if (msg == string.Empty)
        {
            return 0;
        }

        int ret = 0;

        String[] lines = msg.Split("\n".ToCharArray());
        String[] s;
        for (int i = 0; i < lines.Length; i++)
        {
            s = lines[i].Split("\t".ToCharArray());
            if (!String.IsNullOrEmpty(s[0]))
            {
                ret++;
            }
        }

        return ret;
    }

    /// <summary>
    /// Matches by levelName, the first field, while favoriteExist matches idLvl.
    /// </summary>
    public bool fileExist(String fileName)
    {
        String msg = PlayerPrefs.GetString("lvlCreated", string.Empty);
        if (msg == string.Empty)
        {
            return false;
        }

        String[] lines = msg.Split("\n".ToCharArray());
        String[] s;
        for (int i = 0; i < lines.Length; i++)
        {
            s = lines[i].Split("\t".ToCharArray());
            if (!String.IsNullOrEmpty(s[0]))
            {
                if (s[0] == fileName)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Always appends, without checking whether the name already exists, and writes the level text
    /// under idLvl.
    /// </summary>
    public void saveNewFile(LevelNfo lvl)
    {
        String ret = PlayerPrefs.GetString("lvlCreated", string.Empty);

        StringBuilder builder = new StringBuilder();
        if (ret != string.Empty)
        {
            builder.Append(ret);
        }

        builder.Append(lvl.levelName).Append("\t").Append(lvl.idLvl).Append("\t").Append(lvl.idDevice).Append("\t").Append(lvl.userName).Append("\n");

        PlayerPrefs.SetString("lvlCreated", builder.ToString());
        PlayerPrefs.SetString(lvl.idLvl, lvl.leveltxt);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Only rewrites the text under idLvl; the record list is untouched, so getFiles finds the
    /// level only if it is already listed.
    /// </summary>
    public void saveFile(LevelNfo lvl)
    {
        PlayerPrefs.SetString(lvl.idLvl, lvl.leveltxt);
        PlayerPrefs.Save();
    }

    public List<LevelNfo> getFiles()
    {
        String msg = PlayerPrefs.GetString("lvlCreated", string.Empty);
        if (msg == string.Empty)
        {
            return null;
        }
        List<LevelNfo> ret = new List<LevelNfo>();
        String[] lines = msg.Split("\n".ToCharArray());
        String[] s;
        LevelNfo lvl;

        for (int i = 0; i < lines.Length; i++)
        {
            if (!String.IsNullOrEmpty(lines[i]))
            {
                lvl = new LevelNfo();
                s = lines[i].Split("\t".ToCharArray());
                lvl.levelName = s[0];
                lvl.idLvl = s[1];
                lvl.idDevice = s[2];
                lvl.userName = s[3];
                lvl.leveltxt = PlayerPrefs.GetString(lvl.idLvl);

                ret.Add(lvl);
            }
        }

        return ret;
    }

    /// <summary>
    /// Removes each record named fileName and the text under its idLvl, then calls deleteFavorite.
    /// By then fileExist is false, so the text key of a matching favorite is deleted as well.
    /// </summary>
    public void deleteFile(String fileName)
    {
        String ret = PlayerPrefs.GetString("lvlCreated", string.Empty);
        if (ret == string.Empty)
        {
            return;
        }

        String[] tmp = ret.Split("\n".ToCharArray());
        String[] s;

        StringBuilder builder = new StringBuilder();
        for (int i = 0; i < tmp.Length; i++)
        {
            s = tmp[i].Split("\t".ToCharArray());
            if (!String.IsNullOrEmpty(s[0]))
            {
                if (s[0] == fileName)
                {
                    // delete the level txt
                    PlayerPrefs.DeleteKey(s[1]);
                }
                else
                {
                    builder.Append(s[0]).Append("\t").Append(s[1]).Append("\t").Append(s[2]).Append("\t").Append(s[3]).Append("\n");
                }
            }
        }

        PlayerPrefs.SetString("lvlCreated", builder.ToString());

        deleteFavorite(fileName);

        PlayerPrefs.Save();
    }

    #endregion
}
