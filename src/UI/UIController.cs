using UnityEngine;

namespace JALNERO.UI
{
    /// <summary>
    /// Shared UI helpers.
    /// </summary>
    public class UIController
    {
        /// <summary>
        /// Clones a template, switched on or off, and placed under the template's own parent or at
        /// the root, e.g. one list row from a hidden row template.
        /// </summary>
        public static GameObject createFromTemplate(GameObject template, bool setActive, bool keepParent)
        {
            GameObject created = keepParent ? Object.Instantiate(template, template.transform.parent) : Object.Instantiate(template);
            created.SetActive(setActive);
            return created;
        }
    }
}
