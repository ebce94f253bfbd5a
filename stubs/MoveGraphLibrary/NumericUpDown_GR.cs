// Stand-in for MoveGraphLibrary's NumericUpDown_GR (the library can't be had): written from its callers in src/.
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;

namespace MoveGraphLibrary
{
    // An integer value in [minimum, maximum] shown in a field with two arrows on its right. A left press on an arrow
    // steps the value; a left drag up or down in the field (Node_Slider) changes it by a step per few pixels;
    // Release(node) ends the press. The margin around the element moves it. A comment sits above it.
    public class NumericUpDown_GR : GraphicalObject
    {
        public const int Node_ArrowUp = 0, Node_ArrowDown = 1, Node_Slider = 2;
        const int nodeMargin = 3;
        const float pixelsPerStep = 6;

        RectangleF rc;
        Font font;
        Color color;
        int nMin, nMax, nValue, nStep;
        int iArrowPressed = -1;
        int nValuePressed;
        float yPressed;
        Comment_Adh comment;

        public NumericUpDown_GR (Form frm, Mover mvr, RectangleF rect, Font fnt, int minimum, int maximum, int val, int step, string txt)
        {
            rc = rect;
            font = fnt;
            color = frm.ForeColor;
            nMin = minimum;
            nMax = Math.Max (maximum, minimum);
            nStep = Math.Max (step, 1);
            Value = val;
            comment = new Comment_Adh (frm, mvr, ID, rect, Side.Top, SideAlignment.Left, 2, txt, fnt, 0, frm.ForeColor);
        }

        public int Value { get { return (nValue); } set { nValue = Math.Min (Math.Max (value, nMin), nMax); } }
        public Comment_Adh Comment { get { return (comment); } }

        float ArrowWidth { get { return (Math.Min (16, rc.Width / 2)); } }
        RectangleF ValueArea { get { return (new RectangleF (rc.Left, rc.Top, rc.Width - ArrowWidth, rc.Height)); } }
        RectangleF ArrowArea (int iArrow)
        {
            return (new RectangleF (rc.Right - ArrowWidth, iArrow == Node_ArrowUp ? rc.Top : rc.Top + rc.Height / 2, ArrowWidth, rc.Height / 2));
        }

        public override void DefineCover ()
        {
            cover = new Cover (new CoverNode [] {
                new CoverNode (Node_ArrowUp, Auxi_Geometry.Rectangle_Border (ArrowArea (Node_ArrowUp)), Cursors.Hand),
                new CoverNode (Node_ArrowDown, Auxi_Geometry.Rectangle_Border (ArrowArea (Node_ArrowDown)), Cursors.Hand),
                new CoverNode (Node_Slider, Auxi_Geometry.Rectangle_Border (ValueArea), Cursors.SizeNS),
                new CoverNode (nodeMargin, Auxi_Geometry.Rectangle_Border (RectangleF.Inflate (rc, 4, 4)), Cursors.SizeAll) });
        }
        public void Press (Point ptMouse, MouseButtons catcher, int iNode)
        {
            if (catcher != MouseButtons.Left) return;
            if (iNode == Node_ArrowUp || iNode == Node_ArrowDown)
            {
                iArrowPressed = iNode;
                Value = nValue + (iNode == Node_ArrowUp ? nStep : -nStep);
            }
            else if (iNode == Node_Slider)
            {
                yPressed = ptMouse.Y;
                nValuePressed = nValue;
            }
        }
        public void Release (int iNode)
        {
            iArrowPressed = -1;
        }
        public override void Move (int dx, int dy)
        {
            rc.Offset (dx, dy);
            comment.Move (dx, dy);
        }
        public override bool MoveNode (int iNode, int dx, int dy, Point ptM, MouseButtons catcher)
        {
            if (catcher != MouseButtons.Left) return (false);
            if (iNode == Node_Slider)
            {
                Value = nValuePressed + nStep * (int) ((yPressed - ptM.Y) / pixelsPerStep);
                return (true);
            }
            if (iNode == nodeMargin && Movable)
            {
                Move (dx, dy);
                return (true);
            }
            return (false);
        }
        // the comment goes above the element
        public new void IntoMover (Mover mover, int iPos)
        {
            mover.Insert (iPos, this);
            mover.Insert (iPos, comment);
        }
        public void Draw (Graphics grfx)
        {
            RectangleF rcValue = ValueArea;
            grfx.FillRectangle (SystemBrushes.Window, rc);
            grfx.Text (nValue.ToString (), font, 0, color, Auxi_Geometry.Middle (rcValue), TextBasis.M);
            ControlPaint.DrawBorder3D (grfx, Rectangle.Round (rc), Border3DStyle.Sunken);
            foreach (int iArrow in new int [] { Node_ArrowUp, Node_ArrowDown })
            {
                ControlPaint.DrawScrollButton (grfx, Rectangle.Round (ArrowArea (iArrow)), iArrow == Node_ArrowUp ? ScrollButton.Up : ScrollButton.Down,
                                               iArrow == iArrowPressed ? ButtonState.Pushed : ButtonState.Normal);
            }
            comment.Draw (grfx);
        }

        public void ParametersDialog (Form frmOwner, EventHandler onChange, Point ptScreen)
        {
            Form_ElementTuning formTuning = new Form_ElementTuning (frmOwner, this, onChange, ptScreen, "Numeric");
            formTuning.AddFont ("Value", () => font, fnt => font = fnt);
            formTuning.AddColor ("Value", () => color, clr => color = clr);
            formTuning.Show ();
        }

        public void IntoRegistry (RegistryKey regkey, string strAdd)
        {
            try
            {
                regkey.SetValue ("Numeric_" + strAdd, new string [] {
                        rc.X.ToString (), rc.Y.ToString (), rc.Width.ToString (), rc.Height.ToString (),
                        nMin.ToString (), nMax.ToString (), nValue.ToString (), nStep.ToString (),
                        font.Name, font.SizeInPoints.ToString (), ((int) font.Style).ToString (),
                        color.A.ToString (), color.R.ToString (), color.G.ToString (), color.B.ToString () },
                    RegistryValueKind.MultiString);
                comment.IntoRegistry (regkey, strAdd);
            }
            catch { }
        }
        public static NumericUpDown_GR FromRegistry (Form frm, Mover mvr, RegistryKey regkey, string strAdd)
        {
            try
            {
                string [] strs = (string []) regkey.GetValue ("Numeric_" + strAdd);
                if (strs == null || strs.Length != 15) return (null);
                NumericUpDown_GR numeric = new NumericUpDown_GR (frm, mvr, Auxi_Convert.ToRectangleF (strs, 0), Auxi_Convert.ToFont (strs, 8),
                        Convert.ToInt32 (strs [4]), Convert.ToInt32 (strs [5]), Convert.ToInt32 (strs [6]), Convert.ToInt32 (strs [7]), "");
                numeric.color = Auxi_Convert.ToColor (strs, 11);
                numeric.comment = Comment_Adh.FromRegistry (frm, mvr, numeric.ID, regkey, strAdd);
                return (numeric.comment == null ? null : numeric);
            }
            catch { return (null); }
        }
    }
}
