/*
 * Lets the user set how a convex meniscus lens is shown: which point names and marks appear,
 * whether the axis is drawn, the colours of names, marks, axis and body, and the names font. The
 * form is built from movable graphical elements (check boxes, cell rectangles, buttons, an info
 * block) gathered into three groups and registered in a Mover, which catches, drags and releases
 * them. Every change is written straight into the lens object and announced through the Changed
 * event. InitParams must run before the form loads, because loading reads the lens state. The
 * layout is restored from the registry when a saved copy with a matching version exists, and
 * rebuilt by DefaultView otherwise.
 */
using MoveGraphLibrary;
using Microsoft.Win32;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace GeometricOptics
{
	public partial class Form_Tuning_Lens_ConvexMeniscus : Form
	{
		/// <summary>
		/// Raised after any setting of the lens is changed from this form, including button
		/// releases where a dialog was cancelled.
		/// </summary>
		public event EventHandler Changed;
		
		
		private const string strAddRegKey = "Form_Tuning_Lens_ConvexMeniscus";
		private const string nameMain = "Main";
		/// <summary>
		/// Written as the first saved string and compared on restore; a stored value other than 801
		/// makes the restore give up, so the default layout is built.
		/// </summary>
		private int m_version = 801;
		
		/// <summary>
		/// Screen point passed to the constructor; OnLoad uses it to place the form.
		/// </summary>
		private Point ptMouseInit;
		private Lens_ConvexMeniscus lensSrc;
		private Mover mover;
		private Pen penAuxi = new Pen(Color.DarkGray);
		/// <summary>
		/// Mouse-down and mouse-up points: their distance separates a click from a drag, the up
		/// point selects a cell and places parameter dialogs, and the down point places context
		/// menus.
		/// </summary>
		private Point ptMouse_Down;
		private Point ptMouse_Up;
		private Font fntSelected;
		private Font fntTitleDefault;

		/// <summary>
		/// Set in OnMouseDown for the caught object and read later by the context menu handlers;
		/// each keeps its last value until another object of its kind is pressed.
		/// </summary>
		private Group_ArbitraryElements groupPressed;
		private Button_GR btnPressed;
		private CheckBox_GR chboxPressed;
		private Rectangle_CellsInView rectcellsPressed;
		private Comment_ToRectangle cmntPressed;
		
		/// <summary>
		/// Letters drawn in the four cells; index 0..3 matches the lens flags A, B, M, N checked in
		/// the drawing and toggling code.
		/// </summary>
		private String[] strNames = new String[4] { "A", "B", "M", "N" };
		private String[] strMarks = new String[4] { "A", "B", "M", "N" };

		private Group_ArbitraryElements groupNames;
		private Group_ArbitraryElements groupMarks;
		private Group_ArbitraryElements groupAxis;
		private SolidBrush brushCell_Unselected;
		private SolidBrush brushCell_Selected;
		private Font fntLettersInCells;
		private Color clrLettersInCells;
		
		private Button_Drawing btnClr_Body;
		
		/// <summary>
		/// Side of every square colour or font button, in pixels.
		/// </summary>
		int nBtnSize = 30;

		
		private CheckBox_GR chboxNamesAll;
		private Rectangle_CellsInView cellsNames;
		private Button_Drawing btnFont;
		private Button_Drawing btnClr_Names;
		
		
		private CheckBox_GR chboxMarksAll;
		private Rectangle_CellsInView cellsMarks;
		private Button_Drawing btnClr_Marks;
		
		
		private CheckBox_GR chboxAxis;
		private Button_Drawing btnClr_Axis;

		private Info_Resizable info;
		private String txtInfo = "Rectangle with letters is resizable \nby its right and bottom sides\nand by the bottom right corner.\nMenu can be called anywhere except\nbuttons and rectangles with letters.";
		
		/// <summary>
		/// False until OnLoad finishes, so RenewMover skips Invalidate during the first layout.
		/// </summary>
		private Boolean bAfterInit = false;
		private bool bRestored = false;
		
		/// <summary>
		/// Must be called before the form is shown; it also registers this form as the lens' tuning
		/// form, which OnFormClosing clears again.
		/// </summary>
		public void InitParams(Lens_ConvexMeniscus lens_src)
		{
			this.lensSrc = lens_src;
			this.lensSrc.TuningForm = this;
			
		}

		
		/// <summary>
		/// Only builds fonts, brushes and the mover; the graphical elements are created later in
		/// OnLoad, either from the registry or by DefaultView.
		/// </summary>
		public Form_Tuning_Lens_ConvexMeniscus(Point ptMouseScreen)
		{
			InitializeComponent();

			this.ptMouseInit = ptMouseScreen;
			
			this.mover = new Mover(this);
			
			// The general font and the cell letters font both start as the form font; the title
			// font is derived from the general one.
			this.fntSelected = this.Font;
			FontTitleDefault();
			
			// Unselected cells use the form background, so they look empty; cells whose lens flag
			// is on are filled light green.
			this.brushCell_Unselected = new SolidBrush(this.BackColor);
			this.brushCell_Selected = new SolidBrush(Color.LightGreen);
			this.fntLettersInCells = this.Font;
			this.clrLettersInCells = this.ForeColor;
			
			

			return;

		}


		/// <summary>
		/// Order matters: the elements must exist (restored or default) before the check boxes are
		/// synced with the lens and before the mover is filled.
		/// </summary>
		void OnLoad(object sender, System.EventArgs e)
		{
			RestoreFromRegistry();

			if (!bRestored)
			{
				DefaultView();
			}
			
			// Brings the three check boxes in line with the current lens flags, which may differ
			// from the state saved in the registry.
			UpdateFormView();
			
			RenewMover();
			

			this.bAfterInit = true;


			// Passes three quarters of the primary monitor width and height; on a 1920×1080 screen
			// these are 1440 and 810.
			this.Location = Auxi_Common.FormPosition(this, ptMouseInit,
			                                         3 * SystemInformation.PrimaryMonitorSize.Width / 4,
			                                         3 * SystemInformation.PrimaryMonitorSize.Height / 4,
			                                         0);

			return;

		}

		/// <summary>
		/// Unlinks the form from the lens, closes any open element tuning forms and saves the
		/// layout, so the next opening of this form restores it.
		/// </summary>
		void OnFormClosing(object sender, FormClosingEventArgs e)
		{
			this.lensSrc.TuningForm = null;
			
			CloseTuningForms();

			SaveIntoRegistry();

			return;
		}



		#region Default View 

		/// <summary>
		/// Title font is the general font enlarged by 15 % in bold italic; a 10 pt font gives 11.5
		/// pt.
		/// </summary>
		private void FontTitleDefault()
		{
			this.fntTitleDefault
				= new Font(this.fntSelected.FontFamily, 
				           this.fntSelected.SizeInPoints * 1.15f,
				           FontStyle.Bold | FontStyle.Italic);

			return;

		}
		
		/// <summary>
		/// Only the check boxes depend on the lens state; the cells read the lens each time they
		/// are drawn.
		/// </summary>
		private void UpdateFormView()
		{
			UpdateBySource_groupNames();
			UpdateBySource_groupMarks();
			UpdateBySource_groupAxis();

			return;
		}


		/// <summary>
		/// Builds every element anew at computed places, replacing whatever existed; the caller
		/// must then run RenewMover so the mover holds the new objects.
		/// </summary>
		private void DefaultView()
		{
			// After a failed restore fntSelected may already hold the font read from the registry;
			// it is kept and only a null is replaced.
			if (this.fntSelected == null) this.fntSelected = this.Font;

			Spaces spaces = new Spaces(this, this.fntSelected);

			float hor_LeftSpace = spaces.FormSideSpace;


			// The Names group is first built at a fixed point, then shifted so its title, which
			// rises above the frame, stays inside the form.
			DefaultView_groupNames(new PointF(hor_LeftSpace, 20.0f));
			this.groupNames.Location = new PointF(hor_LeftSpace, spaces.VerMin + this.groupNames.TitleProminence);
			
			DefaultView_groupMarks(
				new PointF(hor_LeftSpace, this.groupNames.Bottom + spaces.VerMin + this.groupNames.TitleProminence)
			);
			
			
			// The Axis group sits to the right of the Names group, with its check box level with
			// the top of the Names frame.
			DefaultView_groupAxis(
				new PointF(this.groupNames.Right + spaces.Hor_betweenFrames, this.groupNames.FrameArea.Top)
			);




			// The body colour button stands one button size below the Axis group, aligned with the
			// Axis check box.
			this.btnClr_Body = new Button_Drawing(this, mover,
			                                      new RectangleF( this.chboxAxis.Left,
			                                      				this.groupAxis.Bottom + this.nBtnSize,
			                                                    this.nBtnSize, this.nBtnSize),
			                                      new Delegate_DrawInRect (Auxi_Drawing.ButtonTop_Rainbow),
			                                      "Body", fntSelected);
			this.btnClr_Body.Resizing = Resizing.None;
			

			this.info = new Info_Resizable(this, mover, new PointF(hor_LeftSpace, this.groupMarks.Bottom + spaces.Ver_betweenFrames), this.txtInfo, this.fntSelected, Color.LightYellow);

			// The client area is fitted to the rightmost of the Axis group and info block and to
			// the bottom of the info block, plus the standard margins.
			this.ClientSize = Size.Round(new SizeF(Math.Max(this.groupAxis.Right , this.info.Right) + spaces.FormSideSpace,
			                                       this.info.Bottom + spaces.FormBtmSpace));

			return;
		}
		
		/// <summary>
		/// Creates the check box, the letter cells and the two buttons first, because the group
		/// computes its frame from them through ElemsArea_groupNames.
		/// </summary>
		private void DefaultView_groupNames(PointF ptLT)
		{
			Spaces spaces = new Spaces(this, this.fntSelected);

			this.chboxNamesAll = new CheckBox_GR(
				this, this.mover, new PointF(ptLT.X + 10, ptLT.Y + 10),
				"All", this.fntSelected);
			

			// One row of four 30‑pixel cells gives a rectangle 122 wide and 32 high.
			float cellSize = 30;
			int nRows = 1, nColumns = strNames.Length;
			RectangleF rectCells
				= new RectangleF (this.chboxNamesAll.Left,
				                  this.chboxNamesAll.Bottom + spaces.VerMin,
				                  nColumns * cellSize + 2, 
				                  nRows * cellSize + 2);
			
			this.cellsNames = new Rectangle_CellsInView(
				this, this.mover, rectCells,
				this.strNames.Length,
				cellSize, cellSize,
				this.DrawCells_groupNames);

			// Colour button 20 pixels to the right of the cells, level with the check box; the
			// font button goes directly beneath it.
			this.btnClr_Names = new Button_Drawing(this, mover,
			                                       new RectangleF(rectCells.Right + 20, this.chboxNamesAll.Top,
			                                                      this.nBtnSize, this.nBtnSize),
			                                       new Delegate_DrawInRect(Auxi_Drawing.ButtonTop_Rainbow));                                     
			this.btnClr_Names.Resizing = Resizing.None;
			
			this.btnFont = new Button_Drawing(this, mover,
			                                  new RectangleF(this.btnClr_Names.Left,
			                                                 this.btnClr_Names.Bottom + spaces.VerMin,
			                                                 this.nBtnSize, this.nBtnSize),
			                                  new Delegate_DrawInRect(Auxi_Drawing.ButtonTop_Letters));
			this.btnFont.Resizing = Resizing.None;

			

			this.groupNames = new Group_ArbitraryElements(
				this, this.mover, ptLT, new GroupParameters(this, this.fntTitleDefault),
				"Names",
				this.ElemsArea_groupNames, this.DrawElems_groupNames,
				this.SynchroMove_groupNames, this.IntoMover_groupNames);
			
			
			UpdateBySource_groupNames();

			return;
		}
		
		/// <summary>
		/// The All box is checked only when all four names are shown; with N hidden it is unchecked
		/// even if A, B and M are shown.
		/// </summary>
		private void UpdateBySource_groupNames()
		{
			this.chboxNamesAll.Checked 
				= this.lensSrc.ShowName_A && this.lensSrc.ShowName_B && this.lensSrc.ShowName_M && this.lensSrc.ShowName_N;
			
			return;
		}

		/// <summary>
		/// Same layout as the Names group without the font button, since marks have only a colour.
		/// </summary>
		private void DefaultView_groupMarks(PointF ptLT)
		{
			Spaces spaces = new Spaces(this, this.fntSelected);

			this.chboxMarksAll = new CheckBox_GR(
				this, this.mover, new PointF(ptLT.X + 10, ptLT.Y + 10),
				"All", this.fntSelected);
			

			float cellSize = 30;
			int nRows = 1, nColumns = strMarks.Length;
			RectangleF rectCells
				= new RectangleF (this.chboxMarksAll.Left,
				                  this.chboxMarksAll.Bottom + spaces.VerMin,
				                  nColumns * cellSize + 2, 
				                  nRows * cellSize + 2);
			
			this.cellsMarks = new Rectangle_CellsInView(
				this, this.mover, rectCells,
				this.strMarks.Length,
				cellSize, cellSize,
				this.DrawCells_groupMarks);

			this.btnClr_Marks = new Button_Drawing(this, mover,
			                                       new RectangleF(rectCells.Right + 20, this.chboxMarksAll.Top,
			                                                      this.nBtnSize, this.nBtnSize),
			                                       new Delegate_DrawInRect(Auxi_Drawing.ButtonTop_Rainbow));                                     
			this.btnClr_Marks.Resizing = Resizing.None;

			this.groupMarks = new Group_ArbitraryElements(
				this, this.mover, ptLT, new GroupParameters(this, fntTitleDefault),
				"Marks",
				
				this.ElemsArea_groupMarks, this.DrawElems_groupMarks,
				this.SynchroMove_groupMarks, this.IntoMover_groupMarks);
			
			
			UpdateBySource_groupMarks();

			return;
		}

		
		private void UpdateBySource_groupMarks()
		{
			this.chboxMarksAll.Checked 
				= this.lensSrc.ShowMark_A && this.lensSrc.ShowMark_B && this.lensSrc.ShowMark_M && this.lensSrc.ShowMark_N;

			return;
		}

		/// <summary>
		/// The check box is placed at ptLT itself, not offset by 10 as in the other groups.
		/// </summary>
		private void DefaultView_groupAxis(PointF ptLT)
		{
			this.chboxAxis = new CheckBox_GR(
				this, this.mover, ptLT,
				"Show", this.fntSelected);

			RectangleF rectAround = this.chboxAxis.RectAround;
			
			// Button centred vertically on the check box: its top is the middle of the check box
			// area minus 15, half the button size by integer division.
			this.btnClr_Axis = new Button_Drawing(this, mover,
			                                       new RectangleF(rectAround.Right + 20,
			                                                      Auxi_Geometry.Middle(rectAround).Y - nBtnSize/2,
			                                                      this.nBtnSize, this.nBtnSize),
			                                       new Delegate_DrawInRect(Auxi_Drawing.ButtonTop_Rainbow));                                     
			this.btnClr_Axis.Resizing = Resizing.None;

			this.groupAxis = new Group_ArbitraryElements(
				this, this.mover, ptLT, new GroupParameters(this, this.fntTitleDefault),
				"Axis",
				this.ElemsArea_groupAxis, this.DrawElems_groupAxis,
				this.SynchroMove_groupAxis, this.IntoMover_groupAxis);
			
			
			UpdateBySource_groupAxis();
			
			return;
		}
		
		private void UpdateBySource_groupAxis()
		{
			this.chboxAxis.Checked = this.lensSrc.ShowAxis;
			
			return;
		}
		#endregion Default View
		
		#region Drawing
		
		/// <summary>
		/// Paints the Names cells in layers: background, light green fill for each shown name, grid
		/// lines, sunken border, then the letters on top.
		/// </summary>
		public void DrawCells_groupNames(Graphics grfx)
		{
			PointF ptLeftTop = this.cellsNames.Location;
			float cellWidth = this.cellsNames.CellWidth;
			float cellHeight = this.cellsNames.CellHeight;
			int nRows = this.cellsNames.Rows;
			int nColumns = this.cellsNames.Columns;
			int nCells = this.cellsNames.MinCellsInView;

			// Cell area without the extra two pixels of the frame rectangle; with 30‑pixel cells
			// it is 120 by 30.
			RectangleF rectArea = new RectangleF(ptLeftTop.X, ptLeftTop.Y, 
			                                       nColumns * cellWidth, nRows * cellHeight);
			
			grfx.FillRectangle(this.brushCell_Unselected, rectArea);
			
			if (this.lensSrc.ShowName_A) grfx.FillRectangle(this.brushCell_Selected, this.cellsNames.CellArea(0));
			if (this.lensSrc.ShowName_B) grfx.FillRectangle(this.brushCell_Selected, this.cellsNames.CellArea(1));
			if (this.lensSrc.ShowName_M) grfx.FillRectangle(this.brushCell_Selected, this.cellsNames.CellArea(2));
			if (this.lensSrc.ShowName_N) grfx.FillRectangle(this.brushCell_Selected, this.cellsNames.CellArea(3));
			
			float x, y;
			// Lines start at i = 1, so the left edge is left to the 3D border while the last
			// vertical line lies on the right edge of the cells.
			for (int i=1; i <= nColumns; i++)
			{
				x = ptLeftTop.X + i * cellWidth;
				grfx.DrawLine(this.penAuxi, x, rectArea.Top, x, rectArea.Bottom);
			}

			for (int j=1; j <= nRows; j++)
			{
				y = ptLeftTop.Y + j * cellHeight;
				grfx.DrawLine(this.penAuxi, rectArea.Left, y, rectArea.Right, y);
			}


			ControlPaint.DrawBorder3D(grfx, Rectangle.Round(this.cellsNames.Area), Border3DStyle.Sunken);

			// Letters are written for the first MinCellsInView cells, each centred in its cell
			// area.
			for (int i=0; i < nCells; i++)
			{
				Auxi_Drawing.Text(grfx, this.strNames[i], this.fntLettersInCells, 0, this.clrLettersInCells,
				                  Auxi_Geometry.Middle(this.cellsNames.CellArea(i)),
				                  TextBasis.M);
			}

			return;
			
		}

		/// <summary>
		/// Same drawing as for the Names cells, driven by the mark flags and letters.
		/// </summary>
		public void DrawCells_groupMarks(Graphics grfx)
		{
			PointF ptLeftTop = this.cellsMarks.Location;
			float cellWidth = this.cellsMarks.CellWidth;
			float cellHeight = this.cellsMarks.CellHeight;
			int nRows = this.cellsMarks.Rows;
			int nColumns = this.cellsMarks.Columns;
			int nCells = this.cellsMarks.MinCellsInView;

			RectangleF rectArea = new RectangleF(ptLeftTop.X, ptLeftTop.Y, 
			                                      nColumns * cellWidth, nRows * cellHeight);
			
			grfx.FillRectangle(this.brushCell_Unselected, rectArea);
			
			if (this.lensSrc.ShowMark_A) grfx.FillRectangle(this.brushCell_Selected, this.cellsMarks.CellArea(0));
			if (this.lensSrc.ShowMark_B) grfx.FillRectangle(this.brushCell_Selected, this.cellsMarks.CellArea(1));
			if (this.lensSrc.ShowMark_M) grfx.FillRectangle(this.brushCell_Selected, this.cellsMarks.CellArea(2));
			if (this.lensSrc.ShowMark_N) grfx.FillRectangle(this.brushCell_Selected, this.cellsMarks.CellArea(3));
			
			float x, y;
			for (int i=1; i <= nColumns; i++)
			{
				x = ptLeftTop.X + i * cellWidth;
				grfx.DrawLine(this.penAuxi, x, rectArea.Top, x, rectArea.Bottom);
			}

			for (int j=1; j <= nRows; j++)
			{
				y = ptLeftTop.Y + j * cellHeight;
				grfx.DrawLine(this.penAuxi, rectArea.Left, y, rectArea.Right, y);
			}


			ControlPaint.DrawBorder3D(grfx, Rectangle.Round(this.cellsMarks.Area), Border3DStyle.Sunken);

			for (int i=0; i < nCells; i++)
			{
				Auxi_Drawing.Text(grfx, this.strMarks[i], this.fntLettersInCells, 0, this.clrLettersInCells,
				                  Auxi_Geometry.Middle(this.cellsMarks.CellArea(i)),
				                  TextBasis.M);
			}
			

			return;
			
		}
		#endregion Drawing
	
	
		#region Mover
		
		/// <summary>
		/// Frame area of the Names group is the union of the areas of its four elements, so adding
		/// an element here requires adding it to the move, draw and mover methods too.
		/// </summary>
		RectangleF ElemsArea_groupNames()
		{
			return RectangleF.Union(
					RectangleF.Union(
						RectangleF.Union(this.chboxNamesAll.RectAround, 
						                 this.cellsNames.RectAround),
						this.btnClr_Names.RectAround),
					this.btnFont.RectAround);
		}

		/// <summary>
		/// Moves every member by the same offset when the group is dragged, keeping their relative
		/// placement.
		/// </summary>
		void SynchroMove_groupNames(int dx, int dy)
		{
			this.chboxNamesAll.Move(dx, dy);
			this.cellsNames.Move(dx, dy);

			this.btnClr_Names.Move(dx, dy);
			this.btnFont.Move(dx, dy);

			return;
		}

		void DrawElems_groupNames(Graphics grfx)
		{
			this.chboxNamesAll.Draw(grfx);
			this.cellsNames.Draw(grfx);

			this.btnClr_Names.Draw(grfx);
			this.btnFont.Draw(grfx);

			return;
		}

		/// <summary>
		/// The group is inserted first, then each element at the same position, which places each
		/// element before the group in the mover, so an element is caught before the group frame
		/// around it.
		/// </summary>
		void IntoMover_groupNames(Mover mv, int iPos)
		{
			mv.Insert(iPos, this.groupNames);
			
			this.chboxNamesAll.IntoMover(mv, iPos);
			this.cellsNames.IntoMover(mv, iPos);

			this.btnClr_Names.IntoMover(mv, iPos);
			this.btnFont.IntoMover(mv, iPos);

			
			return;
		}
		
		
		RectangleF ElemsArea_groupMarks()
		{
			return RectangleF.Union(
					RectangleF.Union(this.chboxMarksAll.RectAround, 
					                 this.cellsMarks.RectAround),
					this.btnClr_Marks.RectAround);
		}

		void SynchroMove_groupMarks(int dx, int dy)
		{
			this.chboxMarksAll.Move(dx, dy);
			this.cellsMarks.Move(dx, dy);

			this.btnClr_Marks.Move(dx, dy);
			return;
		}

		void DrawElems_groupMarks(Graphics grfx)
		{
			this.chboxMarksAll.Draw(grfx);
			this.cellsMarks.Draw(grfx);

			this.btnClr_Marks.Draw(grfx);
			return;
		}

		void IntoMover_groupMarks(Mover mv, int iPos)
		{
			mv.Insert(iPos, this.groupMarks);
			
			this.chboxMarksAll.IntoMover(mv, iPos);
			this.cellsMarks.IntoMover(mv, iPos);

			this.btnClr_Marks.IntoMover(mv, iPos);

			return;
		}
		
		

		RectangleF ElemsArea_groupAxis()
		{
			return RectangleF.Union(this.chboxAxis.RectAround, this.btnClr_Axis.RectAround);
		}

		void SynchroMove_groupAxis(int dx, int dy)
		{
			this.chboxAxis.Move(dx, dy);
			this.btnClr_Axis.Move(dx, dy);
		}

		void DrawElems_groupAxis(Graphics grfx)
		{
			this.chboxAxis.Draw(grfx);
			this.btnClr_Axis.Draw(grfx);
		}

		void IntoMover_groupAxis(Mover mv, int iPos)
		{
			mv.Insert(iPos, this.groupAxis);
			
			this.chboxAxis.IntoMover(mv, iPos);
			this.btnClr_Axis.IntoMover(mv, iPos);
		}
		
		
		
		#endregion Mover
		

		
		
		/// <summary>
		/// Rebuilds the mover from scratch; because every object is inserted at position 0, the
		/// last inserted, the body button, ends up first and the info block last.
		/// </summary>
		private void RenewMover()
		{
			this.mover.Clear();

			
			this.info.IntoMover(this.mover, 0);
			
			this.groupNames.IntoMover(this.mover, 0);
			this.groupMarks.IntoMover(this.mover, 0);
			
			this.groupAxis.IntoMover(this.mover, 0);

			this.btnClr_Body.IntoMover(this.mover, 0);
			

			if (this.bAfterInit) this.Invalidate();

			return;
		}
		
		
		
		/// <summary>
		/// Drawing order puts the info block underneath and the body button on top.
		/// </summary>
		void OnPaint(object sender, PaintEventArgs e)
		{
			Graphics grfx = e.Graphics;

			this.info.Draw(grfx);

			this.groupNames.Draw(grfx);
			this.groupMarks.Draw(grfx);
			this.groupAxis.Draw(grfx);

			this.btnClr_Body.Draw(grfx);

			return;

		}

		/// <summary>
		/// Dispatches the press to the caught object by its type and keeps it in the matching field
		/// so the release and menu handlers can use it.
		/// </summary>
		void OnMouseDown(object sender, MouseEventArgs e)
		{
			this.ptMouse_Down = e.Location;

			if (this.mover.Catch(e.Location, e.Button))
			{
				GraphicalObject pressedSource = this.mover.CaughtSource;
				int iPressedNode = this.mover.CaughtNode;

				if (pressedSource is Group_ArbitraryElements)
				{
					this.groupPressed = pressedSource as Group_ArbitraryElements;
					this.groupPressed.Press(e.Location, e.Button, iPressedNode);
				}

				else if (pressedSource is Rectangle_CellsInView)
				{
					this.rectcellsPressed = pressedSource as Rectangle_CellsInView;
					this.rectcellsPressed.Press(e.Location, e.Button, iPressedNode);
				}
				
				else if (pressedSource is CheckBox_GR)
				{
					this.chboxPressed = pressedSource as CheckBox_GR;
					this.chboxPressed.Press(e.Location, e.Button, iPressedNode);
				}				


				else if (pressedSource is Button_GR)
				{
					this.btnPressed = pressedSource as Button_GR;
					this.btnPressed.Press(e.Location, e.Button, iPressedNode);
					
					// Repaint at once so the button shows its pressed state.
					this.Invalidate();
				}
				
				else if (pressedSource is Comment_ToRectangle)
				{
					this.cmntPressed = pressedSource as Comment_ToRectangle;
					this.cmntPressed.Press(e.Location, e.Button, iPressedNode);
				}

				else if (pressedSource is Info_Resizable)
				{
					this.info.Press(e.Location, e.Button, iPressedNode);
				}


			}

			// Clearing the menu first makes any later assignment in OnMouseUp a real change, so
			// ContextMenuStripChanged fires even when the same menu is chosen twice in a row.
			this.ContextMenuStrip = null;
			return;
		}

		/// <summary>
		/// A release within 3 pixels of the press counts as a click: from (10,10) to (12,12) is
		/// about 2.83 and counts, to (14,10) is 4 and is treated as a drag.
		/// </summary>
		void OnMouseUp(object sender, MouseEventArgs e)
		{
			this.ptMouse_Up = e.Location;
			double travelDistance = Auxi_Geometry.Distance(this.ptMouse_Down, this.ptMouse_Up);

			int iReleasedObject;
			int iReleasedNode;

			// Release returns false when nothing was caught, which leads to the empty-space menu
			// for a right click.
			if (this.mover.Release(out iReleasedObject, out iReleasedNode))
			{
				GraphicalObject releasedSource = this.mover.ReleasedSource;
				long releasedID = releasedSource.ID;


				if (e.Button == MouseButtons.Left)
				{
					if (releasedSource is Button_GR && this.btnPressed.Enabled)
					{
						// Only a click on the button body opens a dialog; each button is
						// identified by comparing IDs.
						if (iReleasedNode == Button_GR.Node_Body && travelDistance <= 3)
						{
							if (releasedID == this.btnFont.ID) ChangeFont_PointNames();
							
							else if (releasedID == this.btnClr_Names.ID) ChangeColor_PointNames();
							else if (releasedID == this.btnClr_Marks.ID) ChangeColor_PointMarks();
							else if (releasedID == this.btnClr_Axis.ID) ChangeColor_Axis();
							
							else if (releasedID == this.btnClr_Body.ID) ChangeColor_Body();

						}						

						// The pressed look is cleared and the mover rebuilt after any left release
						// on a button, click or not.
						this.btnPressed.Pressed = false;
						if (this.Changed != null) Changed(this, new EventArgs());

						RenewMover();
					}
					
					else if (releasedSource is CheckBox_GR && travelDistance <= 3)
					{
						if (releasedID == this.chboxNamesAll.ID)
						{
							// Toggles the box and writes the new value to the lens in one chained
							// assignment.
							this.lensSrc.ShowNames_All = this.chboxNamesAll.Checked = !this.chboxNamesAll.Checked;
						}

						else if (releasedID == this.chboxMarksAll.ID)
						{
							this.lensSrc.ShowMarks_All = this.chboxMarksAll.Checked = !this.chboxMarksAll.Checked;
						}

						else if (releasedID == this.chboxAxis.ID)
						{
							this.lensSrc.ShowAxis = this.chboxAxis.Checked = !this.chboxAxis.Checked;
						}
						
						if (this.Changed != null) Changed(this, new EventArgs());

						this.Invalidate();
					}

					else if (releasedSource is Rectangle_CellsInView && travelDistance <= 3)
					{
						// Only two cell rectangles exist, so any cells object other than the Names
						// one is the Marks one.
						if (releasedID == this.cellsNames.ID) ChangeShownNames();
						else ChangeShownMarks();
					}

				}
				
				
				else if (e.Button == MouseButtons.Right && travelDistance <= 3)
				{
					if (releasedSource is Group_ArbitraryElements)
					{
						this.ContextMenuStrip = menuOnGroup;
					}
					
					else if (releasedSource is CheckBox_GR)
					{
						this.ContextMenuStrip = menuOnCheckBox;
					}

					else if (releasedSource is Comment_ToRectangle)
					{
						this.ContextMenuStrip = menuOnComment;
					}
					
					else if (releasedSource is Info_Resizable)
					{
						this.ContextMenuStrip = menuOnInfo;
					}
					
				}
				
			}
			
			
			else if (e.Button == MouseButtons.Right && travelDistance <= 3)
			{
				this.ContextMenuStrip = menuOnEmpty;
			}
			
		}

		/// <summary>
		/// Mover.Move returns true when a caught object was moved, so repaint only then.
		/// </summary>
		void OnMouseMove(object sender, MouseEventArgs e)
		{
			if (this.mover.Move(e.Location)) this.Invalidate();

			return;
		}




		/// <summary>
		/// Lets each group recompute its frame from its elements after their sizes or fonts change.
		/// </summary>
		void GroupsUpdate()
		{
			this.groupNames.Update();
			this.groupMarks.Update();
			this.groupAxis.Update();
			
			return;
		}

		/// <summary>
		/// Shows the newly assigned menu at the screen position of the mouse press, after closing
		/// any element tuning form.
		/// </summary>
		void OnContextMenuChanged(object sender, EventArgs e)
		{
			if (this.ContextMenuStrip != null)
			{
				CloseTuningForms();
				this.ContextMenuStrip.Show(this.PointToScreen(this.ptMouse_Down));
			}
			
			return;
		}     
		
		/// <summary>
		/// Called before a menu appears and when the form closes, so no tuning form of an element
		/// outlives this form or overlaps the menu.
		/// </summary>
		void CloseTuningForms()
		{
			info.CloseTuningForm();
			chboxNamesAll.CloseTuningForm();
			chboxMarksAll.CloseTuningForm();
			chboxAxis.CloseTuningForm();
			groupNames.CloseTuningForm();
			groupMarks.CloseTuningForm();
			groupAxis.CloseTuningForm();
		} 

		
		
		/// <summary>
		/// Callback given to parameter dialogs: groups refit their frames and the form repaints
		/// after each change.
		/// </summary>
		void ParamsChanged(Object sender, EventArgs ea)
		{
			GroupsUpdate();
			this.Invalidate();
		}
		
		
		/// <summary>
		/// Finds the cell under the release point; a negative index means the point is outside
		/// every cell and nothing changes.
		/// </summary>
		void ChangeShownNames()
		{
			int iOccCell = this.cellsNames.OccupiedCell(this.ptMouse_Up);
			if (iOccCell < 0) return;
			
			// Cell index maps to the letters A, B, M, N; clicking cell 2 toggles the visibility of
			// name M.
			switch (iOccCell)
			{
				case 0:
					this.lensSrc.ShowName_A = !this.lensSrc.ShowName_A;
					break;
				case 1:
					this.lensSrc.ShowName_B = !this.lensSrc.ShowName_B;
					break;
				case 2:
					this.lensSrc.ShowName_M = !this.lensSrc.ShowName_M;
					break;
				case 3:
					this.lensSrc.ShowName_N = !this.lensSrc.ShowName_N;
					break;
			}

			if (this.Changed != null) Changed(this, new EventArgs());

			// Re-syncs the All box, which depends on all four flags.
			UpdateBySource_groupNames();
			this.Invalidate();
			return;
		}
		
		void ChangeShownMarks()
		{
			int iOccCell = this.cellsMarks.OccupiedCell(this.ptMouse_Up);
			if (iOccCell < 0) return;
			
			switch (iOccCell)
			{
				case 0:
					this.lensSrc.ShowMark_A = !this.lensSrc.ShowMark_A;
					break;
				case 1:
					this.lensSrc.ShowMark_B = !this.lensSrc.ShowMark_B;
					break;
				case 2:
					this.lensSrc.ShowMark_M = !this.lensSrc.ShowMark_M;
					break;
				case 3:
					this.lensSrc.ShowMark_N = !this.lensSrc.ShowMark_N;
					break;
			}

			if (this.Changed != null) Changed(this, new EventArgs());

			UpdateBySource_groupMarks();
			this.Invalidate();
			return;
		}
		
		
		/// <summary>
		/// The dialog starts with the lens' current colour; only OK writes the new colour back and
		/// raises Changed.
		/// </summary>
		void ChangeColor_PointNames()
		{
			ColorDialog colorDialog = new ColorDialog();
			colorDialog.Color = this.lensSrc.Color_PointNames;
			if (colorDialog.ShowDialog() == DialogResult.OK)
			{
				this.lensSrc.Color_PointNames = colorDialog.Color;
				if (this.Changed != null) Changed(this, new EventArgs());
			}

			return;
		}
		
		void ChangeColor_PointMarks()
		{
			ColorDialog colorDialog = new ColorDialog();
			colorDialog.Color = this.lensSrc.Color_PointMarks;
			if (colorDialog.ShowDialog() == DialogResult.OK)
			{
				this.lensSrc.Color_PointMarks = colorDialog.Color;
				if (this.Changed != null) Changed(this, new EventArgs());
			}

			return;
		}
		
		void ChangeColor_Axis()
		{
			ColorDialog colorDialog = new ColorDialog();
			colorDialog.Color = this.lensSrc.Color_Axis;
			if (colorDialog.ShowDialog() == DialogResult.OK)
			{
				this.lensSrc.Color_Axis = colorDialog.Color;
				if (this.Changed != null) Changed(this, new EventArgs());
			}

			return;
		}
		
		void ChangeColor_Body()
		{
			ColorDialog colorDialog = new ColorDialog();
			colorDialog.Color = this.lensSrc.Color;
			if (colorDialog.ShowDialog() == DialogResult.OK)
			{
				this.lensSrc.Color = colorDialog.Color;
				if (this.Changed != null) Changed(this, new EventArgs());
			}

			return;
		}
		
		/// <summary>
		/// As with the colour dialogs, the lens font changes only when the dialog returns OK.
		/// </summary>
		void ChangeFont_PointNames()
		{
			FontDialog fontDialog = new FontDialog();
			fontDialog.Font = this.lensSrc.Font_PointNames;
			if (fontDialog.ShowDialog() == DialogResult.OK)
			{
				this.lensSrc.Font_PointNames = fontDialog.Font;
				if (this.Changed != null) Changed(this, new EventArgs());
			}			
		}
		
		
		
		/// <summary>
		/// Opens the parameters dialog of the group pressed last, placed at the mouse-up screen
		/// point; ParamsChanged refreshes the form after changes.
		/// </summary>
		void Click_miModify_Group(System.Object sender, System.EventArgs e)
		{
			this.groupPressed.ParametersDialog(this, new EventHandler(ParamsChanged), this.PointToScreen(this.ptMouse_Up));
	
			return;
		}

		/// <summary>
		/// Rebuilds the pressed group with its elements at the group's current location, creating
		/// new objects, so RenewMover is needed to register them.
		/// </summary>
		void Click_miDefaultView_Group(System.Object sender, System.EventArgs e)
		{
			long idPressed = this.groupPressed.ID;
			
			PointF ptLocation = this.groupPressed.Location;
			
			if (idPressed == this.groupNames.ID)
			{
				DefaultView_groupNames(ptLocation);
			}
			
			else if (idPressed == this.groupMarks.ID)
			{
				DefaultView_groupMarks(ptLocation);
			}

			
			else 
			{
				DefaultView_groupAxis(ptLocation);
			}

			RenewMover();
			
			return;
		}

		
		
		void Click_miModify_CheckBox(System.Object sender, System.EventArgs e)
		{
			this.chboxPressed.ParametersDialog(this, new EventHandler(ParamsChanged), this.PointToScreen(this.ptMouse_Up));

			return;
		}		

		/// <summary>
		/// A new comment font changes its size, so the mover is rebuilt rather than just
		/// repainting.
		/// </summary>
		void Click_miFont_Cmnt(System.Object sender, System.EventArgs e)
		{
			FontDialog fontDialog = new FontDialog();
			fontDialog.Font = this.cmntPressed.Font;
			if (fontDialog.ShowDialog() == DialogResult.OK)
			{
				this.cmntPressed.Font = fontDialog.Font;
				RenewMover();
			}

			return;
		}


		void Click_miColor_Cmnt(System.Object sender, System.EventArgs e)
		{
			ColorDialog colorDialog = new ColorDialog();
			colorDialog.Color = this.cmntPressed.Color;
			if (colorDialog.ShowDialog() == DialogResult.OK)
			{
				this.cmntPressed.Color = colorDialog.Color;
				this.Invalidate();
			}

			return;
		}



		void Click_miModify_Info(System.Object sender, System.EventArgs e)
		{
			this.info.ParametersDialog(this, new EventHandler(ParamsChanged), this.PointToScreen(this.ptMouse_Up));
			return;
		}

		/// <summary>
		/// The chosen font becomes both the general font and the cell letters font; the title
		/// default is recomputed from it.
		/// </summary>
		void Click_miFont(System.Object sender, System.EventArgs e)
		{
			FontDialog fontDialog = new FontDialog();
			fontDialog.Font = this.fntSelected;
			if (fontDialog.ShowDialog() == DialogResult.OK)
			{
				this.fntSelected = fontDialog.Font;
				this.FontTitleDefault();
				
				this.fntLettersInCells = fontDialog.Font;
				
				this.btnClr_Body.Comment.Font = this.fntSelected;
				
				this.chboxNamesAll.Font = this.fntSelected;
				
				// Group titles take the general font itself; Update then refits each frame to the
				// new title and element sizes.
				this.groupNames.TitleFont = this.fntSelected;
				this.groupNames.Update();
				
				this.chboxMarksAll.Font = this.fntSelected;
				
				this.groupMarks.TitleFont = this.fntSelected;
				this.groupMarks.Update();

				this.chboxAxis.Font = this.fntSelected;
				
				this.groupAxis.TitleFont = this.fntSelected;
				this.groupAxis.Update();

				this.info.Font = this.fntSelected;

				// Element sizes changed, so the mover is rebuilt, which also repaints.
				RenewMover();
			}

			return;
		}

		void Click_miDefaultView(System.Object sender, System.EventArgs e)
		{
			this.DefaultView();
			this.RenewMover();
			return;
		}



		
		
		/// <summary>
		/// Stores nine strings under the Main value: version, client width and height, then name,
		/// size in points and style number for the general font and for the cell letters font. Each
		/// element saves itself under its own value name, and these names must match those read in
		/// RestoreFromRegistry. Any exception is swallowed and the key is closed in finally.
		/// </summary>
		private void SaveIntoRegistry()
		{
			string strKeyName = Form_Main.strRegKey + strAddRegKey;

			RegistryKey key = null;

			try
			{
				key = Registry.CurrentUser.CreateSubKey(strKeyName);
				if (key == null) return;

				string[] str = new string[9];

				str[0] = this.m_version.ToString();

				str[1] = this.ClientSize.Width.ToString();
				str[2] = this.ClientSize.Height.ToString();

				str[3] = this.fntSelected.Name.ToString();
				str[4] = this.fntSelected.SizeInPoints.ToString();
				// The style enum is stored as its integer value so it can be read back as a
				// number.
				str[5] = ((int)(this.fntSelected.Style)).ToString();

				str[6] = this.fntLettersInCells.Name.ToString();
				str[7] =  this.fntLettersInCells.SizeInPoints.ToString();
				str[8] = ((int)(this.fntLettersInCells.Style)).ToString();


				key.SetValue(nameMain, str, RegistryValueKind.MultiString);


				this.info.IntoRegistry(key, "Info");
				this.btnClr_Body.IntoRegistry(key, "btnClr_Body");
				
				this.chboxNamesAll.IntoRegistry(key, "chboxNamesAll");
				
				this.cellsNames.IntoRegistry(key, "cellsNames");
				
				this.btnFont.IntoRegistry(key, "btnFont");
				
				this.btnClr_Names.IntoRegistry(key, "btnClr_Names");
				
				this.groupNames.IntoRegistry(key, "groupNames");
				
				
				
				this.chboxMarksAll.IntoRegistry(key, "chboxMarksAll");

				this.cellsMarks.IntoRegistry(key, "cellsMarks");
				
				this.btnClr_Marks.IntoRegistry(key, "btnClr_Marks");
				
				this.groupMarks.IntoRegistry(key, "groupMarks");
				
				
				
				this.chboxAxis.IntoRegistry(key, "chboxAxis");
				
				this.btnClr_Axis.IntoRegistry(key, "btnClr_Axis");
				
				this.groupAxis.IntoRegistry(key, "groupAxis");
				
				
			}

			catch { }

			finally
			{
				if (key != null) key.Close();
			}


			return;

		}

		/// <summary>
		/// Restores from the same key with the same value names as SaveIntoRegistry. Each group's
		/// elements are read and checked before the group itself; any missing piece, wrong length
		/// or version mismatch returns early, leaving bRestored false so OnLoad rebuilds the
		/// default view. Exceptions, including a failed string-array cast, are swallowed.
		/// </summary>
		private void RestoreFromRegistry()
		{
			string strKeyName = Form_Main.strRegKey + strAddRegKey;
			
			RegistryKey key = null;

			try
			{

				key = Registry.CurrentUser.OpenSubKey(strKeyName);
				if (key == null) return;

				string[] str = (string[]) key.GetValue(nameMain);

				if ((str == null) || (str.Length != 9)) return;
				if (Convert.ToInt32(str[0]) != this.m_version) return;

				// Reads width and height from strings 1 and 2; the fonts read three strings each,
				// starting at 3 and at 6.
				this.ClientSize = Auxi_Convert.ToSize(str, 1);
				
				this.fntSelected = Auxi_Convert.ToFont(str, 3);

				fntLettersInCells = Auxi_Convert.ToFont(str, 6);

				
				this.info = Info_Resizable.FromRegistry(this, mover, key, "Info");
				this.btnClr_Body = Button_Drawing.FromRegistry(this, mover, key, "btnClr_Body",
				                                               Auxi_Drawing.ButtonTop_Rainbow);

				if (this.fntSelected == null || this.fntLettersInCells == null || this.info == null || this.btnClr_Body == null)
					return;
				
				// The title font is derived from the restored general font before any group is
				// restored.
				FontTitleDefault();
				
				
				
				this.chboxNamesAll = CheckBox_GR.FromRegistry(this, mover, key, "chboxNamesAll");
				
				this.cellsNames = Rectangle_CellsInView.FromRegistry(this, mover, key, "cellsNames",
				                                                     this.DrawCells_groupNames);
				
				this.btnFont = Button_Drawing.FromRegistry(this, mover, key, "btnFont",
				                                           Auxi_Drawing.ButtonTop_Letters);
				
				this.btnClr_Names = Button_Drawing.FromRegistry(this, mover, key, "btnClr_Names",
				                                           Auxi_Drawing.ButtonTop_Rainbow);
				
				if (this.chboxNamesAll == null || this.cellsNames == null || this.btnFont == null || this.btnClr_Names == null)
					return;
			
				
				this.groupNames = Group_ArbitraryElements.FromRegistry(
					this, this.mover, key, "groupNames",
					this.ElemsArea_groupNames, this.DrawElems_groupNames,
					this.SynchroMove_groupNames, this.IntoMover_groupNames);
				
				if (this.groupNames == null) return;


				
				this.chboxMarksAll = CheckBox_GR.FromRegistry(this, mover, key, "chboxMarksAll");
				
				this.cellsMarks = Rectangle_CellsInView.FromRegistry(this, mover, key, "cellsMarks",
				                                                     this.DrawCells_groupMarks);
				
				this.btnClr_Marks = Button_Drawing.FromRegistry(this, mover, key, "btnClr_Marks",
				                                           Auxi_Drawing.ButtonTop_Rainbow);
				
				if (this.chboxMarksAll == null || this.cellsMarks == null || this.btnClr_Marks == null)
					return;
			
				
				this.groupMarks = Group_ArbitraryElements.FromRegistry(
					this, this.mover, key, "groupMarks",
					this.ElemsArea_groupMarks, this.DrawElems_groupMarks,
					this.SynchroMove_groupMarks, this.IntoMover_groupMarks);
				
				if (this.groupMarks == null) return;
				
				
				this.chboxAxis = CheckBox_GR.FromRegistry(this, mover, key, "chboxAxis");
				this.btnClr_Axis = Button_Drawing.FromRegistry(this, mover, key, "btnClr_Axis",
				                                               Auxi_Drawing.ButtonTop_Rainbow);
				if (this.chboxAxis == null || this.btnClr_Axis == null) return;
				
				this.groupAxis = Group_ArbitraryElements.FromRegistry(
					this, this.mover, key, "groupAxis",
					this.ElemsArea_groupAxis, this.DrawElems_groupAxis,
					this.SynchroMove_groupAxis, this.IntoMover_groupAxis);
				
				if (this.groupAxis == null) return;
			
			
				// Set only when every element and all three groups were restored.
				this.bRestored = true;
			}

			catch { }

			finally
			{
				if (key != null) key.Close();
			}

			return;
		}
	}
}
