/* 
 * Класс GraphicalObject описан в сборке MoveGraphLibrary.
 * 
 * Сборка MoveGraphLibrary должна быть добавлена в ссылки этой библиотеки уже имеющиеся. 
 * 
 * В пространстве имён GeometricOptics, из сборки MoveGraphLibrary,
 * используются:
 * 
 * class Mover             -- для запоминания ссылки на Mover, который будет управлять графическим объектом
 * 
 * class CoverNode         -- для создания массива узловых точек графического объекта, заставляющих его реагировать на мышкины действия
 * class Cover             -- для объявления перекрова графического объекта
 * 
 * class Auxi_Geometry     -- для некоторых геометрических вычислений
 * class Auxi_Convert      -- для перевода радианов в градусы и обратно, для чтения значений из реестра
 * class Auxi_Common       -- для некоторых арифметических операций
 * class Auxi_Drawing      -- для вывода букв и отметок точек объекта
 * 
 * enum TextBasis          -- положение "текста" относительно точки вывода
 * enum Behaviour          -- отношение графического объекта к Маусу
 * 
 */

using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

// --------------------------------------------------------------------------

using MoveGraphLibrary;

// --------------------------------------------------------------------------

namespace GeometricOptics
{
	/// <summary>
	/// 
	/// Плоско-выпуклая линза: плоская сторона AB проходит через точку M
	/// перпендикулярно оси линзы, D - вершина сферической поверхности с центром C.
	/// 
	/// Линза симметрична относительно плоскости, проходящей через ось линзы CD
	/// и точку M, второй узловой точки линзы.
	/// 
	/// </summary>
	public class Lens_PlanoConvex : GraphicalObject
	{
        //============================================================
        // --- АТРИБУТЫ --------------------------------------------
        // --- (относящиеся к модели) ------------------------------

		/// <summary>
		/// текущий номер ревизии авторской версии
		/// </summary>
		private int m_version = 801;

        /// <summary>
        /// имя класса для работы с реестром
        /// </summary>
        private const string nameMain = "Lens_PlanoConvex_";

        private const double halfPI = Math.PI / 2;
        private const double PI = Math.PI;

        /// <summary>
		/// минимально возможный диаметр линзы
		/// </summary>
		public static float minDiameter = 50.0f;

		/// <summary>
		/// минимально возможная толщина линзы
		/// </summary>
		public static double minThickness = 4.0;

		// Линза имеет:
		//
		// m_radiusCurvature - радиус кривизны сферической поверхности
		// m_diameter  - диаметр окружности линзы
		// m_thickness - "толщина" MD = m_radiusCurvature - sqrt(R^2 - (m_diameter/2)^2)
		// m_angle     - угол между горизонтальной линией и направлением MD оси линзы
		//
		// M - положение точки М (от неё сбегаются в разные стороны лучи)
		//                       она же 2-я узловая точка линзы
		// A,B - положения на контуре линзы крайних точек сферы линзы
		// C - центр сферы, которой моделируется один торец линзы
		// D - вершина сферы
		//
		// alpha - половина центрального угла ACB
		//
		double m_radiusCurvature;
		double m_diameter;
		double m_thickness;
		double m_angle;
		double alpha;

		// Пять точек, перечисленные только что:
		//
		PointF ptA;
		PointF ptB;
		PointF ptC;
		PointF ptD;
		PointF ptM;

        //============================================================
		// --- АТРИБУТЫ --------------------------------------------
		// --- (относящиеся к представлению) ------------------------------

        // Рабочее поле, страница вкладки и Mover, управляющий объектом
        Form m_form;
        TabPage m_tabpage;
        Mover m_supervisor;

        bool bReconfigurable;
        bool bRotatable;

        // У объекта линзы есть кисть, которой заполняется область линзы
		SolidBrush m_brush;

        // Точки A,B,C,D,M обозначены буквами латинского алфавита, эти буквы выводятся
		// в соответствующих местах Рабочего поля в цвете clrPointNames
		// вместе с маленькими кружками цветом clrPointMarks
		bool bShow_nameA;
		bool bShow_nameB;
		bool bShow_nameC;
		bool bShow_nameD;
		bool bShow_nameM;
		//
		//
		bool bShow_markA;
		bool bShow_markB;
		bool bShow_markC;
		bool bShow_markD;
		bool bShow_markM;

        // Оптическая ось DC линзы
		bool bShow_Axis;
		Pen m_penAxis;

        // Шрифт надписей у точек A,B,C,D,M
		Font fntPointNames;

        // Цвет надписей и маленьких кружков в местах точек A,B,C,D,M
		Color clrPointNames;
		Color clrPointMarks;
		double shiftLetters;

        // На всякий случай, если параметры будут задаваться через специальный диалог
		Form_Tuning_Lens_PlanoConvex formSetParams;

		//============================================================
		// --- АТРИБУТЫ --------------------------------------------
		// --- (служебное) -----------------------------------------

		// Для сохранения позиции графического объекта во время
		// интерактивных действий с мышкой и клавиатурой.
		//
		PointF ptM_previous;
		double angle_previous;
		double thickness_previous;
		double diameter_previous;

        double compensation;

		// При перемещении ручек объекта рассчитываются отрезки, внутри которых
		// может находиться положение соответствующей ручки, а положение ручки
		// устанавливается в ближайшую точку к ним, при этом отрезки рассчитываются
		// так, что курсор мыши при событиях "внутри" отрезка будет находиться в
		// точке Press и каждое событие от мыши будет приводить к одинаковой реакции
		// объекта на перемещение курсора мыши.
		//
		PointF ptPressed;
		PointF ptEndIn;
		PointF ptEndOut;


		// второй собрат
		private bool bSymmetricWithPairedLens = true;
		private Lens_PlanoConvex lensPaired;



		//============================================================
		// --- КОНСТРУКТОРЫ ----------------------------------------



