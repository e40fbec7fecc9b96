/*
 * Plain data holder for one level: the user and level names, level and device identifiers, and the
 * level content as text, each a string with an unchecked get and set pair.
 */
using UnityEngine;

public class LevelNfo {

    string _userName;
    string _levelName;
    string _idLvl;
    string _idDevice;
    string _leveltxt;


    public string userName {
        get {
            return _userName;
        }
        set {
            _userName = value;
        }
    }
    public string levelName {
        get {
            return _levelName;
        }
        set {
            _levelName = value;
        }
    }
    public string idLvl {
        get {
            return _idLvl;
        }
        set {
            _idLvl = value;
        }
    }
    public string idDevice {
        get {
            return _idDevice;
        }
        set {
            _idDevice = value;
        }
    }
    public string leveltxt {
        get {
            return _leveltxt;
        }
        set {
            _leveltxt = value;
        }
    }
}
