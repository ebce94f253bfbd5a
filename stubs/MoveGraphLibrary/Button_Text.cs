// Stand-in for MoveGraphLibrary's Button_Text (the library can't be had): written from its callers in src/.
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;

namespace MoveGraphLibrary
{
    // A button with a text in the middle of its top
    public class Button_Text : Button_GR
    {
        string text;
        Font font;
        Color color;
        Form_ElementTuning formTuning;

        public Button_Text (Form frm, Mover mvr, RectangleF rect, string txt, Font fnt)
            : base (rect)
        {
            text = txt;
            font = fnt;
            color = frm.ForeColor;
        }

        public Font Font { get { return (font); } set { font = value; } }

        protected override void DrawTop (Graphics grfx, RectangleF rcTop)
        {
            grfx.Text (text, font, 0, color, Auxi_Geometry.Middle (rcTop), TextBasis.M);
        }

        public void ParametersDialog (Form frmOwner, EventHandler onChange, Point ptScreen)
        {
            CloseTuningForm ();
            formTuning = new Form_ElementTuning (frmOwner, this, onChange, ptScreen, "Button");
            formTuning.AddFont ("Text", () => font, fnt => font = fnt);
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
                SaveValues (regkey, strAdd, new string [] { text, font.Name, font.SizeInPoints.ToString (), ((int) font.Style).ToString (),
                                                            color.A.ToString (), color.R.ToString (), color.G.ToString (), color.B.ToString () });
            }
            catch { }
        }
        public static Button_Text FromRegistry (Form frm, Mover mvr, RegistryKey regkey, string strAdd)
        {
            try
            {
                string [] strs = ValuesFromRegistry (regkey, strAdd, 8);
                if (strs == null) return (null);
                Button_Text btn = new Button_Text (frm, mvr, Auxi_Convert.ToRectangleF (strs, 0), strs [6], Auxi_Convert.ToFont (strs, 7));
                btn.SetBaseValues (strs);
                btn.color = Auxi_Convert.ToColor (strs, 10);
                return (btn);
            }
            catch { return (null); }
        }
    }
}