		public Lens_PlanoConvex (
			Form frm,
			Mover mvr,
			System.Drawing.PointF ptM_init,
			double radCurve_init,
			double diameter_init,
			double 	angleAxis_Degree,
			Color clr
			)
		{
			// присвоить ссылку на Рабочее поле,
			// её достаточно только для работы с текстом
			m_form = frm;
            m_supervisor = mvr;

			// Diameters below minDiameter are raised to it.
			m_diameter = Math.Max (minDiameter, diameter_init);
            double halfDiam = m_diameter/2;

            // The radius is clamped to the range allowed for this diameter. It can be no smaller
            // than half the diameter, which gives a hemisphere whose thickness equals the half
            // diameter. It can be no larger than the radius at which the thickness drops to
            // minThickness. For diameter 100 and minThickness 4 that range is 50 to (2500/4 + 4)/2
            // = 314.5.
            m_radiusCurvature = Math.Min (Math.Max (halfDiam, radCurve_init), (halfDiam*halfDiam/minThickness + minThickness)/2);
            


			// This is the sagitta of the spherical cap, t = R - sqrt(R^2 - h^2). It is written as
			// a product so the root is exactly zero, not negative, at R = h. With h = 50 and R =
			// 314.5 it gives 314.5 - 310.5 = 4.
			m_thickness      = m_radiusCurvature - Math.Sqrt (
				(m_radiusCurvature - halfDiam) * (m_radiusCurvature + halfDiam)
				);

			// This is half the central angle ACB; keeping R >= h holds the sine argument within 1.
			// For h = 50 and R = 100, alpha is 30 degrees.
			alpha = Math.Asin (halfDiam/m_radiusCurvature);


			ptM      = ptM_init;
			// The angle is given in degrees and stored in radians.
			m_angle     = Auxi_Convert.DegreeToRadian (Auxi_Common.LimitedDegree (angleAxis_Degree));

			CalcMainPoints ();

			m_brush= new SolidBrush (clr);

            bReconfigurable = true;
            bRotatable = true;
            ShowNames_All = false;
			ShowMarks_All = false;

            bShow_Axis = false;
			m_penAxis = new Pen (Color.DarkBlue);

			clrPointMarks = m_penAxis.Color;

			fntPointNames = new Font ("Times New Roman", 12);
			clrPointNames = Color.DarkGray;

			SizeF sz  = Auxi_Geometry.String_Measure (m_form, "W", fntPointNames);
			// Letters sit 0.7 of the larger side of a "W" away from their points, clear of the
			// point marks. Font_PointNames recomputes this shift when the font changes.
			shiftLetters = Math.Max (sz.Height, sz.Width) *0.7;

		}

		public TabPage TabPage
		{
			get { return m_tabpage; }
			set { m_tabpage = value; }
		}

		// Схема точек линзы такая:
		//
		//       A
		//       |
		//       M   D
		//       |
		//       B
		//
		//
		// AB - вертикальная линия (в системе экранных координат),
		// и (под углом AngleCD идет слева направо) линия от B до A проходит через M.
		//
		private void CalcMainPoints ()
		{
			double halfDiam = m_diameter/2;

			// A and B lie half a diameter from M on either side, across the axis. D must be set
			// before C, because C is measured back from D by the radius. With t = 4 and R = 314.5,
			// C ends up 310.5 behind M.
			ptA = Auxi_Geometry.PointToPoint (ptM, m_angle+halfPI, halfDiam);
			ptB = Auxi_Geometry.PointToPoint (ptM, m_angle-halfPI, halfDiam);

			ptD = Auxi_Geometry.PointToPoint (ptM, m_angle, m_thickness);

			ptC = Auxi_Geometry.PointToPoint (ptD, m_angle + PI, m_radiusCurvature);
		}

		//============================================================
		// --- СВОЙСТВА --------------------------------------------
		// --- доступ к опорным атрибутам --------------------------

		// -------------------------------------

		public PointF Location
		{
			get { return ptM; }
            set { 
                // Move takes whole pixels. The cast truncates toward zero, so a fractional target
                // is missed by up to a pixel.
                Move (
                    (int)(value.X - ptM.X), 
                    (int)(value.Y - ptM.Y)
                    ); 
                }
		}

        /// <summary>
        /// Пять основных точек объекта
        /// </summary>
        public PointF[] BasicPoints
        {
            get
            {
                PointF[] points = new PointF[5];
                points[0]=ptA;
                points[1]=ptB;
                points[2]=ptD;
                points[3]=ptM;
                points[4]=ptC;
                return points;
            }
        }

        /// <summary>
        /// Верхняя крайняя точка линзы
        /// </summary>
        public PointF Point_A
        {
            get { return ptA; }
        }
        /// <summary>
        /// Нижняя крайняя точка линзы
        /// </summary>
		public PointF Point_B
		{
			get { return ptB; }
		}
        /// <summary>
        /// вершина сферической поверхности линзы
        /// </summary>
		public PointF Point_D
		{
			get { return ptD; }
		}
        /// <summary>
        /// Вторая узловая точкка линзы 
        /// </summary>
		public PointF Point_M
		{
			get { return ptM; }
		}
        /// <summary>
        /// Прямоугольник вокруг дуги линзы
        /// </summary>
        public RectangleF RectAround
        {
            get
            {
                return Auxi_Geometry.RectangleAroundArc(ptC, m_radiusCurvature, m_angle + alpha, -2 * alpha);
            }
        }

        /// <summary>
        /// 
        /// Пятиугольник: A, пересечение касательной в точке A с прямой,
        /// проходящей через D перпендикулярно оси, D, такое же пересечение
        /// для точки B, B
        /// 
        /// </summary>
        public PointF[] Pentagon_Around
        {
            get 
            {
                PointF[] pts = new PointF[5];
                pts[0] = ptA;
                PointF pt = PointF.Empty;
                // The tangent at A is perpendicular to CA, hence the angle of CA plus a quarter
                // turn. It is crossed with the line through D perpendicular to the axis.
                Auxi_Geometry.Line_Crossing(ptA,
                                    Auxi_Geometry.Angle(ptC, ptA) + halfPI,
                                    ptD,
                                    m_angle + halfPI,
                                    out pt
                                    );

                pts[1] = pt;
                pts[2] = ptD;

                Auxi_Geometry.Line_Crossing(ptB,
                                    Auxi_Geometry.Angle(ptC, ptB) + halfPI,
                                    ptD,
                                    m_angle + halfPI,
                                    out pt
                                    );

                pts[3] = pt;
                pts[4] = ptB;

                return pts;
            }        
        }

