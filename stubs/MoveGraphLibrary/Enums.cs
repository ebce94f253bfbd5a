// Stand-in for MoveGraphLibrary's enumerations and delegates (the library can't be had): written from their callers in src/.
using System.Drawing;

namespace MoveGraphLibrary
{
    public enum Resizing { None, NS, WE, Any }

    // where the given point is on the text: N at its top centre, M at its centre, S at its bottom centre
    public enum TextBasis { N, M, S }

    public enum Side { Top, Bottom, Right }

    public enum SideAlignment { Left, Center, Right }

    // every list is as tall as its rows
    public enum ListMaxHeight { None }

    public enum PointOfSegment { Start, Inner, End }

    public delegate void Delegate_Draw (Graphics grfx);
    public delegate void Delegate_DrawInRect (Graphics grfx, RectangleF rc);
    public delegate RectangleF Delegate_Bounds ();
    public delegate void Delegate_Move (int dx, int dy);
    public delegate void Delegate_IntoMover (Mover mover, int iPos);
}
