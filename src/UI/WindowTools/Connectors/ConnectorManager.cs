using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

namespace JALNERO.UI.WindowTools.Connectors
{
    /// <summary>
    /// Creates and removes connector lines under this object and keeps their shared scale and
    /// content height.
    /// </summary>
    public class ConnectorManager : MonoBehaviour
    {
        /// <summary>
        /// List of connectors that have been created
        /// </summary>
        private List<ConnectorItem> connectors = new List<ConnectorItem>();

        /// <summary>
        /// The template for each instantiated connector, configured via prefab
        /// </summary>
        public ConnectorItem connectorTemplate;

        /// <summary>
        /// Lines leave the source to the right and enter the end from the left, before scaling by
        /// length.
        /// </summary>
        private UnityEngine.Vector2 startShift = new UnityEngine.Vector2(20f, 0f);
        private UnityEngine.Vector2 endShift = new UnityEngine.Vector2(-20f, 0f);

        /// <summary>
        /// A reference to the content object within the scroll rect. Used to determine size offsets and
        /// create an offset correction to ensure correct transforming
        /// </summary>
        public RectTransform content;

        private RectTransform myTransform;

        public float contentHeight;

        public Vector2 scale = new Vector2(1, 1);
        private CanvasScaler canvasScaler;
        private bool canvasScaleFound;

        private void Awake()
        {
            // The template is hidden so only instantiated copies are shown.
            connectorTemplate.gameObject.SetActive(false);
            myTransform = (RectTransform)transform;

            canvasScaler = gameObject.GetComponentInParent<CanvasScaler>();

            if (canvasScaler != null)
            {
                canvasScaleFound = true;
                scale = canvasScaler.transform.localScale;
            }
            else
            {
                scale = new Vector2(1, 1);
            }
        }

        public Vector2 getStartShift()
        {
            return startShift;
        }

        public Vector2 getEndShift()
        {
            return endShift;
        }

        /// <summary>
        /// Creates a connector item from the template as a child transform of this
        /// </summary>
        /// <param name="source">The source rect transform for the item</param>
        /// <param name="dest">the destination rect transform for the item</param>
        /// <returns></returns>
        public ConnectorItem createConnector(RectTransform source, RectTransform dest)
        {
            GameObject g = Instantiate(connectorTemplate, transform).gameObject;
            ConnectorItem connectorItem = g.GetComponent<ConnectorItem>();
            connectorItem.init(source, dest, this);
            // Initialized before activation, so the first Update already has its references.
            g.gameObject.SetActive(true);

            connectors.Add(connectorItem);

            return connectorItem;
        }

        public void removeConnector(ConnectorItem ci)
        {
            // Destroy is deferred to the end of the frame, so the item stays usable until then.
            Destroy(ci.gameObject);
            connectors.Remove(ci);
        }

        public void removeAllConnectors()
        {
            for (int i = 0; i < connectors.Count; i++)
            {
                Destroy(connectors[i].gameObject);
            }
            connectors.Clear();
        }

        /// <summary>
        /// Position is only updated while connectors exist; with none the transform stays where it
        /// is.
        /// </summary>
        public void Update()
        {
            if (canvasScaleFound) scale = canvasScaler.transform.localScale;

            if (connectors.Count > 0)
            {
                
                contentHeight = WindowToolsHelpder.GetWorldRect(content, false).height;
                // Moves this transform down by the content height, in content-local units, to
                // match the offset added in each connector.
                myTransform.localPosition = new Vector2(myTransform.sizeDelta.x, -contentHeight / content.localScale.y);
            }
            
        }
    }
}
