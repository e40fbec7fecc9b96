/*
 * Keeps names and prefabs as two parallel lists filled in step by add, so index i of one matches
 * index i of the other.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemBubble {

    List<GameObject> _prefab;
    List<string> _name;

    public List<GameObject> prefab {
        get {
            return _prefab;
        }
        set {
            _prefab = value;
        }
    }
    public List<string> name {
        get {
            return _name;
        }
        set {
            _name = value;
        }
    }

    public ItemBubble() {
        _name = new List<string>();
        _prefab = new List<GameObject>();
    }
    public void add(string n, GameObject p) {
        _name.Add(n);
        _prefab.Add(p);
    }

    /// <summary>
    /// Empties both lists together to keep them aligned; replacing one list through its setter
    /// leaves the other untouched.
    /// </summary>
    public void clear() {
        _name.Clear();
        _prefab.Clear();
    }
    /// <summary>
    /// Exact, case-sensitive match against the stored names.
    /// </summary>
    public bool containName(string name) {
        return _name.Contains(name);
    }
    public bool containPrefab(GameObject o) {
        return _prefab.Contains(o);
    }
}
