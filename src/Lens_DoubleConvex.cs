/*
 * Models a double-convex lens as two plano-convex halves that are built facing opposite ways,
 * linked through Lens_Paired, and driven together. Most properties read from the right half and
 * write to both halves. The class adds its own overlay on top of the halves: an optical axis line,
 * dot marks and letter labels for the points A, B, M, K and N, each switched on separately. Focus
 * and ImageByEquations apply the thin-lens formulas to the two radii. IntoRegistry writes the lens
 * as a 44-string multi-string value, and FromRegistry parses that exact layout back into a new
 * lens.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Microsoft.Win32;
using System.Windows.Forms;
using MoveGraphLibrary;

namespace GeometricOptics
{
    /// <summary>Описывает линзу из двух выпуклых сторон</summary>
    public class Lens_DoubleConvex
    {
        /// <summary>Линза справа, из двух связанных пассивных линз</summary>
        private Lens_PlanoConvex lens_R;
        /// <summary>Линза слева, из двух связанных пассивных линз</summary>
        private Lens_PlanoConvex lens_L;

        /// <summary>Показывать ли имя точки A</summary>
        private bool bShow_nameA;
        /// <summary>Показывать ли имя точки B</summary>
        private bool bShow_nameB;
        /// <summary>Показывать ли имя точки K</summary>
        private bool bShow_nameK;
        /// <summary>Показывать ли имя точки M</summary>
        private bool bShow_nameM;
        /// <summary>Показывать ли имя точки N</summary>
        private bool bShow_nameN;

        /// <summary>Показывать ли геометрию точки A</summary>
        private bool bShow_markA;
        /// <summary>Показывать ли геометрию точки B</summary>
        private bool bShow_markB;
        /// <summary>Показывать ли геометрию точки K</summary>
        private bool bShow_markK;
        /// <summary>Показывать ли геометрию точки M</summary>
        private bool bShow_markM;
        /// <summary>Показывать ли геометрию точки N</summary>
        private bool bShow_markN;

        /// <summary>Показывать ли оптическую ось</summary>
        private bool bShow_AxisBetweenCenters;
        /// <summary>Показывать ли ось внутри линзы</summary>
        private bool bShow_AxisInside;
		/// <summary>Оптическая ось</summary>
		private System.Drawing.Pen m_penAxis;
        
        /// <summary>Рисунчатый шрифт названий точек</summary>
        private System.Drawing.Font fntPointNames;
        /// <summary>Цвет названий точек</summary>
        private System.Drawing.Color clrPointNames;
        /// <summary>Цвет геометрии точек</summary>
        private System.Drawing.Color clrPointMarks;

        /// <summary>Расстояние сдвига букв для имен от точек</summary>
        private double shiftLetters;

        /// <summary>Форма параметров элемента</summary>
        private Form_Tuning_Lens_DoubleConvex formSetParams;

        /// <summary>
        /// Prefix of the registry value name; strAdd is appended so that several lenses can be
        /// stored under one key.
        /// </summary>
        const string nameMain = "Lens_DoubleConvex_";
        /// <summary>
        /// Written as the first string of the registry record; FromRegistry accepts a record only
        /// when that first string equals 709.
        /// </summary>
        private int m_version = 709;


		/// <summary>Создание линзы (симмер)</summary>
		/// <param name="frm">Охватывающая форма</param>
		/// <param name="mvr">Объект, соответствующий линии предмета</param>
		/// <param name="ptLensCenter">Начальный центр линзы</param>
		/// <param name="radCurve_init">Начальный радиус кривизн</param>
		/// <param name="diameter_init">Начальный диаметр</param>
		/// <param name="angleDegree_R">Угол в градусах</param>
		/// <param name="clr">Цвет</param>
        public Lens_DoubleConvex( Form frm, Mover mvr, PointF ptLensCenter, 
            double radCurve_init, double diameter_init, double angleDegree_R, Color clr )
        {
            // The right half is built first because the left half copies its radius and diameter
            // from it. Any limits the right half applies to the initial values therefore reach
            // both halves.
            lens_R = new Lens_PlanoConvex( frm, mvr, ptLensCenter, radCurve_init, diameter_init, angleDegree_R, clr );
            // Symmetric mode: the halves are told to keep their shapes matched when either one is
            // reconfigured.
            lens_R.SymmetricWithPairedLens = true;
            // The left half is rotated by 180 degrees so that its curved side faces the opposite
            // way; LimitedDegree keeps the sum in range, so 270 + 180 becomes an equivalent angle
            // rather than 450.
            lens_L = new Lens_PlanoConvex( frm, mvr, ptLensCenter, lens_R.RadiusCurvature, lens_R.Diameter, 
                Auxi_Common.LimitedDegree(angleDegree_R + 180), clr );
            lens_L.SymmetricWithPairedLens = true;

            // The two halves hold references to each other. Paired behaviour such as symmetry
            // depends on this link, so it must be set before the lens is used.
            lens_R.Lens_Paired = lens_L;
            lens_L.Lens_Paired = lens_R;

            // The symmetric variant starts with all point names, point marks and axes hidden.
            ShowNames_All = false;
            ShowMarks_All = false;
            bShow_AxisBetweenCenters = false;
            bShow_AxisInside = false;

            // The point marks take their colour from the axis pen. The two colours are stored
            // separately afterwards, so they can diverge later.
            m_penAxis = new Pen( Color.DarkBlue );
            clrPointMarks = m_penAxis.Color;

            fntPointNames = new Font( "Times New Roman", 12 );
            clrPointNames = Color.DarkGray;

            // The label offset is 0.7 of the larger side of a measured "W". For example, a 14 by
            // 18 measure gives 12.6. Draw and RectAround_withAuxi use this offset to move letters
            // off their points.
            SizeF sz = Auxi_Geometry.String_Measure( frm, "W", fntPointNames );
            shiftLetters = Math.Max( sz.Height, sz.Width ) * 0.7;

            // Set through the properties so that both halves receive the flags.
            this.Reconfigurable = true;
            this.Rotatable = true;
        }


		/// <summary>Создание линзы (несимм)</summary>
		/// <param name="frm">Охватывающая форма</param>
		/// <param name="mvr">Объект, соответствующий линии предмета</param>
		/// <param name="ptLensCenter">Начальный центр линзы</param>
		/// <param name="radCurve_init_Left">Начальный радиус кривизны - левой</param>
		/// <param name="radCurve_init_Right">Начальный радиус кривизны - правой</param>
		/// <param name="diameter_init">Начальный диаметр</param>
		/// <param name="angleDegree_R">Угол в градусах</param>
		/// <param name="clr">Цвет</param>
        public Lens_DoubleConvex( Form frm, Mover mvr, PointF ptLensCenter,
            double radCurve_init_Left, double radCurve_init_Right, double diameter_init, double angleDegree_R, Color clr )
        {
            // Asymmetric variant: the right half takes the right radius, and the left half takes
            // the left radius but copies the diameter the right half ended up with, so both halves
            // share one diameter.
            lens_R = new Lens_PlanoConvex( frm, mvr, ptLensCenter, radCurve_init_Right, diameter_init, angleDegree_R, clr );
            // The halves are marked independent, so reconfiguring one does not reshape the other.
            lens_R.SymmetricWithPairedLens = false;
            lens_L = new Lens_PlanoConvex( frm, mvr, ptLensCenter, radCurve_init_Left, lens_R.Diameter,
                Auxi_Common.LimitedDegree( angleDegree_R + 180 ), clr );
            lens_L.SymmetricWithPairedLens = false;

            lens_R.Lens_Paired = lens_L;
            lens_L.Lens_Paired = lens_R;

            // Unlike the symmetric constructor, this one starts with all names and marks shown and
            // the axis drawn between the two centres.
            ShowNames_All = true;
            ShowMarks_All = true;
            bShow_AxisBetweenCenters = true;
            bShow_AxisInside = false;

            m_penAxis = new Pen( Color.DarkBlue );
            clrPointMarks = m_penAxis.Color;

            fntPointNames = new Font( "Times New Roman", 12 );
            clrPointNames = Color.DarkGray;

            SizeF sz = Auxi_Geometry.String_Measure( frm, "W", fntPointNames );
            shiftLetters = Math.Max( sz.Height, sz.Width ) * 0.7;

            this.Reconfigurable = true;
            this.Rotatable = true;
        }

        /// <summary>Получение/установка вкладки - для проверки попадания чувствительной точки</summary>
        public TabPage TabPage
        {
            // Reads from the right half only; the setter keeps both halves on the same tab page,
            // so either would do.
            get { return lens_R.TabPage; }
            set { lens_R.TabPage = value; lens_L.TabPage = value; }
        }

        /// <summary>Массив основных точек объекта</summary>
        public PointF[] BasicPoints
        {
            get
            {
                // Seven points in a fixed order: A, B, H, K, N, then the right and left centres.
                // Callers that index into this array depend on that order.
                PointF[] pt = new PointF[7] { this.Point_A,
                    this.Point_B, this.Point_H, this.Point_K, this.Point_N,
                    this.Center_lens_R, this.Center_lens_L };
                return pt;
            }
        }
        /// <summary>Получение активной линзы слева</summary>
        public Lens_PlanoConvex Lens_Left
        {
            get { return lens_L; }
        }
        /// <summary>Получение активной линзы справа</summary>
        public Lens_PlanoConvex Lens_Right
        {
            get { return lens_R; }
        }

        /// <summary>Точка A</summary>
        public PointF Point_A
        {
            get { return lens_R.Point_A; }
        }
        /// <summary>Точка B</summary>
        public PointF Point_B
        {
            get { return lens_R.Point_B; }
        }
        /// <summary>Точка H</summary>
        public PointF Point_H
        {
            // H is the right half's point M. Location returns H, and Draw uses Location to place
            // the "M" label.
            get { return lens_R.Point_M; }
        }
        /// <summary>Точка N</summary>
        public PointF Point_N
        {
            // N lies on the left half and K on the right half. Both are the halves' D points, on
            // opposite sides of the lens.
            get { return lens_L.Point_D; }
        }
        /// <summary>Точка K</summary>
        public PointF Point_K
        {
            get { return lens_R.Point_D; }
        }
        /// <summary>Получение прямоугольника вокруг линзы</summary>
        public RectangleF RectAround
        {
            get
            {
                // The box is the union of the two halves' boxes. It covers the lens body only;
                // RectAround_withAuxi also includes the labels.
                RectangleF rc = RectangleF.Union( lens_R.RectAround, lens_L.RectAround );
                return rc;
            }
        }
        /// <summary>Полигон вокруг</summary>
        public PointF[] Polygon_Around
        {
            get
            {
                // Builds a four-corner outline from the rim points A and B. Each is pushed
                // backwards (Angle + π) by the left thickness and forwards along Angle by the
                // right thickness, so the box spans the full thickness on both sides of the rim.
                PointF[] pta = new PointF[4]
                {
                    Auxi_Geometry.PointToPoint( lens_R.Point_A, lens_R.Angle + Math.PI, lens_L.Thickness ),
                    Auxi_Geometry.PointToPoint( lens_R.Point_A, lens_R.Angle, lens_R.Thickness ),
                    Auxi_Geometry.PointToPoint( lens_R.Point_B, lens_R.Angle, lens_R.Thickness ),
                    Auxi_Geometry.PointToPoint( lens_R.Point_B, lens_R.Angle + Math.PI, lens_L.Thickness )
                };
                return pta;
            }
        }
        /// <summary>Расположение, точка, ассоциированная с линзой, X Y</summary>
        public PointF Location
        {
            get { return Point_H; }
        }
        /// <summary>Центр правой линзы</summary>
        public PointF Center_lens_R
        {
            get { return lens_R.Center; }
        }
        /// <summary>Центр левой линзы</summary>
        public PointF Center_lens_L
        {
            get { return lens_L.Center; }
        }
        /// <summary>Угол поворота</summary>
        public double Angle
        {
            get { return lens_R.Angle; }
        }
        /// <summary>Радиус кривизны лены справа</summary>
        public double Radius_lens_R
        {
            get { return lens_R.RadiusCurvature; }
        }
        /// <summary>Радиус кривизны лены слева</summary>
        public double Radius_lens_L
        {
            get { return lens_L.RadiusCurvature; }
        }
        /// <summary>Толщины центральной части - сумма толщин левой и правой</summary>
        public double Thickness
        {
            // Total centre thickness. Each half measures from the shared rim line, so the two
            // thicknesses add up.
            get { return lens_R.Thickness + lens_L.Thickness; }
        }
        /// <summary>Диаметр линзы - устанавливается как для правой половинки, так и для левой</summary>
        public double Diameter
        {
            get { return lens_R.Diameter; }
            set
            {
                // A new diameter is applied only if it is allowed for both halves at their current
                // thicknesses. Otherwise the setter ignores it and leaves both halves unchanged,
                // so the halves never end up with different diameters.
                if( value >= lens_R.MinDiameterForCurrentThickness && value >= lens_L.MinDiameterForCurrentThickness )
                {
                    lens_R.SetDiameter_forFixedThickness = value;
                    lens_L.SetDiameter_forFixedThickness = value;
                }
            }
        }
        /// <summary>Расчитывает фокус линзы по формуле</summary>
        /// <param name="indexOutside">Показатель преломления среды снаружи линзы</param>
        /// <param name="indexInside">Показатель преломления линзы, внутри</param>
        /// <returns>Фокус</returns>
        public double Focus( double indexOutside, double indexInside )
        {
            // Lensmaker's formula for a thin lens: 1/f = (n_in/n_out − 1)(1/R_L + 1/R_R). Example:
            // n_in 1.5, n_out 1, both radii 100 gives 0.5 × 0.02 = 0.01, so f is 100.
            double ff = 1.0d / (indexInside / indexOutside - 1d) /
                (1d / this.Radius_lens_L + 1d / this.Radius_lens_R);
            return ff;
        }
        /// <summary>По формулам линзы найти изображение</summary>
        /// <param name="indexOutside">Показатель преломления среды снаружи линзы</param>
        /// <param name="indexInside">Показатель преломления линзы, внутри</param>
        /// <param name="d_object">Расстояние от точки H до предмета</param>
        /// <param name="h_object">"Высота" предмета</param>
        /// <param name="d_image">"Расстояние от точки H до изображения</param>
        /// <param name="h_image">"Высота" изображения</param>
        /// <returns>Истина, если успешно</returns>
        public bool ImageByEquations( double indexOutside, double indexInside,
            float d_object, float h_object, out float d_image, out float h_image )
        {
            bool bRes = true;
            // Distances are measured from H, the same point that Location returns.
            double ff = Focus( indexOutside, indexInside );
            // Exact float equality against the focus: an object placed at the focus has its image
            // at infinity. The method then returns the large marker values −100000 and 100000 and
            // reports false.
            if( d_object == (float)ff )
            {
                d_image = (float)-100000;
                h_image = (float)100000;
                bRes = false;
            }
            else
            {
                // Thin-lens equation 1/d_image = 1/f − 1/d_object, with magnification
                // −d_image/d_object. Example: f 100 and d_object 300 give 1/100 − 1/300 = 2/300,
                // so d_image is 150 and h_image is −h_object/2, an inverted image at half size.
                d_image = (float)(1.0 / (1.0 / ff - 1f / d_object));
                h_image = -h_object * d_image / d_object;
            }

            return bRes;
        }

        /// <summary>Устанавливает цвет заполнения</summary>
        public Color Color
        {
            get { return lens_R.Color; }
            set { lens_R.Color = value; lens_L.Color = value; }
        }
		/// <summary>Устанавливает перо оптической оси</summary>
		public Pen PenAxis
		{
			get { return m_penAxis; }
			set 
			{ 
				// The incoming pen's colour, width and dash style are copied into the existing
				// pen. The field keeps its own Pen instance instead of taking a reference to the
				// caller's pen.
				m_penAxis.Color = value.Color;
				m_penAxis.Width = value.Width;
				m_penAxis.DashStyle = value.DashStyle; 
			}
		}
        /// <summary>Устанавливает цвет оптической оси</summary>
        public Color Color_Axis
        {
            get { return m_penAxis.Color; }
            set { m_penAxis.Color = value; }
        }

        /// <summary>Устанавливает показывать ли имя всех вершин</summary>
        public bool ShowNames_All
        {
            set
            {
                // Write-only bulk switch. The individual getters below read the results.
                bShow_nameA = value; bShow_nameB = value; bShow_nameK = value;
                bShow_nameM = value; bShow_nameN = value;
            }
        }
        /// <summary>Устанавливает показывать ли имя точки A</summary>
        public bool ShowName_A
        {
            get { return bShow_nameA; }
            set { bShow_nameA = value; }
        }
        /// <summary>Устанавливает показывать ли имя точки B</summary>
        public bool ShowName_B
        {
            get { return bShow_nameB; }
            set { bShow_nameB = value; }
        }
        /// <summary>Устанавливает показывать ли имя точки K</summary>
        public bool ShowName_K
        {
            get { return bShow_nameK; }
            set { bShow_nameK = value; }
        }
        /// <summary>Устанавливает показывать ли имя точки M</summary>
        public bool ShowName_M
        {
            get { return bShow_nameM; }
            set { bShow_nameM = value; }
        }
        /// <summary>Устанавливает показывать ли имя точки N</summary>
        public bool ShowName_N
        {
            get { return bShow_nameN; }
            set { bShow_nameN = value; }
        }

        /// <summary>Устанавливает показывать ли геометрию всех вершин</summary>
        public bool ShowMarks_All
        {
            set
            {
                // Write-only bulk switch for all five dot marks, matching ShowNames_All.
                bShow_markA = value; bShow_markB = value; bShow_markK = value;
                bShow_markM = value; bShow_markN = value;
            }
        }
        /// <summary>Устанавливает показывать ли геометрию точки A</summary>
        public bool ShowMark_A
        {
            get { return bShow_markA; }
            set { bShow_markA = value; }
        }
        /// <summary>Устанавливает показывать ли геометрию точки B</summary>
        public bool ShowMark_B
        {
            get { return bShow_markB; }
            set { bShow_markB = value; }
        }
        /// <summary>Устанавливает показывать ли геометрию точки K</summary>
        public bool ShowMark_K
        {
            get { return bShow_markK; }
            set { bShow_markK = value; }
        }
        /// <summary>Устанавливает показывать ли геометрию точки M</summary>
        public bool ShowMark_M
        {
            get { return bShow_markM; }
            set { bShow_markM = value; }
        }
        /// <summary>Устанавливает показывать ли геометрию точки N</summary>
        public bool ShowMark_N
        {
            get { return bShow_markN; }
            set { bShow_markN = value; }
        }

        /// <summary>Устанавливает показывать ли ось по вершинам</summary>
        public bool Show_AxisBetweenCenters
        {
            get { return bShow_AxisBetweenCenters; }
            set { bShow_AxisBetweenCenters = value; }
        }
        /// <summary>Устанавливает показывать ли ось внутри линзы</summary>
        public bool Show_AxisInside
        {
            get { return bShow_AxisInside; }
            set { bShow_AxisInside = value; }
        }

        /// <summary>Устанавливает рисунчатый шрифт имен точек</summary>
        public Font Font_PointNames
        {
            get { return fntPointNames; }
            set
            {
                // The order matters here. The font is handed to both halves first, and the offset
                // is then read back from the left half's LettersShift, which is computed for the
                // new font.
                fntPointNames = value;
                lens_L.Font_PointNames = fntPointNames;
                lens_R.Font_PointNames = fntPointNames;
                shiftLetters = this.lens_L.LettersShift;
            }
        }
        /// <summary>Устанавливает цвет названий точек</summary>
        public Color Color_PointNames
        {
            get { return clrPointNames; }
            set { clrPointNames = value; }
        }
        /// <summary>Устанавливает цвет геометрии точек</summary>
        public Color Color_PointMarks
        {
            get { return clrPointMarks; }
            set { clrPointMarks = value; }
        }
        /// <summary>Симметрия - обе половинки регулируются одновременно или нет</summary>
        public bool Symmetric
        {
            // Reported from the right half. The setter always writes both halves, so the two flags
            // agree.
            get { return lens_R.SymmetricWithPairedLens; }
            set
            {
                lens_R.SymmetricWithPairedLens= value;
                lens_L.SymmetricWithPairedLens = value;
                // When symmetry is switched on, the left thickness is overwritten with the right
                // one, so the right half decides the shape. Switching it off leaves both
                // thicknesses as they are.
                if( value )
                    lens_L.Thickness = lens_R.Thickness;
            }
        }
        /// <summary>Возможность перенастройки</summary>
        public bool Reconfigurable
        {
            // Like Rotatable and Movable below, this reads the right half and writes both, so the
            // two halves respond to the mouse in the same way.
            get { return lens_R.Reconfigurable; }
            set
            {
                lens_R.Reconfigurable = value;
                lens_L.Reconfigurable = value;
            }
        }
        /// <summary>Возможность поворота</summary>
        public bool Rotatable
        {
            get { return lens_R.Rotatable; }
            set
            {
                lens_R.Rotatable = value;
                lens_L.Rotatable = value;
            }
        }
        /// <summary>Возможность перемещения</summary>
        public bool Movable
        {
            get { return lens_R.Movable; }
            set
            {
                lens_R.Movable = value;
                lens_L.Movable = value;
            }
        }

		/// <summary>Сохранение положения всех объектов</summary>
		public void SavePosition()
		{
			// Delegates to the right half only.
			lens_R.SavePosition();
		}
		/// <summary>Перемещение всех объектов - к сохраненному положению</summary>
		public void MoveToSavedPosition()
		{
			// Delegates to the right half only, like SavePosition.
			lens_R.MoveToSavedPosition();
		}

        /// <summary>Вызов диалога для подстройки параметров объекта</summary>
        ///<param name="formOwner">Охватывающая форма</param>
        ///<param name="onChanged">Метод, вызываемый при изменении</param>
        ///<param name="ptScreen">Координаты формы на экране</param>
        public void ParametersDialog( Form formOwner, EventHandler onChanged, System.Drawing.Point ptScreen )
        {
            // At most one tuning form at a time. The check depends on TuningForm being non-null
            // while a form is open; this method does not assign it.
            if( this.TuningForm == null )
            {
                Form_Tuning_Lens_DoubleConvex frmParams = new Form_Tuning_Lens_DoubleConvex( ptScreen );
                frmParams.Owner = formOwner;
                frmParams.InitParams( this );
                // The handler is optional. When it is given, it is subscribed to the form's
                // Changed event before the form is shown.
                if( onChanged != null )
                {
                    frmParams.Changed += new EventHandler( onChanged );
                }
                // Show opens the form without blocking (not modal), so this method returns while
                // the form is still open.
                frmParams.Show();
            }
        }

        /// <summary>Получение/установка формы параметров элемента</summary>
        public Form_Tuning_Lens_DoubleConvex TuningForm
        {
            get { return formSetParams; }
            set { formSetParams = value; }
        }

        /// <summary>Закрыть форму параметров</summary>
        public void CloseTuningForm()
        {
            // Does nothing when no form is recorded.
            if( formSetParams != null )
                formSetParams.Close();
        }

        /// <summary>Рисование линзы на графике</summary>
        /// <param name="grfx">GDI+ графический объект</param>
        public void Draw( Graphics grfx )
        {
            // The halves are drawn first, so the axis, marks and labels appear on top of the lens
            // body.
            lens_R.Draw( grfx );
            lens_L.Draw( grfx );

            // The two axis options do not combine. The centre-to-centre axis wins; the inner
            // segment from K to N is drawn only when that axis is off.
            if( bShow_AxisBetweenCenters )
                grfx.DrawLine( m_penAxis, this.lens_R.Center, this.lens_L.Center );
            else
                if( bShow_AxisInside )
                    grfx.DrawLine( m_penAxis, this.lens_R.Point_D, this.lens_L.Point_D );

            // Each enabled point gets a filled dot of radius 2 in the marks colour.
            if( bShow_markA )
                grfx.FillCircle( this.lens_R.Point_A, 2, clrPointMarks );
            if( bShow_markB )
                grfx.FillCircle( this.lens_R.Point_B, 2, clrPointMarks );
            if( bShow_markM )
                grfx.FillCircle( this.lens_R.Point_M, 2, clrPointMarks );
            if( bShow_markK )
                grfx.FillCircle( this.lens_R.Point_D, 2, clrPointMarks );
            if( bShow_markN )
                grfx.FillCircle( this.lens_L.Point_D, 2, clrPointMarks );

            // A and B are labelled outward, perpendicular to the axis, on opposite sides. K and N
            // are labelled diagonally at −π/4 and −3π/4, so their letters fall on opposite sides
            // along the axis.
            if( bShow_nameA )
                grfx.Text( "A", fntPointNames, 0, clrPointNames,
                    Auxi_Geometry.PointToPoint( this.lens_R.Point_A,
                    this.lens_R.Angle + Math.PI / 2, shiftLetters ), TextBasis.M );
            if( bShow_nameB )
                grfx.Text( "B", fntPointNames, 0, clrPointNames,
                    Auxi_Geometry.PointToPoint( this.lens_R.Point_B,
                    this.lens_R.Angle - Math.PI / 2, shiftLetters ), TextBasis.M );
            // The "M" label is placed next to H, the Location. It is drawn only when the lens is
            // thicker than three label offsets: with an offset of 12.6, the thickness must exceed
            // 37.8, so the letter fits inside the lens.
            if( bShow_nameM && Thickness > shiftLetters * 3 )
                grfx.Text( "M", fntPointNames, 0, clrPointNames,
                    Auxi_Geometry.PointToPoint( this.Location,
                    this.Angle - Math.PI / 2, shiftLetters ), TextBasis.M );
            if( bShow_nameN )
                grfx.Text( "N", fntPointNames, 0, clrPointNames,
                    Auxi_Geometry.PointToPoint( this.lens_L.Point_D,
                    this.lens_R.Angle - Math.PI * 3 / 4, shiftLetters ), TextBasis.M );
            if( bShow_nameK )
                grfx.Text( "K", fntPointNames, 0, clrPointNames,
                    Auxi_Geometry.PointToPoint( this.lens_R.Point_D,
                    this.lens_R.Angle - Math.PI / 4, shiftLetters ), TextBasis.M );
        }

        /// <summary>Получает габаритный прямоугольник элемента</summary>
        /// <returns>Габаритный прямоугольник зоны, занимаемый элементом</returns>
        public RectangleF RectAround_withAuxi()
        {
            // Starts from the lens body and grows by the area of each enabled label. The labels
            // are placed with the same angles and offset Draw uses, so the box matches what is
            // drawn.
            RectangleF rc = this.RectAround;

            // All letters are measured with the left half's letter size, which was computed for
            // the shared font.
            SizeF sz = lens_L.LettersSize;
            if( bShow_nameA )
            {
                rc = RectangleF.Union( rc, Auxi_Geometry.RectangleAroundPoints(
                    Auxi_Geometry.TextGeometry( sz, 0, Auxi_Geometry.PointToPoint( lens_R.Point_A,
                        lens_R.Angle + Math.PI / 2, shiftLetters ), TextBasis.M ) ) );
            }
            if( bShow_nameB )
            {
                rc = RectangleF.Union( rc, Auxi_Geometry.RectangleAroundPoints(
                    Auxi_Geometry.TextGeometry( sz, 0, Auxi_Geometry.PointToPoint( lens_R.Point_B,
                        lens_R.Angle - Math.PI / 2, shiftLetters ), TextBasis.M ) ) );
            }
            if( bShow_nameK )
            {
                rc = RectangleF.Union( rc, Auxi_Geometry.RectangleAroundPoints(
                    Auxi_Geometry.TextGeometry( sz, 0, Auxi_Geometry.PointToPoint( lens_R.Point_D,
                        lens_R.Angle - Math.PI / 4, shiftLetters ), TextBasis.M ) ) );
            }
            if( bShow_nameN )
            {
                rc = RectangleF.Union( rc, Auxi_Geometry.RectangleAroundPoints(
                    Auxi_Geometry.TextGeometry( sz, 0, Auxi_Geometry.PointToPoint( lens_L.Point_D,
                        lens_R.Angle - Math.PI * 3 / 4, shiftLetters ), TextBasis.M ) ) );
            }

            // With the centre-to-centre axis on, the box is widened by both halves' own extended
            // boxes, taken here to reach as far as the lens centres where the axis ends.
            if( bShow_AxisBetweenCenters )
            {
                rc = RectangleF.Union( rc, lens_L.RectAround_withAuxi() );
                rc = RectangleF.Union( rc, lens_R.RectAround_withAuxi() );
            }

            return rc;
        }

        /// <summary>Добавляет объект в стек перемещений</summary>
        /// <param name="mvr">Задействованный объект стека перемещений</param>
        /// <param name="iPos">Позиция в стеке перемещений, куда добавлять</param>
        public void IntoMover( Mover mvr, int iPos )
        {
            // The insert position is accepted only in the range 0 to mvr.Count inclusive. Any
            // other value adds nothing to the mover.
            if( iPos < 0 || mvr.Count < iPos )
                return;

            // Both halves are added at the same position: the left half first, then the right
            // half.
            lens_L.IntoMover( mvr, iPos );
            lens_R.IntoMover( mvr, iPos );
        }

        /// <summary>Запись этого элемента в Registry</summary>
        /// <param name="regkey">Раздел в Registry</param>
        /// <param name="strAdd">Добавка к названию строки</param>
        public void IntoRegistry( RegistryKey regkey, string strAdd )
        {
            try
            {
                // One multi-string value of 44 entries in a fixed order: version, X and Y of
                // Location, symmetry flag, left radius, right radius, diameter, angle, fill colour
                // ARGB at 8 to 11, the two axis flags, axis pen colour, width and dash at 14 to
                // 19, five mark flags, mark colour, five name flags, name colour, font name, size
                // and style at 38 to 40, and the three interaction flags at 41 to 43. FromRegistry
                // reads by these indices, so the layout and count must change in both methods
                // together.
                regkey.SetValue( nameMain + strAdd,
                    new string[] { m_version.ToString(),
                        this.Location.X.ToString(),
                        this.Location.Y.ToString(),
                        this.lens_R.SymmetricWithPairedLens.ToString(),
                        this.lens_L.RadiusCurvature.ToString(),
                        this.lens_R.RadiusCurvature.ToString(),
                        this.Diameter.ToString(),
                        this.Angle.ToString(),
                        this.Color.A.ToString(),
                        this.Color.R.ToString(),
                        this.Color.G.ToString(),
                        this.Color.B.ToString(),
                        this.bShow_AxisBetweenCenters.ToString(),
                        this.bShow_AxisInside.ToString(),
						this.m_penAxis.Color.A.ToString(),
						this.m_penAxis.Color.R.ToString(),
						this.m_penAxis.Color.G.ToString(),
						this.m_penAxis.Color.B.ToString(),
						this.m_penAxis.Width.ToString(),
						((int)this.m_penAxis.DashStyle).ToString(),
                        this.bShow_markA.ToString(),
                        this.bShow_markB.ToString(),
                        this.bShow_markK.ToString(),
                        this.bShow_markM.ToString(),
                        this.bShow_markN.ToString(),
                        this.clrPointMarks.A.ToString(),
                        this.clrPointMarks.R.ToString(),
                        this.clrPointMarks.G.ToString(),
                        this.clrPointMarks.B.ToString(),
                        this.bShow_nameA.ToString(),
                        this.bShow_nameB.ToString(),
                        this.bShow_nameK.ToString(),
                        this.bShow_nameM.ToString(),
                        this.bShow_nameN.ToString(),
                        this.clrPointNames.A.ToString(),
                        this.clrPointNames.R.ToString(),
                        this.clrPointNames.G.ToString(),
                        this.clrPointNames.B.ToString(),
                        this.fntPointNames.Name,
                        this.fntPointNames.SizeInPoints.ToString(),
                        ((int)this.fntPointNames.Style).ToString(),
                        this.Reconfigurable.ToString(),
                        this.Rotatable.ToString(),
                        this.Movable.ToString() },
                    RegistryValueKind.MultiString );
            }
            catch
            {
            }
        }
        /// <summary>Чтение элемента из Registry</summary>
        /// <param name="frm">Содержащая форма</param>
        /// <param name="mvr">Задействованный объект стека перемещений</param>
        /// <param name="regkey">Раздел в Registry</param>
        /// <param name="strAdd">Добавка к названию строки</param>
        public static Lens_DoubleConvex FromRegistry( Form frm, Mover mvr, RegistryKey regkey, string strAdd )
        {
            try
            {
                // A record is accepted only when it holds exactly 44 strings and starts with
                // version 709. Null arguments, a missing value or any other layout return null
                // instead of a lens.
                string[] ss = (string[])regkey.GetValue( nameMain + strAdd );
                if( frm != null && mvr != null && ss != null && ss.Length == 44 &&
                    Convert.ToInt32( ss[0] ) == 709 )
                {
                    // The saved symmetry flag picks the constructor. The symmetric one takes only
                    // the left radius, ss[4]; the other takes both ss[4] and ss[5]. The
                    // constructor also sets the halves' symmetry, so no separate assignment
                    // follows.
                    bool symmetric = Convert.ToBoolean( ss[3] );

                    Lens_DoubleConvex res;
                    // The saved Location is passed as the construction centre. The angle is stored
                    // by IntoRegistry from Angle and converted here with RadianToDegree before
                    // reaching the degree-based constructor.
                    if( symmetric )
                        res = new Lens_DoubleConvex( frm, mvr, Auxi_Convert.ToPointF( ss, 1 ),
                            Convert.ToDouble( ss[4] ), Convert.ToDouble( ss[6] ),
                            Auxi_Convert.RadianToDegree( Convert.ToDouble( ss[7] ) ),
                            Auxi_Convert.ToColor( ss, 8 ) );
                    else
                        res = new Lens_DoubleConvex( frm, mvr, Auxi_Convert.ToPointF( ss, 1 ),
                            Convert.ToDouble( ss[4] ), Convert.ToDouble( ss[5] ), Convert.ToDouble( ss[6] ),
                            Auxi_Convert.RadianToDegree( Convert.ToDouble( ss[7] ) ),
                            Auxi_Convert.ToColor( ss, 8 ) );
                    // Everything after construction overrides the constructor's display defaults,
                    // so the saved flags decide visibility whichever constructor was used.
                    if( res != null )
                    {
                        res.Show_AxisBetweenCenters = Convert.ToBoolean( ss[12] );
                        res.Show_AxisInside = Convert.ToBoolean( ss[13] );
                        // The six pen entries at 14 to 19 are copied through the PenAxis setter
                        // into the lens's own pen.
                        res.PenAxis = Auxi_Convert.ToPen( ss, 14 );

                        res.ShowMark_A = Convert.ToBoolean( ss[20] );
                        res.ShowMark_B = Convert.ToBoolean( ss[21] );
                        res.ShowMark_K = Convert.ToBoolean( ss[22] );
                        res.ShowMark_M = Convert.ToBoolean( ss[23] );
                        res.ShowMark_N = Convert.ToBoolean( ss[24] );
                        res.Color_PointMarks = Auxi_Convert.ToColor( ss, 25 );

                        res.ShowName_A = Convert.ToBoolean( ss[29] );
                        res.ShowName_B = Convert.ToBoolean( ss[30] );
                        res.ShowName_K = Convert.ToBoolean( ss[31] );
                        res.ShowName_M = Convert.ToBoolean( ss[32] );
                        res.ShowName_N = Convert.ToBoolean( ss[33] );
                        res.Color_PointNames = Auxi_Convert.ToColor( ss, 34 );
                        // The font goes through the property setter, so the halves and the label
                        // offset are updated for the restored font.
                        res.Font_PointNames = Auxi_Convert.ToFont( ss, 38 );

                        // The interaction flags are applied last, through the properties that
                        // write both halves.
                        res.Reconfigurable = Convert.ToBoolean( ss[41] );
                        res.Rotatable = Convert.ToBoolean( ss[42] );
                        res.Movable = Convert.ToBoolean( ss[43] );
                    }

                    return res;
                }
                return null;
            }
            catch
            {
                // Any parse or cast failure, such as a value that is not a multi-string or a bad
                // number, is turned into a null result instead of an exception.
                return null;
            }
        }


    }
}
