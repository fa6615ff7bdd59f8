using UnityEngine;
using UnityEngine.UI.Extensions;

namespace JALNERO.UI.WindowTools.Connectors
{
    /// <summary>
    /// Draws a four-point line from source to end, in coordinates relative to the manager's
    /// content.
    /// </summary>
    public class ConnectorItem : MonoBehaviour
    {
        private Vector3 contentHeightOffset = new Vector3();

        /// <summary>
        /// the start point for the connector
        /// </summary>
        public RectTransform sourcePoint;
        /// <summary>
        /// the end point for the connector
        /// </summary>
        public RectTransform endPoint;
        /// <summary>
        /// reference to THIS rect transform
        /// </summary>
        public RectTransform myTransform;

        /// <summary>
        /// The connectormanager this connectorItem has been instantiated from
        /// </summary>
        private ConnectorManager connectorManager;


        /// <summary>
        /// Reference to the UILineRenderer, configured via prefab
        /// </summary>
        public UILineRenderer lineRenderer;

        /// <summary>
        /// Distance to scale the offsets for a sharper turn effect
        /// </summary>
        private float distance = 1f;

        public bool output = false;

        /// <summary>
        /// Initializes the connector item with source, end and the connector manager.
        /// Should only be called once.
        /// </summary>
        /// <param name="sourcePoint">The rectTransform from which the connector should start</param>
        /// <param name="endPoint">The rectTransform to which the connector should go</param>
        /// <param name="connectorManager">A reference to the ConnectorManager instance</param>
        public void init(RectTransform sourcePoint, RectTransform endPoint, ConnectorManager connectorManager)
        {
            this.sourcePoint = sourcePoint;
            this.endPoint = endPoint;
            this.connectorManager = connectorManager;
        }

        private void Update()
        {
            // Follows the manager's content height so the vertical reference stays aligned with
            // the shifted content.
            if (contentHeightOffset.y != connectorManager.contentHeight)
            {
                contentHeightOffset = new Vector3(0, connectorManager.contentHeight, 0);
            }

            // Lines are rebuilt only when the stored end points no longer match the current
            // positions.
            if (pointsChanged()) updateLines();


            if (output) Debug.Log(lineRenderer.Points[0]);
        }

        /// <summary>
        /// When the content is smaller than the scrollrect, the content will be in the middle of the scrollrect. Therefore, when scrolling down,
        /// the scroll rect adjusts its upper edge relative to the content container transform. To fix this, we add the height of the scroll rect viewport
        /// to the height of the contentContainer to regain our frame of reference and all our offsets calculate correctly again "magically".
        /// </summary>
        /// <returns></returns>
        private Vector2 getSourcePositionRelativeToContent()
        {
            // World offset is divided by the canvas x scale only, so a uniform canvas scale is
            // assumed.
            return (sourcePoint.position - connectorManager.content.position) / connectorManager.scale.x + contentHeightOffset;
        }
        private Vector2 getEndPositionRelativeToContent()
        {
            return (endPoint.position - connectorManager.content.position) / connectorManager.scale.x + contentHeightOffset;
        }

        /// <summary>
        /// Causes the UILineRenderer to re-calculate the displayed lines
        /// </summary>
        private void updateLines()
        {
            // Control point offset grows with the line length, e.g. 400 units apart gives a factor
            // of 10, so shifts become 200 and -200.
            distance = Vector2.Distance(getSourcePositionRelativeToContent(), getEndPositionRelativeToContent()) * 0.025f;

            // Points 1 and 2 push horizontally out of the source and into the end, bending the
            // line.
            lineRenderer.Points = new Vector2[4];
            lineRenderer.Points[0] = getSourcePositionRelativeToContent() / (Vector2)connectorManager.content.localScale;
            lineRenderer.Points[1] = (getSourcePositionRelativeToContent() + connectorManager.getStartShift() * distance) / (Vector2)connectorManager.content.localScale;
            lineRenderer.Points[2] = (getEndPositionRelativeToContent() + connectorManager.getEndShift() * distance) / (Vector2)connectorManager.content.localScale;
            lineRenderer.Points[3] = getEndPositionRelativeToContent() / (Vector2)connectorManager.content.localScale;
        }

        /// <summary>
        /// Checks, if the source or end position has changed in the meantime
        /// </summary>
        /// <returns></returns>
        private bool pointsChanged()
        {
            // Index 1 holds the first control point, not the end.
            if (lineRenderer.Points.Length == 0 || lineRenderer.Points[0] != getSourcePositionRelativeToContent()
                || lineRenderer.Points[1] != getEndPositionRelativeToContent())
            {
                return true;
            }

            return false;
        }
    }
}
