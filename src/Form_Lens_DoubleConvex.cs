/*
 * Shows an interactive double convex lens, a source of parallel rays, two tables of data and an
 * info panel, and lets the user drag each of them through a Mover. On load the form either
 * restores every object from the registry or builds a default layout; it then allocates one route
 * list per ray, traces the rays and registers all objects with the mover. AllRoutes traces each
 * ray through both lens surfaces with RayRoute_LeftRight and then refills the ray table through
 * FillRaysList. Every successful drag re-traces and repaints. A right click with almost no
 * movement picks a context menu, and the form shows that menu from its ContextMenuStripChanged
 * handler. Whenever the ray count changes, PrepareRaysArray must run before AllRoutes, because
 * m_Rays needs exactly one list per ray.
 */
using System;
using System.Collections.Generic;
using System.Drawing;  // Oтображение графических объектов
using System.Windows.Forms; // Работа с формами.
using System.ComponentModel;

using MoveGraphLibrary;

namespace GeometricOptics
{
	// ================================================================
	// Форма для работы с собирающей двояковыпуклой линзой
	// ================================================================
	public class Form_Lens_DoubleConvex: Form
	{
		// Данные для реестра ---------------------------------------
		private const string strAddRegKey= "Form_Lens_DoubleConvex";  // Дополнит. к пути в реестре
		/// <summary>
		/// Registry value that holds six strings. RestoreFromRegistry accepts it only when there
		/// are exactly six and the first one equals m_version.
		/// </summary>
		private const string nameMain= "MainParams";  // Вектор парам.

		// Используемые объекты -------------------------------------
		private Mover          mover;
		/// <summary>
		/// ptMouse_Down is used both to measure how far a right click moved and as the anchor point
		/// for context menus; ptMouse_Up places the parameter dialogs.
		/// </summary>
		private Point          ptMouse_Down, ptMouse_Up;

		private Lens_DoubleConvex  lens;     // Линза
		private ParallelRaysSource sourceRays; // Источник лучей
		/// <summary>
		/// Indexed like the source points. A complete route has four points: source, entry, exit
		/// and far end. A list is empty when the source is not left of the lens or the ray starts
		/// outside the lens height.
		/// </summary>
		private List<PointF>[]     m_Rays;   // Массив ходов лучей

		private ListView_GR    listLens;    // Данные о линзе
		private ListView_GR    listRays;    // Данные о лучах

		/// <summary>
		/// Set on mouse down over either table; the list view menu handlers act on whichever table
		/// it holds.
		/// </summary>
		private ListView_GR    listPressed; // По чему нажатие
		
		private Pen            penAuxi= new Pen(Color.DarkGray);
		private Pen            penRay=  new Pen(Color.Red);
		private Font           fntSelected;
		private Info_Resizable info;

		/// <summary>
		/// Written as the first saved string; a stored value that differs from this makes the
		/// restore skip everything.
		/// </summary>
		private int            m_version= 801;
		/// <summary>
		/// Stays false during OnLoad, so RenewMover does not call Invalidate before the first
		/// layout is complete.
		/// </summary>
		private bool           bAfterInit;  // true - После инициализации
		/// <summary>
		/// Set only when every object has been read back from the registry.
		/// </summary>
		private bool           bRestored;   // true - Из реестра

		/// <summary>
		/// Both indices are used for the ideal focal length and for refraction at both lens
		/// surfaces.
		/// </summary>
		private double         indexRefraction_Air=   1.0003;
		private double         indexRefraction_Glass= 1.5;

		private string         txtInfo= "Lens size can be changed by moving its ends\nand the middle points of curvatures.\nMenu can be called at any place.";

		// Элементы формы -------------------------------------------
		private IContainer         components;
		private ContextMenuStrip   menuOnListView;
		private ToolStripMenuItem  miModify_ListView;
		private ToolStripSeparator toolStripSeparator2;
		private ToolStripMenuItem  miDefaultView_ListView;
		private ContextMenuStrip   menuOnSource;
		private ToolStripMenuItem  miRays;
		private ToolStripMenuItem  miRays_2;
		private ToolStripMenuItem  miRays_3;
		private ToolStripMenuItem  miRays_4;
		private ToolStripMenuItem  miRays_5;
		private ToolStripMenuItem  miRays_6;
		private ToolStripMenuItem  miRays_7;
		private ToolStripMenuItem  miRays_8;
		private ToolStripMenuItem  miAxiallyAligned;
		private ContextMenuStrip   menuOnInfo;
		private ToolStripMenuItem  miModify_Info;
		private ContextMenuStrip   menuOnEmpty;
		private ToolStripMenuItem  miFont;
		private ToolStripSeparator toolStripSeparator1;
		private ToolStripMenuItem  miDefaultView;
		private ContextMenuStrip   menuOnLens;
		private ToolStripMenuItem  miModify_Lens;

		// ================================================================
		// КОНСТРУКТОР
		// ================================================================
		public Form_Lens_DoubleConvex()
		{
			// The menus must exist before any handler runs, so InitializeComponent comes first.
			InitializeComponent();

			// Проставка --------------------------------------------------
			mover= new Mover(this);
			// Starts as the form's own font and is later replaced by the registry value or by the
			// font dialog.
			fntSelected= Font;
		}

		// =================================================
		// ОБРАБОТКА ЗАГРУЗКИ ФОРМЫ
		// =================================================
		private void OnLoad(object sender, EventArgs e)
		{
			// Either sets every object and bRestored, or leaves bRestored false, in which case
			// DefaultView rebuilds all objects.
			RestoreFromRegistry(); // Это попытаться!

			// Восстановления не было --------------
			if(!bRestored)
			{ DefaultView();
			}

			// Начать расчет и прорисовку
			PrepareRaysArray();
			// Must follow PrepareRaysArray, because AllRoutes writes or clears m_Rays[i] for every
			// i below RaysNumber.
			AllRoutes();
			// Registers the objects that now exist; bAfterInit is still false, so this call does
			// not invalidate the form.
			RenewMover(); // Движители

			bAfterInit= true;
		}