		// -------------------------------------

		public PointF Center
		{
			get { return ptC; }
			// Here Convert.ToInt32 rounds to the nearest pixel, with ties going to even.
			set { Move (
				Convert.ToInt32 (value.X - ptC.X), 
				Convert.ToInt32 (value.Y - ptC.Y)
				); }
		}

		public double RadiusCurvature
		{
			get { return m_radiusCurvature; }
		}

		public double[] RadiusRange_forCurrentDiameter ()
		{
            double halfDiam = m_diameter / 2;

            // The lower bound is the hemisphere (R = h). The upper bound is the radius whose cap
            // is exactly minThickness thick; the constructor clamps to the same bound.
            return new double[] {   halfDiam, 
                                     (halfDiam * halfDiam / minThickness + minThickness)/2
            };
		}


        public double SetRadiusCurvature_forFixedDiameter
        {
            set
            {
                double halfDiam = m_diameter / 2;
                double[] range = RadiusRange_forCurrentDiameter();

                // Values outside the range are dropped silently and nothing is recalculated.
                if (range[0] <= value && value <= range[1])
                {

                    m_radiusCurvature = value;
                    m_thickness = m_radiusCurvature - Math.Sqrt(
                                (m_radiusCurvature - halfDiam) * (m_radiusCurvature + halfDiam)
                                );

                    alpha = Math.Asin(halfDiam / m_radiusCurvature);

                    CalcMainPoints();
                    DefineCover();
                }
            }
        }

        /// <summary>
        /// 
        /// Минимальный диаметр линзы вычисляется относительно её толщины,
        /// независимо от радиуса кривизны сферического сегмента.
        /// 
        /// </summary>
        public double MinDiameterForCurrentThickness
        {
            get
            {
                // Twice the thickness keeps the half diameter no less than the thickness, so the
                // cap stays no more than a hemisphere.
                return Math.Max(minDiameter, m_thickness * 2);
            }
        }

        public double Diameter
        {
            get { return m_diameter; }
        }

        /// <summary>
        /// 
        /// Диапазон диаметров линзы при текущем радиусе кривизны
        /// 
        /// </summary>
        public double[] DiameterRange_forCurrentRadius()
        {
            // The lower bound is the diameter at which a cap of this radius is minThickness thick,
            // from h = sqrt(t(2R - t)), but never below minDiameter. The upper bound makes the
            // lens a hemisphere. For R = 100 this gives 2*sqrt(4*196) = 56, so the range is 56 to
            // 200.
            return new double[] {
                Math.Max (minDiameter, 2 * Math.Sqrt(minThickness * (2 * m_radiusCurvature - minThickness))),
                2 * m_radiusCurvature
            };
        }

        public double SetDiameter_forFixedRadiusCurvature
        {
            set
            {
                double[] range = DiameterRange_forCurrentRadius();

                if (range[0] <= value && value <= range[1])
                {
                    m_diameter = value;
                    double halfDiam = m_diameter / 2;

                    m_thickness = m_radiusCurvature - Math.Sqrt(
                                (m_radiusCurvature - halfDiam) * (m_radiusCurvature + halfDiam)
                                );

                    alpha = Math.Asin(halfDiam / m_radiusCurvature);

                    CalcMainPoints();
                    DefineCover();
                }
            }
        }

        public double SetDiameter_forFixedThickness
        {
            set
            {
                double minDiam = 
                    Math.Max (minDiameter, m_thickness*2);

                if (minDiam <= value)
                {
                    m_diameter = value;
                    double halfDiam = m_diameter / 2;

                    // This inverts the sagitta formula, R = (h^2/t + t)/2. Requiring the diameter
                    // to be at least twice the thickness keeps h >= t. The cap is then never more
                    // than a hemisphere, and the sagitta formula gives back the same thickness.
                    // For h = 50 and t = 10, R = (250 + 10)/2 = 130.
                    m_radiusCurvature = (halfDiam*halfDiam/m_thickness + m_thickness)/2;

                    alpha = Math.Asin(halfDiam / m_radiusCurvature);

                    CalcMainPoints();
                    DefineCover();
                }
            }
        }


        public double Thickness
		{
			get 
            { 
                return m_thickness; 
            }

			set 
            {
                double halfDiam = m_diameter / 2;

                if (minThickness <= value && value <= halfDiam)
				{
                    m_thickness = value;

                    // This is the same inverse formula. The check minThickness..halfDiam keeps the
                    // cap between the thinnest allowed lens and a hemisphere; values outside it
                    // are ignored without notice.
                    m_radiusCurvature = (halfDiam * halfDiam / m_thickness + m_thickness) / 2;

					alpha = Math.Asin (halfDiam/m_radiusCurvature);

					CalcMainPoints ();
					DefineCover ();

				}
			}
		}

        public Lens_PlanoConvex Lens_Paired
        {
            get { return lensPaired; }
            set { lensPaired = value; }
        }

        public static float MinimumDiameter
        {
            get { return minDiameter; }
        }

        public static double MinimumThickness
        {
            get { return minThickness; }
        }


		/// <summary>
		/// 
		/// Линза установлена горизонтально?
		/// Если да (true), то:
		///
		///          C -----------> D    
		/// 
		/// или:
		///           D <----------- C    
		///           
		/// </summary>
		public bool HorizontalAxis
		{
			get { return (ptC.Y == ptD.Y); }
			set 
			{ 
				if (value)
				{
					m_angle = Angle;

					// Axes within a quarter turn of 0 go to 0 and all others to PI, so D stays on
					// the side it faced.
					if (-halfPI <=  m_angle && m_angle <= halfPI)
					{
						Angle = 0;
					}
					else
					{
						Angle = PI;
					}

				}

			}
		}

