/*
 * Holds nested SceneItems, whose name starts as an empty string.
 */
using UnityEngine;

public class SceneStructure
{
    public class SceneItems
    {
        public string name;

        public SceneItems()
        {
            name = string.Empty;
        }
    }
}
