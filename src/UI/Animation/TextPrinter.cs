using TMPro;
using UnityEngine;

namespace JALNERO.UI.Animation
{
    /// <summary>
    /// Prints its text on the TextMeshProUGUI label of the same object.
    /// </summary>
    public class TextPrinter : MonoBehaviour
    {
        public string text
        {
            get { return GetComponent<TextMeshProUGUI>().text; }
            set { GetComponent<TextMeshProUGUI>().text = value; }
        }
    }
}