		// =================================================
		// ОБРАБОТКА ЗАКРЫТИЯ ФОРМЫ - Вход ДО
		// =================================================
		private void OnFormClosing(object sender, FormClosingEventArgs e)
		{
			// Tuning forms are closed before the objects' state is written.
			CloseTuningForms();
			SaveIntoRegistry();
		}

		// ================================================================
		// ПРИВЕСТИ К ВИДУ ПО УМОЛЧАНИЮ
		// ================================================================
		private void DefaultView()
		{
			Spaces spaces= new Spaces(this, fntSelected);

			// Информация
			info= new Info_Resizable(this, mover,
				new PointF((float)spaces.FormSideSpace, spaces.FormTopSpace), txtInfo, fntSelected);
			info.BackColor= Color.LightYellow;
		
			// Линза
			float h= 300f; // Высота
			// The lens centre is at x = 200, and its vertical centre is 80 + h/2 below the info
			// panel. Example: info.Bottom = 60 gives y = 60 + 80 + 150 = 290, so the lens top sits
			// 80 below the panel.
			lens= new Lens_DoubleConvex(this, mover, 
				new PointF(200, info.Bottom + 80 + h/2f), 
				572.50, h, 0.0, Color.LightBlue);
			lens.Rotatable= false;
			lens.Show_AxisBetweenCenters= true;
			lens.ShowNames_All= true;
			lens.ShowMark_M= true;

			// Источник
			float y= lens.Location.Y, x= lens.Location.X/2f;
			sourceRays= new ParallelRaysSource(this, mover, 
						new PointF(x, y-60), new PointF(x, y+60), 6);
			sourceRays.Rotatable= false;

			// The lens table goes 60 to the right of the info panel, and the ray table goes 40 to
			// the right of the lens table.
			ListLens_default_view(new PointF(info.Right + 60, 20));
			ListRays_default_view(new PointF(listLens.Right + 40, listLens.Top));

			// The width is at least 900 and grows when the ray table would extend past it.
			ClientSize= new Size(Math.Max(900, (int)listRays.Right + 20), 700);
		}

		// ---------------------------------------------------------
		// ListView для линзы
		// ---------------------------------------------------------
		private void ListLens_default_view(PointF ptLT)
		{
			string[] Caption= new string[2]
			            { "Lens", "   " };
			// Eight rows of two cells each. The blank second cells are filled by
			// ListLens_InfoUpdate, whose row indices follow this order.
			string[] strs= new string[16]
							{  "Radius (left curvature)", "  ",
							   "Radius (right curvature)", "  ",
							   "Diameter", "  ",
							   "Symmetric", "  ",
							   "Focal length (ideal)", "  ",
							   "Thickness (along axis)", "  ",
							   "Index of refraction (air)", "  ",
							   "Index of refraction (glass)", "  "};
			Font fnt= Auxi_Common.FontZoomed(fntSelected, 1.15);
			RectangleF rcF= new RectangleF(ptLT.X, ptLT.Y, 300, 220);
			listLens= new ListView_GR(this, mover,
						rcF, Caption, fnt, strs, fntSelected, -1);
			// Во все ячейки есть информация
			ListLens_InfoUpdate();
			// Убрать ограничения на максимальную высоту
			listLens.MaximumHeightLimit= ListMaxHeight.None;
			listLens.OptimalHeight();
			listLens.OptimalWidth();

			listLens.ShowVerGrid= true;
			listLens.UnderlinedItems= new int[1]{ 5 };
		}

		// -----------------------------------------
		// Состав данных в ячейках
		// -----------------------------------------
		private void ListLens_InfoUpdate()
		{
			// Row indices must stay in step with the row captions in ListLens_default_view;
			// reordering one requires reordering the other.
			listLens.Subitem(0, 1, lens.Radius_lens_L.ToString("F2"));
			listLens.Subitem(1, 1, lens.Radius_lens_R.ToString("F2"));
			listLens.Subitem(2, 1, lens.Diameter.ToString("F2"));
			listLens.Subitem(3, 1, lens.Lens_Right.SymmetricWithPairedLens.ToString());
			// The same Focus call with the same two indices positions the F mark in OnPaint.
			listLens.Subitem(4, 1,lens.Focus(indexRefraction_Air, indexRefraction_Glass).ToString("F2"));
			listLens.Subitem(5, 1, lens.Thickness.ToString("F2"));
			listLens.Subitem(6, 1, indexRefraction_Air.ToString("F4"));
			listLens.Subitem(7, 1, indexRefraction_Glass.ToString("F2"));
		}

		// ---------------------------------------------------------
		// ListView для источника лучей
		// ---------------------------------------------------------
		private void ListRays_default_view(PointF ptLT)
		{
			string[] Caption= new string[2]
										{ "Rays from top\nto bottom","Focal length\n(as point\nof intersection)"};
			// Содержимое ячеек
			int nRows= sourceRays.RaysNumber, nCols= Caption.Length;
			// Row k occupies cells k*nCols and k*nCols+1. The numbering starts at 0 here, but
			// FillRaysList rewrites the rows numbered from 1.
			string[] strs= new string[nRows*nCols];

			for(int k=0; k < nRows; k++)
			{ strs[k*nCols]= k.ToString(); ;
			  strs[k*nCols+1]= "   ";
			}
			Font fnt= Auxi_Common.FontZoomed(fntSelected, 1.15);

			RectangleF rcF= new RectangleF(ptLT.X, ptLT.Y, 600, 200);
			listRays= new ListView_GR(this, mover,
						rcF, Caption, fnt, strs, fntSelected, -1);

			listRays.MaximumHeightLimit= ListMaxHeight.None;
			listRays.OptimalHeight();
			listRays.OptimalWidth();

			listRays.ShowVerGrid= true;
		}

