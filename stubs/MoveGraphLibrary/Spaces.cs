// Stand-in for MoveGraphLibrary's Spaces (the library can't be had): written from its callers in src/.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MoveGraphLibrary
{
    // The usual gaps of a form's default view, in proportion to the height of its font (the form's own by default)
    public class Spaces
    {
        int nFormSide;
        float fLine;

        public Spaces (Form frm) : this (frm, frm.Font) { }
        public Spaces (Form frm, Font fnt)
        {
            fLine = fnt.GetHeight ();
            nFormSide = Math.Max (12, (int) Math.Round (fLine));
        }

        public int FormSideSpace { get { return (nFormSide); } }        // left and right of the elements
        public float FormTopSpace { get { return (fLine); } }           // above the highest element
        public float FormBtmSpace { get { return (fLine); } }           // below the lowest one
        public float VerMin { get { return (fLine / 3); } }              // between close neighbours, one above the other
        public float Ver_betweenFrames { get { return (fLine); } }      // between groups, one above the other
        public float Hor_betweenFrames { get { return (fLine); } }      // between groups side by side
    }
}
