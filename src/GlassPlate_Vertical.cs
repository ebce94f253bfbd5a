/*
 * Models a rectangular glass plate with a refraction index, drawn as a filled polygon, which the
 * user can drag as a whole or resize by its corners and sides. Thickness and height are held
 * within fixed limits. A left-button Press saves the position, gets from Auxi_Geometry the allowed
 * area or segment for the grabbed corner or side, and moves the cursor onto it. Later MoveNode
 * calls keep the node within that stored limit, rewrite the corner points and rebuild the cover
 * with DefineCover. The state can be saved to and read back from one registry multi-string value.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
using MoveGraphLibrary;

namespace GeometricOptics
{
public class GlassPlate_Vertical: GraphicalObject {
  private const string nameMain = "GlassPlate_Vertical_";
  /// <summary>
  /// Index of the cover node over the whole plate. Nodes 0–3 are corners and 4–7 are sides, so
  /// Press and MoveNode treat an index of 8 or more as a drag of the whole plate.
  /// </summary>
  public static int Node_FullArea = 8;

  private Form m_form;
  private TabPage m_tabpage;
  private Mover m_supervisor;

  /// <summary>
  /// Corners in the order top-left, top-right, bottom-right, bottom-left, as the constructor builds
  /// them. Thickness is corner 1 X minus corner 0 X, and Height is corner 3 Y minus corner 0 Y.
  /// </summary>
  protected PointF[] m_ptsCorner;
  private Resizing m_resize;
  private SolidBrush m_brush;

  /// <summary>
  /// Written as the first registry item. FromRegistry only accepts stored data whose version is 708
  /// or higher.
  /// </summary>
  private int m_version = 802;
  /// <summary>
  /// Mouse point of a press on the inner area. When the plate is not movable, the cursor is
  /// returned here.
  /// </summary>
  private PointF ptFixed;
  
  // operating member data
  private PointF ptLocation_previous;
  private SizeF  size_previous;
  
  /// <summary>
  /// Ends of the segment along which a pressed side may travel. They are filled by
  /// Rectangle_SidePress and read by MoveNode.
  /// </summary>
  protected PointF ptEndIn;
  protected PointF ptEndOut;
  /// <summary>
  /// Area the pressed corner may occupy, set by Rectangle_CornerPress in Press.
  /// </summary>
  private RectangleF rcForCursor;

  private double indexRefraction = 1.0;
  private float minThickness = 10;
  private float maxThickness = 70;
  private float minHeight = 80;
  private float maxHeight = 4000;	

  public GlassPlate_Vertical(Form frm, Mover mvr, RectangleF rc, double coefRefr, Color clr) {
    m_form = frm;
    m_supervisor = mvr;

    // Clamped into range, e.g. a width of 5 gives thickness 10 and a width of 100 gives 70.
    float thickness = Math.Min(Math.Max(minThickness, rc.Width), maxThickness);
    float height = Math.Min(Math.Max(minHeight, rc.Height), maxHeight);
    m_ptsCorner = new PointF[] {
                  rc.Location,
                  new PointF(rc.X + thickness, rc.Y),
				  new PointF(rc.X + thickness, rc.Y + height),
                  new PointF(rc.X, rc.Y + height) };

    m_resize = Resizing.Any;

    m_brush = new SolidBrush(clr);

    // The absolute value is clamped into [1, 10], e.g. -1.5 gives 1.5 and 0.3 gives 1.
    indexRefraction = Math.Min(Math.Max(1.0, Math.Abs(coefRefr)), 10);
  }



  public TabPage TabPage {
    get {return m_tabpage;}
    set {m_tabpage = value;}
  }

  public Form ParentForm {
    get {return m_form;}
  }

  public PointF Location {
    // The offset is cast to int, so its fraction is dropped. For example, corner X 10.5 set to 13
    // gives dx 2, and the corner ends at 12.5.
    set { Move((int)(value.X-m_ptsCorner[0].X), (int)(value.Y-m_ptsCorner[0].Y)); }
    get { return m_ptsCorner[0]; }
  }

  public PointF[] Corners {
    get {return m_ptsCorner;}
  }

  public float Thickness {
    // Values outside the limits are ignored without notice. Only the right edge moves and the left
    // edge stays put.
    set { if (value >= minThickness && value <= maxThickness) {
            m_ptsCorner[2].X = m_ptsCorner[1].X = m_ptsCorner[0].X + value;
            DefineCover();
          }
    }
    get { return m_ptsCorner[1].X - m_ptsCorner[0].X; }
  }

  public float Height {
    // Out-of-range values are ignored. Only the bottom edge moves.
    set { if (value >= minHeight && value <= maxHeight) {
            m_ptsCorner[2].Y = m_ptsCorner[3].Y = m_ptsCorner[0].Y + value;
            DefineCover();
          }
    }
    get {return m_ptsCorner[3].Y - m_ptsCorner[0].Y;}
  }

  public float Left {
    get { return m_ptsCorner[0].X; }
  }

  public float Right {
    get { return m_ptsCorner[1].X; }
  }

  public float Top {
    get { return m_ptsCorner[0].Y; }
  }

  public float Bottom {
    get { return m_ptsCorner[3].Y; }
  }

  public RectangleF RectAround {
    get { return RectangleF.FromLTRB(m_ptsCorner[0].X, m_ptsCorner[0].Y, m_ptsCorner[2].X, m_ptsCorner[2].Y); }
  }

  public PointF[] BorderLoop {
    get { return (new PointF[] {m_ptsCorner[0], m_ptsCorner[1], m_ptsCorner[2], m_ptsCorner[3], m_ptsCorner[0]}); }
  }

  public Color Color {
    get { return m_brush.Color; }
    set { m_brush.Color = value; }
  }

  public double RefractionIndex {
    get { return indexRefraction; }
  }

  public void SavePosition() {
    ptLocation_previous = Location;
    size_previous = new SizeF(Thickness, Height);
  }

  /// <summary>
  /// Location is restored first, because the Thickness and Height setters measure from corner 0.
  /// </summary>
  public void MoveToSavedPosition() {
    Location = ptLocation_previous;
    Thickness = size_previous.Width;
    Height = size_previous.Height;
  }
/*******************************************************************************/

  public Resizing Resizing {
	// The cover is rebuilt because the node padding in DefineCover depends on this mode.
	set { m_resize = value; DefineCover(); }
	get { return m_resize; }
  }

  public void Draw(Graphics grfx) {
	grfx.FillPolygon(m_brush, m_ptsCorner);
  }
  
  /// <summary>
  /// MouseTraced is switched off around the cursor jump and switched back on afterwards. The point
  /// is converted to screen coordinates through the tab page if one is set, otherwise through the
  /// form.
  /// </summary>
  private void AdjustCursorPosition(PointF pt) {
    m_supervisor.MouseTraced = false;
	if (m_tabpage != null) {
	  Cursor.Position = m_tabpage.PointToScreen(Point.Round(pt));
	}
	else {
      Cursor.Position = m_form.PointToScreen(Point.Round(pt));
	}
    m_supervisor.MouseTraced = true;
  }

