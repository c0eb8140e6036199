using UnityEngine;

namespace Tarneeb.Utils
{
    public static class ChildObjectHelper
    {
        /// <summary>
        /// Finds a child by name at any depth, inactive ones included. Direct children are checked
        /// first, then each child's own children in order. Returns null when none has the name.
        /// </summary>
        public static GameObject GetChildObjectByName(GameObject parent, string name)
        {
            Transform child = parent.transform.Find(name);
            if (child != null)
                return child.gameObject;
            foreach (Transform item in parent.transform)
            {
                GameObject found = GetChildObjectByName(item.gameObject, name);
                if (found != null)
                    return found;
            }
            return null;
        }
    }
}
