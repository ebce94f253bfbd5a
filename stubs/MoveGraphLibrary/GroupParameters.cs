// Stand-in for MoveGraphLibrary's GroupParameters (the library can't be had): written from its callers in src/.
using System.Drawing;
using System.Windows.Forms;

namespace MoveGraphLibrary
{
    // The look of a group's frame and title: the title font given, the title in the form's text colour, a grey frame
    public class GroupParameters
    {
        internal Font TitleFont;
        internal Color TitleColor;
        internal Color FrameColor = Color.DarkGray;
        internal Color BackColor;           // behind the title, where it cuts the frame's line

        public GroupParameters (Form frm, Font fntTitle)
        {
            TitleFont = fntTitle;
            TitleColor = frm.ForeColor;
            BackColor = frm.BackColor;
        }
    }
}