		/// <summary>
		/// 
		/// Линза установлена вертикально?
		/// Если да (true), то ось CD вертикальна
		/// 
		/// </summary>
		public bool VerticalAxis
		{
			get { return (ptC.X == ptD.X); }
			set 
			{ 
				if (value)
				{
					m_angle = Angle;

					// Non-negative angles go to PI/2 and negative ones to -PI/2.
					if (0 <= m_angle)
					{
						Angle = halfPI;
					}
					else
					{
						Angle = - halfPI;
					}

				}

			}
		}

		public double AlphaAngle
		{
			get { return alpha; }
		}

		public double Angle
		{
			get { return m_angle; }
			set 
			    { 
					m_angle = Auxi_Common.LimitedRadian (value); 

					CalcMainPoints ();
					DefineCover ();
				}
		}

		public double Angle_Degree
		{
			get { return Auxi_Convert.RadianToDegree (m_angle); }
		}

        /// <summary>
        /// Направление из центра C на точку A
        /// </summary>
        public double AngleCenterToA
        {
            get { return Auxi_Geometry.Angle(ptC, ptA);}
        }

		public Color Color
		{
			get { return m_brush.Color; }
			set { m_brush.Color = value; }
		}

		public Pen PenAxis
		{
			get { return m_penAxis; }
			set { 
					// The properties are copied into the lens's own pen; the pen passed in is not
					// kept.
					m_penAxis.Color = value.Color;
					m_penAxis.Width = value.Width;
					m_penAxis.DashStyle = value.DashStyle; 
				}
		}

		// -------------------------------------

		/// <summary>
		/// Цвет вывода оптической оси DC линзы
		/// </summary>
		public Color Color_Axis
		{
			get { return m_penAxis.Color; }
			set { m_penAxis.Color = value; }
		}
        /// <summary>
        /// вывод оптической оси DC линзы
        /// </summary>
		public bool ShowAxis
		{
			get { return bShow_Axis; }
			set { bShow_Axis = value; }
		}

		// -------------------------------------

		public bool ShowMarks_All
		{
			set 
				{ 
					bShow_markA = value;
					bShow_markB = value;
					bShow_markC = value;
					bShow_markD = value;
					bShow_markM = value;
				}
		}
        /// <summary>
        /// должна ли выводиться отметка в точке A
        /// </summary>
		public bool ShowMark_A
		{
			get { return bShow_markA; }
			set { bShow_markA = value; }
		}
        /// <summary>
        /// должна ли выводиться отметка в точке B
        /// </summary>
		public bool ShowMark_B
		{
			get { return bShow_markB; }
			set { bShow_markB = value; }
		}
        /// <summary>
        /// должна ли выводиться отметка в точке C
        /// </summary>
		public bool ShowMark_C
		{
			get { return bShow_markC; }
			set { bShow_markC = value; }
		}
        /// <summary>
        /// должна ли выводиться отметка в точке D
        /// </summary>
		public bool ShowMark_D
		{
			get { return bShow_markD; }
			set { bShow_markD = value; }
		}
        /// <summary>
        /// должна ли выводиться отметка в точке M
        /// </summary>
		public bool ShowMark_M
		{
			get { return bShow_markM; }
			set { bShow_markM = value; }
		}

		// -------------------------------------

		public bool ShowNames_All
		{
			set 
				{ 
					bShow_nameA = value;
					bShow_nameB = value;
					bShow_nameC = value;
					bShow_nameD = value;
					bShow_nameM = value;
				}
		}
		public bool ShowName_A
		{
			get { return bShow_nameA; }
			set { bShow_nameA = value; }
		}
		public bool ShowName_B
		{
			get { return bShow_nameB; }
			set { bShow_nameB = value; }
		}
		public bool ShowName_C
		{
			get { return bShow_nameC; }
			set { bShow_nameC = value; }
		}
		public bool ShowName_D
		{
			get { return bShow_nameD; }
			set { bShow_nameD = value; }
		}
		public bool ShowName_M
		{
			get { return bShow_nameM; }
			set { bShow_nameM = value; }
		}

		// -------------------------------------

		public Font Font_PointNames
		{
			get { return fntPointNames; }
			set { fntPointNames = value;
					// заодно изменить приращение до позиции букв
					SizeF sz = Auxi_Geometry.String_Measure (m_form, "W", fntPointNames);
					shiftLetters = Math.Max(sz.Height, sz.Width)*0.7;
				}
		}

		public double LettersShift
		{
			get { return shiftLetters; }
		}

		public SizeF LettersSize
		{
			get { return Auxi_Geometry.String_Measure (m_form, "W", fntPointNames); }
		}

		public Color Color_PointNames
		{
			get { return clrPointNames; }
			set { clrPointNames = value; }
		}
		public Color Color_PointMarks
		{
			get { return clrPointMarks; }
			set { clrPointMarks = value; }
		}

		// второй собрат
		public bool SymmetricWithPairedLens
		{
			get { return bSymmetricWithPairedLens; }
			set { bSymmetricWithPairedLens = value; }
		}

		//----------------------------

		/// <summary>
		/// Проверить, что pt находится внутри линзы
		/// </summary>
		public bool Contains (PointF pt)
		{
			// A point inside the sphere and on D's side of the flat chord AB lies in the cap.
			// Points exactly on the sphere count as outside.
			bool isIn = 
				Auxi_Geometry.Distance (ptC, pt) < m_radiusCurvature &&
				Auxi_Geometry.SameSideOfLine (ptA, ptB, pt, ptD);
			;

			return isIn;
		}

        /// <summary>
        /// 
        /// разрешается ли изменять диаметр и толщину
        /// </summary>
        public bool Reconfigurable
        {
            get { return bReconfigurable; }
            set
            {
                bReconfigurable = value;
                // The handle radius depends on this flag, so the cover is rebuilt. Rotatable needs
                // no rebuild, since the cover does not use it.
                DefineCover();
            }
        }

        /// <summary>
        /// разрешается ли изменять угол оптической оси
        /// </summary>
        public bool Rotatable
        {
            get { return bRotatable; }
            set
            {
                bRotatable = value;
            }
        }