		// -----------------------------------------------------------
		// ЗАГОТОВИТЬ МАССИВ ДЛЯ ХОДОВ ЛУЧЕЙ
		// -----------------------------------------------------------
		private void PrepareRaysArray()
		{
			int n= sourceRays.RaysNumber;
			// Allocating a new array discards all earlier routes, so a repaint before AllRoutes
			// draws no rays.
			m_Rays= new List<PointF>[n];

			for(int i=0; i < n; i++)
			{ m_Rays[i]= new List<PointF>();
			}
		}

		// =====================================================
		// ПЕРЕФОРМИРОВАТЬ СПИСОК ДЛЯ УПРАВЛЕНИЯ
		// =====================================================
		public void RenewMover()
		{
			// Clear drops every registration, so all five objects are added again. This also makes
			// objects replaced by DefaultView or by the registry the ones the mover handles.
			mover.Clear();

			lens.IntoMover(mover, 0);
			sourceRays.IntoMover(mover, 0);
			listLens.IntoMover(mover, 0);
			listRays.IntoMover(mover, 0);

			info.IntoMover(mover, 0);

			// Надо ли обновлять?
			if(bAfterInit)
			{ Invalidate();
			}
		}

		// ================================================================
		// ОБРАБОТКА СОБЫТИЯ PAINT
		// ================================================================
		private void OnPaint(object sender, PaintEventArgs e)
		{
		  Graphics g= e.Graphics;
		  // Converted to float because it is only used as a horizontal pixel offset for the F
		  // mark.
		  float foc= (float)lens.Focus(indexRefraction_Air, indexRefraction_Glass);

			// Линза, глав. оптическая ось
			lens.Draw(g);
			float y= lens.Location.Y;
			// The principal axis is drawn across the whole client width at the lens centre height.
			g.DrawLine(penAuxi, 0, y, ClientSize.Width, y);
			// Источник, Лучи
			sourceRays.Draw(g);

			// Each route is drawn as a polyline; empty lists are skipped.
			for(int i=0; i < m_Rays.Length; i++)
			{ if(m_Rays[i].Count >= 2)
				{ List<PointF> ptsF= m_Rays[i];
					for(int j=0; j < ptsF.Count - 1; j++)
					{ g.DrawLine(penRay, ptsF[j], ptsF[j+1]);
					}
				}
			}

			// Метка фокуса
			float currX= lens.Location.X + foc;
			Auxi_Drawing.FillCircle(g, new PointF(currX, y), 3, Color.Blue);
			Auxi_Drawing.Text(g, "F", fntSelected, 0, Color.Blue,
							new PointF(currX, y+2), TextBasis.N);

			// Данные об элементах
			listLens.Draw(g);
			listRays.Draw(g);

			// Общая информация
			info.Draw(g);

		}
		
		// ================= ОБРАБОТКА СОБЫТИЙ МЫШИ =====================
		// ------------------------------------------
		// ОБРАБОТКА НАЖАТИЯ КНОПКИ МЫШИ
		// ------------------------------------------
		private void OnMouseDown(object sender, MouseEventArgs e)
		{ ptMouse_Down= e.Location;

			// Схватить
			if(mover.Catch(e.Location, e.Button))
			{ GraphicalObject source= mover.CaughtSource;
			  // Dispatch is by the type of the caught object; each one receives the node index
			  // that the mover found under the cursor.
			  int  node= mover.CaughtNode;

				if(source is ParallelRaysSource)
				{ sourceRays.Press(e.Location, e.Button, node);
				}
				else if(source is Lens_PlanoConvex)
				{ (source as Lens_PlanoConvex).Press(e.Location, e.Button, node);
				}
				else if(source is ListView_GR)
				{ listPressed= source as ListView_GR;
					// Remembered so that the list view menu items know which table was clicked.
					listPressed.Press(e.Location, e.Button, node);
				}
				else if(source is Info_Resizable)
				{ info.Press(e.Location, e.Button, node);
				}

			}
			// Контекстное меню отключено
			ContextMenuStrip= null;
		}

		// ---------------------------------------
		// ОБРАБОТКА ОТПУСКАНИЯ КНОПКИ МЫШИ
		// ---------------------------------------
		private void OnMouseUp(object sender, MouseEventArgs e)
		{ ptMouse_Up= e.Location;
		  // Pixel distance between press and release; a right click opens a menu only when this is
		  // 3 or less.
		  double r= Auxi_Geometry.Distance(ptMouse_Down, ptMouse_Up);

			int iObject, iNode;
			// Returns true only when an object was caught on mouse down.
			if(mover.Release(out iObject, out iNode))
			{ GraphicalObject source= mover.ReleasedSource;

					// ЛЕВАЯ КНОПКА -----------------------
					if(e.Button == MouseButtons.Left)
					{
						// Запретная зона
						if(ForbiddenPlacement())
						{ AllRoutes();
						  // ForbiddenPlacement has already moved the released object back, so the
						  // routes are recomputed for the restored positions.
						  Invalidate();
						}
					}

					// ПРАВАЯ КНОПКА - Только если почти без перемещений
					else if(e.Button == MouseButtons.Right && r <= 3)
					{
						// Assigning the property raises OnContextMenuChanged, which actually shows
						// the menu.
						if(source is ParallelRaysSource)
						{ ContextMenuStrip= menuOnSource;
						}
						else if(source is Lens_PlanoConvex)
						{ ContextMenuStrip= menuOnLens;
						}
						else if(source is ListView_GR)
						{ ContextMenuStrip= menuOnListView;
						}
						else if(source is Info_Resizable)
						{ ContextMenuStrip= menuOnInfo;
						}
					}

			}

			// Пустое место - меню по умолчанию
			else if (e.Button == MouseButtons.Right && r <= 3)
			{ ContextMenuStrip= menuOnEmpty;
			}
		}

