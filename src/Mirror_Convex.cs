/*
 * Models a convex spherical mirror as a thick ring segment that is drawn on a form, can be moved,
 * reshaped and rotated with the mouse through a MoveGraphLibrary Mover, and computes the image an
 * object would give. The shape is held as a center of curvature C, a radius, a half-angle alpha, a
 * thickness and an axis angle. CalcMainPoints derives the named points from these values, and most
 * changes end by calling it and then DefineCover. Press saves the state and sets the drag limits
 * for the grabbed node, MoveNode applies the drag, and Release tidies the radius after a pole
 * drag. IntoRegistry and FromRegistry store and rebuild the mirror as one 55-string multi-string
 * value.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using MoveGraphLibrary;
using Microsoft.Win32;

namespace GeometricOptics
{
    /// <summary>
    /// Выпуклое зеркало
    /// </summary>

    public class Mirror_Convex : GraphicalObject
    {
        #region Member data

        /// <summary>
        /// Prefix of the registry value name; IntoRegistry and FromRegistry append the caller's
        /// suffix to it, so a mirror is read back only with the same suffix it was saved under.
        /// </summary>
        private const string nameMain  = "Mirror_Convex_";
        /// <summary>
        /// Written as the first registry string; FromRegistry rejects any saved value whose first
        /// entry differs from this number.
        /// </summary>
        private const int m_version = 801;
        /// <summary>
        /// When false, DefineCover gives the pole node a zero range instead of 3, so the curvature
        /// is then changed only through the back strip, node 3.
        /// </summary>
        private bool bSagittaDirectChange = true;

        private Form m_form;
        private TabPage m_tabpage;

        //Вспомогательные объекты для работы с курсором
        private Mover m_supervisor;
	
        
        //Рабочие данные
        private double m_radiusCurvature;//радиус кривизны
        /// <summary>
        /// Public static fields shared by every mirror; the Thickness setter ignores any value
        /// outside minThickness..maxThickness.
        /// </summary>
        public static double minThickness = 10.0;
        public static double maxThickness = 30.0;
        /// <summary>
        /// Lower bound only for the radius passed to the constructor; during drags the radius is
        /// bounded through minSagitta and the current diameter instead.
        /// </summary>
        private double minRadius = 100.0;
        /// <summary>
        /// Smallest sagitta allowed; it sets the minimum diameter in the constructor, the swing of
        /// the edge drags in Press, and the far ends of the pole and back drags.
        /// </summary>
        private double minSagitta = 8.0;
        private double m_diameter;//диаметр
        private double m_sagitta;//стрелка прогиба
        private double m_thickness;//толщина
        /// <summary>
        /// In radians; M lies from C in this direction, and every other point is placed by angles
        /// measured from it.
        /// </summary>
        private double m_angle;//Угол между осью зеркала(масс-центром линзы) и горизонталью
        /// <summary>
        /// Half the angle that the front arc subtends at C, asin(halfDiameter / R); for example
        /// R=100 and D=120 give asin(0.6) ≈ 36.87°.
        /// </summary>
        private double alpha;//больш.полуугол сегмента

        /// <summary>
        /// A and B are the ends of the front arc at m_angle∓alpha from C. G and E are the matching
        /// ends of the back arc, of radius R−thickness. M and N are the poles of the two arcs on
        /// the axis, H is the midpoint of A–B and F is the midpoint of C–M.
        /// </summary>
        private PointF ptA;//первая точка сферич.поверхн.
        private PointF ptB;
        private PointF ptC;//Центр кривизны
        private PointF ptE;//крайние точки задней поверхности
        private PointF ptF;//фокус
        private PointF ptG;
        private PointF ptH;//Средняя для 0-1
        private PointF ptM;//полюс основной поверхности
        private PointF ptN;//полюс обратной поверхности линзы
        
        /// <summary>
        /// Cover node number of the pole; Press, MoveNode and Release compare against it, and
        /// DefineCover builds the node with this number at array slot 2, so the two must agree.
        /// </summary>
        public static int Node_ptM = 2;

        /// <summary>
        /// Drawn over the front arc after the body is filled, which marks that arc as the
        /// reflecting side.
        /// </summary>
        private Pen penReflectiveSide = new Pen(Color.White, 2);//сторона непрозрачности

        //Служебные переменные
        private bool bReconfigurable;//Можно ли перенастраивать?
        private bool bRotatable;

        private SolidBrush m_brush;
        //Что показывать?
        private bool bShow_nameA;
        private bool bShow_nameB;
        private bool bShow_nameC;
        private bool bShow_nameE;
        private bool bShow_nameF;
        private bool bShow_nameG;
        private bool bShow_nameM;
        private bool bShow_nameN;
        private bool bShow_markA;
        private bool bShow_markB;
        private bool bShow_markC;
        private bool bShow_markE;
        private bool bShow_markF;
        private bool bShow_markG;
        private bool bShow_markM;
        private bool bShow_markN;

        private bool bShow_Axis;
        private bool bShow_LinesToEnds;

        private Pen m_penAuxiLines;
        private Font fntPointNames;
        private Color clrPointNames;
        private Color clrPointMarks;

        //Прошлое положение (для возможности отмены действия)
        private PointF ptC_previous;
        /// <summary>
        /// Filled by SavePosition on every Press. Diameter and sagitta are not saved, because
        /// MoveToSavedPosition measures them again from the restored points.
        /// </summary>
        private double radius_previous, thickness_previous, angle_previous, alpha_previous;
        
        //При перетаскивании
        private PointF ptPressed;//зафиксированная точка
        /// <summary>
        /// Ends of the axis segment along which a pole or back drag may put its point; Press sets
        /// them for nodes 2 and 3 only.
        /// </summary>
        private PointF ptEndIn, ptEndOut;//крайние точки для перемещения полюса осн.поверхности
        /// <summary>
        /// Distance along the axis from M to the point grabbed on node 3, kept through the drag so
        /// the pole stays that far ahead of the cursor.
        /// </summary>
        private double horShift;//(НКО) первонач.гориз.расстояние от полюса N до курсора для center2
        /// <summary>
        /// Distance from C to the point grabbed on an edge, between R−thickness and R; it is the
        /// radius of the arc the cursor is held on while that edge is dragged.
        /// </summary>
        private double rCursor;//на сколько перемещается радиус кривизны
        /// <summary>
        /// Gap between a point and its name, 0.6 of the height of "W" in the names font; it is
        /// measured again whenever the font changes.
        /// </summary>
        private double shiftLetters;//расстояние от точек до имен

        /// <summary>
        /// In degrees; Press sets them when an edge is grabbed, and NearestPointOnAllowedArc reads
        /// them.
        /// </summary>
        private double angleStart_moveAllowed_Deg, angleArc_moveAllowed_Deg;//начальный угол и разность
        
        /// <summary>
        /// Angle between the axis and the line from M to the cursor at a right-button press; it is
        /// subtracted during rotation so the mirror does not jump to point straight at the cursor.
        /// </summary>
        private double compensation;//остаточный угол между курсором и осью

        private Form_Tuning_Mirror_Convex formSetParams;

        #endregion

        #region Standard stuff: constructors, destructor 

        /// <summary>
        /// Конструктор выпуклого зеркала
        /// </summary>
        public Mirror_Convex(Form frm, Mover mvr, PointF ptM_init, double radCurvature, double diameter_init, double angleDegree, Color clr)
        {
            m_form = frm;
            m_supervisor = mvr;

            // The radius is raised to at least minRadius. The diameter is then clamped between the
            // chord whose sagitta is minSagitta and 2R, a hemisphere; for R=100 that is 2·√(192·8)
            // ≈ 78.4 to 200.
            m_radiusCurvature = Math.Max(radCurvature, minRadius);
            double minDiameter = 2 * Math.Sqrt((2 * m_radiusCurvature - minSagitta) * minSagitta);
            double maxDiameter = 2 * m_radiusCurvature;
            m_diameter = Math.Min(Math.Max(minDiameter, diameter_init), maxDiameter);
            double halfDiameter=m_diameter / 2;
            // Sagitta from chord and radius, R − √(R² − r²); for R=100 and D=120 this gives 100 −
            // √(40·160) = 100 − 80 = 20.
            m_sagitta = m_radiusCurvature - Math.Sqrt((m_radiusCurvature - halfDiameter) * (m_radiusCurvature + halfDiameter));
            // Set directly rather than through Thickness, so no cover is built at this point.
            m_thickness = 20.0;

            // The angle comes in as degrees, is normalized by LimitedDegree and is kept in
            // radians.
            m_angle = Auxi_Convert.DegreeToRadian(Auxi_Common.LimitedDegree(angleDegree));
            alpha = Math.Asin(halfDiameter / m_radiusCurvature);

            ptM = ptM_init;
            // C is placed R behind the pole against the axis direction, so when CalcMainPoints
            // computes M again from C it gets back ptM_init.
            ptC = Auxi_Geometry.PointToPoint(ptM, m_angle + Math.PI, m_radiusCurvature);

            // Must run after ptC, m_angle, alpha and the thickness are set, since every derived
            // point depends on them.
            CalcMainPoints();

            // Инициализация
            this.m_brush = new SolidBrush(clr);
            this.bReconfigurable = true;
            this.bRotatable = true;

            // Every mark and name starts visible, and so do the axis and the lines from C to the
            // ends.
            ShowNames_All = true;
            ShowMarks_All = true;
            bShow_Axis = bShow_LinesToEnds = true;

            m_penAuxiLines = new Pen(Color.DarkBlue);
            // Marks take the pen's color only at this point; clrPointMarks is a separate Color
            // afterwards, so later pen changes leave the marks as they are.
            clrPointMarks = m_penAuxiLines.Color;

            fntPointNames = new Font("Times New Roman", 12);
            clrPointNames = Color.DarkGray;
            
            SizeF size = Auxi_Geometry.String_Measure(m_form, "W", fntPointNames);
            // The gap is measured against the owner form with the default 12-point font.
            shiftLetters = size.Height * 0.6;//размер символа -> зазор между точкой и шрифтом

        }

        #endregion

        #region Properties

        /// <summary>
        /// When set, AdjustCursorPosition converts cursor points to the screen through this tab
        /// page instead of through the form.
        /// </summary>
        public TabPage TabPage
        {
            get { return m_tabpage; }
            set { m_tabpage = value; }
        }

        /// =========================================================================
        /// <summary>
        /// Вспомогательная процедура, вычисляющая основные точки при переконфигурировании
        /// </summary>
        private void CalcMainPoints()
        {
            // Derives all points from C, R, alpha, thickness and m_angle. M is computed here too,
            // so code that moves M must first move C to match or its M is overwritten. Example:
            // C=(0,0), R=100, alpha=36.87°, m_angle=0 puts A and B 60 to either side of the axis
            // at 80 along it.
            ptA = Auxi_Geometry.PointToPoint(ptC, m_angle - alpha, m_radiusCurvature);//Левая точка входного отражающего объекта
            ptB = Auxi_Geometry.PointToPoint(ptC, m_angle + alpha, m_radiusCurvature);//Правая точка входного отражающего объекта

            ptH = Auxi_Geometry.Middle(ptA, ptB);

            //определение left и right точек
            ptM = Auxi_Geometry.PointToPoint(ptC, m_angle, m_radiusCurvature);//Полюс 1-ой отражающей поверхности
            // The back surface is concentric with the front at R − thickness, so E, G and N lie on
            // the same rays from C as B, A and M.
            double radBack = m_radiusCurvature - m_thickness;
            ptE = Auxi_Geometry.PointToPoint(ptC, m_angle + alpha, radBack);//Крайняя точка 2-ой отражающей поверхности
            ptG = Auxi_Geometry.PointToPoint(ptC, m_angle - alpha, radBack);
            ptN = Auxi_Geometry.PointToPoint(ptC, m_angle, radBack);//Точка пересечения оси зеркала с 2-ой обратн.поверхностью

            // The focus of a spherical mirror is at half the radius, midway between C and M.
            ptF = Auxi_Geometry.Middle(ptC, ptM);//координаты фокуса
        }//---CalcMainPoints()
        //==========================================================================
        /// <summary>
        /// Свойство, которое возвращает точки входного отражающего объекта и(точки задней поверхности и полюса)
        /// </summary>
        public PointF[] BasicPoints
        {
            get
            {
                // A new array on each call, in the order A, B, M, G, E, N, H, F, C.
                // RectAround_withAuxi uses it to cover the axis and the lines from C, which reach
                // C outside the body.
                PointF[] pts = new PointF[9] { ptA, ptB, ptM, ptG, ptE, ptN, ptH, ptF, ptC };
                return pts;
            }
        }//---BasicPoints
        
        //Свойство, которое возвращает точку А
        /// <summary>
        /// Точка А входного отражающего объекта линзы
        /// </summary>
        public PointF Point_A
        {
            get
            {
                return ptA;
            }
        }//---Point_A
	
        //Свойство, которое возвращает точку B
        /// <summary>
        /// Точка В входного отражающего объекта линзы
        /// </summary>
        public PointF Point_B
        {
            get
            {
                return ptB;
            }
        }//---Point_B

        //Свойство, которое возвращает правый полюс
        /// <summary>
        /// Правый полюс входного отражающего объекта линзы
        /// </summary>
        public PointF Point_M
        {
            get
            {
                return ptM;
            }
        }//---Point_M
                
        /// <summary>
        /// Описанный вокруг линзы прямоугольник с прямыми краями
        /// </summary>
        public RectangleF RectAround
        {
            get
            {
                // Union of the boxes around the front arc (A to B) and the back arc (G to E), both
                // around C; names and guide lines are added only by RectAround_withAuxi.
                double radBack = m_radiusCurvature - m_thickness;
                return RectangleF.Union(Auxi_Geometry.RectangleAroundArc(ptC, m_radiusCurvature, Auxi_Geometry.Angle_Positive(ptC, ptA), Auxi_Geometry.AngleBetweenLines(ptA, ptC, ptB)),//0-1
                                        Auxi_Geometry.RectangleAroundArc(ptC, radBack, Auxi_Geometry.Angle_Positive(ptC, ptG), Auxi_Geometry.AngleBetweenLines(ptG, ptC, ptE)));//4-5
            }
        }//---RectAround

        /// <summary>
        /// Координаты центра
        /// </summary>
        public PointF Center
        {
            get
            {
                return ptC;
            }
            set
            {
                // Moves the whole mirror by the difference rounded to whole pixels, with halves
                // rounded to even by Convert.ToInt32, so the center can end up to half a pixel
                // from the value given.
                this.Move(Convert.ToInt32(value.X - ptC.X), Convert.ToInt32(value.Y - ptC.Y));
            }
        }//---Center

        /// <summary>
        /// Координаты фокуса
        /// </summary>
        public PointF FocalPoint
        {
            get
            {
                return ptF;
            }
        }//---FocalPoint

        /// <summary>
        /// Расстояние от центра кривизны до поверхности
        /// </summary>
        public double RadiusCurvature
        {
            get
            {
                return m_radiusCurvature;
            }
        }//---m_radiusCurvature

        /// <summary>
        /// Диаметр
        /// </summary>
        public double Diameter
        {
            get { return m_diameter; }
        }//---Diameter

        /// <summary>
        /// Стрелка прогиба
        /// </summary>
        public double Sagitta
        {
            get { return m_sagitta; }
        }//---Sagitta

        /// <summary>
        /// Толщина
        /// </summary>
        public double Thickness
        {
            get { return m_thickness; }
            set
            {
                // An out-of-range value is dropped silently and the old thickness stays. An
                // accepted value keeps R and C and moves only the back arc and N.
                if ((minThickness <= value) && (value <= maxThickness))
                {
                    m_thickness = value;
                    CalcMainPoints();
                    this.DefineCover();
                }
            }//---Thickness
        }//---Thickness

        public static double MinimumThickness
        {
            get { return minThickness; }
        }//---MinimumThickness

        public static double MaximumThickness
        {
            get { return maxThickness; }
        }//---MaximumThickness

        /// <summary>
        /// Горизонтальная ось?
        /// </summary>
        public bool HorizontalAxis
        {
            get
            {
                // Exact float comparison; true only when C and M have exactly the same Y.
                return (ptC.Y == ptM.Y);
            }
            set
            {
                // Assigning false does nothing. Assigning true snaps the axis, through the Angle
                // setter, to 0 when m_angle is within ±π/2 and to π otherwise.
                if (value)
                {
                    m_angle = this.Angle;
                    double angle = (((-Math.PI / 2) <= m_angle) && (m_angle <= (Math.PI / 2))) ? 0 : Math.PI;
                    this.Angle = angle;
                }
            }
        }//---Horizontal

        /// <summary>
        /// Вертикальная ось?
        /// </summary>
        public bool VerticalAxis
        {
            get
            {
                // Exact float comparison of the X coordinates of C and M.
                return (ptC.X == ptM.X);
            }
            set
            {
                // Assigning true snaps the axis to π/2 for a non-negative angle and to −π/2 for a
                // negative one; false is ignored.
                if (value)
                {
                    m_angle = this.Angle;
                    double angle = (0 <= m_angle) ? Math.PI / 2 : -Math.PI / 2;
                    this.Angle = angle;
                }
            }
        }//---Horizontal

        /// <summary>
        /// Угол световой оси
        /// </summary>
        public double Angle
        {
            get
            {
                return m_angle;
            }
            set
            {
                // M stays put and C is computed again from it, so this setter turns the mirror
                // about its pole; the cover is rebuilt for the new position.
                m_angle = Auxi_Common.LimitedRadian(value);
                ptC = Auxi_Geometry.PointToPoint(ptM, m_angle + Math.PI, m_radiusCurvature);
                CalcMainPoints();
                this.DefineCover();
            }
        }//---Horizontal

        /// <summary>
        /// Получение изображения по уравнениям
        /// </summary>
        public bool ImageByEquations(float d_object, float h_object, out float d_image, out float h_image)
        {
            bool bRes = true;
            // The focal length is negative for a convex mirror and is half the radius.
            double f = -m_radiusCurvature/2;
            if (d_object > 0)
            {
                // Mirror equation 1/d_o + 1/d_i = 1/f solved for d_i. With R=100 and d_o=100:
                // 1/(−0.02 − 0.01) ≈ −33.3, a negative (virtual) image distance, and h_i =
                // −h·(−33.3)/100 ≈ h/3, upright and smaller.
                d_image = (float)(1 / (1 / f - 1 / d_object));//находим расстояние до изображения
                h_image = (float)(-h_object * d_image / d_object);//находим размер изображения
            }
            else { d_image = h_image = 0.0f; bRes = false; }
            return bRes;
        }//---

        /// <summary>
        /// Цвет корпуса, лицевой поверхности и внутреннего заполнения (пока - только корпуса)
        /// </summary>
        public Color Color_Body
        {
            get { return m_brush.Color; }
            set { m_brush.Color = value; }
        }//---Color_Body

        /// <summary>
        /// Перо авксилиарных линий
        /// </summary>
        public Pen PenAuxiLines
        {
            get
            {
                return m_penAuxiLines;
            }
            set
            {
                // Copies only the color, width and dash style into the pen this object owns; the
                // caller's pen object is not kept, and its other settings are not taken over.
                m_penAuxiLines.Color = value.Color;
                m_penAuxiLines.Width = value.Width;
                m_penAuxiLines.DashStyle = value.DashStyle;
            }
        }//---PenAuxiLines

            /// <summary>
        /// Цвет авксилиарных линий
        /// </summary>
        public Color Color_AuxiLines
        {
            get { return m_penAuxiLines.Color; }
            set { m_penAuxiLines.Color = value; }
        }//---Color_AuxiLines

        /// <summary>
        /// Показывать ось?
        /// </summary>
        public bool ShowAxis
        {
            get { return bShow_Axis; }
            set { bShow_Axis = value; }
        }//---ShowAxis

        /// <summary>
        /// Показывать линии до концов?
        /// </summary>
        public bool Show_LinesToEnds
        {
            get { return bShow_LinesToEnds; }
            set { bShow_LinesToEnds = value; }
        }//---Show_LinesToEnds

        /// <summary>
        /// Обратное изменение при движении курсора в сторону
        /// </summary>
        public bool SagittaDirectChange
        {
            get { return bSagittaDirectChange; }
            // The cover is rebuilt because the range of the pole node depends on this flag.
            set { bSagittaDirectChange = value; DefineCover(); }
        }//---SagittaDirectChange

        //Отметки--------------------------------------------------------------------
        /// <summary>
        /// Дополнительные свойства объекта: показывать отметки всех точек
        /// </summary>
        public bool ShowMarks_All
        {
            // Write-only; it sets all eight mark flags at once, and each flag can still be read or
            // changed through its own property.
            set
            {
                bShow_markA = value;
                bShow_markB = value;
                bShow_markC = value;
                bShow_markE = value;
                bShow_markF = value;
                bShow_markG = value;
                bShow_markM = value;
                bShow_markN = value;
            }
        }//---ShowMarks_All
        /// <summary>
        /// Свойство, показывающие ли отметку А
        /// </summary>
        public bool ShowMark_A
        {
            get
            {
                return bShow_markA;
            }
            set
            {
                bShow_markA = value;
            }
        }//---ShowMark_A
        /// <summary>
        /// Свойство, показывающие ли отметку В
        /// </summary>
        public bool ShowMark_B
        {
            get
            {
                return bShow_markB;
            }
            set
            {
                bShow_markB = value;
            }
        }//---ShowMark_B
        /// <summary>
        /// Свойство, показывающие ли отметку С
        /// </summary>
        public bool ShowMark_C
        {
            get
            {
                return bShow_markC;
            }
            set
            {
                bShow_markC = value;
            }
        }//---ShowMark_C
        /// <summary>
        /// Свойство, показывающие ли отметку E
        /// </summary>
        public bool ShowMark_E
        {
            get
            {
                return bShow_markE;
            }
            set
            {
                bShow_markE = value;
            }
        }//---ShowMark_E
        /// <summary>
        /// Свойство, показывающие ли отметку F
        /// </summary>
        public bool ShowMark_F
        {
            get
            {
                return bShow_markF;
            }
            set
            {
                bShow_markF = value;
            }
        }//---ShowMark_F
        /// <summary>
        /// Свойство, показывающие ли отметку G
        /// </summary>
        public bool ShowMark_G
        {
            get
            {
                return bShow_markG;
            }
            set
            {
                bShow_markG = value;
            }
        }//---ShowMark_G
        /// <summary>
        /// Свойство, показывающие ли отметку M
        /// </summary>
        public bool ShowMark_M
        {
            get
            {
                return bShow_markM;
            }
            set
            {
                bShow_markM = value;
            }
        }//---ShowMark_M
        /// <summary>
        /// Свойство, показывающие ли отметку N
        /// </summary>
        public bool ShowMark_N
        {
            get
            {
                return bShow_markN;
            }
            set
            {
                bShow_markN = value;
            }
        }//---ShowMark_N

        //Имена точек--------------------------------------------------------------------
        /// <summary>
        /// Свойство, показывающие ли имена всех точек
        /// </summary>
        public bool ShowNames_All
        {
            // Write-only; it sets all eight name flags at once, as the constructor does when it
            // turns every name on.
            set
            {
                bShow_nameA = value;
                bShow_nameB = value;
                bShow_nameC = value;
                bShow_nameE = value;
                bShow_nameF = value;
                bShow_nameG = value;
                bShow_nameM = value;
                bShow_nameN = value;
            }
        }//---ShowNames_All
        /// <summary>
        /// Свойство, показывающие ли имя А
        /// </summary>
        public bool ShowName_A
        {
            get
            {
                return bShow_nameA;
            }
            set
            {
                bShow_nameA = value;
            }
        }//---ShowName_A
        /// <summary>
        /// Свойство, показывающие ли имя В
        /// </summary>
        public bool ShowName_B
        {
            get
            {
                return bShow_nameB;
            }
            set
            {
                bShow_nameB = value;
            }
        }//---ShowName_B
        /// <summary>
        /// Свойство, показывающие ли имя C
        /// </summary>
        public bool ShowName_C
        {
            get
            {
                return bShow_nameC;
            }
            set
            {
                bShow_nameC = value;
            }
        }//---ShowName_C
        /// <summary>
        /// Свойство, показывающие ли имя E
        /// </summary>
        public bool ShowName_E
        {
            get
            {
                return bShow_nameE;
            }
            set
            {
                bShow_nameE = value;
            }
        }//---ShowName_E
        /// <summary>
        /// Свойство, показывающие ли имя F
        /// </summary>
        public bool ShowName_F
        {
            get
            {
                return bShow_nameF;
            }
            set
            {
                bShow_nameF = value;
            }
        }//---ShowName_F
        /// <summary>
        /// Свойство, показывающие ли имя G
        /// </summary>
        public bool ShowName_G
        {
            get
            {
                return bShow_nameG;
            }
            set
            {
                bShow_nameG = value;
            }
        }//---ShowName_G
        /// <summary>
        /// Свойство, показывающие ли имя M
        /// </summary>
        public bool ShowName_M
        {
            get
            {
                return bShow_nameM;
            }
            set
            {
                bShow_nameM = value;
            }
        }//---ShowName_M
        /// <summary>
        /// Свойство, показывающие ли имя N
        /// </summary>
        public bool ShowName_N
        {
            get
            {
                return bShow_nameN;
            }
            set
            {
                bShow_nameN = value;
            }
        }//---ShowName_N

        public Font Font_PointNames
        {
            get { return fntPointNames; }
            set
            {
                fntPointNames = value;
                // The label gap is measured again with the new font, as in the constructor;
                // RectAround_withAuxi measures the font on its own each time it is called.
                SizeF size = Auxi_Geometry.String_Measure(m_form, "W", fntPointNames);
                shiftLetters = size.Height * 0.6;
            }
        }//---Font_PointNames

        public Color Color_PointNames
        {
            get { return clrPointNames; }
            set { clrPointNames = value; }
        }//---Color_PointNames

        public Color Color_PointMarks
        {
            get { return clrPointMarks; }
            set { clrPointMarks = value; }
        }//---Color_PointMarks

        public Color Color_ReflectiveSide
        {
            get { return penReflectiveSide.Color; }
            set { penReflectiveSide.Color = value; }
        }//---Color_ReflectiveSide

        #endregion

        #region Moving

        ///вычисление ближайшей к курсору точки на разрешенной дуге отражающей поверхности
        public PointF NearestPointOnAllowedArc(PointF pt)
        {
            // Meaningful only after Press on node 0 or 1, which sets rCursor and the allowed
            // angles. It returns the pointOnArc output of Distance_PointArc for the arc of radius
            // rCursor around C that starts at angleStart_moveAllowed_Deg and spans
            // angleArc_moveAllowed_Deg; the other outputs are dropped.
            PointF pointOnArc, newCenter;//pointOnArc - пересечение линии pt-ptC с дугой, newCenter - возможный новый центр
            PointOfSegment posWR;
            Auxi_Geometry.Distance_PointArc(pt, ptC, (float)rCursor, angleStart_moveAllowed_Deg, angleArc_moveAllowed_Deg, out newCenter, out posWR, out pointOnArc);
            return pointOnArc;
        }//---NearestPointOnAllowedArc

        /// <summary>
        /// Свойство, возвращающее можно ли перенастраивать параметры
        /// </summary>
        public bool Reconfigurable
        {
            get
            {
                return bReconfigurable;
            }
            set
            {
                // The cover is rebuilt because the width of every strip node and the range of the
                // pole node depend on this flag.
                bReconfigurable = value;
                this.DefineCover();
            }
        }//bReconfigurable

        /// <summary>
        /// Свойство, возвращающее можно ли вращать
        /// </summary>
        public bool Rotatable
        {
            get { return bRotatable; }
            // No cover rebuild is needed here: Press and MoveNode read this flag at the time of
            // each right-button drag.
            set { bRotatable = value; }
        }//bRotatable

        //Сохранение и возращение предыдущего положения
        /// <summary>
        /// Сохранить текущее положение
        /// </summary>
        public void SavePosition()
        {
            // Press calls this on every button press, so MoveToSavedPosition goes back to the
            // state before the latest drag began.
            ptC_previous = ptC;
            radius_previous = m_radiusCurvature;
            thickness_previous = m_thickness;
            angle_previous = m_angle;
            alpha_previous = alpha;
        }//---SavePosition
        /// <summary>
        /// Вернуться к сохраненному положению
        /// </summary>
        public void MoveToSavedPosition()
        {
            // The thickness is restored directly, without the setter's range check, because it
            // comes from an earlier state of this object.
            ptC = ptC_previous;
            m_radiusCurvature = radius_previous;
            m_thickness = thickness_previous;
            m_angle = angle_previous;
            alpha = alpha_previous;
            // The points must be computed before diameter and sagitta, which are measured from A,
            // B, H and M; for example |AB| = 120 and |HM| = 20 for R=100 with alpha at 36.87°.
            CalcMainPoints();
            m_diameter = Auxi_Geometry.Distance(ptA, ptB);
            m_sagitta = Auxi_Geometry.Distance(ptH, ptM);
            DefineCover();
        }//---MoveToSavedPosition()

        #endregion
        /// <summary>
        /// Метод, вызывающий диалог настройки параметров
        /// </summary>
        public void ParametersDialog(Form formOwner, EventHandler onChanged, Point ptScreen)
        {
            // A new form is shown only while TuningForm is null; this method does not store the
            // new form in TuningForm itself.
            if (this.TuningForm == null)
            {
                Form_Tuning_Mirror_Convex formTuning = new Form_Tuning_Mirror_Convex(ptScreen);
                formTuning.Owner = formOwner;
                formTuning.InitParams(this);
                // The change handler is optional; a null onChanged leaves the form without a
                // subscriber.
                if (onChanged != null) formTuning.Changed += new EventHandler(onChanged);
                formTuning.Show();
            }
        }//---ParametersDialog

        /// <summary>
        /// Свойство возвращает или задает окно настроек параметров
        /// </summary>
        public Form_Tuning_Mirror_Convex TuningForm
        {
            get
            {
                return formSetParams;
            }
            set
            {
                formSetParams = value;
            }
        }//---TuningForm

        /// <summary>
        /// Метод закрывает окно свойств объекта, если оно открыто
        /// </summary>
        public void CloseTuningForm()
        {
            // Does nothing when no tuning form is recorded.
            if (formSetParams != null)
                formSetParams.Close();
        }//---CloseTuningForm

        #region Drawing

        ///вычерчивание зеркала в рабочей области окна
        public void Draw(Graphics grfx)
        {
            // Draws the body as one closed outline: front arc A→B, line B→E, back arc E→G and line
            // G→A. GDI+ measures arc angles clockwise, so the model's angles are negated here.
            float radiusC = Convert.ToSingle(m_radiusCurvature);
            RectangleF recArc = new RectangleF(ptC.X - radiusC, ptC.Y - radiusC, 2 * radiusC, 2 * radiusC);

            GraphicsPath grPath = new GraphicsPath();
            // Starts at angle m_angle−alpha, at A, and sweeps −2·alpha, ending at B.
            grPath.AddArc(recArc, -Convert.ToSingle(Auxi_Convert.RadianToDegree(m_angle - alpha)), Convert.ToSingle(Auxi_Convert.RadianToDegree(-2 * alpha)));
            grPath.AddLine(ptB, ptE);//рисование правой линии до ее наибольшей точки
            float radiusCBack = Convert.ToSingle(m_radiusCurvature - m_thickness);
            RectangleF recArcBack = new RectangleF(ptC.X - radiusCBack, ptC.Y - radiusCBack, 2 * radiusCBack, 2 * radiusCBack);
            // Starts at m_angle+alpha, at E, and sweeps +2·alpha back to G, after which the figure
            // is closed.
            grPath.AddArc(recArcBack, -Convert.ToSingle(Auxi_Convert.RadianToDegree(m_angle + alpha)), Convert.ToSingle(Auxi_Convert.RadianToDegree(2.0 * alpha)));
            grPath.AddLine(ptG, ptA);//возвращение по левой линии
            grPath.CloseFigure();

            grfx.FillPath(m_brush, grPath);
            grPath.Reset();
            // The front arc is stroked again with the reflecting-side pen, on top of the filled
            // body.
            grfx.DrawArc(penReflectiveSide, recArc, -Convert.ToSingle(Auxi_Convert.RadianToDegree(m_angle + alpha)), Convert.ToSingle(Auxi_Convert.RadianToDegree(2.0 * alpha)));

            //k:Отметки
            if (this.bShow_markA) Auxi_Drawing.FillCircle(grfx, ptA, 2.0f, clrPointMarks);
            // Each mark is a filled circle of radius 2 drawn in the single marks color.
            if (this.bShow_markB) Auxi_Drawing.FillCircle(grfx, ptB, 2.0f, clrPointMarks);
            if (this.bShow_markC) Auxi_Drawing.FillCircle(grfx, ptC, 2.0f, clrPointMarks);
            if (this.bShow_markE) Auxi_Drawing.FillCircle(grfx, ptE, 2.0f, clrPointMarks);
            if (this.bShow_markF) Auxi_Drawing.FillCircle(grfx, ptF, 2.0f, clrPointMarks);
            if (this.bShow_markG) Auxi_Drawing.FillCircle(grfx, ptG, 2.0f, clrPointMarks);
            if (this.bShow_markM) Auxi_Drawing.FillCircle(grfx, ptM, 2.0f, clrPointMarks);
            if (this.bShow_markN) Auxi_Drawing.FillCircle(grfx, ptN, 2.0f, clrPointMarks);
            //---

            //r:Имена точек
            if (this.bShow_nameA) Auxi_Drawing.Text(grfx, "A", fntPointNames, 0, clrPointNames, Auxi_Geometry.PointToPoint(ptA, m_angle, shiftLetters), TextBasis.M);
            if (this.bShow_nameB) Auxi_Drawing.Text(grfx, "B", fntPointNames, 0, clrPointNames, Auxi_Geometry.PointToPoint(ptB, m_angle, shiftLetters), TextBasis.M);
            if (this.bShow_nameC) Auxi_Drawing.Text(grfx, "C", fntPointNames, 0, clrPointNames, Auxi_Geometry.PointToPoint(ptC, m_angle + Math.PI / 2, shiftLetters), TextBasis.M);
            if (this.bShow_nameE) Auxi_Drawing.Text(grfx, "E", fntPointNames, 0, clrPointNames, Auxi_Geometry.PointToPoint(ptE, m_angle + Math.PI / 2, shiftLetters), TextBasis.M);
            if (this.bShow_nameF) Auxi_Drawing.Text(grfx, "F", fntPointNames, 0, clrPointNames, Auxi_Geometry.PointToPoint(ptF, m_angle + Math.PI / 2, shiftLetters), TextBasis.M);
            if (this.bShow_nameG) Auxi_Drawing.Text(grfx, "G", fntPointNames, 0, clrPointNames, Auxi_Geometry.PointToPoint(ptG, m_angle - Math.PI / 2, shiftLetters), TextBasis.M);
            if (this.bShow_nameM) Auxi_Drawing.Text(grfx, "M", fntPointNames, 0, clrPointNames, Auxi_Geometry.PointToPoint(ptM, m_angle + Math.PI / 4, shiftLetters), TextBasis.M);
            if (this.bShow_nameN) Auxi_Drawing.Text(grfx, "N", fntPointNames, 0, clrPointNames, Auxi_Geometry.PointToPoint(ptN, m_angle + 3 * Math.PI / 4, shiftLetters), TextBasis.M);
            //---

            //l:вспомогательные построения
            if (bShow_LinesToEnds)
            {
                // Lines from C to the ends of the front arc, showing the radii that bound the
                // mirror.
                grfx.DrawLine(m_penAuxiLines, ptC, ptA);
                grfx.DrawLine(m_penAuxiLines, ptC, ptB);
            }
            // The axis is drawn from the pole M back to C, a length of R.
            if (bShow_Axis) grfx.DrawLine(m_penAuxiLines, ptM, Auxi_Geometry.PointToPoint(ptM, m_angle + Math.PI, m_radiusCurvature));
            //---
        }//---Draw

        /// <summary>
        /// Описанный прямоугольник (rectAround + вспомогательный прямоугольник)
        /// </summary>
        public RectangleF RectAround_withAuxi()
        {
            // Each name is given the size of a "W" in the current font, at the same offsets as in
            // Draw.
            RectangleF rec = RectAround;
            SizeF size = Auxi_Geometry.String_Measure(m_form, "W", fntPointNames);
            if ((ShowAxis || Show_LinesToEnds))
            {
                // When the axis or the lines to the ends are shown, the box is widened to all
                // basic points, since both reach C outside the body.
                rec = RectangleF.Union(rec, Auxi_Geometry.RectangleAroundPoints(BasicPoints));
            }
            if (bShow_nameA) rec = RectangleF.Union(rec, Auxi_Geometry.RectangleAroundPoints(Auxi_Geometry.TextGeometry(size, 0.0, (Auxi_Geometry.PointToPoint(ptA, m_angle, shiftLetters)), TextBasis.M)));
            if (bShow_nameB) rec = RectangleF.Union(rec, Auxi_Geometry.RectangleAroundPoints(Auxi_Geometry.TextGeometry(size, 0.0, (Auxi_Geometry.PointToPoint(ptB, m_angle, shiftLetters)), TextBasis.M)));
            if (bShow_nameC) rec = RectangleF.Union(rec, Auxi_Geometry.RectangleAroundPoints(Auxi_Geometry.TextGeometry(size, 0.0, (Auxi_Geometry.PointToPoint(ptC, m_angle + Math.PI / 2, shiftLetters)), TextBasis.M)));
            if (bShow_nameE) rec = RectangleF.Union(rec, Auxi_Geometry.RectangleAroundPoints(Auxi_Geometry.TextGeometry(size, 0.0, (Auxi_Geometry.PointToPoint(ptE, m_angle + Math.PI / 2, shiftLetters)), TextBasis.M)));
            if (bShow_nameF) rec = RectangleF.Union(rec, Auxi_Geometry.RectangleAroundPoints(Auxi_Geometry.TextGeometry(size, 0.0, (Auxi_Geometry.PointToPoint(ptF, m_angle + Math.PI / 2, shiftLetters)), TextBasis.M)));
            if (bShow_nameG) rec = RectangleF.Union(rec, Auxi_Geometry.RectangleAroundPoints(Auxi_Geometry.TextGeometry(size, 0.0, (Auxi_Geometry.PointToPoint(ptG, m_angle - Math.PI / 2, shiftLetters)), TextBasis.M)));
            if (bShow_nameM) rec = RectangleF.Union(rec, Auxi_Geometry.RectangleAroundPoints(Auxi_Geometry.TextGeometry(size, 0.0, (Auxi_Geometry.PointToPoint(ptM, m_angle + Math.PI / 4, shiftLetters)), TextBasis.M)));
            if (bShow_nameN) rec = RectangleF.Union(rec, Auxi_Geometry.RectangleAroundPoints(Auxi_Geometry.TextGeometry(size, 0.0, (Auxi_Geometry.PointToPoint(ptN, m_angle + 3 * Math.PI / 4, shiftLetters)), TextBasis.M)));
            return rec;
        }//---RectAround_withAuxi

        #endregion

        #region Down-up. Moving and Rotating


        /// <summary>
        /// процедура, устанавливающая курсор над зафиксированной точкой
        /// </summary>
        private void AdjustCursorPosition(PointF pt)
        {
            // The point is rounded to whole pixels and converted to screen coordinates through the
            // tab page if one is set, otherwise through the form; tracing is turned back on only
            // after the cursor has been placed.
            m_supervisor.MouseTraced = false;//Меняем координаты, поэтому отменяем слежение
            if (m_tabpage != null) Cursor.Position = m_tabpage.PointToScreen(Point.Round(pt));
            else Cursor.Position = m_form.PointToScreen(Point.Round(pt));
            m_supervisor.MouseTraced = true;
        }//---AdjustCursorPosition

        /// <summary>
        /// Переопределение описания покрытия
        /// </summary>
        public override void DefineCover()
        {
            // Width of the grab strips: 3 when the mirror may be reshaped and 0 otherwise.
            float rngLens = bReconfigurable ? 3.0f : 0.0f;//Позволяет проверить
            CoverNode[] nodes = new CoverNode[8];
            // Nodes 0 and 1 are the straight side edges A–G and B–E, node 2 is the pole, and node
            // 3 is the axis strip from M to N across the thickness.
            nodes[0] = new CoverNode(0, ptA, ptG, rngLens);//границы рабочего пространства
            nodes[1] = new CoverNode(1, ptB, ptE, rngLens);
            nodes[2] = new CoverNode(Node_ptM, ptM, (bReconfigurable && bSagittaDirectChange)? rngLens : 0.0f);
            nodes[3] = new CoverNode(3, ptM, ptN, rngLens);
            double angleA = m_angle - alpha;
            double angleB = m_angle + alpha;
            double radBack = m_radiusCurvature - m_thickness;
            // Each quadrilateral is a 2R by R rectangle lying along the line through C and an end
            // point, on the side away from the axis. Together the two cover the part of the
            // radius-R circle outside lines C–A and C–B, which leaves only the sector between
            // them.
            PointF[] ptsAround_0 = new PointF[4] { ptA, Auxi_Geometry.PointToPoint(ptA, angleA - Math.PI / 2, m_radiusCurvature), Auxi_Geometry.PointToPoint(ptC, angleA - 3 * Math.PI / 4, m_radiusCurvature * Math.Sqrt(2)), Auxi_Geometry.PointToPoint(ptC, angleA + Math.PI, m_radiusCurvature) };
            PointF[] ptsAround_1 = new PointF[4] { ptB, Auxi_Geometry.PointToPoint(ptB, angleB + Math.PI / 2, m_radiusCurvature), Auxi_Geometry.PointToPoint(ptC, angleB + 3 * Math.PI / 4, m_radiusCurvature * Math.Sqrt(2)), Auxi_Geometry.PointToPoint(ptC, angleB - Math.PI, m_radiusCurvature) };
            nodes[4] = new CoverNode(4, ptsAround_0, Behaviour.Transparent);
            nodes[5] = new CoverNode(5, ptsAround_1, Behaviour.Transparent);
            // Transparent disk inside the back surface; with nodes 4 and 5, it leaves of node 7's
            // circle only the body between the two arcs.
            nodes[6] = new CoverNode(6, ptC, radBack, Behaviour.Transparent);
            // Node 7 is the circle used to move the whole mirror; its cursor shows whether moving
            // is allowed.
            if (this.Movable) nodes[7] = new CoverNode(7, ptC, m_radiusCurvature, Cursors.SizeAll);
            else nodes[7] = new CoverNode(7, ptC, m_radiusCurvature, Cursors.NoMove2D);
            this.cover = new Cover(nodes);
            // A mirror marked transparent for the mover has every node set transparent.
            if (this.TransparentForMover) this.cover.SetBehaviour(Behaviour.Transparent);
        }//---DefineCover

        /// <summary>
        /// Нажать
        /// </summary>
        /// <param name="ptMouse">Положение курсора</param>
        /// <param name="catcher">Кнопка, которую нажимают</param>
        /// <param name="iNode">Номер элемента покрытия</param>
        public void Press(Point ptMouse, MouseButtons catcher, int iNode)
        {
            // The state is saved before anything changes, so that MoveToSavedPosition can undo
            // this drag.
            SavePosition();
            ptPressed = ptMouse;
            if (catcher == MouseButtons.Left)
            {
                double radius = m_diameter / 2;
                if ((iNode == 0) || (iNode == 1))
                {

                    ///ptH - средняя между ptA и ptB
                    ///посчитан минимальный прогиб minSagitta для радиуса m_radiusCurvature
                    ///(посчитан, потому что требуется минимальная длина входной поверхности)
                    ///задаване мальный диаметр поверхности minDiameter
                    ///такой, чтобы сагитта составляла minSagitta для радиуса m_radiusCurvature
                    double minDiameter = Math.Sqrt(minSagitta * (2 * m_radiusCurvature - minSagitta));
                    // minDiameter holds √(s(2R−s)), which is half the chord for sagitta
                    // minSagitta, and angleMinDiameter is that chord's half-angle at C. For R=100:
                    // √(8·192) ≈ 39.2 and asin(0.392) ≈ 23.1°, so each edge may swing over 90 −
                    // 23.1 ≈ 66.9°.
                    double angleMinDiameter = Math.Asin(minDiameter / m_radiusCurvature);

                    //пересчитан в градусы и вычтен из 90
                    angleArc_moveAllowed_Deg = 90 - Auxi_Convert.RadianToDegree(angleMinDiameter);

                    if (iNode == 0)
                    {
                        // Node 0's arc starts at the perpendicular to the axis on A's side,
                        // m_angle − 90°, and ends at the minimum-sagitta angle m_angle −
                        // angleMinDiameter.
                        ptPressed = Auxi_Geometry.NearestPointOnSegment(ptMouse, ptA, ptG);
                        // rCursor keeps the grabbed point on its own circle, between the back
                        // radius and the front radius, so the cursor does not jump to the front
                        // arc.
                        rCursor = Auxi_Geometry.Distance(ptC, ptPressed);
                        angleStart_moveAllowed_Deg = Auxi_Convert.RadianToDegree(m_angle - Math.PI / 2);
                    }
                    else
                    {
                        ptPressed = Auxi_Geometry.NearestPointOnSegment(ptMouse, ptB, ptE);
                        rCursor = Auxi_Geometry.Distance(ptC, ptPressed);
                        // Node 1's arc mirrors node 0's: from m_angle + angleMinDiameter up to
                        // m_angle + 90°.
                        angleStart_moveAllowed_Deg = Auxi_Convert.RadianToDegree(m_angle + angleMinDiameter);
                    }
                }
                else if (iNode == Node_ptM)//ptM
                {
                    ptPressed = ptM;
                    // The pole moves along the axis from H, from sagitta minSagitta at ptEndIn to
                    // half the diameter, a hemisphere, at ptEndOut; with D=120 that is 8 to 60.
                    ptEndIn = Auxi_Geometry.PointToPoint(ptH, m_angle, minSagitta);
                    ptEndOut = Auxi_Geometry.PointToPoint(ptH, m_angle, radius);
                }
                else if (iNode == 3)//back
                {
                    ptPressed = Auxi_Geometry.NearestPointOnSegment(ptMouse, ptM, ptN);
                    // horShift keeps the offset between the grab point and M, so that grabbing the
                    // strip anywhere between M and N drags the pole without a jump.
                    horShift = Auxi_Geometry.Distance(ptM, ptPressed);
                    // For node 3, C stays fixed. At ptEndIn, M ends up half the diameter from C, a
                    // hemisphere.
                    ptEndIn = Auxi_Geometry.PointToPoint(ptC, m_angle, radius - horShift);
                    //(по линии ptC-ptPressed длина такая, что может закрыть диаметр)
                    double radBig = (radius * radius / minSagitta + minSagitta) / 2.0;
                    // radBig is the radius that gives sagitta minSagitta over this diameter, (r²/s
                    // + s)/2; with r=60 and s=8 that is (450 + 8)/2 = 229.
                    ptEndOut = Auxi_Geometry.PointToPoint(ptC, m_angle, radBig - horShift);
                }
                // The cursor is snapped to the grab point that was just computed, so the drag
                // starts exactly on the node.
                AdjustCursorPosition(ptPressed);
            }//---if (catcher == MouseButtons.Left)
            else if (catcher == MouseButtons.Right)
            {
                //по этому углу корректируется отличие (compensation) между углом мыши и m_angle
                if (bRotatable)
                {
                    double angleMouse = Auxi_Geometry.Angle(ptM, ptMouse);
                    // Normalized with LimitedRadian; MoveNode subtracts it from each new mouse
                    // angle.
                    compensation = Auxi_Common.LimitedRadian(angleMouse - m_angle);
                }//if (bRotatable)
            }//---else if (catcher == MouseButtons.Right)
        }//---Press

        public void Release(int iNode)
        {
            if (iNode == Node_ptM)
            {
                // Only a pole drag is finished here. Convert.ToInt32 rounds to the nearest integer
                // with halves to even, so 228.5 becomes 228. C is then placed again from M, so the
                // shown center and the radius agree, and alpha and every point follow.
                m_radiusCurvature = Convert.ToInt32(m_radiusCurvature);//чтобы не возникало расхождения (визуального) между m_radiusCurvature и переменной ptC
                ptC = Auxi_Geometry.PointToPoint(ptM, m_angle + Math.PI, m_radiusCurvature);
                double radius = m_diameter / 2;
                alpha = Math.Asin(radius / m_radiusCurvature);
                CalcMainPoints();
            }
        }//---Release

        /// <summary>
        /// Перемещение линзы в целом
        /// </summary>
        public override void Move(int dx, int dy)
        {
            // The offsets are whole pixels; all nine points shift together, and radius, angle and
            // diameter are unchanged, so nothing needs to be computed again.
            Size sz = new Size(dx, dy);
            ptC += sz;
            ptA += sz;
            ptB += sz;
            ptH += sz;
            ptM += sz;
            ptG += sz;
            ptE += sz;
            ptN += sz;
            ptF += sz;
        }//---Move

        /// <summary>
        /// Перемещение сегмента
        /// </summary>
        public override bool MoveNode(int iNode, int dx, int dy, Point ptMouse, MouseButtons catcher)
        {
            // Becomes true only for a whole move or a rotation; reshaping by an edge, the pole or
            // the back returns false.
            bool bMoved = false;
            if (catcher == MouseButtons.Left)
            {
                if (iNode == 0)//левый край
                {
                    PointF pointOnArc = NearestPointOnAllowedArc(ptMouse);
                    // The cursor is held on the allowed arc, so the edge cannot pass the
                    // hemisphere or the minimum sagitta.
                    AdjustCursorPosition(pointOnArc);
                    double angle = Auxi_Geometry.Angle(ptC, pointOnArc);
                    ptA = Auxi_Geometry.PointToPoint(ptC, angle, m_radiusCurvature);
                    // Half the diameter is the distance from A to segment C–M, and the foot of
                    // that perpendicular is the new chord midpoint H. A 36.87° off the axis with
                    // R=100 gives 60, so D=120 and the sagitta is 20.
                    m_diameter = 2 * Auxi_Geometry.Distance_PointSegment(ptA, ptC, ptM, out ptH);
                    m_sagitta = Auxi_Geometry.Distance(ptM, ptH);
                    double radius = m_diameter/2;
                    alpha = Math.Asin(radius / m_radiusCurvature);//alpha теперь = angleMinDiameter
                    // The other edge is mirrored about the axis; M, N, C and F are unchanged,
                    // since radius and axis stay the same.
                    ptB = Auxi_Geometry.PointToPoint(ptC, m_angle + alpha, m_radiusCurvature);//дорисовывается правый край
                    double radBack = m_radiusCurvature - m_thickness;
                    ptG = Auxi_Geometry.PointToPoint(ptC, m_angle - alpha, radBack);
                    ptE = Auxi_Geometry.PointToPoint(ptC, m_angle + alpha, radBack);
                }//if (iNode == 0)//левый край
                else if (iNode == 1)//правый край
                {
                    PointF pointOnArc = NearestPointOnAllowedArc(ptMouse);
                    AdjustCursorPosition(pointOnArc);
                    double angle = Auxi_Geometry.Angle(ptC, pointOnArc);
                    ptB = Auxi_Geometry.PointToPoint(ptC, angle, m_radiusCurvature);
                    m_diameter = 2 * Auxi_Geometry.Distance_PointSegment(ptB, ptC, ptM, out ptH);
                    m_sagitta = Auxi_Geometry.Distance(ptM, ptH);
                    double radius = m_diameter / 2;
                    alpha = Math.Asin(radius / m_radiusCurvature);//alpha теперь = angleMinDiameter
                    ptA = Auxi_Geometry.PointToPoint(ptC, m_angle - alpha, m_radiusCurvature);
                    double radBack = m_radiusCurvature - m_thickness;
                    ptG = Auxi_Geometry.PointToPoint(ptC, m_angle - alpha, radBack);
                    ptE = Auxi_Geometry.PointToPoint(ptC, m_angle + alpha, radBack);
                }//--else if (iNode == 1)
                else if (iNode == Node_ptM)//полюс
                {
                    PointF pointOnArc;
                    // The pole slides between ptEndIn and ptEndOut. H and the diameter stay fixed,
                    // so A and B remain on the new circle and are not computed again.
                    ptM = pointOnArc = Auxi_Geometry.NearestPointOnSegment(ptMouse, ptEndIn, ptEndOut);
                    AdjustCursorPosition(pointOnArc);
                    m_sagitta = Auxi_Geometry.Distance(ptM, ptH);
                    double radiusLens = m_diameter / 2;
                    // Radius from chord and sagitta, (r²/s + s)/2; with r=60 and s=20 this is (180
                    // + 20)/2 = 100.
                    m_radiusCurvature = (radiusLens * radiusLens / m_sagitta + m_sagitta) / 2.0;
                    double radBack = m_radiusCurvature - m_thickness;
                    // C moves to suit the new radius while M stays where the cursor put it, and
                    // the focus follows C.
                    ptC = Auxi_Geometry.PointToPoint(ptM, m_angle + Math.PI, m_radiusCurvature);
                    ptF = Auxi_Geometry.Middle(ptC, ptM);
                    alpha = Math.Asin(radiusLens / m_radiusCurvature);
                    ptG = Auxi_Geometry.PointToPoint(ptC, m_angle - alpha, radBack);
                    ptE = Auxi_Geometry.PointToPoint(ptC, m_angle + alpha, radBack);
                    ptN = Auxi_Geometry.PointToPoint(ptC, m_angle, radBack);
                }//---else if (iNode == Node_ptM)
                else if (iNode == 3)//задняя
                {
                    PointF pointOnArc;
                    pointOnArc = Auxi_Geometry.NearestPointOnSegment(ptMouse, ptEndIn, ptEndOut);
                    AdjustCursorPosition(pointOnArc);
                    // M is kept horShift ahead of the grabbed point; C does not move, so the
                    // radius is simply the distance from C to M.
                    ptM = Auxi_Geometry.PointToPoint(pointOnArc, m_angle, horShift);
                    m_radiusCurvature = Auxi_Geometry.Distance(ptC, ptM);
                    double halfDiameter = m_diameter / 2;
                    alpha = Math.Asin(halfDiameter / m_radiusCurvature);
                    // CalcMainPoints puts M again on the same ray from C, so its value matches the
                    // one set above.
                    CalcMainPoints();
                    m_sagitta = Auxi_Geometry.Distance(ptH, ptM);
                }//---else if (iNode == 3)
                else if (Movable)
                {
                    // A press away from any reshaping node moves the whole mirror when it is
                    // movable; otherwise the cursor is held at the press point.
                    Move(dx, dy);//Перемещение объектива (в т.ч. переназначение полюса)
                    bMoved = true;
                }
                else AdjustCursorPosition(ptPressed);//блок перемещения
            }//---if (catcher == MouseButtons.Left)
            else if (catcher == MouseButtons.Right)
            {
                //Угол поворота
                if (Rotatable)
                {
                    //преобразование угла между положением курсора и --- к углу ---
                    double angleMouse = Auxi_Geometry.Angle(ptM, ptMouse);
                    // The angle is not normalized here, unlike in the Angle setter.
                    m_angle = angleMouse - compensation;
                    // C is placed again from the fixed pole, so the right-button drag turns the
                    // mirror about M.
                    ptC = Auxi_Geometry.PointToPoint(ptM, m_angle + Math.PI, m_radiusCurvature);
                    CalcMainPoints();
                    bMoved = true;
                }//---if (bRotatable)
                else AdjustCursorPosition(ptPressed);//блок перемещения
            }//---if (catcher == MouseButtons.Right)
            return bMoved;
        }//---MoveNode

        #endregion

        /// <summary>
        /// Сохранение в регистре
        /// </summary>
        public void IntoRegistry(RegistryKey regkey, string strAdd)
        {
            try
            {
                // Index layout of the 55 strings: 0 version, 1–2 M, 3 radius, 4 diameter, 5 angle
                // in radians, 6–9 body ARGB, 10 thickness, 11–12 axis and end-line flags, 13–18
                // pen, 19–22 reflecting color, 23–30 marks, 31–34 marks color, 35–42 names, 43–46
                // names color, 47–49 font, 50–54 flags. Numbers are written with the current
                // culture, and FromRegistry parses them the same way; any exception is swallowed
                // and nothing is written.
                regkey.SetValue(nameMain + strAdd, new string[] {m_version.ToString(),
                        ptM.X.ToString(), ptM.Y.ToString(),
                        m_radiusCurvature.ToString(),
                        m_diameter.ToString(),
                        m_angle.ToString(),
                        m_brush.Color.A.ToString(),     //Цвет тела линзы
                        m_brush.Color.R.ToString(),
                        m_brush.Color.G.ToString(),
                        m_brush.Color.B.ToString(),            
                        Thickness.ToString(),
                        bShow_Axis.ToString(),
                        bShow_LinesToEnds.ToString(),
                        m_penAuxiLines.Color.A.ToString(),
                        m_penAuxiLines.Color.R.ToString(),
                        m_penAuxiLines.Color.G.ToString(),
                        m_penAuxiLines.Color.B.ToString(),
                        m_penAuxiLines.Width.ToString(),
                        ((int)m_penAuxiLines.DashStyle).ToString(),
                        Color_ReflectiveSide.A.ToString(),
                        Color_ReflectiveSide.R.ToString(),
                    Color_ReflectiveSide.G.ToString(),
                    Color_ReflectiveSide.B.ToString(),
                        bShow_markA.ToString(), 
                        bShow_markB.ToString(),
                        bShow_markC.ToString(),
                        bShow_markE.ToString(),
                    bShow_markF.ToString(),
                        bShow_markG.ToString(),    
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
                    bShow_nameM.ToString(),
                    bShow_nameN.ToString(),
                    clrPointNames.A.ToString(),
                clrPointNames.R.ToString(),
                clrPointNames.G.ToString(),
                    clrPointNames.B.ToString(),
                        fntPointNames.Name,
                        fntPointNames.SizeInPoints.ToString(),
                        ((int)fntPointNames.Style).ToString(),
                        SagittaDirectChange.ToString(),
                        Reconfigurable.ToString(),
                Rotatable.ToString(),
                        Movable.ToString(),
                        TransparentForMover.ToString()                                 
            }, RegistryValueKind.MultiString);
            }
            catch 
            {
            }
        }//---IntoRegistry

        /// <summary>
        /// Создание объектива
        /// </summary>
        /// <returns></returns>
        public static Mirror_Convex FromRegistry(Form frm, Mover mvr, RegistryKey regkey, string strAdd)
        {
            try
            {
                string[] st = (string[])regkey.GetValue(nameMain + strAdd);
                // A value is used only with a form and a mover, an array of exactly 55 strings and
                // a first entry equal to m_version; anything else gives null.
                if ((frm != null) && (mvr != null) && (st != null) && (st.Length == 55) && (Convert.ToInt32(st[0]) == m_version))
                {
                    Mirror_Convex ml;
                    // The angle saved in radians is turned back into degrees for the constructor,
                    // which clamps radius and diameter again and recomputes sagitta and alpha.
                    // Entries 2 and 6–9 are read inside ToPointF and ToColor.
                    ml = new Mirror_Convex(frm, mvr,
                        Auxi_Convert.ToPointF(st, 1), //ptM
                        Convert.ToDouble(st[3]), //m_radiusCurvature
                        Convert.ToDouble(st[4]), //m_diameter
                    Auxi_Convert.RadianToDegree(Convert.ToDouble(st[5])),//m_angle
                        Auxi_Convert.ToColor(st, 6));
                    if (ml != null)
                    {
                        // Set through the property, so a saved thickness outside the allowed range
                        // is ignored and the constructor's 20 stays.
                        ml.Thickness = Convert.ToSingle(st[10]);
                        ml.ShowAxis = Convert.ToBoolean(st[11]);
                        ml.Show_LinesToEnds = Convert.ToBoolean(st[12]);
                        // The pen's color, width and dash style are taken from entries 13 to 18
                        // and copied into the mirror's own pen.
                        ml.PenAuxiLines = Auxi_Convert.ToPen(st, 13);
                        //----------------------------------
                        ml.Color_ReflectiveSide = Auxi_Convert.ToColor(st, 19);
                        //----------------------
                        ml.ShowMark_A = Convert.ToBoolean(st[23]);
                        ml.ShowMark_B = Convert.ToBoolean(st[24]);
                        ml.ShowMark_C = Convert.ToBoolean(st[25]);
                        ml.ShowMark_E = Convert.ToBoolean(st[26]);
                        ml.ShowMark_F = Convert.ToBoolean(st[27]);
                        ml.ShowMark_G = Convert.ToBoolean(st[28]);
                        ml.ShowMark_M = Convert.ToBoolean(st[29]);
                        ml.ShowMark_N = Convert.ToBoolean(st[30]);
                        ml.Color_PointMarks = Auxi_Convert.ToColor(st, 31);
                        //-------
                        ml.ShowName_A = Convert.ToBoolean(st[35]);
                        ml.ShowName_B = Convert.ToBoolean(st[36]);
                        ml.ShowName_C = Convert.ToBoolean(st[37]);
                        ml.ShowName_E = Convert.ToBoolean(st[38]);
                        ml.ShowName_F = Convert.ToBoolean(st[39]);
                        ml.ShowName_G = Convert.ToBoolean(st[40]);
                        ml.ShowName_M = Convert.ToBoolean(st[41]);
                        ml.ShowName_N = Convert.ToBoolean(st[42]);
                        ml.Color_PointNames = Auxi_Convert.ToColor(st, 43);
                        ml.Font_PointNames = Auxi_Convert.ToFont(st, 47);
                        // These setters rebuild the cover, so the restored flags take effect on
                        // the cover nodes.
                        ml.SagittaDirectChange = Convert.ToBoolean(st[50]);
                        ml.Reconfigurable = Convert.ToBoolean(st[51]);
                        ml.Rotatable = Convert.ToBoolean(st[52]);
                        ml.Movable = Convert.ToBoolean(st[53]);
                        ml.TransparentForMover = Convert.ToBoolean(st[54]);
                    }
                    return ml;
                }
                return null;
            }
            catch
            {
                // Any failed cast or parse of the stored strings ends here, and no mirror is
                // returned.
                return null;
            }
        }//---FromRegistry
    }//---class Mirror_Convex
}