		/// <summary>
		/// Фиксирует положение объекта для отмены движений 
		/// с целью позиционирования за "взаимодействия" с мышкой
		/// </summary>
		public void SavePosition ()
		{
			ptM_previous        = ptM;

			angle_previous         = m_angle;
			thickness_previous  = m_thickness;
            diameter_previous   = m_diameter;

            if (lensPaired != null)
            {
                // The _Ordered variant stops here, so saving does not come back to this lens.
                lensPaired.SavePosition_Ordered();
            }
		}

        public void SavePosition_Ordered()
        {
            ptM_previous = ptM;

            angle_previous = m_angle;
            thickness_previous = m_thickness;
            diameter_previous = m_diameter;
        }

        public void MoveToSavedPosition ()
		{
			ptM              = ptM_previous;

			m_angle             = angle_previous;
			m_thickness         = thickness_previous;
			m_diameter          = diameter_previous;

            double halfDiam = m_diameter / 2;

            // The radius is not saved; it is rebuilt from the saved thickness and diameter with
            // the inverse sagitta formula.
            m_radiusCurvature = (halfDiam * halfDiam / m_thickness + m_thickness) / 2;

			alpha = Math.Asin (halfDiam/m_radiusCurvature);

			CalcMainPoints ();

			DefineCover ();

            if (lensPaired != null)
            {
                lensPaired.MoveToSavedPosition_Ordered();
            }

		}

        public void MoveToSavedPosition_Ordered()
        {
            ptM = ptM_previous;

            m_angle = angle_previous;
            m_thickness = thickness_previous;
            m_diameter = diameter_previous;

            double halfDiam = m_diameter / 2;

            m_radiusCurvature = (halfDiam * halfDiam / m_thickness + m_thickness) / 2;

            alpha = Math.Asin(halfDiam / m_radiusCurvature);

            CalcMainPoints();

            DefineCover();
        }

		public void ParametersDialog (
			Form formOwner,
			EventHandler onChanged,
			Point ptScreen
			)
		{
			// Only one tuning dialog opens at a time: nothing opens while TuningForm is set.
			if (TuningForm == null)
			{
				Form_Tuning_Lens_PlanoConvex f = new Form_Tuning_Lens_PlanoConvex(ptScreen);
				f.Owner = formOwner;
				f.InitParams (this);
				if (onChanged != null) 
				{
					f.Changed += new EventHandler (onChanged);
				}
				f.Show ();
			}
		}


		public Form_Tuning_Lens_PlanoConvex TuningForm
		{
			get { return formSetParams; }
			set { formSetParams = value; }
		}

        /// <summary>
        ///  Закрыть форму настройки, если она открыта
        /// </summary>
		public void CloseTuningForm()
		{
			if (formSetParams != null)
			{
				formSetParams.Close ();
			}
		}

        /// <summary>
        /// 
        ///  Создать рисунок линзы
        ///  
        /// </summary>
        /// 
        /// <param name="grfx"></param>        
		public void Draw (Graphics grfx)
		{
			// Круговая окружность задается своим центром
			//
			float radius = Convert.ToSingle (m_radiusCurvature);
			RectangleF rectShere = new RectangleF (
				ptC.X - radius, 
				ptC.Y - radius, 
				2 * radius, 
				2 * radius
				);

			GraphicsPath gpath = new GraphicsPath ();

			// The arc runs around C from A through D to B. Its angles are negated to turn the
			// object's angle direction into the one AddArc uses. The line from B to A then closes
			// the flat side, so only the cap is filled.
			gpath.AddArc (
				rectShere, 
				- Convert.ToSingle (Auxi_Convert.RadianToDegree (m_angle + alpha)),
				Convert.ToSingle (Auxi_Convert.RadianToDegree (2 * alpha))
				);
			gpath.AddLine (ptB, ptA);

			grfx.FillPath (m_brush, gpath);

			gpath.Reset ();

			// Each letter is offset from its point: A and B outward across the axis, C toward B's
			// side, D 45 degrees off the axis, and M behind the flat side toward B.
			// RectAround_withAuxi repeats these offsets exactly, so change both together.
			if (bShow_nameA)
			{
				Auxi_Drawing.Text (
					grfx,
					"A", 
					fntPointNames, 
					0,
					clrPointNames, 
					Auxi_Geometry.PointToPoint (ptA, m_angle +halfPI, shiftLetters), 
					TextBasis.M
					);
			}

			if (bShow_nameB)
			{
				Auxi_Drawing.Text (
					grfx, 
					"B", 
					fntPointNames, 
					0,				
					clrPointNames, 
					Auxi_Geometry.PointToPoint (ptB, m_angle - halfPI, shiftLetters),
					TextBasis.M

					);
			}

			if (bShow_nameC)
			{
				Auxi_Drawing.Text (
					grfx, 
					"C", 
					fntPointNames, 
					0,
					clrPointNames, 
					Auxi_Geometry.PointToPoint (ptC, m_angle - halfPI, shiftLetters),
					TextBasis.M
					);
			}

			if (bShow_nameD)
			{
				Auxi_Drawing.Text (grfx, 
					"D", 
					fntPointNames, 
					0,
					clrPointNames, 
					Auxi_Geometry.PointToPoint (ptD, m_angle - halfPI/2, shiftLetters),
					TextBasis.M
					);
			}

			if (bShow_nameM)
			{
				Auxi_Drawing.Text (
					grfx, 
					"M", 
					fntPointNames, 
					0,
					clrPointNames, 
					Auxi_Geometry.PointToPoint (ptM, m_angle - 3*halfPI/2, shiftLetters),
					TextBasis.M

					);
			}

			if (bShow_Axis)
			{
				grfx.DrawLine (
					m_penAxis, 
					ptD, 
					Auxi_Geometry.PointToPoint (ptD, m_angle + PI, m_radiusCurvature)
					);
			}

			if (bShow_markA)
			{
				Auxi_Drawing.FillCircle (grfx, ptA, 2, clrPointMarks);
			}
			if (bShow_markB)
			{
				Auxi_Drawing.FillCircle (grfx, ptB, 2, clrPointMarks);
			}
			if (bShow_markC)
			{
				Auxi_Drawing.FillCircle (grfx, ptC, 2, clrPointMarks);
			}
			if (bShow_markD)
			{
				Auxi_Drawing.FillCircle (grfx, ptD, 2, clrPointMarks);
			}
			if (bShow_markM)
			{
				Auxi_Drawing.FillCircle (grfx, ptM, 2, clrPointMarks);
			}

		}

