// Stand-in for MoveGraphLibrary's Button_GR (the library can't be had): written from its callers in src/.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;

namespace MoveGraphLibrary
{
    // A button drawn on the form. A left press on its body shows it pressed (if Enabled) until the window sets
    // Pressed = false on release; the window acts on a release at Node_Body close to the press. The body moves
    // the button, its sides resize it as Resizing allows.
    public abstract class Button_GR : GraphicalObject
    {
        public const int Node_Body = 0;
        const int nodeLeft = 1, nodeRight = 2, nodeTop = 3, nodeBottom = 4;
        const float minSide = 12;

        RectangleF rc;
        bool bEnabled = true;
        bool bPressed = false;
        Resizing resizing = Resizing.Any;
        float fShift;           // from the pressed side to the mouse

        protected Button_GR (RectangleF rect)
        {
            rc = rect;
        }

        public RectangleF RectAround { get { return (rc); } }
        public float Left { get { return (rc.Left); } }
        public float Top { get { return (rc.Top); } }
        public float Right { get { return (rc.Right); } }
        public float Bottom { get { return (rc.Bottom); } }
        public bool Enabled { get { return (bEnabled); } set { bEnabled = value; } }
        public bool Pressed { get { return (bPressed); } set { bPressed = value; } }
        public Resizing Resizing { get { return (resizing); } set { resizing = value; DefineCover (); } }

        public override void DefineCover ()
        {
            List<CoverNode> nodes = new List<CoverNode> ();
            PointF lt = rc.Location, rt = new PointF (rc.Right, rc.Top), rb = new PointF (rc.Right, rc.Bottom), lb = new PointF (rc.Left, rc.Bottom);
            if (resizing == Resizing.WE || resizing == Resizing.Any)
            {
                nodes.Add (new CoverNode (nodeLeft, lt, lb, 3, Cursors.SizeWE));
                nodes.Add (new CoverNode (nodeRight, rt, rb, 3, Cursors.SizeWE));
            }
            if (resizing == Resizing.NS || resizing == Resizing.Any)
            {
                nodes.Add (new CoverNode (nodeTop, lt, rt, 3, Cursors.SizeNS));
                nodes.Add (new CoverNode (nodeBottom, lb, rb, 3, Cursors.SizeNS));
            }
            nodes.Add (new CoverNode (Node_Body, new PointF [] { lt, rt, rb, lb }, Cursors.Hand));
            cover = new Cover (nodes.ToArray ());
        }
        // remembers where a side was pressed, so that it follows the mouse
        public void Press (Point ptMouse, int iNode)
        {
            switch (iNode)
            {
                case nodeLeft: fShift = ptMouse.X - rc.Left; break;
                case nodeRight: fShift = ptMouse.X - rc.Right; break;
                case nodeTop: fShift = ptMouse.Y - rc.Top; break;
                case nodeBottom: fShift = ptMouse.Y - rc.Bottom; break;
            }
        }
        public void Press (Point ptMouse, MouseButtons catcher, int iNode)
        {
            Press (ptMouse, iNode);
            if (catcher == MouseButtons.Left && iNode == Node_Body && bEnabled) bPressed = true;
        }
        public override void Move (int dx, int dy)
        {
            rc.Offset (dx, dy);
        }
        public override bool MoveNode (int iNode, int dx, int dy, Point ptM, MouseButtons catcher)
        {
            if (catcher != MouseButtons.Left) return (false);
            switch (iNode)
            {
                case Node_Body:
                    if (!Movable) return (false);
                    Move (dx, dy);
                    break;
                case nodeLeft:
                    rc = RectangleF.FromLTRB (Math.Min (ptM.X - fShift, rc.Right - minSide), rc.Top, rc.Right, rc.Bottom);
                    break;
                case nodeRight:
                    rc.Width = Math.Max (ptM.X - fShift - rc.Left, minSide);
                    break;
                case nodeTop:
                    rc = RectangleF.FromLTRB (rc.Left, Math.Min (ptM.Y - fShift, rc.Bottom - minSide), rc.Right, rc.Bottom);
                    break;
                case nodeBottom:
                    rc.Height = Math.Max (ptM.Y - fShift - rc.Top, minSide);
                    break;
            }
            return (true);
        }

        // the top inside the button's edges: colours, letters, text
        protected abstract void DrawTop (Graphics grfx, RectangleF rcTop);

        public virtual void Draw (Graphics grfx)
        {
            ControlPaint.DrawButton (grfx, Rectangle.Round (rc), bPressed ? ButtonState.Pushed : ButtonState.Normal);
            RectangleF rcTop = RectangleF.Inflate (rc, -4, -4);
            if (bPressed) rcTop.Offset (1, 1);
            DrawTop (grfx, rcTop);
            if (!bEnabled)
            {
                using (SolidBrush brush = new SolidBrush (Color.FromArgb (170, SystemColors.Control)))
                {
                    grfx.FillRectangle (brush, rcTop);
                }
            }
        }

        // left, top, width, height, resizing, enabled
        string [] BaseValues ()
        {
            return (new string [] { rc.X.ToString (), rc.Y.ToString (), rc.Width.ToString (), rc.Height.ToString (),
                                    ((int) resizing).ToString (), bEnabled.ToString () });
        }
        protected void SetBaseValues (string [] strs)
        {
            resizing = (Resizing) Convert.ToInt32 (strs [4]);
            bEnabled = Convert.ToBoolean (strs [5]);
        }
        protected void SaveValues (RegistryKey regkey, string strAdd, string [] strsOwn)
        {
            string [] strs = BaseValues ();
            Array.Resize (ref strs, strs.Length + strsOwn.Length);
            strsOwn.CopyTo (strs, 6);
            regkey.SetValue ("Button_" + strAdd, strs, RegistryValueKind.MultiString);
        }
        // the values saved by SaveValues (6 of the button, then nOwn), null if there are not so many
        protected static string [] ValuesFromRegistry (RegistryKey regkey, string strAdd, int nOwn)
        {
            string [] strs = (string []) regkey.GetValue ("Button_" + strAdd);
            return (strs != null && strs.Length == 6 + nOwn ? strs : null);
        }
    }
}