		// ----------------------------------------
		// ОБРАБОТКА ДВИЖЕНИЯ МЫШИ
		// ----------------------------------------
		private void OnMouseMove(object sender, MouseEventArgs e)
		{ if(mover.Move(e.Location) )
		  { GraphicalObject source= mover.CaughtSource;
				// The lens table is refreshed only in this branch, while routes are recomputed
				// after any successful move.
				if(source is Lens_PlanoConvex)
				{ ListLens_InfoUpdate()
					;
				}
				AllRoutes();  // Расчет лучей / перерисовка
				Invalidate();
			}
		}

		// ================================================================
		// ОБРАБОТКА СОБЫТИЯ - ВЫЗВАТЬ КОНТЕКСТНОЕ МЕНЮ
		// ================================================================
		private void OnContextMenuChanged(object sender, EventArgs e)
		{
			// The null assignments made on mouse down also raise this event, so this check ignores
			// them.
			if (ContextMenuStrip != null)
			{ CloseTuningForms();
				// The menu appears at the mouse-down point, converted to screen coordinates.
				ContextMenuStrip.Show(PointToScreen(ptMouse_Down));
			}
		}

		// =================================================================
		// ОБЩИЕ ПРОЦЕДУРЫ
		// =================================================================
		// ----------------------------------
		// Закрыть формы настроек, если они есть
		// ----------------------------------
		private void CloseTuningForms()
		{
			// Each object's own tuning form is closed before a menu opens or the form closes.
			lens.CloseTuningForm();
			listLens.CloseTuningForm();
			listRays.CloseTuningForm();
			info.CloseTuningForm();
		   }

		// -----------------------------------------------
		// ПОПЫТКА РЕЛОКАЦИИ В ЗАПРЕТНОМ ДЛЯ ПЕРЕМЕЩЕНИЯ
		// -----------------------------------------------
		// true - Область была запретной
		//        (тогда перемещенный элемент возвращен)
		// Запрет - источник лучей должен быть слева от линзы
		public bool ForbiddenPlacement()
		{ bool bPlacementForbidden = false;  // Не запрещена
		  // Only the object that was just released is moved back.
		  GraphicalObject source= mover.ReleasedSource;

		  RectangleF rc= sourceRays.RectAround; // Источник

			// Источник залез на линзу
			if (rc.Right >= lens.RectAround.Left)
			{ // Элемент - источник лучей
				if (source is ParallelRaysSource)
				{ sourceRays.MoveToSavedPosition();

				}
				// Линза
				else if (source is Lens_PlanoConvex)
				{ lens.MoveToSavedPosition();
				}

				// The caller uses true to re-trace the rays and repaint.
				bPlacementForbidden = true;						// Область была запретной
			}
			return bPlacementForbidden;
		} // Конец обработки запретной зоны


		// ---------------------------------
		// ОБРАБОТАТЬ ХОДЫ ЛУЧЕЙ
		// ---------------------------------
		public void AllRoutes()
		{ int n= sourceRays.RaysNumber;
			// Points are indexed to match m_Rays.
			PointF[] ptsSource= sourceRays.SourcePoints();
			RectangleF rcLens= lens.RectAround;

			// Есть ли что-то слева ДО линзы
			float x0= ptsSource[0].X;

			if(x0 < rcLens.Left)
			{ for(int i=0; i < n; i++)
				{ m_Rays[i]= RayRoute_LeftRight(ptsSource[i], sourceRays.Angle_Light);
				}
			}

			// Чистим ход лучей
			else
			{ for(int i=0; i < n; i++)
				{ m_Rays[i].Clear();
				}
			}
			// The table is refilled in both branches, so blank entries appear when the routes were
			// cleared.
			FillRaysList();
		} // AllRoutes

		// -------------------------------------------------
		// ЗАПОЛНИТЬ ТАБЛИЦУ ЛУЧЕЙ
		// -------------------------------------------------
		private void FillRaysList()
		{
			int n= sourceRays.RaysNumber;

			PointF ptLens= lens.Location;
			// A horizontal line through the lens centre, from x = 0 to x = 2000, stands for the
			// principal axis.
			PointF pt1= new PointF(0, ptLens.Y), pt2= new PointF(2000, ptLens.Y), ptCross;
			double foc;

			List<string> strs= new List<string>();

			for(int i=0; i < n; i++)
			{ strs.Add((i+1).ToString());
				// Any route with fewer than four points gets a blank focal entry.
				if(m_Rays[i].Count < 4)
				{ strs.Add("  ");
				}
				else
				{ if(Auxi_Geometry.Line_Crossing(pt1, pt2, m_Rays[i][2], m_Rays[i][3], out ptCross))
					{ foc= Auxi_Geometry.Distance(ptLens, ptCross);
						strs.Add(foc.ToString("F2"));
					}
					else
					{ strs.Add("  ");
					}
				}
			}
			listRays.RenewText(strs.ToArray());
			// Height limits are removed again after the text is renewed.
			listRays.MaximumHeightLimit= ListMaxHeight.None;
		} // FillRaysList

