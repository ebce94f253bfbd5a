// Stand-in for MoveGraphLibrary's Comment_ToRectangle (the library can't be had): written from its callers in src/.
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;

namespace MoveGraphLibrary
{
    // A text that belongs to a rectangular element (its parent): moved by the left button, turned by the right one
    public class Comment_ToRectangle : GraphicalObject
    {
        protected Form form;
        protected Mover supervisor;
        protected long idParent;
        protected string text;
        protected Font font;
        protected Color color;
        protected double angle;             // degrees
        protected PointF ptCenter;
        protected bool bRotatable = true;
        double compensation;

        public Comment_ToRectangle (Form frm, Mover mvr, long parentID, PointF center, string txt, Font fnt, double angleDeg, Color clr)
        {
            form = frm;
            supervisor = mvr;
            idParent = parentID;
            ptCenter = center;
            text = txt;
            font = fnt;
            angle = angleDeg;
            color = clr;
        }

        public long ParentID { get { return (idParent); } }
        public string Text { get { return (text); } set { text = value; DefineCover (); } }
        public Font Font { get { return (font); } set { font = value; DefineCover (); } }
        public Color Color { get { return (color); } set { color = value; } }
        public double Angle { get { return (angle); } set { angle = Auxi_Common.LimitedDegree (value); DefineCover (); } }
        public bool Rotatable { get { return (bRotatable); } set { bRotatable = value; } }
        public PointF Location { get { return (ptCenter); } set { ptCenter = value; DefineCover (); } }

        PointF [] Corners
        {
            get { return (Auxi_Geometry.TextGeometry (Auxi_Geometry.String_Measure (form, text, font), angle, ptCenter, TextBasis.M)); }
        }
        public RectangleF RectAround
        {
            get { return (Auxi_Geometry.RectangleAroundPoints (Corners)); }
        }

        public override void DefineCover ()
        {
            cover = new Cover (new CoverNode [] { new CoverNode (0, Corners) });
            if (TransparentForMover) cover.SetBehaviour (Behaviour.Transparent);
        }
        public void Draw (Graphics grfx)
        {
            if (!string.IsNullOrEmpty (text)) grfx.Text (text, font, angle, color, ptCenter, TextBasis.M);
        }
        public void Press (Point ptMouse, MouseButtons catcher, int iNode)
        {
            if (catcher == MouseButtons.Right)
                compensation = Auxi_Convert.RadianToDegree (Auxi_Geometry.Angle (ptCenter, ptMouse)) - angle;
        }
        public override void Move (int dx, int dy)
        {
            ptCenter += new Size (dx, dy);
        }
        public override bool MoveNode (int iNode, int dx, int dy, Point ptMouse, MouseButtons catcher)
        {
            if (catcher == MouseButtons.Left && Movable)
            {
                Move (dx, dy);
                return (true);
            }
            if (catcher == MouseButtons.Right && bRotatable)
            {
                Angle = Auxi_Convert.RadianToDegree (Auxi_Geometry.Angle (ptCenter, ptMouse)) - compensation;
                return (true);
            }
            return (false);
        }

        public void IntoRegistry (RegistryKey regkey, string strAdd)
        {
            try
            {
                regkey.SetValue ("Comment_" + strAdd, new string [] {
                        text, ptCenter.X.ToString (), ptCenter.Y.ToString (), angle.ToString (), bRotatable.ToString (),
                        font.Name, font.SizeInPoints.ToString (), ((int) font.Style).ToString (),
                        color.A.ToString (), color.R.ToString (), color.G.ToString (), color.B.ToString () },
                    RegistryValueKind.MultiString);
            }
            catch { }
        }
        // the values saved by IntoRegistry, null where there are none
        protected static string [] ValuesFromRegistry (RegistryKey regkey, string strAdd)
        {
            try
            {
                string [] strs = (string []) regkey.GetValue ("Comment_" + strAdd);
                return (strs != null && strs.Length == 12 ? strs : null);
            }
            catch { return (null); }
        }
        protected void SetFromValues (string [] strs)
        {
            text = strs [0];
            ptCenter = Auxi_Convert.ToPointF (strs, 1);
            angle = Convert.ToDouble (strs [3]);
            bRotatable = Convert.ToBoolean (strs [4]);
            font = Auxi_Convert.ToFont (strs, 5);
            color = Auxi_Convert.ToColor (strs, 8);
        }
    }
}
