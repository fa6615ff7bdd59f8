/*
 * Callbacks a window passes on: drag start, movement with distance and end, plus string-keyed menu
 * data, option selection and a per-frame Update.
 */
using JALNERO.UI.WindowTools.Menu;
using System.Collections.Generic;
using UnityEngine;

namespace JALNERO.UI.WindowTools.Window
{
    public interface IWindowHelper
    {
        void OnBeginDrag(WindowController windowController);
        void OnDrag(WindowController windowController, Vector3 distanceMoved);
        void OnEndDrag(WindowController windowController);
        Dictionary<string, object> getMenuData();
        void menuOptionSelected(object selectedOption);
        void Update();
    }
}
