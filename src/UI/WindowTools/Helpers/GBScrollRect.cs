using UnityEngine.UI;

namespace JALNERO.UI.WindowTools.Helpers
{
    /// <summary>
    /// The scroll rect of windows and of the height helpers.
    /// </summary>
    public class GBScrollRect : ScrollRect
    {
    }
}