/**********************************************/

  public override void DefineCover() {

    // Corner nodes get padding 4 only in Resizing.Any. In every other mode the corners have zero
    // padding.
    float padding = Resizing==Resizing.Any ? 4 : 0;

    bool bPadVertically   = Resizing==Resizing.Any || Resizing==Resizing.NS;
    bool bPadHorizontally = Resizing==Resizing.Any || Resizing==Resizing.WE;
    // The left and right sides are padded when WE resizing is allowed, and the top and bottom
    // sides when NS resizing is allowed.
    float padHorizontally = bPadHorizontally ? 3 : 0;
    float padVertically = bPadVertically ? 3 : 0;

    // These numbers must match the ranges tested in Press and MoveNode: 0–3 are corners, 4–7 are
    // sides and 8 is the area.
    CoverNode[] nodes = new CoverNode[] {

      // corners
      new CoverNode(0, m_ptsCorner[0], padding, Cursors.SizeNWSE),
      new CoverNode(1, m_ptsCorner[1], padding, Cursors.SizeNESW),
      new CoverNode(2, m_ptsCorner[2], padding, Cursors.SizeNWSE),
      new CoverNode(3, m_ptsCorner[3], padding, Cursors.SizeNESW),

      // sides
      new CoverNode(4, m_ptsCorner[0], m_ptsCorner[3], padHorizontally, Cursors.SizeWE),
      new CoverNode(5, m_ptsCorner[1], m_ptsCorner[2], padHorizontally, Cursors.SizeWE),
      new CoverNode(6, m_ptsCorner[0], m_ptsCorner[1], padVertically, Cursors.SizeNS),
	  new CoverNode(7, m_ptsCorner[3], m_ptsCorner[2], padVertically, Cursors.SizeNS),

      // plus inner area
      new CoverNode(Node_FullArea, m_ptsCorner)
    };

    // set new cover
    cover = new Cover(nodes);

    // behaviour
    if (!Movable) {
      // A plate that is not movable shows this cursor over its inner area.
      cover.SetNodeCursor(Node_FullArea, Cursors.NoMove2D);
    }

    if (TransparentForMover) {
      cover.SetBehaviourCursor(Behaviour.Transparent, Cursors.Hand);
    }
  }  // DefineCover


  // catcher == mouse button catcher
  public void Press(Point ptMouse, MouseButtons catcher, int iNode) {
    // The position is saved before any change, so MoveToSavedPosition can undo the drag.
    SavePosition();

    PointF ptResult = new PointF();

    // Only the left button sets up a drag. For other buttons nothing happens beyond saving the
    // position.
    if (catcher == MouseButtons.Left) {
      // corners (0,1,2,3)
      if (iNode < 4) {
        Auxi_Geometry.Rectangle_CornerPress(
			m_ptsCorner[0], m_ptsCorner[2],
			minThickness, maxThickness, minHeight, maxHeight,
			iNode, ref ptResult, ref rcForCursor);
        } else if (iNode < 8) {
		Auxi_Geometry.Rectangle_SidePress(
			ptMouse, m_ptsCorner[0], m_ptsCorner[2],
			minThickness, maxThickness, minHeight, maxHeight,
			iNode, ref ptResult, ref ptEndIn, ref ptEndOut);
        } else {
            ptResult = ptFixed = ptMouse;
        }
        // The cursor jumps to the point the helper computed for a corner or side, or stays at the
        // press point for the area.
        AdjustCursorPosition(ptResult);
    }  // if left catcher
  }  //Press

  public override void Move(int dx, int dy) {
    for (int i = 0; i < 4; i++) {
    m_ptsCorner[i].X += dx;
      m_ptsCorner[i].Y += dy;
    }
  }

  public override bool MoveNode(int iNode,
                                       int dx, int dy,
                                       Point ptMouse,
                                       MouseButtons catcher) {
    bool bResult=false;

    if (catcher == MouseButtons.Left) {
      // corner
      if (iNode < 4) {
        // Inside the allowed area the corner follows the mouse exactly. Its two neighbours each
        // take one coordinate so the shape stays an axis-aligned rectangle. For example, dragging
        // corner 2 to (150, 300) sets corner 1 X to 150 and corner 3 Y to 300.
        if (rcForCursor.Contains(ptMouse)) {
          m_ptsCorner[iNode] = ptMouse;

          if (iNode == 0) {
            m_ptsCorner[3].X = ptMouse.X;
            m_ptsCorner[1].Y = ptMouse.Y;
          } else if (iNode == 1) {
            m_ptsCorner[2].X = ptMouse.X;
            m_ptsCorner[0].Y = ptMouse.Y;
          } else if (iNode == 2) {
            m_ptsCorner[1].X = ptMouse.X;
            m_ptsCorner[3].Y = ptMouse.Y;
          } else {
            m_ptsCorner[0].X = ptMouse.X;
            m_ptsCorner[2].Y = ptMouse.Y;
          }

          DefineCover();
          bResult = true;

        } else { // cursor is about rcForCursor, but not inside it
          // Outside the area, the corner goes to the nearest point on the area's border and the
          // cursor is pulled there.
          m_ptsCorner[iNode] = Auxi_Geometry.Polyline_NearestPoint(ptMouse, Auxi_Geometry.Rectangle_Border(rcForCursor));
          if (iNode == 0) {
            m_ptsCorner[3].X = m_ptsCorner[0].X;
            m_ptsCorner[1].Y = m_ptsCorner[0].Y;
          } else if (iNode == 1) {
            m_ptsCorner[2].X = m_ptsCorner[1].X;
            m_ptsCorner[0].Y = m_ptsCorner[1].Y;
          } else if (iNode == 2) {
            m_ptsCorner[1].X = m_ptsCorner[2].X;
            m_ptsCorner[3].Y = m_ptsCorner[2].Y;
          } else {
            m_ptsCorner[0].X = m_ptsCorner[3].X;
            m_ptsCorner[2].Y = m_ptsCorner[3].Y;
          }

          AdjustCursorPosition(m_ptsCorner[iNode]);
          bResult = true;
        }

      // side
      } else if (iNode < 8) {
        // The mouse is projected onto the allowed segment. Nodes 4 and 5 change the X of the left
        // or right side, and nodes 6 and 7 change the Y of the top or bottom side.
        PointF ptTemp = Auxi_Geometry.NearestPointOnSegment(ptMouse, ptEndIn, ptEndOut);

        if (iNode == 4) {
          m_ptsCorner[0].X = m_ptsCorner[3].X = ptTemp.X;

        } else if (iNode == 5) {
          m_ptsCorner[1].X = m_ptsCorner[2].X = ptTemp.X;

        } else if (iNode == 6) {
          m_ptsCorner[0].Y = m_ptsCorner[1].Y = ptTemp.Y;

        } else {
          m_ptsCorner[2].Y = m_ptsCorner[3].Y = ptTemp.Y;

        }

        DefineCover();
        AdjustCursorPosition(ptTemp);
        bResult = true;

      } else {  // moving of the whole plate under mouse finger

          if (Movable) {  // see 'GraphicalObject.Movable'
            Move(dx, dy);
            bResult = true;
          } else {
            // A plate that is not movable stays in place. The cursor is snapped back to the press
            // point and false is returned.
            AdjustCursorPosition(ptFixed);
            bResult = false;  // <- doesn't change point
          }
      }

    }  // if left catcher

    return bResult;
  }  // MoveNode
