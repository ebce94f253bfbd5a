/*
 * Implements an interactive triangular prism that a Mover can drag, reshape, scale and rotate, and
 * that can be saved to and loaded from the registry. Everything follows from the three vertices in
 * m_points. DefineCover turns them into grab nodes: 0–2 for the vertices, 3–5 for the sides and 6
 * for the body, and those numbers come back as iNode. Press must run before each MoveNode drag. It
 * snapshots the position and fills the shared fields that MoveNode reads: the guide segment,
 * rotation center, vertex angles, radii, scaling and compensation. The triangle type decides which
 * vertex moves keep sides equal.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

using MoveGraphLibrary;
using Microsoft.Win32;


namespace GeometricOptics {
    public class Prism_Triangle: GraphicalObject {
        private const string nameMain = "Prism_Triangle_";
        /// <summary>
        /// Format number written as entry [00] by IntoRegistry. FromRegistry accepts stored data
        /// whose number is 708 or higher.
        /// </summary>
        private int m_version = 801;        

        private System.Drawing.SolidBrush m_brush;                               // кисть заливки треугольника.

        private Form                m_form;
        private TabPage             m_tabpage;
        private Mover               m_supervisor;   

        /// <summary>
        /// Arbitrary lets vertices move freely. Isosceles keeps B on the line square to AC through
        /// its middle. Equilateral keeps all three vertices at one distance from the rotation
        /// center. Assigning it through TriangleType reshapes the points.
        /// </summary>
        private Triangle_Type            m_type;                                 // классификатор треугольника по сторонам.

        private PointF[] m_points = new PointF[3];
        private PointF[] m_points_previous = new PointF[3];                     // предыдущие координаты вершин (нужно для восстановления положения)
        /// <summary>
        /// Guide segment set by Press, from ptEndIn to ptEndOut. MoveNode projects the cursor onto
        /// it, so the inner end limits how small the shape can get, while the outer end lies 4000
        /// pixels out.
        /// </summary>
        private PointF ptEndIn;
        private PointF ptEndOut;
        /// <summary>
        /// Also the spot the cursor is sent back to when a drag is refused.
        /// </summary>
        private PointF ptPressed;                                               // точка, выбранная курсором в момент нажатия кнопки (используется во всех случаях преобразования)

        private PointF ptCenter;                                                // центр, вокруг которого происходят все вращения
        private double[] radii = new double[3];                                 // радиусы окружностей, описанных вокруг точки ptCenter для каждой из вершин.
        private double[] angleToVertex = new double[3];                         // углы между направлением на каждую вершину и осью Oх.
        private double[] compensation = new double[3];                          // для каждой из точек при нажатии на призму необходимо запоминать компенсацию угла.
        
        private double heightToB;                                               // Высота треугольника до точки Б
        private double angleToB;                                                // Угол между высотой и осью Ox
        /// <summary>
        /// Also the inner end of every drag guide, the lowest height for B when the type becomes
        /// Isosceles, and the lowest center distance when it becomes Equilateral.
        /// </summary>
        private double minSide = 20;                                            // Минимально возможная длина всех отрезков (сторон) равностороннего треугольника.
        /// <summary>
        /// Per-vertex ratio of the vertex's distance from ptCenter to the pressed side point's
        /// distance. Press sets it for side drags so that MoveNode can scale all vertices together.
        /// </summary>
        private double[] scaling = new double[3];

        /// <summary>
        /// Extra distance beyond each vertex, along the ray from the center, at which Draw places
        /// that vertex's letter. It is derived from the measured size of "W".
        /// </summary>
        private double shiftLetters;
        private Boolean bShowPointNames;
        private Boolean bResizable;
        private Boolean bReconfigurable;                                        // признак варьируемости (можно ли смещать точки, не изменяя тип треугольника)
        private Boolean bRotatable;                                             // признак вращаемости (есть у произвольного и равнобедренного треугольников)

        private Font fntPointNames;
        private Color clrPointNames;

        // CONSTRUCTORS:    //=========================================================================================================

        /// <summary>
        /// Создаёт равносторонний тругольник, вписанный в окружность, с заданным центром и радиусом.
        /// </summary>
        /// <param name="frm">таблица отрисовки</param>
        /// <param name="pt_center">координаты центра</param>
        /// <param name="radius">радиус описанной окружности</param>
        /// <param name="clr">цвет заливки</param>
        public Prism_Triangle(Form frm, Mover mvr, PointF pt_center, double radius, Color clr) {

            m_form = frm;
            m_supervisor = mvr;
            

            // A circumradius r gives an equilateral side of r·√3, so r is held at 20/√3 ≈ 11.55 or
            // more to keep each side at least minSide. A requested radius of 5 becomes about
            // 11.55, and a negative radius is taken by its absolute value.
            double minRadius = minSide / Math.Sqrt(3);                                                        // Минимальное расстояние from center to vertex.
            radius = Math.Max(minRadius, Math.Abs(radius));

            // The three directions are 2π/3 apart, which puts all vertices on the circle around
            // pt_center and makes the triangle equilateral.
            m_points[0] = Auxi_Geometry.PointToPoint(pt_center, -5 * Math.PI / 6, radius);
            m_points[1] = Auxi_Geometry.PointToPoint(pt_center, Math.PI / 2, radius);
            m_points[2] = Auxi_Geometry.PointToPoint(pt_center, -Math.PI / 6, radius);

            m_brush = new SolidBrush(clr);
            // Although the shape is equilateral, the type starts as Arbitrary, so the vertices can
            // later be dragged independently.
            m_type = Triangle_Type.Arbitrary;
            bResizable = true;
            bReconfigurable = true;
            bRotatable = true;
            bShowPointNames = false;
            fntPointNames = new Font("Times New Roman", 10);
            clrPointNames = Color.DarkGray;
            // This constructor sets the label offset to 0.6 of the larger dimension of a measured
            // "W". The vertex-based constructor uses half its height instead.
            SizeF size = Auxi_Geometry.String_Measure(m_form, "W", fntPointNames);
            shiftLetters = Math.Max(size.Height, size.Width) * 0.6;
        }
        /// <summary>
        /// Создаёт треугольник c заданными координатами углов.
        /// </summary>
        /// <param name="frm">таблица отрисовки</param>
        /// <param name="ptA">вершина A</param>
        /// <param name="ptB">вершина B</param>
        /// <param name="ptC">вершина C</param>
        /// <param name="clr">цвет заливки</param>
        public Prism_Triangle(Form frm, Mover mvr, PointF ptA, PointF ptB, PointF ptC, Color clr) {
            m_form = frm;
            m_supervisor = mvr;
            
            
            // Points are stored as given, with no check of order, size or type; the caller's order
            // decides which vertex is A, B and C.
            m_points[0] = ptA;
            m_points[1] = ptB;
            m_points[2] = ptC;

            m_brush = new SolidBrush(clr);
            m_type = Triangle_Type.Arbitrary;
            bResizable = true;
            bReconfigurable = true;
            bRotatable = true;

            bShowPointNames = false;
            fntPointNames = new Font("Times New Roman", 10);
            clrPointNames = Color.DarkGray;
            SizeF size = Auxi_Geometry.String_Measure(m_form, "W", fntPointNames);
            shiftLetters = size.Height * 0.5;
        }

        // PROPERTIES:      //=========================================================================================================
        public TabPage TabPage {
            get { return m_tabpage; }
            set { m_tabpage = value; }
        }

        public PointF RotationCenter {                                                              // центр, вокруг которого происходят все вращения
            get {
                // Crosses the bisector line from A with the one from C, which for a proper
                // triangle meets at the incircle center. When Line_Crossing reports no crossing,
                // the midpoint of AC is used instead.
                double bisectorA = Auxi_Geometry.Bisector(m_points[1], m_points[0], m_points[2]);
                double bisectorB = Auxi_Geometry.Bisector(m_points[1], m_points[2], m_points[0]);
                PointF ptCross;
                bool b = Auxi_Geometry.Line_Crossing(m_points[0], bisectorA, m_points[2], bisectorB, out ptCross);
                if (b) {
                    return ptCross;
                }
                return Auxi_Geometry.Middle(m_points[0], m_points[2]);
            }
        }

        public Triangle_Type TriangleType {                                                               // классификатор треугольника по сторонам.
            get { return m_type; }
            set {
                switch (value) {
                    case Triangle_Type.Isosceles:
                        {
                            PointF ptShift;
                            // Drops the height from B onto line AC; ptShift is its foot, so
                            // angleToB points square to AC toward B.
                            heightToB = Auxi_Geometry.Distance_PointLine(m_points[1], m_points[0], m_points[2], out ptShift);
                            angleToB = Auxi_Geometry.Angle(ptShift, m_points[1]);
                            
                            // B is moved the same distance along that direction but from the
                            // middle of AC, which makes AB equal BC. Example: A(0,0), C(100,0),
                            // B(20,50) gives height 50 and B at (50,50), with both sides about
                            // 70.7. A height below 20 is raised to 20.
                            m_points[1] = Auxi_Geometry.PointToPoint(Auxi_Geometry.Middle(m_points[0], m_points[2]), angleToB, Math.Max(heightToB, minSide));
                            DefineCover();
                            break;
                        }
                    case Triangle_Type.Equilateral:
                        {
                            // Keeps A fixed and keeps its distance from the rotation center, at
                            // least minSide. B and C are then placed 2π/3 to either side of A's
                            // direction, so all three sides become equal.
                            ptCenter = RotationCenter;
                            double radius = Math.Max(minSide, Auxi_Geometry.Distance(ptCenter, m_points[0]));
                            double angleToA = Auxi_Geometry.Angle(ptCenter, m_points[0]);
                            m_points[1] = Auxi_Geometry.PointToPoint(ptCenter, angleToA - 2 * Math.PI / 3, radius);
                            m_points[2] = Auxi_Geometry.PointToPoint(ptCenter, angleToA + 2 * Math.PI / 3, radius);
                            DefineCover();
                            break;
                        }
                    // Arbitrary leaves the points as they are.
                    default:                                                                            // case Triangle_Type.Arbitrary:
                        break;
                }
                m_type = value;
            }
        }

        public Color Color {
            get { return m_brush.Color; }
            set { m_brush.Color = value; }
        }

        public Boolean Resizable {                                        // признак возможности изменить размер без изменения формы треугольника
            get { return bResizable; }
            // Rebuilds the cover because the side strip width depends on this flag, as does the
            // vertex zone of an equilateral triangle.
            set { bResizable = value;
                  DefineCover();
            } 
        }

        public Boolean Reconfigurable {                                   // признак возможности независимо смещать точки
            get { return bReconfigurable; }
            set {
                  // Rebuilds the cover because the vertex zones of non-equilateral triangles
                  // depend on this flag.
                  bReconfigurable = value;
                  DefineCover();
            }
        }

        public Boolean Rotatable {                                        // признак возможности поворота без изменения формы засчёт перемещения одной точки
            get { return bRotatable; }
            // No cover rebuild here: the flag is read only when a right-button press or drag
            // arrives.
            set { bRotatable = value; }
        }

        public Boolean ShowPointNames {
            get { return bShowPointNames; }
            set { bShowPointNames = value; }
        }

        public Font Font_PointNames {
            get { return fntPointNames; }
            set { fntPointNames = value;
                  // Recomputes the label offset from the new font so the letters keep clear of the
                  // vertices.
                  SizeF size = Auxi_Geometry.String_Measure(m_form, "W", fntPointNames);
                  shiftLetters = Math.Max(size.Height, size.Width) * 0.6;
            }
        }

        public Color Color_PointNames {
            get { return clrPointNames; }
            set { clrPointNames = value; }
        }

        public double Angle_AC {
            // Direction from A to C as given by Auxi_Geometry.Angle. SetHorizontalBase_AC and
            // SetVerticalBase_AC choose their turn from this value.
            get { return Auxi_Geometry.Angle(m_points[0], m_points[2]); }
        }

        public double[] CornerAngles {                                                           // Углы всех вершин призмы (в градусах).
            get {
                // Order is A, B, C, each being the angle between the two sides that meet at that
                // vertex.
                double[] a = new double[]{ Auxi_Convert.RadianToDegree(Auxi_Geometry.Angle_AOB(m_points[2], m_points[0], m_points[1])),
                                       Auxi_Convert.RadianToDegree(Auxi_Geometry.Angle_AOB(m_points[0], m_points[1], m_points[2])),
                                       Auxi_Convert.RadianToDegree(Auxi_Geometry.Angle_AOB(m_points[1], m_points[2], m_points[0]))};
                return a;
            }
        }

        public double[] Sides {                                                               // длины всех сторон призмы.
            get {
                // Order is AB, BC, AC.
                double[] d = new double[3];
                d[0] = Auxi_Geometry.Distance(m_points[0], m_points[1]);
                d[1] = Auxi_Geometry.Distance(m_points[1], m_points[2]);
                d[2] = Auxi_Geometry.Distance(m_points[0], m_points[2]);
                return d;
            }
        }

        public PointF[] Vertices {                                                    // все вершины призмы, перечисленные по часовой стрелке.
            // Returns the array the triangle itself uses, not a copy, so changes made through it
            // move the vertices directly.
            get { return m_points; }
        }

        public PointF[] BorderLoop {
            get {
                // Closed outline of four points: A, B, C and then A again.
                PointF[] p = new PointF[m_points.Length + 1];
                for (int i = 0; i < m_points.Length; i++) {
                    p[i] = m_points[i];
                }
                p[p.Length - 1] = m_points[0];
                return p;
            }
        }

        public RectangleF RectAround {
            get { return Auxi_Geometry.RectangleAroundPoints(m_points); }
        }

        // METHODS:     //===========================================================================================================

        private void AnglesToVertices() {                           // Задаёт массив углов, направленных от центра ptCenter к каждой из вершин.
            
            // Recomputes the center from the current vertices, so the angles match the shape as it
            // is now. Rotate, Press and Draw (when labels are shown) all call this, overwriting
            // the shared ptCenter and angleToVertex.
            ptCenter = RotationCenter;

            for (int i = 0; i < 3; i++) {                           // (А - точка, В - центр, С - точка)
                angleToVertex[i] = Auxi_Geometry.Angle(ptCenter, m_points[i]);
            }
        }

        public void SetHorizontalBase_AC() {                    // Устанавливает горизонтальное основание призмы (отрезок AC)

            double radAngle;
            double angle = Angle_AC;
            // Picks the smaller turn that lays AC flat: within ±π/2 it turns to angle 0, otherwise
            // to ±π. Example: AC at 0.5 rad turns by −0.5 to 0. At 2.0 it turns by π−2.0 ≈ 1.14 to
            // π, and at −2.0 by −π+2.0 ≈ −1.14 to −π.
            if (-Math.PI/2 <= angle && angle <= Math.PI/2) {
                radAngle = -angle;
            }
            else if (Math.PI/2 < angle) { 
                radAngle = Math.PI - angle;
            }
            else {
                radAngle = - Math.PI - angle;
            }
            Rotate(radAngle);
        }

        public void SetVerticalBase_AC() {                      // Устанавливает вертикальное основание призмы (отрезок AC)
            double radAngle;
            double angle = Angle_AC;
            // Non-negative directions are turned to π/2 and negative ones to −π/2. Example: AC at
            // 0.3 rad turns by π/2−0.3 ≈ 1.27, while at −0.3 it turns by about −1.27.
            if (angle>= 0) {
                radAngle = Math.PI/2.0 - angle;
            }
            else {
                radAngle =  - Math.PI/2.0 - angle;
            }
            Rotate(radAngle);
        }

        public void Rotate(double angleAdd) {               // Добавляет углу поворота заданную величину. Радианы.

            // A rigid turn about the current rotation center: each vertex keeps its distance and
            // gains angleAdd on its direction. The turned triangle has the same center, so
            // repeated calls turn about one point. The call also overwrites radii and
            // angleToVertex, which a drag in progress reads.
            AnglesToVertices();

            for (int i = 0; i < 3; i++) {                           // Запоминаем расстояния каждой точки от центра поворота.
                radii[i] = Auxi_Geometry.Distance(ptCenter, m_points[i]);
            }

            for (int i = 0; i < 3; i++) {
                    m_points[i] = Auxi_Geometry.PointToPoint(ptCenter, angleToVertex[i] + angleAdd, radii[i]);     // Новые координаты каждой точки
            }
            DefineCover();
        }

        public void SavePosition() {
            // Copies all three vertices into m_points_previous. Press calls this first, so
            // MoveToSavedPosition undoes the latest drag.
            for (int i = 0; i < 3; i++) {
                m_points_previous[i].X = m_points[i].X;
                m_points_previous[i].Y = m_points[i].Y;
            }
        }

        public void MoveToSavedPosition() {
            for (int i = 0; i < 3; i++) {
                m_points[i].X = m_points_previous[i].X;
                m_points[i].Y = m_points_previous[i].Y;
            }
            // The cover is rebuilt so that the grab nodes follow the restored vertices.
            DefineCover();
        }

        public void Draw(Graphics grfx) {
            // The fill comes first so that the outline is drawn on top of it.
            grfx.FillPolygon(m_brush, m_points);                                       // заливка треугольника.
            grfx.DrawPolygon(Pens.DarkGray, m_points);                                 // контур треугольника.

            if (bShowPointNames) {
                // Refreshes ptCenter and angleToVertex from the current shape; these are the same
                // fields MoveNode reads.
                AnglesToVertices();

                for (int i = 0; i < 3; i++) {
                    // Each letter from Auxi_Common.strAlphabet is placed on the ray from the
                    // center through its vertex, shiftLetters beyond that vertex.
                    Auxi_Drawing.Text(grfx, Auxi_Common.strAlphabet[i], fntPointNames, 0.0, clrPointNames, Auxi_Geometry.PointToPoint(ptCenter, angleToVertex[i], Auxi_Geometry.Distance(ptCenter, m_points[i]) + shiftLetters), TextBasis.M);
                }
            }
        }

        private void AdjustCursorPosition(PointF pt) {
            // Tracing is switched off while the cursor jumps so the Mover does not handle the
            // programmatic move as a drag step. Coordinates are converted to screen from the tab
            // page when one is set, otherwise from the form.
            m_supervisor.MouseTraced = false;
            if (m_tabpage != null) {
                Cursor.Position = m_tabpage.PointToScreen(Point.Round(pt));
            }
            else { 
                Cursor.Position = m_form.PointToScreen(Point.Round(pt));
            }
            m_supervisor.MouseTraced = true;
        }

        public override void DefineCover() {
            // Side strips are 3 pixels wide only when resizing is allowed. Vertex circles of
            // radius 4 follow Resizable for an equilateral triangle, where a vertex drag scales
            // it, and follow Reconfigurable for other types, where a vertex drag reshapes it. A
            // disallowed grab gets size 0.
            float zoneSides = bResizable ? 3f : 0f; 
            float zoneRot = (m_type == Triangle_Type.Equilateral) ? (bResizable ? 4f : 0f) : (bReconfigurable ? 4f : 0f); 

            // Nodes 0–2 are A, B and C, nodes 3–5 are the sides AB, BC and CA, and node 6 is the
            // body polygon. Press and MoveNode branch on these exact numbers, and side node 3+i
            // spans vertex i to vertex (i+1)%3.
            CoverNode[] nodes = new CoverNode[]{
                new CoverNode(0, m_points[0], zoneRot),                           // точка А, если треугольник равносторонний, то поворот.
                new CoverNode(1, m_points[1], zoneRot),                           // точка B
                new CoverNode(2, m_points[2], zoneRot),                           // точка С
                new CoverNode(3, m_points[0], m_points[1], zoneSides),            // Cторона AB
                new CoverNode(4, m_points[1], m_points[2], zoneSides),            // Cторона BC
                new CoverNode(5, m_points[0], m_points[2], zoneSides),            // Cторона CA
                new CoverNode(6, m_points) };                                     // контрольнопроверочный полигон
            cover = new Cover(nodes);

            // An immovable body shows the NoMove2D cursor over the polygon node.
            if (!Movable) {
                cover.SetCursor(NodeShape.Polygon, Cursors.NoMove2D);
            }
            if (TransparentForMover) {
                cover.SetBehaviour(Behaviour.Transparent);
            }
        }

        public void Press(Point ptMouse, MouseButtons catcher, int iNode) {                 // Ставит флаги, которые потребуются для дальнейшего движения-преобразования призмы (запоминает точку, выбранную курсором).

            // Snapshot taken before anything changes, so the drag that follows can be undone with
            // MoveToSavedPosition.
            SavePosition();

            if (catcher == MouseButtons.Left) {
                if (iNode < 3) {
                    ptPressed = m_points[iNode];
                    // The cursor is snapped onto the vertex so that later projections start
                    // exactly from it.
                    AdjustCursorPosition(ptPressed);
                    double angleOnVertex;
                    switch (m_type) {
                        // Arbitrary vertices move freely in MoveNode and need no guide.
                        case Triangle_Type.Arbitrary:
                            break;
                        case Triangle_Type.Isosceles:
                            {
                                PointF a;
                                // Height and its direction are refreshed because MoveNode rebuilds
                                // B from the middle of AC with them.
                                heightToB = Auxi_Geometry.Distance_PointLine(m_points[1], m_points[0], m_points[2], out a);
                                angleToB = Auxi_Geometry.Angle(a, m_points[1]);
                                if (iNode == 0) {
                                    // Dragging A: the guide runs from C through A, 20 to 4000
                                    // pixels from C, so A slides along line CA. AC keeps its
                                    // direction, and B, rebuilt at the same height square to AC,
                                    // keeps AB equal to BC.
                                    angleOnVertex = Auxi_Geometry.Angle(m_points[2], ptPressed);
                                    ptEndIn = Auxi_Geometry.PointToPoint(m_points[2], angleOnVertex, minSide);
                                    ptEndOut = Auxi_Geometry.PointToPoint(m_points[2], angleOnVertex, 4000);
                                }
                                else if (iNode == 1) {
                                    // Dragging B: the guide starts 20 pixels from the middle of AC
                                    // along the height direction. B can therefore move only along
                                    // the axis of symmetry and never closer to AC than minSide.
                                    a = Auxi_Geometry.Middle(m_points[0], m_points[2]);
                                    ptEndIn = Auxi_Geometry.PointToPoint(a, angleToB, minSide);
                                    ptEndOut = Auxi_Geometry.PointToPoint(a, angleToB, 4000);
                                }
                                else {
                                    // Dragging C mirrors the A case, with the guide anchored at A.
                                    angleOnVertex = Auxi_Geometry.Angle(m_points[0], ptPressed);
                                    ptEndIn = Auxi_Geometry.PointToPoint(m_points[0], angleOnVertex, minSide);
                                    ptEndOut = Auxi_Geometry.PointToPoint(m_points[0], angleOnVertex, 4000);
                                }
                                break;
                            }
                        default:        // case Triangle_Type.Equilateral:
                            {
                                // Equilateral: the guide runs from the center along the pressed
                                // vertex's direction, starting at minSide/√3 ≈ 11.55 so the side
                                // cannot drop below minSide. MoveNode then puts all vertices at
                                // the new distance, scaling the triangle about its center.
                                AnglesToVertices();
                                angleOnVertex = angleToVertex[iNode];
                                ptEndIn = Auxi_Geometry.PointToPoint(ptCenter, angleOnVertex, minSide / Math.Sqrt(3));
                                ptEndOut = Auxi_Geometry.PointToPoint(ptCenter, angleOnVertex, 4000);
                                break;
                            }
                    }
                }
                else if (iNode < 6) {                                          // Выбрана одна из сторон треугольника
                    // Side node 3+i spans vertex i and vertex (i+1)%3; node 5, for example, gives
                    // i = 2, the side from C to A.
                    int i = iNode - 3;
                    ptPressed = Auxi_Geometry.NearestPointOnSegment((PointF)ptMouse, m_points[i], m_points[(i+1)%3]);       // ближайшая к курсору точка на выбранной стороне
                    AnglesToVertices();                                                                                 // Вычисляет углы между центром поворота и каждой из вершин
                    double distance_ptPressed = Auxi_Geometry.Distance(ptCenter, ptPressed);                                      // Расстояние от центра поворота до точки
                    double angleOnPressed = Auxi_Geometry.Angle(ptCenter, ptPressed);                                             // Направление на точку от точки вращения
                    // The guide runs from the center through the pressed point, starting minSide
                    // from the center.
                    ptEndIn = Auxi_Geometry.PointToPoint(ptCenter, angleOnPressed, minSide);                                             // Стартовая точка для корректировки
                    ptEndOut = Auxi_Geometry.PointToPoint(ptCenter, angleOnPressed, 4000);                                    // Конечная точка для корректировки
                    for (int j = 0; j < 3; j++) {                                                                                        // Задаёт радиусы от центра поворота к вершинам и коэффициенты масштабирования относительно точки ptPress.
                        radii[j] = Auxi_Geometry.Distance(ptCenter, m_points[j]);                               
                        // MoveNode multiplies this ratio by the new pressed-point distance.
                        // Example: a vertex 60 pixels from the center, with the pressed point 30
                        // pixels away, gives 2. Pulling that point out to 45 places the vertex at
                        // 90, which is uniform scaling about the center.
                        scaling[j] = radii[j] / distance_ptPressed;
                    }
                    // The cursor is moved onto the side so that drag offsets are measured from the
                    // point on it.
                    AdjustCursorPosition(ptPressed);
                }
                else {                                                          // outside region of triangle
                    // A body press only remembers the mouse point, which a refused drag returns
                    // the cursor to.
                    ptPressed = (PointF)ptMouse;
                }
            }
            else if (catcher == MouseButtons.Right) {
                if (bRotatable) {
                    AnglesToVertices();
                    double angleClicked = Auxi_Geometry.Angle(ptCenter, (PointF)ptMouse);
                    for (int i = 0; i < 3; i++) {
                        radii[i] = Auxi_Geometry.Distance(ptCenter, m_points[i]);
                        // Each compensation is the vertex's angular lag behind the clicked
                        // direction. Example: a click at 1.0 rad with a vertex at 0.4 gives 0.6.
                        // When the cursor later points at 1.5, MoveNode puts that vertex at 0.9,
                        // so the triangle has turned by 0.5 with the cursor.
                        compensation[i] = Auxi_Common.LimitedRadian(angleClicked - angleToVertex[i]);                         // Запоминаем компенсацию угла для случая поворота призмы (корректируем угол, под которым видна каждая точка призмы).
                    }
                }
                else {
                    // When rotation is off, the press point is kept so a right drag can put the
                    // cursor back there.
                    ptPressed = (PointF)ptMouse;
                }
            }
        }

        public override void Move(int dx, int dy) {
            // Plain translation of all vertices by the mouse offset; shape, type and flags stay
            // unchanged.
            SizeF size = new SizeF((float)dx, (float)dy);
            for (int i = 0; i < m_points.Length; i++) {
                m_points[i] += size;
            }
        }

        public override Boolean MoveNode(int iNode, int dx, int dy, Point ptMouse, MouseButtons catcher) {

            // Returns true when the triangle changed. Refused drags return false after putting the
            // cursor back at ptPressed.
            Boolean b = false;

            if (catcher == MouseButtons.Left) {
                if ((iNode == 0) || (iNode == 2)) {
                    switch (m_type) {
                        case Triangle_Type.Arbitrary:
                            // Arbitrary: the vertex follows the cursor with no constraint.
                            m_points[iNode] = (PointF)ptMouse;
                            break;
                        case Triangle_Type.Isosceles:
                            {
                                // The vertex is held to the guide from Press. B is then rebuilt at
                                // the stored height and direction from the new middle of AC.
                                m_points[iNode] = Auxi_Geometry.NearestPointOnSegment((PointF)ptMouse, ptEndIn, ptEndOut);
                                PointF ptShift = Auxi_Geometry.Middle(m_points[0], m_points[2]);
                                m_points[1] = Auxi_Geometry.PointToPoint(ptShift, angleToB, heightToB);
                                break;
                            }
                        default:            //case Triangle_Type.Equilateral:
                            {
                                m_points[iNode] = Auxi_Geometry.NearestPointOnSegment((PointF)ptMouse, ptEndIn, ptEndOut);
                                // Equilateral: the projected distance from the center becomes the
                                // common radius for all three vertices on their stored directions.
                                double _radius = Auxi_Geometry.Distance(ptCenter, m_points[iNode]);
                                for (int i = 0; i < 3; i++) { 
                                    m_points[i] = Auxi_Geometry.PointToPoint(ptCenter, angleToVertex[i], _radius);
                                }
                                break;
                            }
                    }
                    // The cursor is pinned to the constrained vertex so it stays on the guide.
                    AdjustCursorPosition(m_points[iNode]);
                    b = true;
                }
                else if (iNode == 1) {                                                        // Для равнобедренного треугольника  точка В смещается не свободно, а вдоль высоты (чтобы соблюдалось равенство сторон)
                switch (m_type) {
                    case Triangle_Type.Arbitrary:
                        m_points[iNode] = (PointF)ptMouse;
                        break;
                    case Triangle_Type.Isosceles:
                        // Isosceles B moves only along its guide, the height line through the
                        // middle of AC, while A and C stay put.
                        m_points[iNode] = Auxi_Geometry.NearestPointOnSegment((PointF)ptMouse, ptEndIn, ptEndOut);
                        break;
                    default:            //case Triangle_Type.Equilateral:
                        {
                            m_points[iNode] = Auxi_Geometry.NearestPointOnSegment((PointF)ptMouse, ptEndIn, ptEndOut);
                            double _radius = Auxi_Geometry.Distance(ptCenter, m_points[iNode]);
                            for (int i = 0; i < 3; i++) {
                                m_points[i] = Auxi_Geometry.PointToPoint(ptCenter, angleToVertex[i], _radius);
                            }
                            break;
                        }
                }
                    AdjustCursorPosition(m_points[iNode]);
                    b = true;
                }
                else if (iNode < 6) {                                                        // Для всех треугольников.
                    // Side drag for every type: the cursor is projected onto the guide through the
                    // center. Each vertex goes to that distance times its scaling ratio, on its
                    // stored direction, which preserves the shape.
                    PointF cursorAspect = Auxi_Geometry.NearestPointOnSegment((PointF)ptMouse, ptEndIn, ptEndOut);
                    double radius_curAsp = Auxi_Geometry.Distance(ptCenter, cursorAspect);
                    for (int i = 0; i < 3; i++) {
                        m_points[i] = Auxi_Geometry.PointToPoint(ptCenter, angleToVertex[i], radius_curAsp * scaling[i]);
                    }
                    DefineCover();
                    AdjustCursorPosition(cursorAspect);
                    b = true;
                }
                else if (base.Movable) {
                    Move(dx, dy);
                    b = true;
                }
                else {                                                                                      //   Ошибочные случаи.
                    // A body drag on an immovable prism puts the cursor back at the press point.
                    AdjustCursorPosition(ptPressed);
                }
            }
            else if (catcher == MouseButtons.Right) {
                if (Rotatable) {
                    // Each vertex direction is the cursor direction minus its compensation, at its
                    // radius from Press, so the triangle turns rigidly around ptCenter.
                    double angleMouse = Auxi_Geometry.Angle(ptCenter, (PointF)ptMouse);
                    for (int i = 0; i < 3; i ++) {
                        m_points[i] = Auxi_Geometry.PointToPoint(ptCenter, Auxi_Common.LimitedRadian(angleMouse - compensation[i]), radii[i]);
                    }
                    b = true;
                }
                else {
                    AdjustCursorPosition(ptPressed);                                                        //   Ошибочные случаи.
                }
            }
            return b;
        }

        public void IntoRegistry(RegistryKey regkey, string strAdd) {
            try {
                // Stores a 25-entry multi-string value whose name ends with strAdd; the bracketed
                // numbers are the indexes FromRegistry reads back. Errors from the registry call
                // are swallowed.
                regkey.SetValue(nameMain + strAdd, new String[] {m_version.ToString(),                   //  [00] - версия
                                                                m_points[0].X.ToString(), m_points[0].Y.ToString(),      // [01], [02]
                                                                m_points[1].X.ToString(), m_points[1].Y.ToString(),      // [03], [04]
                                                                m_points[2].X.ToString(), m_points[2].Y.ToString(),      // [05], [06]
                                                                Color.A.ToString(), Color.R.ToString(), Color.G.ToString(), Color.B.ToString(),    // [07] - [10]
                                                                ((int)m_type).ToString(),                                // [11]  
                                                                bShowPointNames.ToString(),                              // [12]
                                                                clrPointNames.A.ToString(), clrPointNames.R.ToString(), clrPointNames.G.ToString(), clrPointNames.B.ToString(),     //[13] - [16]
                                                                fntPointNames.Name, fntPointNames.SizeInPoints.ToString(), ((int)fntPointNames.Style).ToString(),   // [17] - [19]
                                                                Resizable.ToString(), Reconfigurable.ToString(), Rotatable.ToString(), Movable.ToString(), TransparentForMover.ToString()    // [20] - [24]
                                                                }, RegistryValueKind.MultiString);                               
            }
            catch {
            }
        }

        public static Prism_Triangle FromRegistry(Form frm, Mover mvr, RegistryKey regkey, string strAdd) {
            try {
                String[] str = (string[])regkey.GetValue(nameMain + strAdd);
                // Loading needs a form and a mover, exactly 25 entries and a stored format number
                // of at least 708. Otherwise, or on any parse or cast exception, null is returned.
                if (((frm != null) && (mvr != null)) && ((str != null) && (str.Length == 25) && (Convert.ToInt32(str[0]) >= 708))) {
                    Prism_Triangle pr = new Prism_Triangle(frm, mvr, Auxi_Convert.ToPointF(str, 1), Auxi_Convert.ToPointF(str, 3), Auxi_Convert.ToPointF(str, 5), Auxi_Convert.ToColor(str, 7));
                    if (pr != null) {
                        // Setting the type reshapes the loaded points for Isosceles or
                        // Equilateral. The later Resizable and Reconfigurable setters each rebuild
                        // the cover, so it ends up matching the restored type and flags.
                        pr.TriangleType = (Triangle_Type)Convert.ToInt32(str[11]);
                        pr.ShowPointNames = Convert.ToBoolean(str[12]);
                        pr.Color_PointNames = Auxi_Convert.ToColor(str, 13);
                        pr.Font_PointNames = Auxi_Convert.ToFont(str, 17);
                        pr.Resizable = Convert.ToBoolean(str[20]);
                        pr.Reconfigurable = Convert.ToBoolean(str[21]);
                        pr.Rotatable = Convert.ToBoolean(str[22]);
                        pr.Movable = Convert.ToBoolean(str[23]);
                        pr.TransparentForMover = Convert.ToBoolean(str[24]);
                    }
                    return pr;
                }
                else {
                    return null;
                }
            }
            catch {
                return null;
            }
        }
    }
}
