// Stand-in for MoveGraphLibrary's Control_FreeComment (the library can't be had): written from its callers in src/.
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;

namespace MoveGraphLibrary
{
    // A real control of the form with a comment beside it. The control is caught by a thin frame just outside it:
    // moving the frame moves the control with its comment; the comment also moves on its own.
    public class Control_FreeComment : GraphicalObject
    {
        const string nameMain = "Control_FreeComment_";
        const float frame = 6;           // width of the frame around the control

        Form form;
        Mover supervisor;
        Control control;
        Comment_Adh comment;

        public Control_FreeComment (Form frm, Mover mvr, Control ctrl, Side side, SideAlignment align, float gap, string txt, Font fnt)
            : this (frm, mvr, ctrl, side, align, gap, txt, fnt, 0, frm.ForeColor) { }
        public Control_FreeComment (Form frm, Mover mvr, Control ctrl, Side side, SideAlignment align, float gap, string txt, Font fnt, Color clr)
            : this (frm, mvr, ctrl, side, align, gap, txt, fnt, 0, clr) { }
        public Control_FreeComment (Form frm, Mover mvr, Control ctrl, Side side, SideAlignment align, float gap, string txt, Font fnt,
                                    double angleDeg, Color clr)
        {
            form = frm;
            supervisor = mvr;
            control = ctrl;
            comment = new Comment_Adh (frm, mvr, ID, ctrl.Bounds, side, align, gap, txt, fnt, angleDeg, clr);
        }

        public Control Control { get { return (control); } }
        public Comment_Adh Comment { get { return (comment); } }
        public string CommentText { get { return (comment.Text); } set { comment.Text = value; } }
        public Font CommentFont { get { return (comment.Font); } set { comment.Font = value; } }
        public Color CommentColor { get { return (comment.Color); } set { comment.Color = value; } }
        public Font ControlFont { get { return (control.Font); } set { control.Font = value; } }
        // the control's and the comment's
        public Font Font
        {
            get { return (control.Font); }
            set { control.Font = value; comment.Font = value; }
        }
        // around the control and its comment
        public RectangleF RectAround
        {
            get { return (RectangleF.Union (control.Bounds, comment.RectAround)); }
        }

        public override void DefineCover ()
        {
            RectangleF rc = RectangleF.Inflate (control.Bounds, frame / 2, frame / 2);
            PointF [] pts = Auxi_Geometry.Rectangle_Border (rc);
            CoverNode [] nodes = new CoverNode [4];
            for (int i = 0; i < 4; i++) nodes [i] = new CoverNode (i, pts [i], pts [i + 1], frame / 2, Cursors.SizeAll);
            cover = new Cover (nodes);
            if (TransparentForMover) cover.SetBehaviour (Behaviour.Transparent);
        }
        // the comment goes above the frame, so that it is caught on its own
        public new void IntoMover (Mover mover, int iPos)
        {
            mover.Insert (iPos, this);
            mover.Insert (iPos, comment);
        }
        // the control draws itself
        public void Draw (Graphics grfx)
        {
            comment.Draw (grfx);
        }
        // nothing to prepare: the frame only moves
        public void Press (Point ptMouse, MouseButtons catcher, int iNode)
        {
        }
        public override void Move (int dx, int dy)
        {
            control.Location += new Size (dx, dy);
            comment.Move (dx, dy);
            comment.DefineCover ();
        }
        public override bool MoveNode (int iNode, int dx, int dy, Point ptMouse, MouseButtons catcher)
        {
            if (catcher != MouseButtons.Left || !Movable) return (false);
            Move (dx, dy);
            return (true);
        }

        public void IntoRegistry (RegistryKey regkey, string strAdd)
        {
            try
            {
                Font fnt = control.Font;
                regkey.SetValue (nameMain + strAdd, new string [] {
                        control.Left.ToString (), control.Top.ToString (),
                        fnt.Name, fnt.SizeInPoints.ToString (), ((int) fnt.Style).ToString () }, RegistryValueKind.MultiString);
                comment.IntoRegistry (regkey, nameMain + strAdd);
            }
            catch { }
        }
        // the control (one of the form's) is put where it was saved
        public static Control_FreeComment FromRegistry (Form frm, Mover mvr, RegistryKey regkey, string strAdd, Control ctrl)
        {
            try
            {
                string [] strs = (string []) regkey.GetValue (nameMain + strAdd);
                if (strs == null || strs.Length != 5) return (null);
                ctrl.Location = Point.Round (Auxi_Convert.ToPointF (strs, 0));
                ctrl.Font = Auxi_Convert.ToFont (strs, 2);
                Control_FreeComment cc = new Control_FreeComment (frm, mvr, ctrl, Side.Right, SideAlignment.Center, 0, "", frm.Font);
                cc.comment = Comment_Adh.FromRegistry (frm, mvr, cc.ID, regkey, nameMain + strAdd);
                return (cc.comment == null ? null : cc);
            }
            catch { return (null); }
        }
    }
}