/******************************************************/

  public void IntoRegistry(RegistryKey regkey, string strAdd) {
    try {
      // Thirteen strings are stored: version, X, Y, thickness, height, index, A, R, G, B, resizing
      // as int, movable and transparent. Any exception is swallowed.
      regkey.SetValue(
        nameMain+strAdd,
        new string[] {
            m_version.ToString(),
            Location.X.ToString(), Location.Y.ToString(), Thickness.ToString(), Height.ToString(),
			indexRefraction.ToString(),
            Color.A.ToString(), Color.R.ToString(), Color.G.ToString(), Color.B.ToString(),
            ((int)Resizing).ToString(),
            Movable.ToString(),
			TransparentForMover.ToString()
        }, RegistryValueKind.MultiString);
    } catch {}
  }

  public static GlassPlate_Vertical FromRegistry(Form frm, Mover mvr, RegistryKey regkey, string strAdd) {
    try {
      string[] ar = (string[])regkey.GetValue(nameMain+strAdd);
      GlassPlate_Vertical glass = null;

      // Exactly 13 items are required. The rectangle is read starting at item 1 and the color at
      // item 6, and the constructor clamps the values again. Any parse failure lands in the catch
      // and returns null.
      if (frm!=null && mvr!=null && ar!=null && ar.Length==13 && Convert.ToInt32(ar[0])>=708) {
		glass = new GlassPlate_Vertical(
			frm, mvr, Auxi_Convert.ToRectangleF(ar, 1), Convert.ToDouble(ar[5]), Auxi_Convert.ToColor(ar, 6));
        if (glass != null) {
          // Resizing is set after construction, and its setter also rebuilds the cover.
          glass.Resizing = (Resizing)Convert.ToInt32(ar[10]);
          glass.Movable = Convert.ToBoolean(ar[11]);
		  glass.TransparentForMover = Convert.ToBoolean(ar[12]);
		}
      }
      return glass;
    }
    catch {
      return null;
    }
  }  // FromRegistry

}  // class GlassPlate_Vertical
}  // namespace GeometricOptics
