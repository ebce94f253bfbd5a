// Stand-in for MoveGraphLibrary's Label_GR (the library can't be had): written from its callers in src/.
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;

namespace MoveGraphLibrary
{
    // A framed text in a rectangle, with a comment beside it; both move together, the comment also on its own
    public class Label_GR : GraphicalObject
    {
        const string nameMain = "Label_GR_";

        Form form;
        Mover supervisor;
        RectangleF rc;
        string text;
        Font font;
        Color clrText, clrBack;
        Comment_Adh comment;
        Form_ElementTuning formTuning;

        public Label_GR (Form frm, Mover mvr, RectangleF rect, string txt, Side side, SideAlignment align, float gap, string txtComment)
        {
            form = frm;
            supervisor = mvr;
            rc = rect;
            text = txt;
            font = frm.Font;
            clrText = frm.ForeColor;
            clrBack = Color.White;
            comment = new Comment_Adh (frm, mvr, ID, rc, side, align, gap, txtComment, frm.Font, 0, frm.ForeColor);
        }

        public string Text { get { return (text); } set { text = value; } }
        public Font Font { get { return (font); } set { font = value; } }
        public float Bottom { get { return (rc.Bottom); } }
        public Comment_Adh Comment { get { return (comment); } }

        public override void DefineCover ()
        {
            cover = new Cover (new CoverNode [] { new CoverNode (0, Auxi_Geometry.Rectangle_Border (rc)) });
            if (TransparentForMover) cover.SetBehaviour (Behaviour.Transparent);
        }
        // the comment goes above the label, so that it is caught on its own
        public new void IntoMover (Mover mover, int iPos)
        {
            mover.Insert (iPos, this);
            mover.Insert (iPos, comment);
        }
        public void Draw (Graphics grfx)
        {
            using (SolidBrush brush = new SolidBrush (clrBack)) grfx.FillRectangle (brush, rc);
            grfx.DrawRectangle (Pens.DarkGray, rc.X, rc.Y, rc.Width, rc.Height);
            using (SolidBrush brush = new SolidBrush (clrText))
            using (StringFormat fmt = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
                grfx.DrawString (text, font, brush, rc, fmt);
            comment.Draw (grfx);
        }
        // nothing to prepare: the label is only moved
        public void Press (Point ptMouse, MouseButtons catcher, int iNode)
        {
        }
        public override void Move (int dx, int dy)
        {
            rc.Offset (dx, dy);
            comment.Move (dx, dy);
            comment.DefineCover ();
        }
        public override bool MoveNode (int iNode, int dx, int dy, Point ptMouse, MouseButtons catcher)
        {
            if (catcher != MouseButtons.Left || !Movable) return (false);
            Move (dx, dy);
            return (true);
        }

        public void ParametersDialog (Form owner, EventHandler onChange, Point ptScreen)
        {
            CloseTuningForm ();
            formTuning = new Form_ElementTuning (owner, this, onChange, ptScreen, "Label");
            formTuning.AddFont ("Text", () => font, fnt => font = fnt);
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
                comment.IntoRegistry (regkey, nameMain + strAdd);
            }
            catch { }
        }
        public static Label_GR FromRegistry (Form frm, Mover mvr, RegistryKey regkey, string strAdd)
        {
            try
            {
                string [] strs = (string []) regkey.GetValue (nameMain + strAdd);
                if (strs == null || strs.Length != 16) return (null);
                Label_GR label = new Label_GR (frm, mvr, Auxi_Convert.ToRectangleF (strs, 0), strs [15], Side.Right, SideAlignment.Center, 0, "");
                label.font = Auxi_Convert.ToFont (strs, 4);
                label.clrText = Auxi_Convert.ToColor (strs, 7);
                label.clrBack = Auxi_Convert.ToColor (strs, 11);
                label.comment = Comment_Adh.FromRegistry (frm, mvr, label.ID, regkey, nameMain + strAdd);
                return (label.comment == null ? null : label);
            }
            catch { return (null); }
        }
    }
}
