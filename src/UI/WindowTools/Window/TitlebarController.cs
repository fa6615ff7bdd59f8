/*
 * Passes begin, drag and end-drag events on the title bar to WindowController, which moves the
 * whole window. The pointer event data is dropped because the controller reads the mouse itself.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace JALNERO.UI.WindowTools.Window
{
    public class TitlebarController : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public WindowController windowController;

        public void OnBeginDrag(PointerEventData eventData)
        {
            windowController.OnBeginDrag();
        }

        public void OnDrag(PointerEventData eventData)
        {
            windowController.OnDrag();
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            windowController.OnEndDrag();
        }
    }
}