		// ================================================================
		// ВЫЧИСЛЕНИЕ ХОДА ЛУЧА СЛЕВА НАПРАВО
		// !!! Предполагается, что лучи пересекают первую, затем вторую дуги
		// ================================================================
		public List<PointF> RayRoute_LeftRight(PointF ptSource, double angle)
		{ PointF ptC, pt1=new PointF(), pt2 = new PointF(), ptCross;

			RectangleF rc= lens.RectAround;
			double rR;

		  // Width plus height is never shorter than the client diagonal, so a segment of this
		  // length from a point inside the client area reaches past its edge. Example: 900 × 700
		  // gives 1600 against a diagonal of about 1140.
		  double px= ClientRectangle.Width + ClientRectangle.Height;
		  double rToCenter;

		  // Far point along the ray, used as the second point of the line for the circle
		  // intersection.
		  PointF ptEnd= Auxi_Geometry.PointToPoint(ptSource, angle, px);
		  List<PointF> pts= new List<PointF>();
		  pts.Add(ptSource);

		  ptC= lens.Center_lens_L;
			// Если уже за пределами
			if(ptSource.Y <= rc.Top || ptSource.Y >= rc.Bottom)
			{ pts.Clear();
				return pts;

			}
			// Первое пересечение
			Auxi_Geometry.Crossing_LineCircle(ptSource, ptEnd, ptC,
								lens.Radius_lens_L, ref pt1, ref pt2);
			// Из двух получились точки - Знак, где попало в линзу -> выбор
			ptCross= (pt1.X < pt2.X) ? pt1 : pt2;
			pts.Add(ptCross);
			// Границу, по которой внутрь, - Пересчет угла
			rToCenter= Auxi_Geometry.Angle(ptC, ptCross);
			// Угол, радиально к центру + 90
			rR= Auxi_Common.LimitedRadian(rToCenter - Math.PI/2);

			// The surface is modelled as a border at the hit point with the tangent angle rR,
			// between the air and glass indices.
			OpticalBorder border= new OpticalBorder("Border_L", ptCross,
							rR, 70, indexRefraction_Air, indexRefraction_Glass);
			// AngleOut is the refracted direction, which becomes the ray's direction inside the
			// glass.
			RayBorderInteraction interaction= border.Interaction(ptSource, angle, px);
			angle= interaction.AngleOut;
			// Tracing continues from the entry point, with a new far point along the refracted
			// direction.
			ptSource= ptCross;
			ptEnd= Auxi_Geometry.PointToPoint(ptSource, angle, px);

			// !!! Пересекается в любом случае
			ptC= lens.Center_lens_R;
			// Same circle intersection as above, this time with the right surface circle.
			Auxi_Geometry.Crossing_LineCircle(ptSource, ptEnd, ptC,
								lens.Radius_lens_R, ref pt1, ref pt2);
			// Из двух получились точки - Знак, где попало из линзы -> выбор
			ptCross= (pt1.X < pt2.X) ? pt2 : pt1;
			pts.Add(ptCross);
			// Границу, по которой наружу, - Пересчет угла
			rToCenter= Auxi_Geometry.Angle(ptC, ptCross);
			// Угол, радиально к центру + 90
			rR= Auxi_Common.LimitedRadian(rToCenter - Math.PI/2);

			// The second border is built the same way at the exit point, and its AngleOut gives
			// the direction after the lens.
			OpticalBorder border2= new OpticalBorder("Border_R", ptCross,
							rR, 70, indexRefraction_Air, indexRefraction_Glass);
			RayBorderInteraction interaction2= border2.Interaction(ptSource, angle, px);
			angle= interaction2.AngleOut;
			ptSource= ptCross;
			ptEnd= Auxi_Geometry.PointToPoint(ptSource, angle, px);
			// The route ends px away along the outgoing direction, so a complete route always has
			// four points, which is what FillRaysList indexes.
			pts.Add(ptEnd);

			return pts;
		} // RayRoute_LeftRight

		// ================================================================
		// ОБРАБОТЧИКИ МЕНЮ - КОНТЕКСТНОГО
		// ================================================================
		// ---------------------------------------------------
		// ОТКРЫТЬ ДИАЛОГ ПОСТАНОВОК ЛИНЗЫ
		// ---------------------------------------------------
		private void Click_miModify_Lens(object sender, EventArgs e)
		{
				// The dialog opens at the mouse-up point in screen coordinates; ParamsChanged runs
				// when parameters change.
				lens.ParametersDialog(this, new EventHandler(ParamsChanged),
						this.PointToScreen(ptMouse_Up));
		}

		// -----------------------------------------
		// Параметры изменены в диалоге
		// -----------------------------------------
		private void ParamsChanged(object sender, EventArgs ea)
		{ ListLens_InfoUpdate();
			AllRoutes();  // Расчет лучей / перерисовка
			RenewMover();
		}

		// ---------------------------------------------------
		// ОТКРЫТЬ ДИАЛОГ ПОСТАНОВОК ListView таблицы
		// ---------------------------------------------------
		private void Click_miModify_ListView(object sender, EventArgs e)
		{
				listPressed.ParametersDialog(this, new EventHandler(ParamsChanged),
							this.PointToScreen(ptMouse_Up));
		}

		// ------------------------------------------------
		// МЕНЮ ДЛЯ ОДНОГО ИЗ ОБЪЕКТОВ ListView
		// ------------------------------------------------

		private void Click_miDefaultView_ListView(object sender, EventArgs e)
		{ if(listPressed.ID == listRays.ID)
			{ ListRays_default_view(listRays.Location);
			}
			// Тогда точно listLens
			else
			{ ListLens_default_view(listLens.Location);
			}

			AllRoutes();
			RenewMover();
		}

		// ----------------------------------------------------------------
		// ОБРАБОТКА ОТКРЫТИЯ МЕНЮ - МЕНЮ ДЛЯ ИСТОЧНИКА
		// ----------------------------------------------------------------
		private void Opening_menuOnSource(object sender, System.ComponentModel.CancelEventArgs e)
		{ ToolStripItemCollection menuItems= menuOnSource.Items;
			ToolStripMenuItem mi;

			// ОТМЕЧЕНО - если линейный источник на одном уровне с линзой
			mi= (ToolStripMenuItem)menuItems["miAxiallyAligned"];
			// Exact float equality between the source rectangle's middle Y and the lens Y.
			// Click_miAxiallyAligned produces this state by setting the source location.
			mi.Checked= (Auxi_Geometry.Middle(sourceRays.RectAround).Y ==
					 lens.Location.Y)
					? true : false;
		}