        public RectangleF RectAround_withAuxi()
        {
            RectangleF rect = RectAround;
            SizeF sz = LettersSize;

            if (bShow_Axis)
            {
                // The axis reaches back to C, outside the arc's rectangle, so all basic points are
                // added when the axis is shown.
                rect = RectangleF.Union(rect, Auxi_Geometry.RectangleAroundPoints(BasicPoints));
            }
            if (bShow_nameA)
            {
                rect = RectangleF.Union
                    (
                            rect, 
                            Auxi_Geometry.RectangleAroundPoints(
                            Auxi_Geometry.TextGeometry(
                                sz,
                                0,
                                Auxi_Geometry.PointToPoint(ptA, m_angle + halfPI, shiftLetters),
                                TextBasis.M
                                )
                            )
                    );
            }
            if (bShow_nameB)
            {
                rect = RectangleF.Union
                    (
                            rect, 
                            Auxi_Geometry.RectangleAroundPoints(
                            Auxi_Geometry.TextGeometry(
                                sz,
                                0,
                                Auxi_Geometry.PointToPoint(ptB, m_angle - halfPI, shiftLetters),
                                TextBasis.M
                                )
                            )
                    );
            }
            if (bShow_nameC)
            {
                rect = RectangleF.Union
                    (
                            rect, 
                            Auxi_Geometry.RectangleAroundPoints(
                            Auxi_Geometry.TextGeometry(
                                sz,
                                0,
                                Auxi_Geometry.PointToPoint(ptC, m_angle - halfPI, shiftLetters),
                                TextBasis.M
                                )
                            )
                    );
            }
            if (bShow_nameD)
            {
                rect = RectangleF.Union
                    (
                            rect, 
                            Auxi_Geometry.RectangleAroundPoints(
                            Auxi_Geometry.TextGeometry(
                                sz,
                                0,
                                Auxi_Geometry.PointToPoint(ptD, m_angle - halfPI/2, shiftLetters),
                                TextBasis.M
                                )
                            )
                    );
            }
            if (bShow_nameM)
            {
                rect = RectangleF.Union
                    (
                            rect, 
                            Auxi_Geometry.RectangleAroundPoints(
                            Auxi_Geometry.TextGeometry(
                                sz,
                                0,
                                Auxi_Geometry.PointToPoint(ptM, m_angle - 3*halfPI/2, shiftLetters),
                                TextBasis.M
                                )
                            )
                    );
            }

            return rect;
        }

        /// <summary>
        /// 
        /// перевести курсор мыши в точку pt,
        /// на это время отключив отслеживание мыши
        /// 
        /// </summary>
        /// 
        /// <param name="pt"></param>
        private void AdjustCursorPosition(PointF pt)
        {

            // Mouse tracing is off while the cursor is set, then back on. Coordinates are taken
            // relative to the tab page when one is assigned, otherwise relative to the form.
            // TabPage must therefore be set for a lens drawn on a tab page.
            m_supervisor.MouseTraced = false;

            if (m_tabpage != null)
            {
                Cursor.Position =
                    m_tabpage.PointToScreen(Point.Round(pt));
            }
            else
            {
                Cursor.Position =
                    m_form.PointToScreen(Point.Round(pt));
            }

            m_supervisor.MouseTraced = true;
        }


        //=============================================================
        // --- ПОВЕДЕНИЕ GraphicalObject --------------------------


        public override void DefineCover()
        {
            // Handles A, B and D get radius 4 only while the lens is reconfigurable. At radius 0
            // they cannot be caught, which is how resizing is turned off.
            float nodeRadius = (bReconfigurable)? Convert.ToSingle(Math.Pow(2,2)) : 0;

            // Press and MoveNode rely on these node numbers: 0 = A, 1 = B, 2 = D, 4 = the body
            // around C. Keep them in step.
            CoverNode[] nodes = new CoverNode[5];

            nodes[0] = new CoverNode(0, ptA, nodeRadius);
            nodes[1] = new CoverNode(1, ptB, nodeRadius);
            nodes[2] = new CoverNode(2, ptD, nodeRadius);

            PointF pt2 = Auxi_Geometry.PointToPoint(ptD, m_angle + PI, 2 * m_radiusCurvature);

            // For node 3, pt2 is the point of the sphere opposite D, and ptArr is the 2R-wide
            // rectangle from the flat side AB back to pt2. It covers the whole circle of node 4
            // except the cap between AB and D. Being transparent, it lets presses there fall
            // through, so node 4 catches only the lens body.
            PointF[] ptArr = new PointF[] {
                Auxi_Geometry.PointToPoint(pt2, m_angle+ halfPI, m_radiusCurvature),
                Auxi_Geometry.PointToPoint(ptM, m_angle+ halfPI, m_radiusCurvature),
                Auxi_Geometry.PointToPoint(ptM, m_angle - halfPI, m_radiusCurvature),
                Auxi_Geometry.PointToPoint(pt2, m_angle - halfPI, m_radiusCurvature)
            };


            nodes[3] = new CoverNode(3,
                                            ptArr,
                                            Behaviour.Transparent
                                          );


            if (base.Movable)
            {
                nodes[4] = new CoverNode(4, ptC, m_radiusCurvature, Cursors.SizeAll);
            }
            else
            {
                nodes[4] = new CoverNode(4, ptC, m_radiusCurvature, Cursors.NoMove2D);
            }

            cover = new Cover(nodes);


            // With a horizontal axis, A and B move up and down and D sideways, so the arrows
            // match; with a vertical axis they swap. Any other angle keeps the nodes' default
            // cursors.
            if (ptC.Y == ptM.Y)
            {
                cover.SetNodeCursor(0, Cursors.SizeNS);
                cover.SetNodeCursor(1, Cursors.SizeNS);
                cover.SetNodeCursor(2, Cursors.SizeWE);
            }
            else if (ptC.X == ptM.X)
            {
                cover.SetNodeCursor(0, Cursors.SizeWE);
                cover.SetNodeCursor(1, Cursors.SizeWE);
                cover.SetNodeCursor(2, Cursors.SizeNS);
            }

            if (base.TransparentForMover)
            {
                cover.SetBehaviour(Behaviour.Transparent);
            }
        }

