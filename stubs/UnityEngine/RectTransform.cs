// Stand-in for Unity's RectTransform: a Transform with a width and height.
namespace UnityEngine
{
    public class RectTransform : Transform
    {
        public enum Axis { Horizontal, Vertical }
        public enum Edge { Left, Right, Top, Bottom }

        public Rect rect { get; private set; }

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            rect = axis == Axis.Horizontal ? new Rect(0, 0, size, rect.height) : new Rect(0, 0, rect.width, size);
        }

        public void SetInsetAndSizeFromParentEdge(Edge edge, float inset, float size)
        {
            SetSizeWithCurrentAnchors(edge == Edge.Left || edge == Edge.Right ? Axis.Horizontal : Axis.Vertical, size);
        }

        internal override void CopyValues(Transform source)
        {
            base.CopyValues(source);
            rect = ((RectTransform)source).rect;
        }
    }
}