		// ----------------------------------------------------------------
		// ОБРАБОТКА СОБЫТИЯ - ОТКРЫВАНИЕ ВЫПАДАЮЩЕГО МЕНЮ - На
		// примере АКТИВНОСТИ пунктов
		// ----------------------------------------------------------------
		private void DropDownOpening_miRays(object sender, EventArgs e)
		{ ToolStripMenuItem miThis= (ToolStripMenuItem)sender;
			ToolStripItemCollection tsics= miThis.DropDownItems;
			int i, nRaysItem;

			// Item i stands for MinimumRays + i rays. It is enabled only when the source is long
			// enough for that many rays, and checked when that is the current count.
			for(i=0; i < tsics.Count; i++)
			{ nRaysItem= i + ParallelRaysSource.MinimumRays;
				// Число лучей
				tsics[i].Enabled= ((sourceRays.BaseLength)
							>= ParallelRaysSource.MinimumLengthByRays(nRaysItem));
				((ToolStripMenuItem)tsics[i]).Checked=
						(sourceRays.RaysNumber == nRaysItem) ? true : false;
			}
		}

		// ----------------------------------------------------------------
		// ОБРАБОТКА СОБЫТИЙ - ИЗМЕНЕНИЕ ЧИСЛА ЛУЧЕЙ
		// ----------------------------------------------------------------
		private void Click_miRays_2(object sender, EventArgs e) { SetRaysNumber(2);   }
		private void Click_miRays_3(object sender, EventArgs e) { SetRaysNumber(3);   }
		private void Click_miRays_4(object sender, EventArgs e) { SetRaysNumber(4);   }
		private void Click_miRays_5(object sender, EventArgs e) { SetRaysNumber(5);   }
		private void Click_miRays_6(object sender, EventArgs e) { SetRaysNumber(6);   }
		private void Click_miRays_7(object sender, EventArgs e) { SetRaysNumber(7);   }
		private void Click_miRays_8(object sender, EventArgs e) { SetRaysNumber(8);   }

		// ------------------------------------------
		// ОПЕРАЦИЯ - Сменить число лучей
		// ------------------------------------------
		private void SetRaysNumber(int nRays)
		{
			// Clamps the request to the range the source allows, for example a request below
			// MinimumRays becomes MinimumRays.
			nRays= Math.Min(Math.Max(ParallelRaysSource.MinimumRays, nRays), ParallelRaysSource.MaximumRays);

			// Число меняет все минимальные длины
			sourceRays.RaysNumber= nRays;
			// Reallocation must come before AllRoutes; otherwise a larger count would index past
			// the old m_Rays array.
			PrepareRaysArray();

			AllRoutes();
			RenewMover();
		}

		// ---------------------------------------------------
		// ОБРАБОТКА СОБЫТИЯ - ПОТЯНУТЬ ИСТОЧНИК ЛУЧЕЙ НА 
		// УРОВЕНЬ ЛИНЗЫ
		// ---------------------------------------------------
		private void Click_miAxiallyAligned(object sender, EventArgs e)
		{
			// The location Y is set half the base length above the lens centre. Example: lens y =
			// 300 and BaseLength = 120 give 240.
			sourceRays.Location= new PointF(sourceRays.Location.X,
							lens.Location.Y - (float)(sourceRays.BaseLength/2));

			AllRoutes();
			RenewMover();
		}
		// ------------- МЕНЮ ЭЛЕМЕНТА - END --------------


		// ----------------------------------------------------------------
		// ОБРАБОТКА СОБЫТИЯ - ОТКРЫТЬ ДИАЛОГ ПОСТАНОВОК - ИНФОРМАЦИЯ
		// ----------------------------------------------------------------
		private void Click_miModify_Info(object sender, EventArgs e)
		{
				info.ParametersDialog(this, new EventHandler(ParamsChanged),
					this.PointToScreen(ptMouse_Up));
		}

		// ----------------------------------------------------------------
		// ОБРАБОТКА СОБЫТИЯ - ВЫБОР ШРИФТА
		// ----------------------------------------------------------------
		private void Click_miFont(object sender, EventArgs e)
		{
		  FontDialog fDlg= new FontDialog();

			// The dialog opens with the current font preselected; Cancel changes nothing.
			fDlg.Font= fntSelected;
			if(fDlg.ShowDialog() == DialogResult.OK)
			{ fntSelected= fDlg.Font; // Картинка одна для всех, поэтому один Font

				// Заменить шрифт для всех!!!
				lens.Font_PointNames= fntSelected;
				listLens.Font= fntSelected;
				listRays.Font= fntSelected;
				info.Font= fntSelected;

				Invalidate();
			}
		}

		// ----------------------------------------------------------------
		// ОБРАБОТКА СОБЫТИЯ - ВЕРНУТЬСЯ к первоначальному положению всего
		// ----------------------------------------------------------------
		private void Click_miDefaultView(object sender, EventArgs e)
		{ DefaultView();
			PrepareRaysArray();

		  AllRoutes();
			RenewMover();
		}

		// ================================================================
		// ПУНКТЫ ДЛЯ РАБОТЫ С РЕЕСТРОМ
		// ================================================================

