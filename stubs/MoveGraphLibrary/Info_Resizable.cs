// Stand-in for MoveGraphLibrary's Info_Resizable (the library can't be had): written from its callers in src/.
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;

namespace MoveGraphLibrary
{
    // A panel of text: moved by its inside, resized by its right side, its bottom side and its bottom right corner;
    // the text wraps to the panel's width
    public class Info_Resizable : GraphicalObject
    {
        const string nameMain = "Info_Resizable_";
        const float margin = 6, minSide = 30;
        const int Node_Corner = 0, Node_Right = 1, Node_Bottom = 2, Node_Body = 3;

        Form form;
        Mover supervisor;
        RectangleF rc;
        string text;
        Font font;
        Color clrText, clrBack;
        SizeF szPressOffset;            // mouse from the right bottom corner when pressed
        Form_ElementTuning formTuning;

        public Info_Resizable (Form frm, Mover mvr, PointF ptLT, string txt)
            : this (frm, mvr, ptLT, txt, frm.Font) { }
        public Info_Resizable (Form frm, Mover mvr, PointF ptLT, string txt, Font fnt)
            : this (frm, mvr, ptLT, txt, fnt, SystemColors.Control) { }
        public Info_Resizable (Form frm, Mover mvr, PointF ptLT, string txt, Font fnt, Color back)
            : this (frm, mvr, ptLT, txt, fnt, SystemColors.ControlText, back) { }
        public Info_Resizable (Form frm, Mover mvr, PointF ptLT, string txt, Font fnt, Color clr, Color back)
        {
            form = frm;
            supervisor = mvr;
            text = txt;
            font = fnt;
            clrText = clr;
            clrBack = back;
            rc = new RectangleF (ptLT, SizeF.Empty);
            FitText ();
        }

        // the panel just large enough for the whole text
        void FitText ()
        {
            SizeF sz = Auxi_Geometry.String_Measure (form, text, font);
            rc.Size = new SizeF (sz.Width + 2 * margin + 2, sz.Height + 2 * margin);
            DefineCover ();
        }

        public float Left { get { return (rc.Left); } }
        public float Right { get { return (rc.Right); } }
        public float Bottom { get { return (rc.Bottom); } }
        public Font Font { get { return (font); } set { font = value; FitText (); } }
        public Color BackColor { get { return (clrBack); } set { clrBack = value; } }

        public override void DefineCover ()
        {
            PointF ptRT = new PointF (rc.Right, rc.Top), ptRB = new PointF (rc.Right, rc.Bottom), ptLB = new PointF (rc.Left, rc.Bottom);
            cover = new Cover (new CoverNode [] {
                    new CoverNode (Node_Corner, ptRB, 5f, Cursors.SizeNWSE),
                    new CoverNode (Node_Right, ptRT, ptRB, 3f, Cursors.SizeWE),
                    new CoverNode (Node_Bottom, ptLB, ptRB, 3f, Cursors.SizeNS),
                    new CoverNode (Node_Body, Auxi_Geometry.Rectangle_Border (rc)) });
            if (TransparentForMover) cover.SetBehaviour (Behaviour.Transparent);
        }
        public void Draw (Graphics grfx)
        {
            using (SolidBrush brush = new SolidBrush (clrBack)) grfx.FillRectangle (brush, rc);
            grfx.DrawRectangle (Pens.DarkGray, rc.X, rc.Y, rc.Width, rc.Height);
            using (SolidBrush brush = new SolidBrush (clrText))
                grfx.DrawString (text, font, brush, RectangleF.Inflate (rc, -margin, -margin));
        }
        public void Press (Point ptMouse, MouseButtons catcher, int iNode)
        {
            szPressOffset = new SizeF (ptMouse.X - rc.Right, ptMouse.Y - rc.Bottom);
        }
        public override void Move (int dx, int dy)
        {
            rc.Offset (dx, dy);
        }
        public override bool MoveNode (int iNode, int dx, int dy, Point ptMouse, MouseButtons catcher)
        {
            if (catcher != MouseButtons.Left) return (false);
            if (iNode == Node_Body)
            {
                if (!Movable) return (false);
                Move (dx, dy);
                return (true);
            }
            if (iNode != Node_Bottom) rc.Width = Math.Max (minSide, ptMouse.X - szPressOffset.Width - rc.Left);
            if (iNode != Node_Right) rc.Height = Math.Max (minSide, ptMouse.Y - szPressOffset.Height - rc.Top);
            return (true);
        }

        public void ParametersDialog (Form owner, EventHandler onChange, Point ptScreen)
        {
            CloseTuningForm ();
            formTuning = new Form_ElementTuning (owner, this, onChange, ptScreen, "Information");
            formTuning.AddFont ("Text", () => font, fnt => Font = fnt);
            formTuning.AddColor ("Text", () => clrText, clr => clrText = clr);
            formTuning.AddColor ("Background", () => clrBack, clr => clrBack = clr);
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
                regkey.SetValue (nameMain + strAdd, new string [] {
                        rc.X.ToString (), rc.Y.ToString (), rc.Width.ToString (), rc.Height.ToString (),
                        font.Name, font.SizeInPoints.ToString (), ((int) font.Style).ToString (),
                        clrText.A.ToString (), clrText.R.ToString (), clrText.G.ToString (), clrText.B.ToString (),
                        clrBack.A.ToString (), clrBack.R.ToString (), clrBack.G.ToString (), clrBack.B.ToString (),
                        text }, RegistryValueKind.MultiString);
            }
            catch { }
        }
        public static Info_Resizable FromRegistry (Form frm, Mover mvr, RegistryKey regkey, string strAdd)
        {
            try
            {
                string [] strs = (string []) regkey.GetValue (nameMain + strAdd);
                if (strs == null || strs.Length != 16) return (null);
                Info_Resizable info = new Info_Resizable (frm, mvr, Auxi_Convert.ToPointF (strs, 0), strs [15],
                                                          Auxi_Convert.ToFont (strs, 4), Auxi_Convert.ToColor (strs, 7), Auxi_Convert.ToColor (strs, 11));
                info.rc = Auxi_Convert.ToRectangleF (strs, 0);
                info.DefineCover ();
                return (info);
            }
            catch { return (null); }
        }
    }
}
