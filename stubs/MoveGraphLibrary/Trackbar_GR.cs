// Stand-in for MoveGraphLibrary's Trackbar_GR (the library can't be had): written from its callers in src/.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;

namespace MoveGraphLibrary
{
    // A horizontal trackbar: a slider on a groove from the given point to the right, Coefficient 0..1 its place along
    // the groove, ticks on one side (Top or Bottom), comments fixed to places along it on the other side. The slider
    // (Node_Slider) is dragged along the groove, the ends change its length, the groove moves it.
    public class Trackbar_GR : GraphicalObject
    {
        public const int Node_Slider = 0;
        const int nodeLeft = 1, nodeRight = 2, nodeGroove = 3;
        const float minLength = 40, halfSliderWidth = 5, halfSliderHeight = 10, tickLength = 5;

        class TrackComment
        {
            public double coef;
            public float gap;
            public TextBasis basis;
            public string text;
            public Font font;
            public double angle;
            public Color color;
        }

        Form form;
        Side sideTicks;
        PointF ptStart;             // left end of the groove's axis
        float length;
        double coef;
        int nTicks = 0;
        List<TrackComment> comments = new List<TrackComment> ();
        float fShift;               // from the pressed node to the mouse

        public Trackbar_GR (Form frm, Mover mvr, Side side, PointF pt, float len, double coefficient)
        {
            form = frm;
            sideTicks = side;
            ptStart = pt;
            length = Math.Max (len, minLength);
            Coefficient = coefficient;
        }

        public double Coefficient { get { return (coef); } set { coef = Math.Min (Math.Max (value, 0), 1); } }
        public int TicksNumber { get { return (nTicks); } set { nTicks = Math.Max (value, 0); } }
        public Font CommentsFont { set { foreach (TrackComment cmnt in comments) cmnt.font = value; } }

        float Direction { get { return (sideTicks == Side.Bottom ? -1 : 1); } }     // from the groove to the comments
        float SliderX { get { return (ptStart.X + (float) (coef * length)); } }
        RectangleF SliderArea
        {
            get { return (new RectangleF (SliderX - halfSliderWidth, ptStart.Y - halfSliderHeight, 2 * halfSliderWidth, 2 * halfSliderHeight)); }
        }
        PointF CommentPoint (TrackComment cmnt)
        {
            return (new PointF (ptStart.X + (float) (cmnt.coef * length), ptStart.Y + Direction * (halfSliderHeight + cmnt.gap)));
        }
        PointF [] CommentCorners (TrackComment cmnt)
        {
            return (Auxi_Geometry.TextGeometry (Auxi_Geometry.String_Measure (form, cmnt.text, cmnt.font), cmnt.angle, CommentPoint (cmnt), cmnt.basis));
        }
        public RectangleF RectAround
        {
            get
            {
                float yTicks = ptStart.Y - Direction * (halfSliderHeight + (nTicks > 0 ? 2 + tickLength : 0));
                RectangleF rc = RectangleF.FromLTRB (ptStart.X - halfSliderWidth, Math.Min (yTicks, ptStart.Y - halfSliderHeight),
                                                     ptStart.X + length + halfSliderWidth, Math.Max (yTicks, ptStart.Y + halfSliderHeight));
                foreach (TrackComment cmnt in comments)
                {
                    rc = RectangleF.Union (rc, Auxi_Geometry.RectangleAroundPoints (CommentCorners (cmnt)));
                }
                return (rc);
            }
        }

        // a comment at the place coefficient along the groove, gap pixels beyond the slider on the side opposite to the ticks
        public void AddComment (double coefficient, float gap, TextBasis basis, string txt, Font fnt, double angleDeg, Color clr)
        {
            comments.Add (new TrackComment { coef = coefficient, gap = gap, basis = basis, text = txt, font = fnt, angle = angleDeg, color = clr });
        }

