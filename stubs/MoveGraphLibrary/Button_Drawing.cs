// Stand-in for MoveGraphLibrary's Button_Drawing (the library can't be had): written from its callers in src/.
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;

namespace MoveGraphLibrary
{
    // A button whose top is painted by a delegate (e.g. Auxi_Drawing.ButtonTop_Rainbow), with an optional comment
    // on its right that moves with it and is caught on its own
    public class Button_Drawing : Button_GR
    {
        Delegate_DrawInRect drawTop;
        Comment_Adh comment;

        public Button_Drawing (Form frm, Mover mvr, RectangleF rect, Delegate_DrawInRect draw)
            : base (rect)
        {
            drawTop = draw;
        }
        public Button_Drawing (Form frm, Mover mvr, RectangleF rect, Delegate_DrawInRect draw, string txt, Font fnt)
            : this (frm, mvr, rect, draw)
        {
            comment = new Comment_Adh (frm, mvr, ID, rect, Side.Right, SideAlignment.Center, 4, txt, fnt, 0, frm.ForeColor);
        }

        public Comment_Adh Comment { get { return (comment); } }

        protected override void DrawTop (Graphics grfx, RectangleF rcTop)
        {
            if (drawTop != null) drawTop (grfx, rcTop);
        }
        public override void Draw (Graphics grfx)
        {
            base.Draw (grfx);
            if (comment != null) comment.Draw (grfx);
        }
        public override void Move (int dx, int dy)
        {
            base.Move (dx, dy);
            if (comment != null) comment.Move (dx, dy);
        }
        // the comment goes above the button
        public new void IntoMover (Mover mover, int iPos)
        {
            mover.Insert (iPos, this);
            if (comment != null) mover.Insert (iPos, comment);
        }

        public void IntoRegistry (RegistryKey regkey, string strAdd)
        {
            try
            {
                SaveValues (regkey, strAdd, new string [] { (comment != null).ToString () });
                if (comment != null) comment.IntoRegistry (regkey, strAdd);
            }
            catch { }
        }
        public static Button_Drawing FromRegistry (Form frm, Mover mvr, RegistryKey regkey, string strAdd, Delegate_DrawInRect draw)
        {
            try
            {
                string [] strs = ValuesFromRegistry (regkey, strAdd, 1);
                if (strs == null) return (null);
                Button_Drawing btn = new Button_Drawing (frm, mvr, Auxi_Convert.ToRectangleF (strs, 0), draw);
                btn.SetBaseValues (strs);
                if (Convert.ToBoolean (strs [6]))
                {
                    btn.comment = Comment_Adh.FromRegistry (frm, mvr, btn.ID, regkey, strAdd);
                    if (btn.comment == null) return (null);
                }
                return (btn);
            }
            catch { return (null); }
        }
    }
}