        /// <summary>
        /// Нажатия клавиш мыши
        /// </summary>
        public void Press(Point ptMouse, MouseButtons catcher, int iNode)
        {
            // The position is saved first so the lens and its pair can be restored with
            // MoveToSavedPosition.
            SavePosition();

            // For any other node, and for the right button, ptPressed stays at the mouse point.
            // MoveNode returns the cursor there when moving or turning is not allowed.
            ptPressed = (PointF)ptMouse;

            if (catcher == MouseButtons.Left)
            {
                if (iNode == 0)
                {
                    // The handle is pinned to its exact point and the cursor is moved onto it. The
                    // allowed segment runs outward from M through A, from half the minimum
                    // diameter for the current thickness to 4000 pixels. Every point on it is
                    // therefore a diameter that SetDiameter_forFixedThickness accepts.
                    ptPressed = ptA;
                    ptEndIn = Auxi_Geometry.PointToPoint(ptM, m_angle + halfPI, MinDiameterForCurrentThickness / 2);
                    ptEndOut = Auxi_Geometry.PointToPoint(ptM, m_angle + halfPI, 4000);
                }

                else if (iNode == 1)
                {
                    ptPressed = ptB;
                    ptEndIn = Auxi_Geometry.PointToPoint(ptM, m_angle - halfPI, MinDiameterForCurrentThickness / 2);
                    ptEndOut = Auxi_Geometry.PointToPoint(ptM, m_angle - halfPI, 4000);
                }
                else if (iNode == 2)
                {

                    ptPressed = ptD;
                    // D can slide along the axis from minThickness to half the diameter, the same
                    // limits the Thickness setter checks.
                    ptEndIn = Auxi_Geometry.PointToPoint(ptM, m_angle, minThickness);
                    ptEndOut = Auxi_Geometry.PointToPoint(ptM, m_angle, m_diameter / 2);
                }

                AdjustCursorPosition(ptPressed);

            }
            else if (catcher == MouseButtons.Right && bRotatable)
            {
                double angleMouse =
                    Auxi_Geometry.Angle(ptM, ptMouse);

                // This is the offset between the pressed direction and the axis. It is kept during
                // rotation so the lens turns with the mouse instead of jumping to it. With the
                // axis at 0 and a press at 30 degrees, the offset is 30; moving the mouse to 50
                // degrees then sets the axis to 20.
                compensation = Auxi_Common.LimitedRadian(angleMouse - m_angle);

            }
        }

        /// <summary>
        /// Перемещение линзы
		/// Эта операция может быть вызвана:
		///     - перемещением мыши с нажатой левой кнопкой внутри линзы
		///     - перемещением парной линзы
		/// </summary>
		public override void Move (int dx, int dy)
		{
			// соответствующим образом корректируются координаты
			// всех точек объекта
			Size size = new Size(dx, dy);

			ptA += size;
			ptB += size;
			ptC += size;
			ptD += size;
			ptM += size;

            if (lensPaired != null)
            {
                // The pair is moved through Move_Ordered, which does not pass the move back.
                // Calling Move on it would bounce between the two lenses without end.
                // SavePosition_Ordered and MoveToSavedPosition_Ordered exist for the same reason.
                lensPaired.Move_Ordered(dx, dy);
            }

		}



        /// <summary>
        ///  сдвиг линзы, заданный парной линзой
        /// </summary>
        /// 
        /// <param name="dx"></param>
        /// <param name="dy"></param>
        public void Move_Ordered (int dx, int dy)
        {
            // соответствующим образом корректируются координаты
            // всех точек объекта
            Size size = new Size(dx, dy);

            ptA += size;
            ptB += size;
            ptC += size;
            ptD += size;
            ptM += size;

            DefineCover();
        }
        

		/// <summary>
		/// Все возможные перемещения объекта:
		/// </summary>
		public override bool MoveNode (
			int iNode, 
			int dx, int dy, 
			System.Drawing.Point ptMouse, 
			System.Windows.Forms.MouseButtons catcher
			)
		{ 
			// было ли перемещение объекта
			bool stateCanged = false;

            if (catcher == MouseButtons.Left)
            {
                if (iNode == 0 || iNode == 1)
                {
                    // The mouse is projected onto the segment set up in Press and the cursor is
                    // put there, so dragging beyond its ends changes nothing.
                    PointF ptEnd = Auxi_Geometry.NearestPointOnSegment(ptMouse, ptEndIn, ptEndOut);

                    AdjustCursorPosition(ptEnd);

                    // The new diameter is twice the distance to M. The thickness is kept and the
                    // radius follows from it.
                    SetDiameter_forFixedThickness = 2 * Auxi_Geometry.Distance(ptEnd, ptM);

                    if (lensPaired != null)
                    {
                        // The paired lens always takes the same diameter. It takes the thickness
                        // only when SymmetricWithPairedLens is set.
                        lensPaired.SetDiameter_forFixedThickness = this.Diameter;
                    }


                }

                else if (iNode == 2)
                {

                    PointF ptEnd = Auxi_Geometry.NearestPointOnSegment(ptMouse, ptEndIn, ptEndOut);

                    AdjustCursorPosition(ptEnd);

                    Thickness = Auxi_Geometry.Distance(ptEnd, ptM);

                    if (lensPaired != null && bSymmetricWithPairedLens)
                    {
                        lensPaired.Thickness = this.Thickness;
                    }
                }

                else if (base.Movable)
                {
                    Move(dx, dy);

                    stateCanged = true;

                }
                else
                {
                    // The cursor is held at the press point while the lens cannot be moved.
                    AdjustCursorPosition(ptPressed);
                }
            }

            else if (catcher == MouseButtons.Right)
            {
                if (Rotatable)
                {
					// направление от M на курсор мыши
                    double angleMouse = Auxi_Geometry.Angle(ptM, ptMouse);

					// Изменение АТРИБУТА "Угол положения"
					Angle = angleMouse - compensation;

					if (lensPaired != null)
					{
						// The paired lens is turned half a turn from this one, so the two axes
						// point in opposite directions.
						lensPaired.Angle =  Auxi_Common.LimitedRadian (this.Angle + PI);
					}

                    stateCanged = true;


                }
                else
                {
                    // The cursor is held at the press point while the lens cannot be turned.
                    AdjustCursorPosition(ptPressed);
                }
            }


            return stateCanged;
        }




