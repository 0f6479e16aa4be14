using UnityEngine;

namespace BrireLor.Example
{
    /// <summary>
    /// Names objects by their path from the scene root, as "Parent/Child"; in a path a space may be
    /// written as an underscore.
    /// </summary>
    public static class ScenePath
    {
        public static string Of(GameObject gameObject)
        {
            Transform parent = gameObject.transform.parent;
            return parent == null ? gameObject.name : Of(parent.gameObject) + "/" + gameObject.name;
        }

        /// <summary>
        /// The object at the path, an active one first.
        /// </summary>
        public static GameObject Find(string path)
        {
            GameObject found = null;
            foreach (GameObject gameObject in EngineHost.Objects)
            {
                if (Of(gameObject).Replace(' ', '_') == path.Replace(' ', '_') && (found == null || !found.activeInHierarchy))
                {
                    found = gameObject;
                }
            }
            return found;
        }
    }
}
