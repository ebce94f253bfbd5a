// Stand-in for MoveGraphLibrary's Cover and CoverNode (the library can't be had): written from its callers in src/.
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace MoveGraphLibrary
{
    // Transparent: the node does not catch; the objects below it are tried
    public enum Behaviour { Normal, Transparent }

    public enum NodeShape { Circle, Strip, Polygon }

    // One sensitive area of an object: a circle, a strip around a segment, or a polygon
    public class CoverNode
    {
        int nNumber;
        NodeShape shape;
        PointF ptCenter, ptEnd;
        float fRadius;
        PointF [] pts;
        Behaviour behaviour = Behaviour.Normal;
        Cursor cursor;

        public CoverNode (int iNode, PointF pt, float radius)
        {
            nNumber = iNode;
            shape = NodeShape.Circle;
            ptCenter = pt;
            fRadius = radius;
            cursor = Cursors.Hand;
        }
        public CoverNode (int iNode, PointF pt, double radius) : this (iNode, pt, (float) radius) { }
        public CoverNode (int iNode, PointF pt, float radius, Behaviour bhv) : this (iNode, pt, radius) { behaviour = bhv; }
        public CoverNode (int iNode, PointF pt, double radius, Behaviour bhv) : this (iNode, pt, (float) radius, bhv) { }
        public CoverNode (int iNode, PointF pt, float radius, Cursor crsr) : this (iNode, pt, radius) { cursor = crsr; }
        public CoverNode (int iNode, PointF pt, double radius, Cursor crsr) : this (iNode, pt, (float) radius, crsr) { }
        public CoverNode (int iNode, PointF pt0, PointF pt1, float halfWidth)
        {
            nNumber = iNode;
            shape = NodeShape.Strip;
            ptCenter = pt0;
            ptEnd = pt1;
            fRadius = halfWidth;
            cursor = Cursors.Hand;
        }
        public CoverNode (int iNode, PointF pt0, PointF pt1, float halfWidth, Cursor crsr) : this (iNode, pt0, pt1, halfWidth) { cursor = crsr; }
        public CoverNode (int iNode, PointF [] points)
        {
            nNumber = iNode;
            shape = NodeShape.Polygon;
            pts = (PointF []) points.Clone ();
            cursor = Cursors.SizeAll;
        }
        public CoverNode (int iNode, PointF [] points, Behaviour bhv) : this (iNode, points) { behaviour = bhv; }
        public CoverNode (int iNode, PointF [] points, Cursor crsr) : this (iNode, points) { cursor = crsr; }

        public int Number { get { return (nNumber); } }
        public NodeShape Shape { get { return (shape); } }
        public Behaviour Behaviour { get { return (behaviour); } set { behaviour = value; } }
        public Cursor Cursor { get { return (cursor); } set { cursor = value; } }

        public bool Contains (Point pt)
        {
            switch (shape)
            {
                case NodeShape.Circle:
                    return (fRadius > 0 && Auxi_Geometry.Distance (ptCenter, pt) <= fRadius);
                case NodeShape.Strip:
                    return (fRadius > 0 && Auxi_Geometry.Distance_PointSegment (pt, ptCenter, ptEnd) <= fRadius);
                default:
                    if (pts.Length < 3) return (false);
                    using (GraphicsPath path = new GraphicsPath ())
                    {
                        path.AddPolygon (pts);
                        return (path.IsVisible (pt));
                    }
            }
        }
    }

    public class Cover
    {
        CoverNode [] nodes;

        public Cover (CoverNode [] nds)
        {
            nodes = nds;
        }

        public CoverNode [] Nodes { get { return (nodes); } }

        public void SetBehaviour (Behaviour behaviour)
        {
            foreach (CoverNode node in nodes) node.Behaviour = behaviour;
        }
        public void SetCursor (Cursor cursor)
        {
            foreach (CoverNode node in nodes) node.Cursor = cursor;
        }
        public void SetCursor (NodeShape shape, Cursor cursor)
        {
            foreach (CoverNode node in nodes)
                if (node.Shape == shape) node.Cursor = cursor;
        }
        public void SetNodeCursor (int iNode, Cursor cursor)
        {
            foreach (CoverNode node in nodes)
                if (node.Number == iNode) node.Cursor = cursor;
        }
        public void SetBehaviourCursor (Behaviour behaviour, Cursor cursor)
        {
            foreach (CoverNode node in nodes)
                if (node.Behaviour == behaviour) node.Cursor = cursor;
        }
        // whether the mover keeps the object inside the form's view: this mover never clips, so nothing changes
        public void SetClearance (bool bClear)
        {
        }
    }
}