		//=========================================
        // Сохранение и отображение положения объекта
        //
        // Пользователь может указать идентифицирующую строку,
        // чтобы отличать в реестре объекты одного типа


        public void IntoRegistry (Microsoft.Win32.RegistryKey regkey, string strAdd)
        {

            try
            {
                // The value is a multi-string of 43 entries with the version first. FromRegistry
                // accepts only exactly 43 entries and version 801, and reads them by fixed index.
                // Any entry added here needs the count, indices and version changed there too. Any
                // failure while writing is swallowed.
                regkey.SetValue(nameMain + strAdd,
                            new string[] {
					m_version.ToString(), // 0
					ptM.X.ToString(), 
					ptM.Y.ToString(),
					m_radiusCurvature.ToString(),
					m_diameter.ToString(),
					m_angle.ToString(),	

					// struct Color
					Color.A.ToString(), // 6
					Color.R.ToString(),
					Color.G.ToString(),
					Color.B.ToString(),

					bShow_Axis.ToString (),

					// struct Pen
					m_penAxis.Color.A.ToString(),
					m_penAxis.Color.R.ToString(),
					m_penAxis.Color.G.ToString(),
					m_penAxis.Color.B.ToString(),
					m_penAxis.Width.ToString(),
					((int)m_penAxis.DashStyle).ToString(),

					bShow_markA.ToString(),
					bShow_markB.ToString(),
					bShow_markC.ToString(),
					bShow_markD.ToString(),
					bShow_markM.ToString(),

					// struct Colors
					clrPointMarks.A.ToString(), 
					clrPointMarks.R.ToString(),
					clrPointMarks.G.ToString(),
					clrPointMarks.B.ToString(),

					bShow_nameA.ToString(),
					bShow_nameB.ToString(),
					bShow_nameC.ToString(),
					bShow_nameD.ToString(),
					bShow_nameM.ToString(),

					// struct Colors
					clrPointNames.A.ToString(), 
					clrPointNames.R.ToString(),
					clrPointNames.G.ToString(),
					clrPointNames.B.ToString(),

					fntPointNames.Name.ToString(),
					fntPointNames.SizeInPoints.ToString(),
					((int)fntPointNames.Style).ToString(),

					// add 38
					SymmetricWithPairedLens.ToString(),

                    Reconfigurable.ToString(),
                    Rotatable.ToString(),
                    Movable.ToString(),
                    TransparentForMover.ToString()
							}, 
                        Microsoft.Win32.RegistryValueKind.MultiString
                        );

            }
            catch
            {
            }

        }


        public static Lens_PlanoConvex FromRegistry (
			Form frm,
			Mover mvr,
            Microsoft.Win32.RegistryKey regkey, 
			string strAdd
			)
        {
            try
            {
                string[] sTable = (string[])regkey.GetValue (nameMain + strAdd);

                // Anything else returns null, including a missing value, a wrong count or version,
                // a null form or mover, or a failed parse.
                if (frm != null  &&  mvr != null &&  sTable != null  &&  sTable.Length == 43  &&  Convert.ToInt32(sTable[0] ) == 801)
				{


                    // Thickness is not stored; the constructor rebuilds it from radius and
                    // diameter, clamping them as for a new lens. The angle is stored in radians
                    // and converted, because the constructor takes degrees.
                    Lens_PlanoConvex l_PC = new Lens_PlanoConvex (
						   frm,
						   mvr,
						   Auxi_Convert.ToPointF(sTable, 1), 
						   // sTable[3] radCurve - radius of curvature
						   // sTable[4] diameter
						   Convert.ToDouble(sTable[3]), 
						   Convert.ToDouble(sTable[4]),
						   Auxi_Convert.RadianToDegree(Convert.ToDouble(sTable[5])),
						   Auxi_Convert.ToColor(sTable, 6)
						);

                    if (l_PC != null)
                    {
                        l_PC.ShowAxis = Convert.ToBoolean(sTable[10]);
                        l_PC.PenAxis = Auxi_Convert.ToPen(sTable, 11);

                        l_PC.ShowMark_A = Convert.ToBoolean(sTable[17]);
                        l_PC.ShowMark_B = Convert.ToBoolean(sTable[18]);
                        l_PC.ShowMark_C = Convert.ToBoolean(sTable[19]);
                        l_PC.ShowMark_D = Convert.ToBoolean(sTable[20]);
                        l_PC.ShowMark_M = Convert.ToBoolean(sTable[21]);

                        l_PC.Color_PointMarks = Auxi_Convert.ToColor(sTable, 22);

                        l_PC.ShowName_A = Convert.ToBoolean(sTable[26]);
                        l_PC.ShowName_B = Convert.ToBoolean(sTable[27]);
                        l_PC.ShowName_C = Convert.ToBoolean(sTable[28]);
                        l_PC.ShowName_D = Convert.ToBoolean(sTable[29]);
                        l_PC.ShowName_M = Convert.ToBoolean(sTable[30]);

                        l_PC.Color_PointNames = Auxi_Convert.ToColor(sTable, 31);
                        l_PC.Font_PointNames = Auxi_Convert.ToFont(sTable, 35);

                        // add 38
                        l_PC.SymmetricWithPairedLens = Convert.ToBoolean(sTable[38]);

                        l_PC.Reconfigurable = Convert.ToBoolean(sTable[39]);
                        l_PC.Rotatable = Convert.ToBoolean(sTable[40]);
                        l_PC.Movable = Convert.ToBoolean(sTable[41]);
                        l_PC.TransparentForMover = Convert.ToBoolean(sTable[42]);
                    }

                    return l_PC;
                }

                return null;
            }
            catch
            {
                return null;
            }
        }








	}
}
