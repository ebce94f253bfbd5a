// Stand-in for MoveGraphLibrary's CheckBox_GR (the library can't be had): written from its callers in src/.
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;

namespace MoveGraphLibrary
{
    // A check square with a text on its right, centred on the square's height. Location is the square's top left.
    // The window toggles Checked on a click (release close to the press); pressing does not change it.
    public class CheckBox_GR : GraphicalObject
    {
        public const int SquareSide = 14;
        const float spaceToText = 4;

        Form form;
        PointF ptLT;
        string text;
        Font font;
        Color color;
        bool bChecked = false;
        Form_ElementTuning formTuning;

        public CheckBox_GR (Form frm, Mover mvr, PointF pt, string txt, Font fnt)
        {
            form = frm;
            ptLT = pt;
            text = txt;
            font = fnt;
            color = frm.ForeColor;
        }

        public PointF Location { get { return (ptLT); } set { ptLT = value; DefineCover (); } }
        public bool Checked { get { return (bChecked); } set { bChecked = value; } }
        public Font Font { get { return (font); } set { font = value; DefineCover (); } }

        RectangleF Square { get { return (new RectangleF (ptLT, new SizeF (SquareSide, SquareSide))); } }
        RectangleF TextArea
        {
            get
            {
                SizeF sz = Auxi_Geometry.String_Measure (form, text, font);
                return (new RectangleF (ptLT.X + SquareSide + spaceToText, ptLT.Y + SquareSide / 2f - sz.Height / 2, sz.Width, sz.Height));
            }
        }
        public RectangleF RectAround { get { return (RectangleF.Union (Square, TextArea)); } }
        public float Left { get { return (RectAround.Left); } }
        public float Top { get { return (RectAround.Top); } }
        public float Right { get { return (RectAround.Right); } }
        public float Bottom { get { return (RectAround.Bottom); } }
        public float Height { get { return (RectAround.Height); } }

        public override void DefineCover ()
        {
            cover = new Cover (new CoverNode [] { new CoverNode (0, Auxi_Geometry.Rectangle_Border (RectAround), Cursors.Hand) });
        }
        // nothing to remember: a left drag moves the check box, the window toggles Checked on a click
        public void Press (Point ptMouse, MouseButtons catcher, int iNode)
        {
        }
        public override void Move (int dx, int dy)
        {
            ptLT += new Size (dx, dy);
        }
        public override bool MoveNode (int iNode, int dx, int dy, Point ptM, MouseButtons catcher)
        {
            if (catcher != MouseButtons.Left || !Movable) return (false);
            Move (dx, dy);
            return (true);
        }
        public void Draw (Graphics grfx)
        {
            ControlPaint.DrawCheckBox (grfx, Rectangle.Round (Square), bChecked ? ButtonState.Checked : ButtonState.Normal);
            using (SolidBrush brush = new SolidBrush (color))
            {
                grfx.DrawString (text, font, brush, TextArea.Location);
            }
        }

        public void ParametersDialog (Form frmOwner, EventHandler onChange, Point ptScreen)
        {
            CloseTuningForm ();
            formTuning = new Form_ElementTuning (frmOwner, this, onChange, ptScreen, "Check box");
            formTuning.AddFont ("Text", () => font, fnt => Font = fnt);
            formTuning.AddColor ("Text", () => color, clr => color = clr);
            formTuning.Show ();
        }
        public void CloseTuningForm ()
        {
            Form_ElementTuning.Close (ref formTuning);
        }

        public void IntoRegistry (RegistryKey regkey, string strAdd)
        {
            try
            {
                regkey.SetValue ("CheckBox_" + strAdd, new string [] {
                        ptLT.X.ToString (), ptLT.Y.ToString (), text, font.Name, font.SizeInPoints.ToString (), ((int) font.Style).ToString (),
                        color.A.ToString (), color.R.ToString (), color.G.ToString (), color.B.ToString (), bChecked.ToString () },
                    RegistryValueKind.MultiString);
            }
            catch { }
        }
        public static CheckBox_GR FromRegistry (Form frm, Mover mvr, RegistryKey regkey, string strAdd)
        {
            try
            {
                string [] strs = (string []) regkey.GetValue ("CheckBox_" + strAdd);
                if (strs == null || strs.Length != 11) return (null);
                CheckBox_GR chbox = new CheckBox_GR (frm, mvr, Auxi_Convert.ToPointF (strs, 0), strs [2], Auxi_Convert.ToFont (strs, 3));
                chbox.color = Auxi_Convert.ToColor (strs, 6);
                chbox.bChecked = Convert.ToBoolean (strs [10]);
                return (chbox);
            }
            catch { return (null); }
        }
    }
}
