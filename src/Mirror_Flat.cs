/*
 * Models a flat mirror as a rectangle kept by corner A, a direction angle, a length and a
 * thickness, with the A-B face drawn as the reflective line and a cover of nine nodes for the
 * mouse. Press records the current geometry and, for the right button, the offset between the
 * mouse direction and the mirror angle. MoveNode then rebuilds length, thickness and corner A from
 * that record rather than by adding increments, or turns the mirror about the middle of its
 * diagonal. Setters that change the shape or Resizing rebuild the cover. IntoRegistry and
 * FromRegistry store and rebuild the mirror as a 34-entry string array.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
using MoveGraphLibrary;

namespace GeometricOptics
{
// Flat mirror: a rectangle whose side A-B is the reflective face; the body lies on the Angle+pi/2 side of A->B
public class Mirror_Flat: GraphicalObject {
  private const string nameMain = "Mirror_Flat_";
  private const string strName = "Mirror";
  /// <summary>
  /// Written as entry 0; FromRegistry rejects entries whose first value is below 802.
  /// </summary>
  private int m_version = 802;

  private Form m_form;
  private Mover m_supervisor;

  /// <summary>
  /// The only stored corner; B, C and D are derived from it in Vertices, so moving the mirror
  /// changes only this point.
  /// </summary>
  private PointF ptA;
  private double m_angle;          // from A to B, radians
  private double m_length;         // A-B
  private double m_thickness;
  /// <summary>
  /// Read by DefineCover to size the corner, end and face nodes.
  /// </summary>
  private Resizing m_resize;

  private SolidBrush m_brush;
  private Pen penReflectiveSide = new Pen(Color.White, 2);

  private bool bShow_nameA, bShow_nameB, bShow_MirrorName;
  private Font fntPointNames, fntMirrorName;
  private Color clrPointNames, clrMirrorName;
  /// <summary>
  /// Label offsets, recomputed from the font height whenever a font is set.
  /// </summary>
  private double shiftLetters, shiftName;

  /// <summary>
  /// These limits are applied in the constructor, in MoveNode and in FromRegistry. If A and B
  /// coincide, the length still becomes 20.
  /// </summary>
  private double minLength = 20;
  private double maxLength = 4000;
  private double minThickness = 4;
  private double maxThickness = 60;

  // nodes: corners 0-3 (A, B, C, D), ends 4 (A-D) and 5 (B-C) change the length, faces 6 (A-B) and 7 (D-C)
  // change the thickness, 8 the body; which end (-1 A, 1 B) and which face (-1 A-B, 1 D-C) each node drags
  private static int[] endByNode  = {-1, 1, 1, -1, -1, 1, 0, 0};
  /// <summary>
  /// When a node has both an end value and a face value, dragging it changes both size values. For
  /// example, node 2 (C) has end 1 and face 1, so dragging it sets the length and the thickness
  /// while A stays fixed. Node 6 has end 0 and face -1, so only the thickness changes and A moves.
  /// </summary>
  private static int[] faceByNode = {-1, -1, 1, 1, 0, 0, -1, 1};
  /// <summary>
  /// Indexed by iNode-4 for nodes 4 to 7; each pair gives the two vertices of the segment that the
  /// node lies on. For example, node 5 maps to {1, 2}, which is side B-C.
  /// </summary>
  private static int[,] sideByNode = {{0, 3}, {1, 2}, {0, 1}, {3, 2}};
  private const int Node_Body = 8;

  // operating member data
  private PointF ptA_previous;
  /// <summary>
  /// Geometry at the press. MoveNode measures every step from these values, so rounding errors do
  /// not build up.
  /// </summary>
  private double angle_previous, length_previous, thickness_previous;
  private PointF ptPressed;
  private PointF ptCenter;
  /// <summary>
  /// The mouse direction from the center minus the mirror angle at a right press; subtracting it
  /// later keeps the mirror from jumping to the mouse direction.
  /// </summary>
  private double compensation;

  /// <summary>
  /// Assigned only through TuningForm. ParametersDialog opens a new tuning form only while it is
  /// null.
  /// </summary>
  private Form_Tuning_Mirror_Flat formTuning;

  /// <summary>
  /// A is kept as given; B only supplies the direction and the length. If B lies 5 px from A, the
  /// length becomes 20, so B effectively moves outward along the same direction.
  /// </summary>
  public Mirror_Flat(Form frm, Mover mvr, PointF pt_A, PointF pt_B) {
    m_form = frm;
    m_supervisor = mvr;

    ptA = pt_A;
    m_angle = Auxi_Geometry.Angle(pt_A, pt_B);
    m_length = Math.Min(Math.Max(minLength, Auxi_Geometry.Distance(pt_A, pt_B)), maxLength);
    m_thickness = 10;
    m_resize = Resizing.Any;

    m_brush = new SolidBrush(Color.LightBlue);
    bShow_MirrorName = true;
    // Assigned through the properties, not the fields, so shiftLetters and shiftName are measured;
    // this needs m_form, which is set first.
    Font_PointNames = Font_MirrorName = new Font("Times New Roman", 12);
    clrPointNames = Color.DarkGray;
    clrMirrorName = Color.DarkBlue;
  }

  public PointF[] Vertices {
    get {
      // The vertex order is A, B, C, D. C and D lie a thickness away from B and A toward angle +
      // pi/2, which is the body side.
      PointF ptB = Auxi_Geometry.PointToPoint(ptA, m_angle, m_length);
      return (new PointF[] { ptA, ptB,
                             Auxi_Geometry.PointToPoint(ptB, m_angle + Math.PI/2, m_thickness),
                             Auxi_Geometry.PointToPoint(ptA, m_angle + Math.PI/2, m_thickness) });
    }
  }

  // closed; its segment 0 (A->B) is the reflective face
  public PointF[] BorderLoop {
    get { PointF[] pts = Vertices;
          return (new PointF[] {pts[0], pts[1], pts[2], pts[3], pts[0]}); }
  }

  public PointF RotationCenter {
    get { PointF[] pts = Vertices;
          // The middle of diagonal A-C is the rectangle's center.
          return Auxi_Geometry.Middle(pts[0], pts[2]); }
  }

  // set turns the mirror about its RotationCenter
  public double Angle {
    get { return m_angle; }
    set {
      // The center is read before the angle changes, so the mirror turns in place.
      PointF ptC = RotationCenter;
      m_angle = Auxi_Common.LimitedRadian(value);
      // A is rebuilt from the kept center: half the length back along the new direction and half
      // the thickness toward the face side (angle - pi/2). For a mirror 100 long and 10 thick, A
      // lies 50 back and 5 off the center.
      ptA = Auxi_Geometry.PointToPoint(Auxi_Geometry.PointToPoint(ptC, m_angle + Math.PI, m_length/2),
                                       m_angle - Math.PI/2, m_thickness/2);
      DefineCover();
    }
  }

  public double Angle_Degree {
    get { return Auxi_Convert.RadianToDegree(m_angle); }
  }

  public bool Horizontal {
    // This uses exact equality, so it is true only for an angle that was set to exactly these
    // values, as the setter does.
    get { return (m_angle == 0 || m_angle == Math.PI); }
    set { if (value) {
            // The mirror snaps to whichever of 0 or pi lies on its own half; for example, an angle
            // of 2.0 becomes pi. Assigning false does nothing.
            Angle = (-Math.PI/2 <= m_angle && m_angle <= Math.PI/2) ? 0 : Math.PI;
          }
    }
  }

  public bool Vertical {
    get { return (m_angle == Math.PI/2 || m_angle == -Math.PI/2); }
    set { if (value) {
            // An angle of 0.3 becomes pi/2, and -0.3 becomes -pi/2. Assigning false does nothing.
            Angle = (0 <= m_angle) ? Math.PI/2 : -Math.PI/2;
          }
    }
  }

  // NS: thickness only, WE: length only
  public Resizing Resizing {
    // The cover is rebuilt because node sizes depend on this value.
    set { m_resize = value; DefineCover(); }
    get { return m_resize; }
  }

  public bool ShowName_A {
    get { return bShow_nameA; }
    set { bShow_nameA = value; }
  }

  public bool ShowName_B {
    get { return bShow_nameB; }
    set { bShow_nameB = value; }
  }

  public bool Show_MirrorName {
    get { return bShow_MirrorName; }
    set { bShow_MirrorName = value; }
  }

  public Font Font_PointNames {
    get { return fntPointNames; }
    set { fntPointNames = value;
          // The letters are placed 0.6 of the height of "W" beyond A and B. Measuring needs
          // m_form.
          shiftLetters = Auxi_Geometry.String_Measure(m_form, "W", fntPointNames).Height * 0.6;
    }
  }

  public Font Font_MirrorName {
    get { return fntMirrorName; }
    set { fntMirrorName = value;
          // The name sits this far, 0.7 of its text height, beyond the middle of the back face.
          shiftName = Auxi_Geometry.String_Measure(m_form, strName, fntMirrorName).Height * 0.7;
    }
  }

  public Color Color_PointNames {
    get { return clrPointNames; }
    set { clrPointNames = value; }
  }

  public Color Color_MirrorName {
    get { return clrMirrorName; }
    set { clrMirrorName = value; }
  }

  public Color Color_Body {
    get { return m_brush.Color; }
    set { m_brush.Color = value; }
  }

  public Color Color_ReflectiveSide {
    get { return penReflectiveSide.Color; }
    set { penReflectiveSide.Color = value; }
  }

  private void SavePosition() {
    ptA_previous = ptA;
    angle_previous = m_angle;
    length_previous = m_length;
    thickness_previous = m_thickness;
  }

  /// <summary>
  /// Restores the geometry recorded by the last Press and rebuilds the cover.
  /// </summary>
  public void MoveToSavedPosition() {
    ptA = ptA_previous;
    m_angle = angle_previous;
    m_length = length_previous;
    m_thickness = thickness_previous;
    DefineCover();
  }

  public void ParametersDialog(Form formOwner, EventHandler onChanged, Point ptScreen) {
    // A second call while a tuning form exists does nothing; onChanged may be null.
    if (TuningForm == null) {
      Form_Tuning_Mirror_Flat form = new Form_Tuning_Mirror_Flat(ptScreen);
      form.Owner = formOwner;
      form.InitParams(this);
      if (onChanged != null) form.Changed += new EventHandler(onChanged);
      form.Show();
    }
  }

  public Form_Tuning_Mirror_Flat TuningForm {
    get { return formTuning; }
    set { formTuning = value; }
  }

  public void CloseTuningForm() {
    if (formTuning != null) formTuning.Close();
  }

  public void Draw(Graphics grfx) {
    PointF[] pts = Vertices;
    // The body is filled first so the reflective line is drawn on top of it.
    grfx.FillPolygon(m_brush, pts);
    grfx.DrawLine(penReflectiveSide, pts[0], pts[1]);
    if (bShow_nameA)
      Auxi_Drawing.Text(grfx, "A", fntPointNames, 0, clrPointNames, Auxi_Geometry.PointToPoint(pts[0], m_angle + Math.PI, shiftLetters), TextBasis.M);
    if (bShow_nameB)
      Auxi_Drawing.Text(grfx, "B", fntPointNames, 0, clrPointNames, Auxi_Geometry.PointToPoint(pts[1], m_angle, shiftLetters), TextBasis.M);
    if (bShow_MirrorName) {
      // The text angle is folded into (-90, 90]: a mirror at 135° gives text at -45°, -90° gives
      // 90°, and 90° stays 90°.
      double angleText = Angle_Degree;       // along the mirror, never upside down
      if (angleText > 90) angleText -= 180;
      else if (angleText <= -90) angleText += 180;
      Auxi_Drawing.Text(grfx, strName, fntMirrorName, angleText, clrMirrorName,
                        Auxi_Geometry.PointToPoint(RotationCenter, m_angle + Math.PI/2, m_thickness/2 + shiftName), TextBasis.M);
    }
  }

  private void AdjustCursorPosition(PointF pt) {
    m_supervisor.MouseTraced = false;
    // The point is in form coordinates, rounded to whole pixels, then converted to screen
    // coordinates.
    Cursor.Position = m_form.PointToScreen(Point.Round(pt));
    m_supervisor.MouseTraced = true;
  }

  public override void DefineCover() {
    PointF[] pts = Vertices;
    // A resize kind that is not allowed gives its nodes zero size.
    float rCorner = Resizing==Resizing.Any ? 4 : 0;
    float padEnds = (Resizing==Resizing.Any || Resizing==Resizing.WE) ? 3 : 0;
    float padFaces = (Resizing==Resizing.Any || Resizing==Resizing.NS) ? 3 : 0;
    // The resize cursors follow the dominant direction. At 30°, cos 0.87 is at least sin 0.5, so
    // the ends get SizeWE and the faces SizeNS; at 60° they swap.
    bool bAlongX = Math.Abs(Math.Cos(m_angle)) >= Math.Abs(Math.Sin(m_angle));
    Cursor crsLength = bAlongX ? Cursors.SizeWE : Cursors.SizeNS;
    Cursor crsThickness = bAlongX ? Cursors.SizeNS : Cursors.SizeWE;

    // Node numbers 0 to 8 must match endByNode, faceByNode and sideByNode, which MoveNode uses.
    cover = new Cover(new CoverNode[] {
      new CoverNode(0, pts[0], rCorner, Cursors.SizeAll),
      new CoverNode(1, pts[1], rCorner, Cursors.SizeAll),
      new CoverNode(2, pts[2], rCorner, Cursors.SizeAll),
      new CoverNode(3, pts[3], rCorner, Cursors.SizeAll),
      new CoverNode(4, pts[0], pts[3], padEnds, crsLength),
      new CoverNode(5, pts[1], pts[2], padEnds, crsLength),
      new CoverNode(6, pts[0], pts[1], padFaces, crsThickness),
      new CoverNode(7, pts[3], pts[2], padFaces, crsThickness),
      new CoverNode(Node_Body, pts) });

    if (!Movable) {
      // The body keeps its area but shows NoMove2D; MoveNode then holds the cursor at the press
      // point.
      cover.SetNodeCursor(Node_Body, Cursors.NoMove2D);
    }
    if (TransparentForMover) {
      cover.SetBehaviour(Behaviour.Transparent);
    }
  }

  // catcher == mouse button catcher
  public void Press(Point ptMouse, MouseButtons catcher, int iNode) {
    // Every press records the geometry first, because MoveNode and MoveToSavedPosition rely on it.
    SavePosition();
    ptPressed = ptMouse;

    if (catcher == MouseButtons.Left) {
      if (iNode < 4) {
        // The cursor is placed exactly on the corner, so later mouse positions are corner
        // positions.
        AdjustCursorPosition(Vertices[iNode]);
      } else if (iNode < Node_Body) {
        PointF[] pts = Vertices;
        // The cursor is placed on the segment under the end or face node, so later mouse positions
        // lie on it.
        AdjustCursorPosition(Auxi_Geometry.NearestPointOnSegment(ptMouse, pts[sideByNode[iNode-4, 0]], pts[sideByNode[iNode-4, 1]]));
      }
    } else if (catcher == MouseButtons.Right) {
      ptCenter = RotationCenter;
      compensation = Auxi_Common.LimitedRadian(Auxi_Geometry.Angle(ptCenter, ptMouse) - m_angle);
    }
  }

  public override void Move(int dx, int dy) {
    // Only A is moved; the cover is not rebuilt here.
    ptA.X += dx;
    ptA.Y += dy;
  }

  public override bool MoveNode(int iNode, int dx, int dy, Point ptMouse, MouseButtons catcher) {
    bool bResult = false;

    if (catcher == MouseButtons.Left) {
      if (iNode < Node_Body) {
        // the mouse in the mirror's own axes at the press: along A->B and across to the back
        double vx = ptMouse.X - ptA_previous.X, vy = ptMouse.Y - ptA_previous.Y;
        // This is the projection onto the mirror's own axes, with screen y pointing down. At angle
        // 0, with A at (100, 200) and the mouse at (180, 190), along is 80 and across is 10.
        double along = vx * Math.Cos(m_angle) - vy * Math.Sin(m_angle);
        double across = -vx * Math.Sin(m_angle) - vy * Math.Cos(m_angle);
        double shiftAlong = 0, shiftAcross = 0;
        if (endByNode[iNode] != 0) {
          // Dragging the B end sets the length to along. Dragging the A end sets it to the old
          // length minus along, and shiftAlong moves A so that B stays put. For example, a length
          // of 200 with along 30 gives 170 and a shift of 30; along 190 clamps the length to 20
          // and gives a shift of 180.
          m_length = Math.Min(Math.Max(minLength, endByNode[iNode] > 0 ? along : length_previous - along), maxLength);
          if (endByNode[iNode] < 0) shiftAlong = length_previous - m_length;
        }
        if (faceByNode[iNode] != 0) {
          // Dragging the D-C face sets the thickness to across. Dragging the A-B face sets it to
          // the old thickness minus across, and the shift keeps D-C fixed; the thickness is
          // clamped to 4 to 60.
          m_thickness = Math.Min(Math.Max(minThickness, faceByNode[iNode] > 0 ? across : thickness_previous - across), maxThickness);
          if (faceByNode[iNode] < 0) shiftAcross = thickness_previous - m_thickness;
        }
        // A is rebuilt from the saved A, so the corner or face opposite the dragged one keeps its
        // place.
        ptA = Auxi_Geometry.PointToPoint(Auxi_Geometry.PointToPoint(ptA_previous, m_angle, shiftAlong), m_angle + Math.PI/2, shiftAcross);
        PointF[] pts = Vertices;
        // The cursor is put back on the node, so when the size is clamped the cursor stops too.
        AdjustCursorPosition(iNode < 4 ? pts[iNode]
                             : Auxi_Geometry.NearestPointOnSegment(ptMouse, pts[sideByNode[iNode-4, 0]], pts[sideByNode[iNode-4, 1]]));
        bResult = true;
      } else if (Movable) {
        Move(dx, dy);
        bResult = true;
      } else {
        AdjustCursorPosition(ptPressed);
      }
    } else if (catcher == MouseButtons.Right) {
      // The Angle setter keeps the center fixed. Subtracting the press offset makes the turn
      // follow the mouse from where it was caught.
      Angle = Auxi_Geometry.Angle(ptCenter, ptMouse) - compensation;
      bResult = true;
    }
    // The result is false when nothing changed, for example a left drag of a fixed body or another
    // button.
    return bResult;
  }

  public void IntoRegistry(RegistryKey regkey, string strAdd) {
    try {
      PointF[] pts = Vertices;
      // The vertices A and B are stored instead of the angle and length; the constructor derives
      // both back from them.
      regkey.SetValue(nameMain + strAdd, new string[] {
          m_version.ToString(),
          pts[0].X.ToString(), pts[0].Y.ToString(), pts[1].X.ToString(), pts[1].Y.ToString(),   // [1] - [4]
          m_thickness.ToString(),
          Color_Body.A.ToString(), Color_Body.R.ToString(), Color_Body.G.ToString(), Color_Body.B.ToString(),   // [6] - [9]
          Color_ReflectiveSide.A.ToString(), Color_ReflectiveSide.R.ToString(),
          Color_ReflectiveSide.G.ToString(), Color_ReflectiveSide.B.ToString(),                   // [10] - [13]
          ((int)m_resize).ToString(),
          bShow_nameA.ToString(), bShow_nameB.ToString(), bShow_MirrorName.ToString(),           // [15] - [17]
          clrPointNames.A.ToString(), clrPointNames.R.ToString(), clrPointNames.G.ToString(), clrPointNames.B.ToString(),
          fntPointNames.Name, fntPointNames.SizeInPoints.ToString(), ((int)fntPointNames.Style).ToString(),   // [22] - [24]
          clrMirrorName.A.ToString(), clrMirrorName.R.ToString(), clrMirrorName.G.ToString(), clrMirrorName.B.ToString(),
          fntMirrorName.Name, fntMirrorName.SizeInPoints.ToString(), ((int)fntMirrorName.Style).ToString(),   // [29] - [31]
          Movable.ToString(), TransparentForMover.ToString()
        }, RegistryValueKind.MultiString);
    } catch {}
  }

  /// <summary>
  /// Returns null for a missing form or mover, an absent value, a count other than 34, a version
  /// below 802, or any conversion that throws. The mirror is built through the constructor and its
  /// properties, so the length, thickness and label shifts are clamped and measured as usual.
  /// </summary>
  public static Mirror_Flat FromRegistry(Form frm, Mover mvr, RegistryKey regkey, string strAdd) {
    try {
      string[] ar = (string[])regkey.GetValue(nameMain + strAdd);
      Mirror_Flat mirror = null;
      if (frm != null && mvr != null && ar != null && ar.Length == 34 && Convert.ToInt32(ar[0]) >= 802) {
        mirror = new Mirror_Flat(frm, mvr, Auxi_Convert.ToPointF(ar, 1), Auxi_Convert.ToPointF(ar, 3));
        mirror.m_thickness = Math.Min(Math.Max(mirror.minThickness, Convert.ToDouble(ar[5])), mirror.maxThickness);
        mirror.Color_Body = Auxi_Convert.ToColor(ar, 6);
        mirror.Color_ReflectiveSide = Auxi_Convert.ToColor(ar, 10);
        mirror.Resizing = (Resizing)Convert.ToInt32(ar[14]);
        mirror.ShowName_A = Convert.ToBoolean(ar[15]);
        mirror.ShowName_B = Convert.ToBoolean(ar[16]);
        mirror.Show_MirrorName = Convert.ToBoolean(ar[17]);
        mirror.Color_PointNames = Auxi_Convert.ToColor(ar, 18);
        mirror.Font_PointNames = Auxi_Convert.ToFont(ar, 22);
        mirror.Color_MirrorName = Auxi_Convert.ToColor(ar, 25);
        mirror.Font_MirrorName = Auxi_Convert.ToFont(ar, 29);
        mirror.Movable = Convert.ToBoolean(ar[32]);
        mirror.TransparentForMover = Convert.ToBoolean(ar[33]);
      }
      return mirror;
    }
    catch {
      return null;
    }
  }  // FromRegistry

}  // class Mirror_Flat
}  // namespace GeometricOptics
