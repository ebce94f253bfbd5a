/*
 * Models a concave spherical mirror as a band between two arcs centred at C: an inner, reflective
 * arc of radius m_radiusCurvature and an outer arc m_thickness further out, both spanning ±alpha
 * around the direction m_angle. CalcMainPoints turns radius, angle, alpha and thickness into nine
 * points that Draw, RectAround and DefineCover then read, so Thickness, Angle and
 * MoveToSavedPosition recompute the points before rebuilding the cover. For the mouse, Press must
 * run before MoveNode: Press saves the state and stores limits in fields (allowed arc, allowed
 * segment, rotation offset), and MoveNode reads them on each move. The whole state can be written
 * to and read back from the registry as one 58-string value.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using Microsoft.Win32;
using MoveGraphLibrary;   

namespace GeometricOptics
{ 
  /// <summary>
  /// A movable, resizable and rotatable mirror item whose cover nodes are handled through the
  /// MoveGraphLibrary base class.
  /// </summary>
  public class Mirror_Concave : GraphicalObject
  {

   /// <summary>
   /// Bounds for the Thickness setter; a value outside [10, 30] is ignored and the old thickness
   /// stays.
   /// </summary>
   public static double minThickness=10, maxThickness=30;
   /// <summary>
   /// Index of the cover node placed on the middle point M; Press and MoveNode compare iNode
   /// against it for sagitta changes.
   /// </summary>
   public static int Node_ptM = 2;

   /// <summary>
   /// Prefix of the registry value name; the caller's strAdd is appended so several mirrors can be
   /// stored under one key.
   /// </summary>
   private const
    string nameMain = "Mirror_Concave_";
   /// <summary>
   /// Written as the first registry string; FromRegistry accepts only data whose first string is
   /// 801.
   /// </summary>
   private int
    m_version = 801;

   private Form 
    m_form;
   private TabPage
    m_tabpage;
   private Mover 
    m_supervisor;

   /// <summary>
   /// Radius, chord length A–B, arc height M–H and axis direction in radians from C toward M.
   /// </summary>
   private double 
    m_radiusCurvature, m_diameter, m_sagitta, m_angle,
    alpha;   
     // = Arcsin (m_diameter / (2 * m_radiusCurvature)) , half of the corresponding angle

   private double m_thickness; 

   /// <summary>
   /// rCursor is the distance from C to the pressed point on an edge strip, the radius of the arc
   /// the cursor is held on; horShift is the offset from M to the pressed point on the axis strip.
   /// </summary>
   private double 
    rCursor, horShift;

   /// <summary>
   /// A and B are the ends of the reflective arc, G and E the ends of the outer arc on the same
   /// rays from C, M and N the midpoints of the inner and outer arcs, H the chord midpoint, F the
   /// midpoint of C–M and C the centre.
   /// </summary>
   private PointF 
    ptA, ptB, ptC,
    ptE, ptF, ptG, ptH, ptM, ptN;

   // Variables & constants set by a user
   // -----------------------------------

   private bool
    bSagittaDirectChange = true,
    bReconfigurable, bRotatable;

   /// <summary>
   /// Pen for the reflective inner arc, drawn over the filled body.
   /// </summary>
   private Pen
     penReflectiveSide = new Pen( Color.White, 2f );
     
   /// <summary>
   /// Fill of the mirror body; Color_Body reads and writes its colour.
   /// </summary>
   private SolidBrush
    m_brush;
   /// <summary>
   /// One name flag and one mark flag per point, plus flags for the three auxiliary lines; Draw and
   /// RectAround_withAuxi test the same flags.
   /// </summary>
   private bool
    bShow_nameA, bShow_nameB, bShow_nameC, bShow_nameE, bShow_nameF,        
    bShow_nameG, bShow_nameH, bShow_nameM, bShow_nameN,
    bShow_markA, bShow_markB, bShow_markC, bShow_markE, bShow_markF,        
    bShow_markG, bShow_markH, bShow_markM, bShow_markN,
    bShow_Axis, bShow_LinesToEnds, bShow_Chord;
   /// <summary>
   /// Shared by the axis, the lines from C to the ends and the chord; the PenAuxiLines setter
   /// copies into this pen.
   /// </summary>
   private Pen
    m_penAuxiLines;
   private Font
    fntPointNames;
   private Color
    clrPointNames, clrPointMarks;

   /// <summary>
   /// Lower limits of the geometry: the constructor raises the radius to at least 100, and the
   /// sagitta never goes below 8 through the constructor or through the limits Press sets.
   /// </summary>
   private double 
    minRadius = 100, minSagitta = 8;

   // Variables & constants used by the mouse management
   // --------------------------------------------------

   private PointF
    ptC_previous;
   /// <summary>
   /// Snapshot filled by SavePosition and restored by MoveToSavedPosition; diameter and sagitta are
   /// not saved but rebuilt from the restored points.
   /// </summary>
   private double
    radius_previous, thickness_previous, angle_previous, alpha_previous;

   /// <summary>
   /// ptPressed is where the cursor is put back on a refused move; ptEndIn and ptEndOut bound the
   /// segment the cursor may slide on for nodes 2 and 3.
   /// </summary>
   private PointF
    ptPressed, ptEndIn, ptEndOut;

   /// <summary>
   /// shiftLetters is the distance of a label from its point; the two angles in degrees describe
   /// the arc for NearestPointOnAllowedArc; compensation is the angle between the mouse ray from M
   /// and the axis at the moment of a right press.
   /// </summary>
   private double
    shiftLetters,
    angleStart_moveAllowed_Deg, angleArc_moveAllowed_Deg,
    compensation;

   /// <summary>
   /// Tuning dialog reference; ParametersDialog opens a new one only while this is null.
   /// </summary>
   private Form_Tuning_Mirror_Concave
    formSetParams;

   #region  ===== Constructor =====

   /// <summary>
   /// Takes the angle in degrees but keeps it in radians; radius and diameter are clamped before
   /// the derived values are computed.
   /// </summary>
   public  Mirror_Concave (
    Form frm,
    Mover mvr, 
    PointF ptM_init, 
    double radCurvature, 
    double diameter_init, 
    double angleDegree,    
    Color clr )
       // Creates ITEM
   {
    // General Parameters
    m_form = frm;
    m_supervisor = mvr;

    // For example, a requested radius of 60 becomes 100.
    m_radiusCurvature = Math.Max( radCurvature, minRadius );

     // Diameter limits 
      double minDiameter = 2 * Math.Sqrt( (2 * m_radiusCurvature - minSagitta ) * minSagitta );
      // minDiameter is the chord whose sagitta equals minSagitta: with R = 200, 2·sqrt((400 −
      // 8)·8) = 2·sqrt(3136) = 112; maxDiameter 400 is a half circle.
      double maxDiameter = 2 * m_radiusCurvature;   

    // Clamps the diameter into [minDiameter, maxDiameter]; with R = 200 a request of 50 becomes
    // 112.
    m_diameter = Math.Min( Math.Max( minDiameter, diameter_init ), maxDiameter ); 
    double halfDiameter = m_diameter / 2;
    // Sagitta = R − sqrt(R² − h²); for R = 200 and diameter 240 (h = 120) it is 200 − sqrt(25600)
    // = 40.
    m_sagitta  = m_radiusCurvature - Math.Sqrt( 
      ( m_radiusCurvature - halfDiameter ) * ( m_radiusCurvature + halfDiameter )
    );
    // Fixed start thickness; FromRegistry applies the stored value afterwards through the
    // Thickness setter.
    m_thickness = 20; 
    m_angle = Auxi_Convert.DegreeToRadian( Auxi_Common.LimitedDegree( angleDegree ) );
    // Half the arc's opening angle seen from C; with h = 120 and R = 200 it is asin(0.6), about
    // 36.87°.
    alpha = Math.Asin( halfDiameter / m_radiusCurvature );
    // M is the anchor: C is placed behind it at distance R, opposite to the axis direction.
    ptM = ptM_init;
    ptC = ptM.PointToPoint( m_angle + Math.PI, m_radiusCurvature );
    
    // Points
    CalcMainPoints();

    // Color
    m_brush = new SolidBrush( clr );

    // Modes
    bReconfigurable = true; 
    bRotatable = true; 
    ShowNames_All = true;
    ShowMarks_All = true;

    // Line to ends & Axis
    bShow_Axis = bShow_LinesToEnds = bShow_Chord = true;
    m_penAuxiLines = new Pen( Color.DarkBlue );
    // Marks start in the same colour as the auxiliary lines.
    clrPointMarks = m_penAuxiLines.Color;

    // Point names
    fntPointNames = new Font("Times New Roman", 12 );
    clrPointNames = Color.DarkGray;
    // The label offset is 0.7 of the larger side of a "W" in the name font; Font_PointNames
    // repeats this calculation.
    SizeF sz = Auxi_Geometry.String_Measure( m_form, "W", fntPointNames );
    shiftLetters = (double)Math.Max( sz.Height, sz.Width ) * 0.7;

   }

   #endregion // Constructor

   /// <summary>
   /// Used by AdjustCursorPosition to convert cursor coordinates from the tab page instead of the
   /// form.
   /// </summary>
   public TabPage  TabPage   // To erase prior position when moving between tab pages
    { set { m_tabpage = value; } get { return m_tabpage; } }

   // ESSENTIAL POINTS
  private void CalcMainPoints()
  {
   // Rebuilds every point from C, the radius, the thickness, m_angle and alpha, so those must be
   // current before the call; A and G lie on the ray m_angle + alpha, B and E on m_angle − alpha.
   ptA = ptC.PointToPoint( m_angle + alpha, m_radiusCurvature );
   ptB = ptC.PointToPoint( m_angle - alpha, m_radiusCurvature );
   ptH = ptA.Middle( ptB );
   double radOuter = m_radiusCurvature + m_thickness;
   ptG = ptC.PointToPoint( m_angle + alpha, radOuter );
   ptE = ptC.PointToPoint( m_angle - alpha, radOuter );
   // M is recomputed from C here, so after a change of radius C must already be placed
   // consistently with the intended M.
   ptM = ptC.PointToPoint( m_angle, m_radiusCurvature );
   ptN = ptC.PointToPoint( m_angle, radOuter );
   // F at half the radius matches the focal length R / 2 used by ImageByEquations.
   ptF = ptC.Middle( ptM );
  }

  /// <summary>
  /// Order: A, B, M, G, E, N, H, F, C; RectAround_withAuxi takes their bounding box.
  /// </summary>
  public PointF [ ] BasicPoints
   { get{ return new PointF [] { ptA, ptB, ptM, ptG, ptE, ptN, ptH, ptF, ptC }; } }

  public PointF  Point_A  { get{ return ptA; } }  // for moving the object
  public PointF  Point_B  { get{ return ptB; } }
  public PointF  Point_M  { get{ return ptM; } }

  /// <summary>
  /// Union of the bounding rectangles of the inner arc (from B through the angle B–C–A) and the
  /// outer arc (from E through E–C–G).
  /// </summary>
  public RectangleF  RectAround   // The outer rectangle is enlarged
   { get{ 
     double radOuter = m_radiusCurvature + m_thickness;
     return RectangleF.Union(
        Auxi_Geometry.RectangleAroundArc( 
         ptC, m_radiusCurvature, Auxi_Geometry.Angle_Positive( ptC, ptB ), Auxi_Geometry.AngleBetweenLines( ptB, ptC, ptA ) 
        ),
        Auxi_Geometry.RectangleAroundArc( 
         ptC, radOuter, Auxi_Geometry.Angle_Positive( ptC, ptE ), Auxi_Geometry.AngleBetweenLines( ptE, ptC, ptG )
        ) 
     );
    } 
   }

  public PointF  Center  
   {
    get { return ptC; }
    // Moves by the offset from the current centre, rounded to whole pixels; only the points shift
    // and the cover is not rebuilt here.
    set { Move( Convert.ToInt32( value.X - ptC.X ), Convert.ToInt32( value.Y - ptC.Y ) ); }
   }
  /// <summary>
  /// The point on the axis halfway between C and M.
  /// </summary>
  public PointF  FocalPoint  { get{ return ptF; } } 

  public double  RadiusCurvature  { get{ return m_radiusCurvature; } }
  public double  Diameter  { get{ return m_diameter; } }
  public double  Sagitta  { get{ return m_sagitta; } }
  public double  Thickness  
   { 
    get{ return m_thickness; }
    // Out-of-range values are dropped silently; a valid one rebuilds points and cover.
    set{ if ( minThickness <= value && value <= maxThickness ) 
            { m_thickness = value; CalcMainPoints(); DefineCover(); }
       }
   }
  
  public static double MinimumThickness { get { return minThickness; } }
  public static double MaximumThickness { get { return maxThickness; } }

  public bool HorizontalAxis  
   { 
    // Exact float comparison, so true only when C and M share the same Y.
    get{ return ptC.Y == ptM.Y; } 
    // Setting false does nothing; setting true snaps to 0 when the axis points into the right
    // half-plane (|angle| ≤ π/2), otherwise to π; for example 2.0 rad becomes π.
    set{ if ( value ) 
         { 
           m_angle = Angle;
           Angle = ( 
                    - Math.PI/2 <= m_angle && m_angle <= Math.PI/2
                   )  ?  0 :  Math.PI;
         }
       }
   }
  public bool VerticalAxis 
  { 
    get{ return ptC.X == ptM.X; }
    set{ if ( value ) 
         { 
           m_angle = Angle;
           // Non-negative angles snap to π/2, negative ones to −π/2; setting false does nothing.
           Angle = ( 0 <= m_angle )  ?  Math.PI/2 :  - Math.PI/2;
         }
       }
   }
   public double Angle   
    { // answer in radians
      // -Pi <= Angle <= Pi
      get { return m_angle; }
      // The angle is limited to [−π, π] and the mirror turns around M: C is moved to stay at
      // distance R behind M, then points and cover are rebuilt.
      set{ m_angle = Auxi_Common.LimitedRadian( value );
            ptC = ptM.PointToPoint( m_angle + Math.PI, m_radiusCurvature ); 
            CalcMainPoints();
            DefineCover();
          }
   }

   /// <summary>
   /// Uses the mirror equation with focal length R / 2: d_image = 1 / (1/f − 1/d_object), h_image =
   /// −h_object·d_image / d_object. With R = 200 (f = 100), d_object = 300 and h_object = 20:
   /// d_image = 150 and h_image = −10.
   /// </summary>
   public bool  ImageByEquations( float d_object, float h_object, out float d_image, out float h_image )
    // Calculate height and distance of the image
    // RETURN : the image is real ( image at the same side as the object, its height and distace < 0 ) 
    //          or virtual ( its height and distance > 0 , i.e. an observer sees it at the opposite side as the object )
    // d    : distance of screen from object (point M), OUTPUT: image distance
    // h    : height of screen, OUTPUT: image hieght
   {
    bool isRealImage = true;
    double focLen = m_radiusCurvature / 2; // for tangent rays
    // Exact float equality: only an object exactly at the focus takes this branch, which returns
    // false with large sentinel values; every other distance returns true.
    if ( d_object == (float)focLen ) 
      {
       d_image = -100000;   // for the graph
       h_image = 100000;   
       isRealImage = false;
      }
    else
      {
       d_image = (float)( 1 / ( 1 / focLen - 1 / d_object ) );
       h_image = (float)( - h_object * d_image / d_object );       
      }
    return isRealImage;
   }

   // Color and penstyle for description
   public Color  Color_Body  { get{ return m_brush.Color; } set{ m_brush.Color = value; } }

   /// <summary>
   /// The setter copies colour, width and dash style into the existing pen instead of keeping the
   /// passed pen.
   /// </summary>
   public Pen  PenAuxiLines  
    { 
     get{ return m_penAuxiLines; } 
     set{ m_penAuxiLines.Color = value.Color;
          m_penAuxiLines.Width = value.Width;
          m_penAuxiLines.DashStyle = value.DashStyle;
        }
    }
   public Color  Color_AuxiLines  { get{ return m_penAuxiLines.Color; } set{ m_penAuxiLines.Color = value; } }

  #region  ===== Selecting the displayed points =====

   #region  ===== Auxiliary Lines =====

  /// <summary>
  /// Write-only switch for all three auxiliary lines at once.
  /// </summary>
  public bool ShowAuxiLines_All
   { set{ bShow_Axis = value; bShow_LinesToEnds = value; bShow_Chord = value; } }

  public bool ShowAxis  { get{ return bShow_Axis; } set{ bShow_Axis = value; } }
  public bool Show_LinesToEnds { get{ return bShow_LinesToEnds; } set{ bShow_LinesToEnds = value; } }
  public bool Show_Chord  { get{ return bShow_Chord; } set{ bShow_Chord = value; } }

  /// <summary>
  /// Rebuilds the cover because node 2 gets a non-zero size only when this flag and Reconfigurable
  /// are both true.
  /// </summary>
  public bool SagittaDirectChange  { get{ return bSagittaDirectChange; } set{ bSagittaDirectChange = value; DefineCover(); } }

   #endregion // Auxiliary Lines

  /// <summary>
  /// Write-only switch for all nine point marks.
  /// </summary>
  public bool ShowMarks_All   
  { set{ bShow_markA = bShow_markB = bShow_markC = bShow_markE = bShow_markF = bShow_markG = 
         bShow_markH = bShow_markM = bShow_markN = value; } }

  public bool ShowMark_A  { get{ return bShow_markA; } set{ bShow_markA = value; } }
  public bool ShowMark_B  { get{ return bShow_markB; } set{ bShow_markB = value; } }
  public bool ShowMark_C  { get{ return bShow_markC; } set{ bShow_markC = value; } }
  public bool ShowMark_E  { get{ return bShow_markE; } set{ bShow_markE = value; } }
  public bool ShowMark_F  { get{ return bShow_markF; } set{ bShow_markF = value; } }
  public bool ShowMark_G  { get{ return bShow_markG; } set{ bShow_markG = value; } }
  public bool ShowMark_H  { get{ return bShow_markH; } set{ bShow_markH = value; } }
  public bool ShowMark_M  { get{ return bShow_markM; } set{ bShow_markM = value; } }
  public bool ShowMark_N  { get{ return bShow_markN; } set{ bShow_markN = value; } }

  /// <summary>
  /// Write-only switch for all nine point names.
  /// </summary>
  public bool ShowNames_All   // POINT NAMESD   
  { set{ bShow_nameA = bShow_nameB = bShow_nameC = bShow_nameE = bShow_nameF = bShow_nameG = 
         bShow_nameH = bShow_nameM = bShow_nameN = value; } }

  public bool ShowName_A  { get{ return bShow_nameA; } set{ bShow_nameA = value; } }
  public bool ShowName_B  { get{ return bShow_nameB; } set{ bShow_nameB = value; } }
  public bool ShowName_C  { get{ return bShow_nameC; } set{ bShow_nameC = value; } }
  public bool ShowName_E  { get{ return bShow_nameE; } set{ bShow_nameE = value; } }
  public bool ShowName_F  { get{ return bShow_nameF; } set{ bShow_nameF = value; } }
  public bool ShowName_G  { get{ return bShow_nameG; } set{ bShow_nameG = value; } }
  public bool ShowName_H  { get{ return bShow_nameH; } set{ bShow_nameH = value; } }
  public bool ShowName_M  { get{ return bShow_nameM; } set{ bShow_nameM = value; } }
  public bool ShowName_N  { get{ return bShow_nameN; } set{ bShow_nameN = value; } }

  /// <summary>
  /// Changing the font also recomputes shiftLetters from a measured "W", so labels keep their
  /// distance from the points.
  /// </summary>
  public Font  Font_PointNames    
   { 
    set{ fntPointNames = value; SizeF sz = Auxi_Geometry.String_Measure( m_form, "W", fntPointNames );
         shiftLetters = (double)Math.Max( sz.Height, sz.Width ) * 0.7;
       }
    get{ return fntPointNames; } 
   }

  public Color  Color_PointNames   
   { set{ clrPointNames = value; } get{ return clrPointNames; }  }

  public Color  Color_PointMarks   
   { set{ clrPointMarks = value; } get{ return clrPointMarks; }  }

  public Color  Color_ReflectiveSide   
   { set{ penReflectiveSide.Color = value; } get{ return penReflectiveSide.Color; }  }

  #endregion // Selecting the displayed points

  #region  ===== Mouse management =====

   #region  ===== Auxiliary procedures =====

  /// <summary>
  /// Returns the point nearest to pt on the arc of radius rCursor around C that Press limited to
  /// angleStart_moveAllowed_Deg … + angleArc_moveAllowed_Deg; Press must have set these fields for
  /// the current edge node.
  /// </summary>
  public PointF  NearestPointOnAllowedArc( PointF pt )
  { 
    PointF pt1, pt2;   // Nearest point and point on the arc
    PointOfSegment poIn;
    Auxi_Geometry.Distance_PointArc(
     pt, ptC, Convert.ToSingle( rCursor ), angleStart_moveAllowed_Deg, angleArc_moveAllowed_Deg,
     out pt2, out poIn, out pt1
    );
    return pt1;
   }

   #endregion // Auxiliary procedures

  /// <summary>
  /// Rebuilds the cover because the sizes of the edge, sagitta and axis nodes depend on this flag.
  /// </summary>
  public bool  Reconfigurable  { set{ bReconfigurable = value; DefineCover(); } get{ return bReconfigurable; } }
  public bool  Rotatable  { set{ bRotatable = value; } get{ return bRotatable; } }

  /// <summary>
  /// Press calls this first, so MoveToSavedPosition restores the state from before the last press.
  /// </summary>
  public void  SavePosition()
   {   // Used when moving
    ptC_previous = ptC;
    radius_previous = m_radiusCurvature;
    thickness_previous = m_thickness;
    angle_previous = m_angle;
    alpha_previous = alpha;
   }

  public void  MoveToSavedPosition()
   {           // Used if an error occurs
    ptC = ptC_previous;
    m_radiusCurvature = radius_previous;
    m_thickness = thickness_previous;
    m_angle = angle_previous;
    alpha = alpha_previous;
    CalcMainPoints();
    // Diameter and sagitta are not saved, so they are measured again from the restored A, B, H and
    // M.
    m_diameter = Auxi_Geometry.Distance( ptA, ptB );
    m_sagitta = Auxi_Geometry.Distance( ptH, ptM );
    DefineCover();
   }

  /// <summary>
  /// Opens the dialog only when no tuning form is referenced; the dialog receives this mirror
  /// through InitParams, and onChanged, if given, is attached to its Changed event.
  /// </summary>
  public void  ParametersDialog( Form formOwner, EventHandler onChanged, Point ptScreen )   
   {
    if ( TuningForm == null )
    {
     Form_Tuning_Mirror_Concave setform = new Form_Tuning_Mirror_Concave( ptScreen ); 
     setform.Owner = formOwner;
     setform.InitParams( this );
     if ( onChanged != null ) setform.Changed += new EventHandler( onChanged.Invoke );
     setform.Show();
    }
   }

  public Form_Tuning_Mirror_Concave TuningForm { set{ formSetParams = value; } get{ return formSetParams; } }

  /// <summary>
  /// Closes the referenced dialog if one exists; the reference itself is not cleared here.
  /// </summary>
  public void CloseTuningForm() { if ( formSetParams != null ) formSetParams.Close(); }

  #endregion // Mouse management

  #region  ===== Describing =====

  /// <summary>
  /// Fills the body, draws the reflective arc, then marks, names and auxiliary lines, each
  /// controlled by its own flag.
  /// </summary>
  public void Draw( Graphics grfx )
  {
   float radius = Convert.ToSingle( m_radiusCurvature );
   RectangleF rc = new RectangleF( 
    ptC.X - radius, ptC.Y - radius, 2 * radius, 2 * radius 
   );

   // Outer bounding square of the circle of radius R + thickness, used for the outer arc.
   float radOuter = (float)( m_radiusCurvature + m_thickness );
   RectangleF rcOuter = new RectangleF( 
    ptC.X - radOuter, ptC.Y - radOuter, 2 * radOuter, 2 * radOuter 
   );

   // Body of the mirror   
   GraphicsPath gp = new GraphicsPath(); 

    // In this method ANGLES ARE GIVEN IN DEGREES and count CLOCKWISE 
    // starting with a 3 o'clock position.

    gp.AddArc( // move 1 -> 2       
     rc, 
     - Convert.ToSingle( Auxi_Convert.RadianToDegree( m_angle + alpha ) ),   // n.b.: ->  For correctly replacing the Canvas arc  
     Convert.ToSingle( Auxi_Convert.RadianToDegree( 2 * alpha ) )      // the angle is given with a reverse sign
    );
    // The inner arc above runs from A to B, so the path continues with edge B→E, the outer arc
    // from E back to G with a negative sweep, and edge G→A, which closes the band.
    gp.AddLine( ptB, ptE );
    // 2 -> 99
    gp.AddArc( // move 99 -> 4
     rcOuter, 
     - Convert.ToSingle( Auxi_Convert.RadianToDegree( m_angle - alpha ) ),
     Convert.ToSingle( Auxi_Convert.RadianToDegree( - 2 * alpha ) )
    );
    gp.AddLine( ptG, ptA );
    // 4 -> 1
    gp.CloseFigure();
    grfx.FillPath( m_brush, gp );  // Brush
    
    // The path is not reused; the reflective arc is drawn directly with the same angles as the
    // inner arc of the body.
    gp.Reset();  // Reflective surface
    grfx.DrawArc( penReflectiveSide, rc, 
     - Convert.ToSingle( Auxi_Convert.RadianToDegree( m_angle + alpha ) ),
     Convert.ToSingle( Auxi_Convert.RadianToDegree( 2 * alpha ) ) );       

    // Markers of dashed points
    if ( bShow_markA ) grfx.FillCircle( ptA, 2, clrPointMarks );
    // Each mark is a filled circle of radius 2 in clrPointMarks.
    if ( bShow_markB ) grfx.FillCircle( ptB, 2, clrPointMarks );
    if ( bShow_markC ) grfx.FillCircle( ptC, 2, clrPointMarks );
    if ( bShow_markE ) grfx.FillCircle( ptE, 2, clrPointMarks );
    if ( bShow_markF ) grfx.FillCircle( ptF, 2, clrPointMarks );
    if ( bShow_markG ) grfx.FillCircle( ptG, 2, clrPointMarks );
    if ( bShow_markH ) grfx.FillCircle( ptH, 2, clrPointMarks );
    if ( bShow_markM ) grfx.FillCircle( ptM, 2, clrPointMarks );
    if ( bShow_markN ) grfx.FillCircle( ptN, 2, clrPointMarks );

    // Point Names
    if ( bShow_nameA ) grfx.Text( "A", fntPointNames, 0, clrPointNames,
      ptA.PointToPoint( ptC.Angle( ptA ) + Math.PI / 2, shiftLetters ), TextBasis.M
    );
    // Labels A and B are pushed off sideways from their rays (A by +π/2, B by −π/2), so they sit
    // beyond the ends of the arc.
    if ( bShow_nameB ) grfx.Text( "B", fntPointNames, 0, clrPointNames,  
      ptB.PointToPoint( ptC.Angle( ptB ) - Math.PI / 2, shiftLetters ), TextBasis.M
    );
    if ( bShow_nameC ) grfx.Text( "C", fntPointNames, 0, clrPointNames, 
      ptC.PointToPoint( m_angle - Math.PI / 2, shiftLetters ), TextBasis.M );
    if ( bShow_nameE ) grfx.Text( "E", fntPointNames, 0, clrPointNames, 
      ptE.PointToPoint( m_angle, shiftLetters ), TextBasis.M );
    if ( bShow_nameF ) grfx.Text( "F", fntPointNames, 0, clrPointNames, 
      ptF.PointToPoint( m_angle - Math.PI / 2, shiftLetters ), TextBasis.M );
    if ( bShow_nameG ) grfx.Text( "G", fntPointNames, 0, clrPointNames, 
      ptG.PointToPoint( m_angle, shiftLetters ), TextBasis.M );
    if ( bShow_nameH ) grfx.Text( "H", fntPointNames, 0, clrPointNames, 
      ptH.PointToPoint( m_angle + 3 * Math.PI / 4, shiftLetters ), TextBasis.M );
    if ( bShow_nameM ) grfx.Text( "M", fntPointNames, 0, clrPointNames, 
      ptM.PointToPoint( m_angle - 3 * Math.PI / 4, shiftLetters ), TextBasis.M );
    if ( bShow_nameN ) grfx.Text( "N", fntPointNames, 0, clrPointNames, 
      ptN.PointToPoint( m_angle - Math.PI / 4, shiftLetters ), TextBasis.M );

    // Lines to ends
    if ( bShow_LinesToEnds ) 
    { 
     // Rays from the centre to the outer ends G and E.
     grfx.DrawLine( m_penAuxiLines, ptC, ptG ); 
     grfx.DrawLine( m_penAuxiLines, ptC, ptE ); 
    } 
    // Axis    
    if ( bShow_Axis ) grfx.DrawLine( m_penAuxiLines, ptN, ptN.PointToPoint( 
             m_angle + Math.PI, m_thickness + m_radiusCurvature ) 
          ); 
    // Chord
    if ( bShow_Chord ) grfx.DrawLine( m_penAuxiLines, ptA, ptB ); 
 }

  /// <summary>
  /// Extends RectAround with the points and with the label boxes that are shown; each label box is
  /// computed from the size of "W" at the same offset Draw uses.
  /// </summary>
  public RectangleF RectAround_withAuxi()
   {
    RectangleF rect = RectAround;
    SizeF sz = Auxi_Geometry.String_Measure( m_form, "W", fntPointNames );

    // The axis and the lines to the ends run between basic points, so the box of all basic points
    // covers them.
    if ( ShowAxis || Show_LinesToEnds ) 
            rect = RectangleF.Union( rect, Auxi_Geometry.RectangleAroundPoints( BasicPoints ) );

    if ( bShow_nameA ) rect = RectangleF.Union( rect, Auxi_Geometry.RectangleAroundPoints(
      Auxi_Geometry.TextGeometry( sz, 0, 
      ptA.PointToPoint( ptC.Angle( ptA ) + Math.PI / 2, shiftLetters ), TextBasis.M ) 
     ) );
    if ( bShow_nameB ) rect = RectangleF.Union( rect, Auxi_Geometry.RectangleAroundPoints(
     Auxi_Geometry.TextGeometry( sz, 0, 
      ptB.PointToPoint( ptC.Angle( ptB ) - Math.PI / 2, shiftLetters ), TextBasis.M ) 
    ) );
    if ( bShow_nameC ) rect = RectangleF.Union( rect, Auxi_Geometry.RectangleAroundPoints(
     Auxi_Geometry.TextGeometry( sz, 0, 
      ptC.PointToPoint( m_angle - Math.PI / 2, shiftLetters ), TextBasis.M )  
     ) );
    if ( bShow_nameE ) rect = RectangleF.Union( rect, Auxi_Geometry.RectangleAroundPoints(
     Auxi_Geometry.TextGeometry( sz, 0, 
      ptE.PointToPoint( m_angle, shiftLetters ), TextBasis.M ) 
     ) );
    if ( bShow_nameF ) rect = RectangleF.Union( rect, Auxi_Geometry.RectangleAroundPoints(
     Auxi_Geometry.TextGeometry( sz, 0, 
      ptF.PointToPoint( m_angle - Math.PI / 2, shiftLetters ), TextBasis.M ) 
     ) );
    if ( bShow_nameG ) rect = RectangleF.Union( rect, Auxi_Geometry.RectangleAroundPoints(
     Auxi_Geometry.TextGeometry( sz, 0, 
      ptG.PointToPoint( m_angle, shiftLetters ), TextBasis.M ) 
     ) );
    if ( bShow_nameH ) rect = RectangleF.Union( rect, Auxi_Geometry.RectangleAroundPoints(
     Auxi_Geometry.TextGeometry( sz, 0, 
      ptH.PointToPoint( m_angle + 3 * Math.PI / 4, shiftLetters ), TextBasis.M ) 
     ) );
    if ( bShow_nameM ) rect = RectangleF.Union( rect, Auxi_Geometry.RectangleAroundPoints(
     Auxi_Geometry.TextGeometry( sz, 0, 
      ptM.PointToPoint( m_angle - 3 * Math.PI / 4, shiftLetters ), TextBasis.M )  
     ) );
    if ( bShow_nameN ) rect = RectangleF.Union( rect, Auxi_Geometry.RectangleAroundPoints(
     Auxi_Geometry.TextGeometry( sz, 0, 
      ptN.PointToPoint( m_angle - Math.PI / 4, shiftLetters ), TextBasis.M )  
     ) );
    return rect;
   }
   
  #endregion // Describing

  #region ===== Covering =====

   /// <summary>
   /// MouseTraced is switched off while the cursor is jumped to pt and switched back on afterwards;
   /// pt is converted to screen coordinates from the tab page when one is set, otherwise from the
   /// form.
   /// </summary>
   private void AdjustCursorPosition( PointF pt )
   {
    m_supervisor.MouseTraced = false;
    if ( m_tabpage != null ) Cursor.Position = m_tabpage.PointToScreen( Point.Round( pt ) );
    else Cursor.Position = m_form.PointToScreen( Point.Round( pt ) );
    m_supervisor.MouseTraced = true;
   }
   
   public override void DefineCover()
    {
     // Edge, axis and sagitta nodes get a width of 3 only when the item is reconfigurable; with 0
     // they cannot be caught.
     float nodeMove = bReconfigurable ? 3 : 0;
     double radOuter = m_radiusCurvature + m_thickness;
     
     // Nodes 0 and 1 are strips along the edges A–G and B–E, 2 a circle at M, 3 the strip M–N; 4
     // and 5 are rectangles, 2·radOuter long and radOuter deep, lying beyond the lines C–G and
     // C–E; 6 is the inner circle; 7 is the whole outer circle. Nodes 4, 5 and 6 are transparent
     // and cover the parts of circle 7 outside the band.
     CoverNode [] nodes = new CoverNode[]
     { 
      new CoverNode( //    0    MOVING EDGE POINT A       
       0, ptA, ptG, nodeMove ), 
      new CoverNode( //    1    MOVING EDGE POINT B
       1, ptB, ptE, nodeMove ), 
      new CoverNode( //    2    MOVING MIDDLE POINT M - > SAGITTA
       Node_ptM, ptM, ( bReconfigurable && bSagittaDirectChange ) ? nodeMove : 0f ),
      new CoverNode( //    3    LINE OF SYMMETRY
       3, ptM, ptN, nodeMove ),

      new CoverNode( //    4    Outer arc
       4,
       new PointF [] { 
         ptG,
         ptG.PointToPoint( m_angle + alpha + Math.PI/2, radOuter ),    // perpendicular
         ptC.PointToPoint( m_angle + alpha + 3 * Math.PI/4, radOuter * Math.Sqrt(2) ),    // intermediate midpoint
         ptC.PointToPoint( m_angle + alpha - Math.PI, radOuter )       // perpendicular
       }, Behaviour.Transparent 
      ),
      new CoverNode( //    5    Inner arc
       5,
       new PointF [] { 
         ptE,
         ptC.PointToPoint( m_angle - alpha - Math.PI, radOuter ),       // perpendicular
         ptC.PointToPoint( m_angle - alpha - 3 * Math.PI/4, radOuter * Math.Sqrt(2) ), // intermediate midpoint
         ptE.PointToPoint( m_angle - alpha - Math.PI/2, radOuter )    // perpendicular
       }, Behaviour.Transparent 
      ),

      new CoverNode( //    6    CENTER of the circle
      6, ptC, m_radiusCurvature, Behaviour.Transparent ),

      new CoverNode( //    7    ALL THE OBJECT
      7, ptC, Convert.ToSingle( radOuter ), 
                  Movable ? Cursors.SizeAll : Cursors.NoMove2D ) }
     ;
     cover = new Cover( nodes ); 
     // With TransparentForMover every node, including the whole-object circle, is made
     // transparent.
     if ( TransparentForMover ) cover.SetBehaviour( Behaviour.Transparent ); 
    } 
  
  /// <summary>
  /// Sets up the limits that MoveNode uses for the node pressed: the allowed arc for edges, the
  /// allowed segment for M and for the axis, or the rotation offset for a right press.
  /// </summary>
  public void Press( Point ptMouse, MouseButtons catcher, int iNode )
   {
    SavePosition();  
    ptPressed = ptMouse;        

    if ( catcher == MouseButtons.Left )
    {     
     // Half the current chord, used for the sagitta and axis limits below.
     double halfDiameter = m_diameter / 2;
     if ( iNode == 0 || iNode == 1 )
     {      
      // deltaAngle is the half-opening at which the sagitta equals minSagitta: with R = 200,
      // sqrt(8·392) / 200 = 0.28, so about 16.26°.
      double deltaAngle = Math.Asin( Math.Sqrt( minSagitta * ( 2 * m_radiusCurvature - minSagitta ) ) / m_radiusCurvature );  
      // An edge may move from that angle up to 90° off the axis: with R = 200 the arc spans 90 −
      // 16.26 = 73.74°, so the chord stays between the 8-pixel sagitta and a half circle.
      angleArc_moveAllowed_Deg = 90 - Auxi_Convert.RadianToDegree( deltaAngle );
      if ( iNode == 0 ) 
         {
          // The press point is projected onto the edge strip, and its distance from C becomes the
          // radius of the arc the cursor is held on.
          ptPressed = Auxi_Geometry.NearestPointOnSegment( ptMouse, ptA, ptG );
          rCursor = ptC.Distance( ptPressed );
          angleStart_moveAllowed_Deg = Auxi_Convert.RadianToDegree( m_angle + deltaAngle );
         }
      else
         {  
          ptPressed = Auxi_Geometry.NearestPointOnSegment( ptMouse, ptB, ptE );
          rCursor = ptC.Distance( ptPressed );    
          // For B the arc starts at 90° below the axis and runs up to m_angle − deltaAngle,
          // mirroring the range of A.
          angleStart_moveAllowed_Deg = Auxi_Convert.RadianToDegree( m_angle -  Math.PI/2 );
         }
     }
     else if ( iNode == Node_ptM ) 
     {
      ptPressed = ptM;          
      // M may slide along the axis from H by minSagitta up to half the diameter; at the far end
      // the sagitta equals h and the arc is a half circle.
      ptEndIn = ptH.PointToPoint( m_angle, minSagitta );
      ptEndOut = ptH.PointToPoint( m_angle, halfDiameter );
     }
     else if ( iNode == 3 )
     {
      ptPressed = Auxi_Geometry.NearestPointOnSegment( ptMouse, ptM, ptN );
      // Keeps the offset between M and the grab point, so M follows the cursor without jumping.
      horShift = ptM.Distance( ptPressed );       
      ptEndIn = ptC.PointToPoint( m_angle, halfDiameter + horShift );    
      // radEnd is the radius at which the current chord has sagitta minSagitta, R = (h²/s + s)/2;
      // with h = 120, (1800 + 8)/2 = 904. The axis segment therefore spans radii from h (a half
      // circle) to 904.
      double radEnd = ( halfDiameter * halfDiameter / minSagitta + minSagitta ) / 2;   
      ptEndOut = ptC.PointToPoint( m_angle, radEnd +  horShift );    
     }
     // The cursor is moved onto the exact grab point so later moves start from there.
     AdjustCursorPosition( ptPressed );
    }
    else if ( catcher == MouseButtons.Right && bRotatable ) 
    {
     double angleToMouse = ptM.Angle( ptMouse );            
     // Offset of the mouse direction from the axis, limited to [−π, π]; MoveNode subtracts it so
     // the mirror does not jump when rotation starts.
     compensation = Auxi_Common.LimitedRadian( angleToMouse - m_angle );  
    }
   }
              
  /// <summary>
  /// Shifts all nine points by the same integer offset; radius, angle and alpha stay unchanged.
  /// </summary>
  public override void Move( int dx, int dy )
  {
    Size sz = new Size( dx, dy );
    ptC += sz; 
    ptA += sz;
    ptB += sz;
    ptH += sz;
    ptM += sz;
    ptG += sz;
    ptE += sz;
    ptN += sz;
    ptF += sz;   
  }
  
  /// <summary>
  /// Returns true only for a whole-object drag or a rotation; reshaping an edge, M or the axis
  /// returns false even though the geometry changes.
  /// </summary>
  public override bool MoveNode( 
     int iNode, int dx, int dy, Point ptMouse, MouseButtons catcher )
  { 
   bool isMoved = false;
   PointF ptNear;
   double halfDiameter, angleCursorAroundCenter;
   // Outer radius with the radius as it was before this move; the sagitta branch recomputes it
   // after changing the radius.
   double radOuter = m_radiusCurvature + m_thickness;

    if ( catcher == MouseButtons.Left )
    {

      if ( iNode == 0 )
      {
       // The cursor is held on the allowed arc and A takes the cursor's angle around C; C, the
       // radius, M and N stay fixed.
       ptNear = NearestPointOnAllowedArc( ptMouse );
       AdjustCursorPosition( ptNear );
       angleCursorAroundCenter = ptC.Angle( ptNear );
       ptA = ptC.PointToPoint( angleCursorAroundCenter, m_radiusCurvature );

       // The chord is twice the distance from the new A to the axis segment C–M, and the foot of
       // that perpendicular becomes H.
       m_diameter = 2 * Auxi_Geometry.Distance_PointSegment( ptA, ptC, ptM, out ptH );
       m_sagitta = ptM.Distance( ptH );

        halfDiameter = m_diameter / 2;
        // alpha is re-derived from the new half chord, then B, G and E are placed symmetrically
        // about the axis.
        alpha = Math.Asin( halfDiameter / m_radiusCurvature );

       ptB = ptC.PointToPoint( m_angle - alpha, m_radiusCurvature );
       ptG = ptC.PointToPoint( m_angle + alpha, radOuter );
       ptE = ptC.PointToPoint( m_angle - alpha, radOuter );
      }

      else if ( iNode == 1 )
      {
       ptNear = NearestPointOnAllowedArc( ptMouse );
       AdjustCursorPosition( ptNear );
       angleCursorAroundCenter = ptC.Angle( ptNear );
       // Same as for A, with B driving the chord and A rebuilt from the new alpha.
       ptB = ptC.PointToPoint( angleCursorAroundCenter, m_radiusCurvature ); 

       m_diameter = 2 * Auxi_Geometry.Distance_PointSegment( ptB, ptC, ptM, out ptH );
       m_sagitta = ptM.Distance( ptH );

       halfDiameter = m_diameter / 2;
       alpha = Math.Asin( halfDiameter / m_radiusCurvature );
 
       ptA = ptC.PointToPoint( m_angle + alpha, m_radiusCurvature );
       ptG = ptC.PointToPoint( m_angle + alpha, radOuter );
       ptE = ptC.PointToPoint( m_angle - alpha, radOuter );
      }

      else if ( iNode == Node_ptM )
      {
       // M slides on the segment set in Press; H and the chord stay fixed, so the radius and
       // centre follow from the new sagitta.
       ptM = ptNear = Auxi_Geometry.NearestPointOnSegment( ptMouse, ptEndIn, ptEndOut );
       AdjustCursorPosition( ptNear );
            
       m_sagitta = ptM.Distance( ptH );
       halfDiameter = m_diameter / 2;
       // R = (h²/s + s)/2; with h = 120 and s = 40 it gives (360 + 40)/2 = 200, and with s = h =
       // 120 it gives 120, a half circle.
       m_radiusCurvature = ( halfDiameter * halfDiameter / m_sagitta + m_sagitta ) / 2;
       radOuter = m_radiusCurvature + m_thickness;       
       // C is placed behind the new M and F is recomputed; A, B and H keep their positions because
       // the chord is unchanged.
       ptC = ptM.PointToPoint( m_angle + Math.PI, m_radiusCurvature );
       ptF = ptC.Middle( ptM );
       
       alpha = Math.Asin( halfDiameter / m_radiusCurvature );
       ptG = ptC.PointToPoint( m_angle + alpha, radOuter );
       ptE = ptC.PointToPoint( m_angle - alpha, radOuter );
       // The outer arc points are rebuilt from the new centre and radius.
       ptN = ptC.PointToPoint( m_angle, radOuter );
 
      }
      else if ( iNode == 3 )
      {
       ptNear = Auxi_Geometry.NearestPointOnSegment( ptMouse, ptEndIn, ptEndOut );
       AdjustCursorPosition( ptNear );
   
       // The cursor point is moved back by horShift to get M; C stays fixed, so the new radius is
       // just the distance C–M.
       ptM = ptNear.PointToPoint( m_angle + Math.PI, horShift );
       m_radiusCurvature = ptC.Distance( ptM );   
       halfDiameter = m_diameter / 2;
       // The diameter stays unchanged, alpha follows from the new radius, and CalcMainPoints
       // rebuilds every point before the sagitta is measured from the new H.
       alpha = Math.Asin( halfDiameter / m_radiusCurvature );
       CalcMainPoints();
       m_sagitta = ptH.Distance( ptM );
      }
      else if ( Movable ) { Move( dx, dy ); isMoved = true; }
      else AdjustCursorPosition( ptPressed );
    }
    else if ( catcher == MouseButtons.Right ) 
     {      
       if ( Rotatable )
            {
             // Rotation is around M: the axis takes the mouse direction from M minus the offset
             // stored by Press, and C is placed behind M again.
             double angleCursorAroundMiddlePoint = ptM.Angle( ptMouse );  
             m_angle = angleCursorAroundMiddlePoint - compensation;            
             ptC = ptM.PointToPoint( m_angle + Math.PI, m_radiusCurvature );
             CalcMainPoints();
             isMoved = true; 
            }
       else AdjustCursorPosition( ptPressed );      
     }
      
   return isMoved;   
  }

  #endregion // Covering

  #region  ===== Input/Output in a registry =====

    /// <summary>
    /// Writes 58 strings: version; M; radius; diameter; angle in radians; body ARGB; thickness;
    /// three line flags; aux pen ARGB, width and dash; reflective ARGB; nine mark flags and their
    /// ARGB; nine name flags and their ARGB; font name, size and style; five mode flags. Any
    /// exception is swallowed.
    /// </summary>
    public void IntoRegistry( RegistryKey regkey,  string strAdd ) 
   {
    try
    {
    regkey.SetValue( 
     nameMain + strAdd,
     new string[] { 
      m_version.ToString(), 
      ptM.X.ToString(), 
      ptM.Y.ToString(), 
      m_radiusCurvature.ToString(),
      m_diameter.ToString(), 
      m_angle.ToString(), 

      Color_Body.A.ToString(), Color_Body.R.ToString(), Color_Body.G.ToString(), 
         Color_Body.B.ToString(), 
      Thickness.ToString(), 

      bShow_Axis.ToString(),
      bShow_LinesToEnds.ToString(),
      bShow_Chord.ToString(),
      m_penAuxiLines.Color.A.ToString(),
      m_penAuxiLines.Color.R.ToString(),
      m_penAuxiLines.Color.G.ToString(),
      m_penAuxiLines.Color.B.ToString(),
      m_penAuxiLines.Width.ToString(),
      ( (int) m_penAuxiLines.DashStyle ).ToString(),

      Color_ReflectiveSide.A.ToString(), Color_ReflectiveSide.R.ToString(),
      Color_ReflectiveSide.G.ToString(), Color_ReflectiveSide.B.ToString(),

      bShow_markA.ToString(),
      bShow_markB.ToString(),
      bShow_markC.ToString(),
      bShow_markE.ToString(),
      bShow_markF.ToString(),
      bShow_markG.ToString(),
      bShow_markH.ToString(),
      bShow_markM.ToString(),
      bShow_markN.ToString(),
      clrPointMarks.A.ToString(),
      clrPointMarks.R.ToString(),
      clrPointMarks.G.ToString(),
      clrPointMarks.B.ToString(),  

      bShow_nameA.ToString(),
      bShow_nameB.ToString(),
      bShow_nameC.ToString(),
      bShow_nameE.ToString(),
      bShow_nameF.ToString(),
      bShow_nameG.ToString(),
      bShow_nameH.ToString(),
      bShow_nameM.ToString(),
      bShow_nameN.ToString(), 
      clrPointNames.A.ToString(),
      clrPointNames.R.ToString(),
      clrPointNames.G.ToString(),
      clrPointNames.B.ToString(),  

      fntPointNames.Name,
      fntPointNames.SizeInPoints.ToString(),
      ( (int) fntPointNames.Style ).ToString(),
      SagittaDirectChange.ToString(),
      Reconfigurable.ToString(),
      Rotatable.ToString(),   
      Movable.ToString(),
      TransparentForMover.ToString() 
     },
     RegistryValueKind.MultiString );
    } catch {};
   }

   public static Mirror_Concave FromRegistry( Form frm, Mover mvr, RegistryKey regkey, string strAdd )
   {
     try
    {
    // Reads the multi-string value written by IntoRegistry; a missing value or a wrong type ends
    // in the null branches.
    string [] str = (string [])regkey.GetValue( nameMain + strAdd );

    // The data is used only with a form and a mover, exactly 58 strings and version 801; anything
    // else returns null.
    if ( frm != null && mvr != null && str != null && str.Length == 58 && Convert.ToInt32( str [0] ) == 801 ) 
    {
     // The stored angle is in radians and the constructor takes degrees, hence the conversion; the
     // constructor clamps the stored radius and diameter again.
     Mirror_Concave mirror = new Mirror_Concave( frm, mvr, 
      Auxi_Convert.ToPointF( str, 1 ),  
      Convert.ToDouble( str [3] ), Convert.ToDouble( str [4] ), 
      Auxi_Convert.RadianToDegree( Convert.ToDouble( str [5] ) ),     
      Auxi_Convert.ToColor( str, 6 ) );

     if ( mirror != null )
     {      
       // Goes through the Thickness setter, so a stored value outside [10, 30] leaves the default
       // of 20.
       mirror.Thickness  =  Convert.ToDouble( str [10] );
       mirror.ShowAxis = Convert.ToBoolean( str[11] );
       mirror.Show_LinesToEnds  = Convert.ToBoolean( str [12] );
       mirror.Show_Chord = Convert.ToBoolean( str[13] );
       // Pen fields start at index 14: ARGB, width and dash style, matching the layout written by
       // IntoRegistry.
       mirror.PenAuxiLines  = Auxi_Convert.ToPen( str, 14 );
       mirror.Color_ReflectiveSide  = Auxi_Convert.ToColor( str, 20 );
       mirror.ShowMark_A  = Convert.ToBoolean( str [24] );
       mirror.ShowMark_B  = Convert.ToBoolean( str [25] ); 
       mirror.ShowMark_C  = Convert.ToBoolean( str [26] );
       mirror.ShowMark_E  = Convert.ToBoolean( str [27] );
       mirror.ShowMark_F  = Convert.ToBoolean( str [28] ); 
       mirror.ShowMark_G  = Convert.ToBoolean( str [29] );
       mirror.ShowMark_H  = Convert.ToBoolean( str [30] );
       mirror.ShowMark_M  = Convert.ToBoolean( str [31] ); 
       mirror.ShowMark_N  = Convert.ToBoolean( str [32] );
       mirror.Color_PointMarks  = Auxi_Convert.ToColor( str, 33 );
       mirror.ShowName_A = Convert.ToBoolean( str[37] ); 
       mirror.ShowName_B  = Convert.ToBoolean( str [38] );
       mirror.ShowName_C  = Convert.ToBoolean( str [39] );
       mirror.ShowName_E  = Convert.ToBoolean( str [40] ); 
       mirror.ShowName_F  = Convert.ToBoolean( str [41] );
       mirror.ShowName_G  = Convert.ToBoolean( str [42] );
       mirror.ShowName_H  = Convert.ToBoolean( str [43] ); 
       mirror.ShowName_M  = Convert.ToBoolean( str [44] ); 
       mirror.ShowName_N  = Convert.ToBoolean( str [45] );
       mirror.Color_PointNames = Auxi_Convert.ToColor( str, 46 );
       // Font name, size and style start at index 50; the setter also recomputes the label offset.
       mirror.Font_PointNames = Auxi_Convert.ToFont( str, 50 );
       mirror.SagittaDirectChange = Convert.ToBoolean( str [53] );
       // Reconfigurable rebuilds the cover, so the cover reflects the flags read before it.
       mirror.Reconfigurable = Convert.ToBoolean( str [54] ); 
       mirror.Rotatable = Convert.ToBoolean( str [55] );
       mirror.Movable = Convert.ToBoolean( str [56] );
       mirror.TransparentForMover = Convert.ToBoolean( str [57] );

     } 
      return mirror;                       
    }
    else return null;
  }
   catch
   {
    // Any parse or conversion failure in the stored strings returns null instead of a partly built
    // mirror.
    return null;
   }
   }
    
  #endregion // Input/Output

  }  // Mirror_Convave
}
