using UnityEngine;

namespace JALNERO.UI
{
    /// <summary>
    /// A view shown as a modal: the modal's own object and the object that controls it.
    /// </summary>
    public interface IModalView
    {
        GameObject getModalGameObject();
        GameObject getMyGameObject();
    }
}