        public override void DefineCover ()
        {
            float yTop = ptStart.Y - halfSliderHeight - 6, yBottom = ptStart.Y + halfSliderHeight + 6, xEnd = ptStart.X + length;
            cover = new Cover (new CoverNode [] {
                new CoverNode (Node_Slider, Auxi_Geometry.Rectangle_Border (SliderArea), Cursors.SizeWE),
                new CoverNode (nodeLeft, new PointF (ptStart.X, yTop), new PointF (ptStart.X, yBottom), 3, Cursors.VSplit),
                new CoverNode (nodeRight, new PointF (xEnd, yTop), new PointF (xEnd, yBottom), 3, Cursors.VSplit),
                new CoverNode (nodeGroove, ptStart, new PointF (xEnd, ptStart.Y), halfSliderHeight, Cursors.SizeAll) });
        }
        public void Press (Point ptMouse, MouseButtons catcher, int iNode)
        {
            fShift = ptMouse.X - (iNode == Node_Slider ? SliderX : (iNode == nodeRight ? ptStart.X + length : ptStart.X));
        }
        public override void Move (int dx, int dy)
        {
            ptStart += new Size (dx, dy);
        }
        public override bool MoveNode (int iNode, int dx, int dy, Point ptM, MouseButtons catcher)
        {
            if (catcher != MouseButtons.Left) return (false);
            float x = ptM.X - fShift;
            switch (iNode)
            {
                case Node_Slider:
                    Coefficient = (x - ptStart.X) / length;
                    break;
                case nodeLeft:
                    float xRight = ptStart.X + length;
                    ptStart.X = Math.Min (x, xRight - minLength);
                    length = xRight - ptStart.X;
                    break;
                case nodeRight:
                    length = Math.Max (x - ptStart.X, minLength);
                    break;
                default:
                    if (!Movable) return (false);
                    Move (dx, dy);
                    break;
            }
            return (true);
        }
        public void Draw (Graphics grfx)
        {
            ControlPaint.DrawBorder3D (grfx, Rectangle.Round (new RectangleF (ptStart.X, ptStart.Y - 2, length, 4)), Border3DStyle.Sunken);
            if (nTicks > 0)
            {
                float y0 = ptStart.Y - Direction * (halfSliderHeight + 2), y1 = y0 - Direction * tickLength;
                for (int i = 0; i < nTicks; i++)
                {
                    float x = ptStart.X + (nTicks > 1 ? length * i / (nTicks - 1) : 0);
                    grfx.DrawLine (SystemPens.ControlDark, x, y0, x, y1);
                }
            }
            ControlPaint.DrawButton (grfx, Rectangle.Round (SliderArea), ButtonState.Normal);
            foreach (TrackComment cmnt in comments)
            {
                grfx.Text (cmnt.text, cmnt.font, cmnt.angle, cmnt.color, CommentPoint (cmnt), cmnt.basis);
            }
        }

        public void IntoRegistry (RegistryKey regkey, string strAdd)
        {
            try
            {
                List<string> strs = new List<string> { ptStart.X.ToString (), ptStart.Y.ToString (), length.ToString (), coef.ToString (),
                                                        ((int) sideTicks).ToString (), nTicks.ToString (), comments.Count.ToString () };
                foreach (TrackComment cmnt in comments)
                {
                    strs.AddRange (new string [] { cmnt.coef.ToString (), cmnt.gap.ToString (), ((int) cmnt.basis).ToString (), cmnt.text,
                                                   cmnt.font.Name, cmnt.font.SizeInPoints.ToString (), ((int) cmnt.font.Style).ToString (), cmnt.angle.ToString (),
                                                   cmnt.color.A.ToString (), cmnt.color.R.ToString (), cmnt.color.G.ToString (), cmnt.color.B.ToString () });
                }
                regkey.SetValue ("Trackbar_" + strAdd, strs.ToArray (), RegistryValueKind.MultiString);
            }
            catch { }
        }
        public static Trackbar_GR FromRegistry (Form frm, Mover mvr, RegistryKey regkey, string strAdd)
        {
            try
            {
                string [] strs = (string []) regkey.GetValue ("Trackbar_" + strAdd);
                if (strs == null || strs.Length < 7 || strs.Length != 7 + 12 * Convert.ToInt32 (strs [6])) return (null);
                Trackbar_GR trackbar = new Trackbar_GR (frm, mvr, (Side) Convert.ToInt32 (strs [4]), Auxi_Convert.ToPointF (strs, 0),
                                                        Convert.ToSingle (strs [2]), Convert.ToDouble (strs [3]));
                trackbar.nTicks = Convert.ToInt32 (strs [5]);
                for (int i = 7; i < strs.Length; i += 12)
                {
                    trackbar.AddComment (Convert.ToDouble (strs [i]), Convert.ToSingle (strs [i + 1]), (TextBasis) Convert.ToInt32 (strs [i + 2]),
                                         strs [i + 3], Auxi_Convert.ToFont (strs, i + 4), Convert.ToDouble (strs [i + 7]), Auxi_Convert.ToColor (strs, i + 8));
                }
                return (trackbar);
            }
            catch { return (null); }
        }
    }
}