		// -------------------------------------------
		// ЗАПИСАТЬ ПАРАМЕТРЫ В РЕЕСТР
		// -------------------------------------------
		private void SaveIntoRegistry()
		{ // Сформировать путь
			// The form's subkey is appended to the main window's registry path.
			string strPath= Form_Main.strRegKey + strAddRegKey;

			Microsoft.Win32.RegistryKey rk= null;

			 try
			 { rk= Microsoft.Win32.Registry.CurrentUser.CreateSubKey(strPath);

				if(rk != null)
				{ // ОСНОВНЫЕ ПАРАМЕТРЫ
					// Six strings: version, client width, client height, font name, size in points
					// and style as an integer. RestoreFromRegistry reads them back by these
					// positions.
					rk.SetValue(nameMain, 
						new string[6] {
									    m_version.ToString(),
										ClientSize.Width.ToString(), ClientSize.Height.ToString(),
										fntSelected.Name.ToString(),
										fntSelected.SizeInPoints.ToString(),
										((int)fntSelected.Style).ToString(),
										}, Microsoft.Win32.RegistryValueKind.MultiString);

					// The subkey names used here must match those read in RestoreFromRegistry.
					info.IntoRegistry(rk, "Info");
					lens.IntoRegistry(rk, "0");
					sourceRays.IntoRegistry(rk, "1");

					listLens.IntoRegistry(rk, "listLens");
					listRays.IntoRegistry(rk, "listRays");
				}
			}
			 catch
			 {}
			finally
			{ // Закрыть ключ
			  // The key is closed on every path, including when an exception was swallowed.
			  if(rk != null)
			  { rk.Close();
				}
			}
		}  // Конец записи ключей

		// ------------------------------------------------
		// ВОССТАНОВИТЬ НАСТРОЙКИ ИЗ РЕЕСТРА
		// ВСЕ ИЛИ НИЧЕГО
		// ------------------------------------------------
		private void RestoreFromRegistry()
		{ // Сформировать путь
			string strPath= Form_Main.strRegKey + strAddRegKey;

			Microsoft.Win32.RegistryKey rKey= null;

			 try
			 { rKey= Microsoft.Win32.Registry.CurrentUser.OpenSubKey(strPath);

				if(rKey != null)
				{ // ОСНОВНЫЕ ПАРАМЕТРЫ - ПРИЗНАК
					// A stored value that is not a string array throws on this cast; the exception
					// is caught below and nothing is marked restored.
					string[] str= (string[])rKey.GetValue(nameMain);

					// Convert.ToInt32 throws on a non-numeric first string, which also ends the
					// restore through the catch.
					if(str != null && str.Length == 6
					&& Convert.ToInt32(str[0]) == m_version)
					{ // Размер
						// Strings 1 and 2 give the size, and string 3 onward gives the font.
						ClientSize= Auxi_Convert.ToSize(str, 1); // 1,2 - Размер
						fntSelected= Auxi_Convert.ToFont(str, 3);

						info= Info_Resizable.FromRegistry(this, mover, rKey, "Info");
						lens= Lens_DoubleConvex.FromRegistry(this, mover, rKey, "0");
						sourceRays= ParallelRaysSource.FromRegistry(this, mover, rKey, "1");

						// Списки
						listLens= ListView_GR.FromRegistry(this, mover, rKey, "listLens");
						listRays= ListView_GR.FromRegistry(this, mover, rKey, "listRays");

						// Собственно, результат
						if(fntSelected == null || info == null || lens == null || sourceRays == null
							|| listLens == null || listRays == null)
						{ return;
						}
						bRestored= true;
					}
				}
		 	}
			 catch
			 {}
			finally
			{ // Закрыть ключ
			  if(rKey != null)
			  { rKey.Close();
				}
			}
		}  // Конец чтения из реестра

		// ================================================================
		// ОСВОБОЖДЕНИЕ РЕСУРСОВ
		// ================================================================
		protected override void Dispose(bool disposing)
		{
			// Disposes the container that owns the context menus.
			if(disposing && components != null)
			{ components.Dispose();
			}
			base.Dispose(disposing);
		}

