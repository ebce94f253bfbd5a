// Stand-in for MoveGraphLibrary's Mover (the library can't be had): written from its callers in src/.
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace MoveGraphLibrary
{
    // Catches the objects of one form by their covers and drags them; index 0 is on top
    public class Mover
    {
        Form form;
        List<GraphicalObject> objects = new List<GraphicalObject> ();
        GraphicalObject caught, released;
        int iCaughtNode = -1;
        Point ptLast;
        MouseButtons button;
        bool bMouseTraced = true;

        public Mover (Form frm)
        {
            form = frm;
        }

        public int Count { get { return (objects.Count); } }
        public GraphicalObject CaughtSource { get { return (caught); } }
        public int CaughtNode { get { return (iCaughtNode); } }
        public GraphicalObject ReleasedSource { get { return (released); } }

        // false while an object warps the cursor itself; back to true, the new cursor position is no drag
        public bool MouseTraced
        {
            get { return (bMouseTraced); }
            set
            {
                bMouseTraced = value;
                if (value) ptLast = form.PointToClient (Cursor.Position);
            }
        }

        public void Clear ()
        {
            objects.Clear ();
        }
        public void Insert (int iPos, GraphicalObject go)
        {
            go.DefineCover ();
            objects.Insert (iPos, go);
        }

        // the first node (objects from the top, nodes in order) that contains the point and is not transparent
        CoverNode NodeAt (Point pt, out GraphicalObject owner)
        {
            foreach (GraphicalObject go in objects)
            {
                if (go.Cover == null) continue;
                foreach (CoverNode node in go.Cover.Nodes)
                {
                    if (node.Contains (pt))
                    {
                        if (node.Behaviour == Behaviour.Transparent) break;
                        owner = go;
                        return (node);
                    }
                }
            }
            owner = null;
            return (null);
        }

        public bool Catch (Point pt, MouseButtons btn)
        {
            GraphicalObject go;
            CoverNode node = NodeAt (pt, out go);
            caught = go;
            iCaughtNode = node == null ? -1 : node.Number;
            ptLast = pt;
            button = btn;
            return (caught != null);
        }

        public bool Move (Point pt)
        {
            if (caught == null)
            {
                GraphicalObject go;
                CoverNode node = NodeAt (pt, out go);
                form.Cursor = node == null ? Cursors.Default : node.Cursor;
                return (false);
            }
            int dx = pt.X - ptLast.X;
            int dy = pt.Y - ptLast.Y;
            if (dx == 0 && dy == 0) return (true);      // the mouse event of an object's own cursor warp
            ptLast = pt;
            caught.MoveNode (iCaughtNode, dx, dy, pt, button);
            caught.DefineCover ();
            return (true);
        }

        public bool Release (out int iObject, out int iNode)
        {
            iObject = objects.IndexOf (caught);
            iNode = iCaughtNode;
            released = caught;
            caught = null;
            iCaughtNode = -1;
            return (released != null);
        }
    }
}