		// ================================================================
		// ЭЛЕМЕНТЫ ФОРМЫ
		// ================================================================
		private void InitializeComponent()
		{
			components= new Container();
			menuOnListView= new ContextMenuStrip(components);
			miModify_ListView= new ToolStripMenuItem();
			toolStripSeparator2= new ToolStripSeparator();
			miDefaultView_ListView= new ToolStripMenuItem();
			menuOnSource= new ContextMenuStrip(components);
			miRays= new ToolStripMenuItem();
			miRays_2= new ToolStripMenuItem();
			miRays_3= new ToolStripMenuItem();
			miRays_4= new ToolStripMenuItem();
			miRays_5= new ToolStripMenuItem();
			miRays_6= new ToolStripMenuItem();
			miRays_7= new ToolStripMenuItem();
			miRays_8= new ToolStripMenuItem();
			miAxiallyAligned= new ToolStripMenuItem();
			menuOnInfo= new ContextMenuStrip(components);
			miModify_Info= new ToolStripMenuItem();
			menuOnEmpty= new ContextMenuStrip(components);
			miFont= new ToolStripMenuItem();
			toolStripSeparator1= new ToolStripSeparator();
			miDefaultView= new ToolStripMenuItem();
			menuOnLens= new ContextMenuStrip(components);
			miModify_Lens= new ToolStripMenuItem();
			menuOnListView.SuspendLayout();
			menuOnSource.SuspendLayout();
			menuOnInfo.SuspendLayout();
			menuOnEmpty.SuspendLayout();
			menuOnLens.SuspendLayout();
			SuspendLayout();

			// menuOnListView
			menuOnListView.Items.AddRange(new ToolStripItem[] {
								miModify_ListView,
								toolStripSeparator2,
								miDefaultView_ListView });
			menuOnListView.Name= "menuOnListView";
			menuOnListView.ShowImageMargin= false;
			menuOnListView.Size= new Size(179, 54);
			// miModify_ListView
			miModify_ListView.Name= "miModify_ListView";
			miModify_ListView.Size= new Size(178, 22);
			miModify_ListView.Text= "Modify...";
			miModify_ListView.Click+= new EventHandler(Click_miModify_ListView);
			// toolStripSeparator2
			toolStripSeparator2.Name= "toolStripSeparator2";
			toolStripSeparator2.Size= new Size(175, 6);
			// miDefaultView_ListView
			miDefaultView_ListView.Name= "miDefaultView_ListView";
			miDefaultView_ListView.Size= new Size(178, 22);
			miDefaultView_ListView.Text= "Default view (list)";
			miDefaultView_ListView.Click+= new EventHandler(Click_miDefaultView_ListView);

			// menuOnSource
			menuOnSource.Items.AddRange(new ToolStripItem[] {
								miRays,
								miAxiallyAligned });
			menuOnSource.Name= "menuOnElement";
			menuOnSource.Size= new Size(240, 70);
			menuOnSource.Opening+= new CancelEventHandler(Opening_menuOnSource);
			// miRays
			miRays.DropDownItems.AddRange(new ToolStripItem[] {
								miRays_2,
								miRays_3,
								miRays_4,
								miRays_5,
								miRays_6,
								miRays_7,
								miRays_8 });
			miRays.Name= "miRays";
			miRays.Size= new Size(239, 22);
			miRays.Text= "Number of rays";
			miRays.DropDownOpening+= new EventHandler(DropDownOpening_miRays);
			// miRays_2
			miRays_2.Name= "miRays_2";
			miRays_2.Size= new Size(99, 22);
			miRays_2.Text= "2";
			miRays_2.Click+= new EventHandler(Click_miRays_2);
			// miRays_3
			miRays_3.Name= "miRays_3";
			miRays_3.Size= new Size(99, 22);
			miRays_3.Text= "3";
			miRays_3.Click+= new EventHandler(Click_miRays_3);
			// miRays_4
			miRays_4.Name= "miRays_4";
			miRays_4.Size= new Size(99, 22);
			miRays_4.Text= "4";
			miRays_4.Click+= new EventHandler(Click_miRays_4);
			// miRays_5
			miRays_5.Name= "miRays_5";
			miRays_5.Size= new Size(99, 22);
			miRays_5.Text= "5";
			miRays_5.Click+= new EventHandler(Click_miRays_5);
			// miRays_6
			miRays_6.Name= "miRays_6";
			miRays_6.Size= new Size(99, 22);
			miRays_6.Text= "6";
			miRays_6.Click+= new EventHandler(Click_miRays_6);
			// miRays_7
			miRays_7.Name= "miRays_7";
			miRays_7.Size= new Size(99, 22);
			miRays_7.Text= "7";
			miRays_7.Click+= new EventHandler(Click_miRays_7);
			// miRays_8
			miRays_8.Name= "miRays_8";
			miRays_8.Size= new Size(99, 22);
			miRays_8.Text= "8";
			miRays_8.Click+= new EventHandler(Click_miRays_8);
			// miAxiallyAligned
			miAxiallyAligned.Name= "miAxiallyAligned";
			miAxiallyAligned.Size= new Size(239, 22);
			miAxiallyAligned.Text= "Axially aligned with lens";
			miAxiallyAligned.Click+= new EventHandler(Click_miAxiallyAligned);

			// menuOnInfo
			menuOnInfo.Items.AddRange(new ToolStripItem[] {
								miModify_Info });
			menuOnInfo.Name= "menuOnInfo";
			menuOnInfo.ShowImageMargin= false;
			menuOnInfo.Size= new Size(125, 26);
			// miModify_Info
			miModify_Info.Name= "miModify_Info";
			miModify_Info.Size= new Size(124, 22);
			miModify_Info.Text= "Modify...";
			miModify_Info.Click+= new EventHandler(Click_miModify_Info);

			// menuOnEmpty
			menuOnEmpty.Items.AddRange(new ToolStripItem[] {
								miFont,
								toolStripSeparator1,
								miDefaultView });
			menuOnEmpty.Name= "menuOnEmpty";
			menuOnEmpty.ShowImageMargin= false;
			menuOnEmpty.Size= new Size(146, 54);
			// miFont
			miFont.Name= "miFont";
			miFont.Size= new Size(145, 22);
			miFont.Text= "Font...";
			miFont.Click+= new EventHandler(Click_miFont);
			// toolStripSeparator1
			toolStripSeparator1.Name= "toolStripSeparator1";
			toolStripSeparator1.Size= new Size(142, 6);
			// miDefaultView
			miDefaultView.Name= "miDefaultView";
			miDefaultView.Size= new Size(145, 22);
			miDefaultView.Text= "Default view";
			miDefaultView.Click+= new EventHandler(Click_miDefaultView);

			// menuOnLens
			menuOnLens.Items.AddRange(new ToolStripItem[] {
								miModify_Lens });
			menuOnLens.Name= "menuOnListView";
			menuOnLens.ShowImageMargin= false;
			menuOnLens.Size= new Size(125, 26);
			// miModify_Lens
			miModify_Lens.Name= "miModify_Lens";
			miModify_Lens.Size= new Size(124, 22);
			miModify_Lens.Text= "Modify...";
			miModify_Lens.Click+= new EventHandler(Click_miModify_Lens);

			// Form_Lens_DoubleConvex
			AutoScaleDimensions= new SizeF(8F, 16F);
			AutoScaleMode= AutoScaleMode.Font;
			ClientSize= new Size(874, 594);
			DoubleBuffered= true;
			MaximizeBox= false;
			MinimizeBox= false;
			Name= "Form_Lens_DoubleConvex";
			ShowIcon= false;
			Text= "Double convex lens";
			Load+= new EventHandler(OnLoad);
			MouseUp+= new MouseEventHandler(OnMouseUp);
			Paint+= new PaintEventHandler(OnPaint);
			ContextMenuStripChanged+= new EventHandler(OnContextMenuChanged);
			MouseDown+= new MouseEventHandler(OnMouseDown);
			FormClosing+= new FormClosingEventHandler(OnFormClosing);
			MouseMove+= new MouseEventHandler(OnMouseMove);
			menuOnListView.ResumeLayout(false);
			menuOnSource.ResumeLayout(false);
			menuOnInfo.ResumeLayout(false);
			menuOnEmpty.ResumeLayout(false);
			menuOnLens.ResumeLayout(false);
			ResumeLayout(false);
		}

	}  // Конец класса
}
