/*
 * Shows a window for tuning a plano-convex lens object, built from movable graphic controls: a
 * body color button and three framed groups, Axis, Names and Marks, plus a resizable info block.
 * All of them are registered in one Mover. The mouse handlers use the mover to catch an object and
 * treat a release within 3 pixels of the press as a click. Clicks write straight into the lens and
 * raise Changed, and a right click picks a context menu, which OnContextMenuChanged shows. The
 * layout and fonts are saved under the current user registry on closing and restored on load, with
 * a default layout as the fallback. InitParams must be called before the form loads, because
 * loading reads the lens.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
using MoveGraphLibrary;

namespace GeometricOptics
{
	/// <summary>
	/// Edits a Lens_PlanoConvex in place: it keeps a reference to the lens and writes every change
	/// directly into its properties.
	/// </summary>
	public class Form_Tuning_Lens_PlanoConvex : Form
	{
		/// <summary>
		/// Saved as the first registry entry; saved data is restored only when its stored number
		/// equals this value, so old data with a different number is ignored.
		/// </summary>
		private int m_version = 801;

		/// <summary>
		/// Appended to the main program key to form this window's own key under the current user
		/// hive.
		/// </summary>
		private const string strAddRegKey = "Form_Tuning_Lens_PlanoConvex";
		/// <summary>
		/// Value name of the nine-string entry holding the version, the client size and two fonts.
		/// </summary>
		private const string nameMain = "Main";

		/// <summary>
		/// Screen point received at construction; OnLoad uses it once to place the window.
		/// </summary>
		private Point ptMouseInit;

		/// <summary>
		/// Raised after each change this window writes into the lens, so the owner can redraw it.
		/// </summary>
		public event EventHandler Changed;

		/// <summary>
		/// Set by InitParams and read by nearly every handler, including UpdateFormView during
		/// loading.
		/// </summary>
		private Lens_PlanoConvex lensSrc;

		/// <summary>
		/// Holds every movable and clickable object; RenewMover rebuilds it whenever objects are
		/// replaced or resized.
		/// </summary>
		private Mover mover;

		/// <summary>
		/// Mouse-down point; compared with the mouse-up point to tell a click from a drag, and used
		/// as the screen point where context menus appear.
		/// </summary>
		private Point ptMouse_Down;
		private Point ptMouse_Up;

		private Font fntSelected;
		private Font fntTitleDefault;

		/// <summary>
		/// Last object caught at mouse down, one field per kind; the mouse-up and menu handlers act
		/// on these fields.
		/// </summary>
		private Button_GR btnPressed;
		private CheckBox_GR chboxPressed;
		private Group_ArbitraryElements groupPressed;
		private Rectangle_CellsInView rectcellsPressed;
		private Comment_ToRectangle cmntPressed;

		private Pen penAuxi = new Pen(Color.DarkGray);

		private Group_ArbitraryElements groupNames;
		private Group_ArbitraryElements groupMarks;
		private Group_ArbitraryElements groupAxis;

		/// <summary>
		/// Unselected cells take the form's back color; cells whose lens flag is on are painted
		/// light green.
		/// </summary>
		private SolidBrush brushCell_Unselected;
		private SolidBrush brushCell_Selected;

		private Font fntLettersInCells;
		private Color clrLettersInCells;

		/// <summary>
		/// Letters shown in the cells; index i labels cell i, and indices 0 to 4 match the lens
		/// flags A, B, C, D and M that ChangeShownNames toggles.
		/// </summary>
		private string[] strNames = new string[] {"A", "B", "C", "D", "M"};
		private string[] strMarks = new string[] {"A", "B", "C", "D", "M"};

		private Button_Drawing btnClr_Body;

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

		private string txtInfo = "Rectangle with letters is resizable \nby its right and bottom sides\nand by the bottom right corner.\nMenu can be called anywhere except\nbuttons and rectangles with letters.";

		/// <summary>
		/// bAfterInit stays false until OnLoad ends, which keeps RenewMover from invalidating
		/// during startup; bRestored is set only when RestoreFromRegistry rebuilt every object.
		/// </summary>
		private bool bAfterInit = false;
		private bool bRestored = false;

		/// <summary>
		/// Side of every square drawing button, in pixels.
		/// </summary>
		private int nBtnSize = 30;

		private System.ComponentModel.IContainer components = null;
		private ContextMenuStrip menuOnGroup;
		private ToolStripMenuItem miModify_Group;
		private ToolStripSeparator toolStripSeparator1;
		private ToolStripMenuItem miDefaultView_Group;
		private ContextMenuStrip menuOnInfo;
		private ToolStripMenuItem miModify_Info;
		private ContextMenuStrip menuOnEmpty;
		private ToolStripMenuItem miFont;
		private ToolStripSeparator toolStripSeparator2;
		private ToolStripMenuItem miDefaultView_Form;
		private ContextMenuStrip menuOnCheckBox;
		private ToolStripMenuItem miModify_CheckBox;
		private ContextMenuStrip menuOnComment;
		private ToolStripMenuItem miFont_CommentedControl;
		private ToolStripMenuItem miColor_Comment;

		/// <summary>
		/// Prepares only the mover, fonts and brushes; the graphic objects are created in OnLoad,
		/// either from the registry or by DefaultView.
		/// </summary>
		public Form_Tuning_Lens_PlanoConvex(Point ptMouseScreen)
		{
			InitializeComponent();
			ptMouseInit = ptMouseScreen;
			mover = new Mover(this);
			fntSelected = this.Font;
			FontTitleDefault();
			brushCell_Unselected = new SolidBrush(this.BackColor);
			brushCell_Selected = new SolidBrush(Color.LightGreen);
			fntLettersInCells = this.Font;
			clrLettersInCells = this.ForeColor;
		}

		/// <summary>
		/// Must run before the form is shown, since OnLoad reads the lens flags; the lens also gets
		/// a reference to this window, which closing clears.
		/// </summary>
		public void InitParams (Lens_PlanoConvex lens_src)
		{
			lensSrc = lens_src;
			lensSrc.TuningForm = this;
		}

		/// <summary>
		/// Restoring is tried first; if it fails, DefaultView rebuilds every object and replaces
		/// any that were partly restored. The checkboxes are then synced to the lens and all
		/// objects registered. Only after that is bAfterInit set, so RenewMover does not invalidate
		/// before the first paint. The location is set last, once ClientSize is final, from the
		/// initial mouse point and three quarters of the primary monitor size.
		/// </summary>
		private void OnLoad(object sender, EventArgs e)
		{
			RestoreFromRegistry();
			if (!bRestored)
			{
				DefaultView();
			}
			UpdateFormView();
			RenewMover();
			bAfterInit = true;
			this.Location = Auxi_Common.FormPosition(this, ptMouseInit, SystemInformation.PrimaryMonitorSize.Width * 3 / 4, SystemInformation.PrimaryMonitorSize.Height * 3 / 4, 0);
		}

		/// <summary>
		/// Clears the lens's reference first, then closes the objects' parameter forms, then saves
		/// the layout while all objects still exist.
		/// </summary>
		private void OnFormClosing(object sender, FormClosingEventArgs e)
		{
			lensSrc.TuningForm = null;
			// To close all child tuning forms
			CloseTuningForms();
			SaveIntoRegistry();
		}

		/// <summary>
		/// Bold italic copy of the selected font at 1.15 times its size, e.g. 10 pt gives 11.5 pt;
		/// default views use it for group titles.
		/// </summary>
		private void FontTitleDefault()
		{
			fntTitleDefault = new Font(fntSelected.FontFamily, fntSelected.SizeInPoints * 1.15f, FontStyle.Bold | FontStyle.Italic);
		}

		/// <summary>
		/// Syncs only the All and Show checkboxes; cell colors are read from the lens at paint
		/// time.
		/// </summary>
		private void UpdateFormView()
		{
			UpdateBySource_groupNames();
			UpdateBySource_groupMarks();
			UpdateBySource_groupAxis();
		}

		/// <summary>
		/// Builds every object anew and sizes the window around them. Order matters: the body
		/// button's right edge places Axis, the bottom of Axis places Names, Names places Marks,
		/// and the lower of Names and Marks places the info block.
		/// </summary>
		private void DefaultView()
		{
			if (fntSelected == null)
			{
				fntSelected = this.Font;
			}
			Spaces sp = new Spaces(this, fntSelected);
			float fSpace1 = sp.FormSideSpace;
			btnClr_Body = new Button_Drawing(this, mover, new RectangleF(20f, 20f, nBtnSize, nBtnSize), Auxi_Drawing.ButtonTop_Rainbow, "Body", fntSelected);
			btnClr_Body.Resizing = Resizing.None;
			DefaultView_groupAxis(new PointF(btnClr_Body.RectAround.Right + 2 * nBtnSize, 20f));
			// Shifts the group vertically to VerMin plus its title prominence, keeping its x.
			groupAxis.Location = new PointF(groupAxis.Left, sp.VerMin + groupAxis.TitleProminence);
			DefaultView_groupNames(new PointF(fSpace1, groupAxis.Bottom + sp.VerMin + groupAxis.TitleProminence));
			DefaultView_groupMarks(new PointF(groupNames.Right + sp.Hor_betweenFrames, groupNames.FrameArea.Top));
			info = new Info_Resizable(this, mover, new PointF(fSpace1, Math.Max(groupNames.Bottom, groupMarks.Bottom) + sp.Ver_betweenFrames), txtInfo, fntSelected, Color.LightYellow);
			// Width reaches the rightmost of Axis, Marks and info plus the side space; height
			// reaches the bottom of info plus the bottom space.
			ClientSize = Size.Round(new SizeF(Math.Max(Math.Max(groupAxis.Right, groupMarks.Right), info.Right) + sp.FormSideSpace, info.Bottom + sp.FormBtmSpace));
		}

		/// <summary>
		/// Lays out the Names group at ptLT: the All checkbox 10 pixels inside, the cell rectangle
		/// under it, and two buttons 20 pixels to the right of the cells.
		/// </summary>
		private void DefaultView_groupNames(PointF ptLT)
		{
			Spaces sp = new Spaces(this, fntSelected);

			chboxNamesAll = new CheckBox_GR(this, mover, new PointF(ptLT.X + 10f, ptLT.Y + 10f), "All", fntSelected);

			float fCellWid = 30f;
			int nrows = 2;
			int ncols = 3;
			// Three columns by two rows of 30-pixel cells, plus 2 pixels for the border, gives 92
			// by 62; the five letters fill five of the six cells.
			RectangleF rectCells = new RectangleF(chboxNamesAll.Left, chboxNamesAll.Bottom + sp.VerMin, ncols * fCellWid + 2f, nrows * fCellWid + 2f);
			cellsNames = new Rectangle_CellsInView(this, mover, rectCells, strNames.Length, fCellWid, fCellWid, DrawCells_groupNames);

			btnClr_Names = new Button_Drawing(this, mover, new RectangleF(rectCells.Right + 20f, chboxNamesAll.Top, nBtnSize, nBtnSize), Auxi_Drawing.ButtonTop_Rainbow);
			btnClr_Names.Resizing = Resizing.None;
			btnFont = new Button_Drawing(this, mover, new RectangleF(btnClr_Names.Left, btnClr_Names.Bottom + sp.VerMin, nBtnSize, nBtnSize), Auxi_Drawing.ButtonTop_Letters);
			btnFont.Resizing = Resizing.None;

			// Created after its elements, because the four delegates let the group measure, draw,
			// move and register exactly those objects.
			groupNames = new Group_ArbitraryElements(this, mover, ptLT, new GroupParameters(this, fntTitleDefault), "Names", ElemsArea_groupNames, DrawElems_groupNames, SynchroMove_groupNames, IntoMover_groupNames);

			// New objects start unsynced, so the All checkbox is set from the lens at once.
			UpdateBySource_groupNames();
		}

		private void UpdateBySource_groupNames()
		{
			// Checked only when all five names are shown; hiding any one name unchecks it.
			chboxNamesAll.Checked = lensSrc.ShowName_A && lensSrc.ShowName_B && lensSrc.ShowName_C && lensSrc.ShowName_D && lensSrc.ShowName_M;
		}

		/// <summary>
		/// Same layout as the Names group, without the font button.
		/// </summary>
		private void DefaultView_groupMarks(PointF ptLT)
		{
			Spaces sp = new Spaces(this, fntSelected);

			chboxMarksAll = new CheckBox_GR(this, mover, new PointF(ptLT.X + 10f, ptLT.Y + 10f), "All", fntSelected);

			float fCellWid = 30f;
			int nrows = 2;
			int ncols = 3;
			RectangleF rectCells = new RectangleF(chboxMarksAll.Left, chboxMarksAll.Bottom + sp.VerMin, ncols * fCellWid + 2f, nrows * fCellWid + 2f);
			cellsMarks = new Rectangle_CellsInView(this, mover, rectCells, strMarks.Length, fCellWid, fCellWid, DrawCells_groupMarks);

			btnClr_Marks = new Button_Drawing(this, mover, new RectangleF(rectCells.Right + 20f, chboxMarksAll.Top, nBtnSize, nBtnSize), Auxi_Drawing.ButtonTop_Rainbow);
			btnClr_Marks.Resizing = Resizing.None;

			groupMarks = new Group_ArbitraryElements(this, mover, ptLT, new GroupParameters(this, fntTitleDefault), "Marks", ElemsArea_groupMarks, DrawElems_groupMarks, SynchroMove_groupMarks, IntoMover_groupMarks);

			UpdateBySource_groupMarks();
		}

		private void UpdateBySource_groupMarks()
		{
			chboxMarksAll.Checked = lensSrc.ShowMark_A && lensSrc.ShowMark_B && lensSrc.ShowMark_C && lensSrc.ShowMark_D && lensSrc.ShowMark_M;
		}

		private void DefaultView_groupAxis(PointF ptLT)
		{
			btnClr_Axis = new Button_Drawing(this, mover, new RectangleF(ptLT.X, ptLT.Y, nBtnSize, nBtnSize), Auxi_Drawing.ButtonTop_Rainbow);
			btnClr_Axis.Resizing = Resizing.None;

			// The checkbox is centered vertically on the color button, 20 pixels to its right.
			chboxAxis = new CheckBox_GR(this, mover, new PointF(btnClr_Axis.Right + 20f, Auxi_Geometry.Middle(btnClr_Axis.RectAround).Y - CheckBox_GR.SquareSide / 2), "Show", fntSelected);

			groupAxis = new Group_ArbitraryElements(this, mover, ptLT, new GroupParameters(this, fntTitleDefault), "Axis", ElemsArea_groupAxis, DrawElems_groupAxis, SynchroMove_groupAxis, IntoMover_groupAxis);

			UpdateBySource_groupAxis();
		}

		private void UpdateBySource_groupAxis()
		{
			chboxAxis.Checked = lensSrc.ShowAxis;
		}

		/// <summary>
		/// Paint callback for the names cell rectangle. It fills the whole grid as unselected,
		/// repaints the cells whose lens flag is on, and then draws grid lines, a sunken border and
		/// the letters. Grid lines start at index 1, so they fall on the right edge of each column
		/// and the bottom of each row; the left and top edges come from the 3D border.
		/// </summary>
		public void DrawCells_groupNames(Graphics grfx)
		{
			PointF ptStart = cellsNames.Location;
			float fCellWid = cellsNames.CellWidth;
			float fCellHgh = cellsNames.CellHeight;
			int rws = cellsNames.Rows;
			int cls = cellsNames.Columns;
			int nCells = cellsNames.MinCellsInView;
			// Columns and rows are read from the rectangle, so the grid follows the rectangle
			// after the user resizes it.
			RectangleF rectAll = new RectangleF(ptStart.X, ptStart.Y, cls * fCellWid, rws * fCellHgh);
			grfx.FillRectangle(brushCell_Unselected, rectAll);
			if (lensSrc.ShowName_A)
			{
				grfx.FillRectangle(brushCell_Selected, cellsNames.CellArea(0));
			}
			if (lensSrc.ShowName_B)
			{
				grfx.FillRectangle(brushCell_Selected, cellsNames.CellArea(1));
			}
			if (lensSrc.ShowName_C)
			{
				grfx.FillRectangle(brushCell_Selected, cellsNames.CellArea(2));
			}
			if (lensSrc.ShowName_D)
			{
				grfx.FillRectangle(brushCell_Selected, cellsNames.CellArea(3));
			}
			if (lensSrc.ShowName_M)
			{
				grfx.FillRectangle(brushCell_Selected, cellsNames.CellArea(4));
			}
			float x;
			for (int col = 1; col <= cls; col++)
			{
				x = ptStart.X + col * fCellWid;
				grfx.DrawLine(penAuxi, x, rectAll.Top, x, rectAll.Bottom);
			}
			float y;
			for (int row = 1; row <= rws; row++)
			{
				y = ptStart.Y + row * fCellHgh;
				grfx.DrawLine(penAuxi, rectAll.Left, y, rectAll.Right, y);
			}
			ControlPaint.DrawBorder3D(grfx, Rectangle.Round(cellsNames.Area), Border3DStyle.Sunken);
			// Letters go into the first MinCellsInView cells, taken by index from strNames.
			for (int i = 0; i < nCells; i++)
			{
				Auxi_Drawing.Text(grfx, strNames[i], fntLettersInCells, 0, clrLettersInCells, Auxi_Geometry.Middle(cellsNames.CellArea(i)), TextBasis.M);
			}
		}

		/// <summary>
		/// Same drawing as DrawCells_groupNames, reading the mark flags and strMarks.
		/// </summary>
		public void DrawCells_groupMarks(Graphics grfx)
		{
			PointF ptStart = cellsMarks.Location;
			float fCellWid = cellsMarks.CellWidth;
			float fCellHgh = cellsMarks.CellHeight;
			int rws = cellsMarks.Rows;
			int cls = cellsMarks.Columns;
			int nCells = cellsMarks.MinCellsInView;
			RectangleF rectAll = new RectangleF(ptStart.X, ptStart.Y, cls * fCellWid, rws * fCellHgh);
			grfx.FillRectangle(brushCell_Unselected, rectAll);
			if (lensSrc.ShowMark_A)
			{
				grfx.FillRectangle(brushCell_Selected, cellsMarks.CellArea(0));
			}
			if (lensSrc.ShowMark_B)
			{
				grfx.FillRectangle(brushCell_Selected, cellsMarks.CellArea(1));
			}
			if (lensSrc.ShowMark_C)
			{
				grfx.FillRectangle(brushCell_Selected, cellsMarks.CellArea(2));
			}
			if (lensSrc.ShowMark_D)
			{
				grfx.FillRectangle(brushCell_Selected, cellsMarks.CellArea(3));
			}
			if (lensSrc.ShowMark_M)
			{
				grfx.FillRectangle(brushCell_Selected, cellsMarks.CellArea(4));
			}
			float x;
			for (int col = 1; col <= cls; col++)
			{
				x = ptStart.X + col * fCellWid;
				grfx.DrawLine(penAuxi, x, rectAll.Top, x, rectAll.Bottom);
			}
			float y;
			for (int row = 1; row <= rws; row++)
			{
				y = ptStart.Y + row * fCellHgh;
				grfx.DrawLine(penAuxi, rectAll.Left, y, rectAll.Right, y);
			}
			ControlPaint.DrawBorder3D(grfx, Rectangle.Round(cellsMarks.Area), Border3DStyle.Sunken);
			for (int i = 0; i < nCells; i++)
			{
				Auxi_Drawing.Text(grfx, strMarks[i], fntLettersInCells, 0, clrLettersInCells, Auxi_Geometry.Middle(cellsMarks.CellArea(i)), TextBasis.M);
			}
		}

		/// <summary>
		/// Union of the bounding rectangles of the group's four elements, reported to the group as
		/// the area of its contents.
		/// </summary>
		private RectangleF ElemsArea_groupNames()
		{
			return RectangleF.Union(RectangleF.Union(RectangleF.Union(chboxNamesAll.RectAround, cellsNames.RectAround), btnClr_Names.RectAround), btnFont.RectAround);
		}

		/// <summary>
		/// Moves every element by the same offset as the group, so the elements keep their places
		/// inside the frame while the group is dragged.
		/// </summary>
		private void SynchroMove_groupNames(int dx, int dy)
		{
			chboxNamesAll.Move(dx, dy);
			cellsNames.Move(dx, dy);
			btnClr_Names.Move(dx, dy);
			btnFont.Move(dx, dy);
		}

		private void DrawElems_groupNames(Graphics grfx)
		{
			chboxNamesAll.Draw(grfx);
			cellsNames.Draw(grfx);
			btnClr_Names.Draw(grfx);
			btnFont.Draw(grfx);
		}

		/// <summary>
		/// The group is inserted at iPos first, then each element at the same iPos; the order of
		/// these calls decides their order in the mover relative to the frame.
		/// </summary>
		private void IntoMover_groupNames(Mover mv, int iPos)
		{
			mv.Insert(iPos, groupNames);
			chboxNamesAll.IntoMover(mv, iPos);
			cellsNames.IntoMover(mv, iPos);
			btnClr_Names.IntoMover(mv, iPos);
			btnFont.IntoMover(mv, iPos);
		}

		private RectangleF ElemsArea_groupMarks()
		{
			return RectangleF.Union(RectangleF.Union(chboxMarksAll.RectAround, cellsMarks.RectAround), btnClr_Marks.RectAround);
		}

		private void SynchroMove_groupMarks(int dx, int dy)
		{
			chboxMarksAll.Move(dx, dy);
			cellsMarks.Move(dx, dy);
			btnClr_Marks.Move(dx, dy);
		}

		private void DrawElems_groupMarks(Graphics grfx)
		{
			chboxMarksAll.Draw(grfx);
			cellsMarks.Draw(grfx);
			btnClr_Marks.Draw(grfx);
		}

		private void IntoMover_groupMarks(Mover mv, int iPos)
		{
			mv.Insert(iPos, groupMarks);
			chboxMarksAll.IntoMover(mv, iPos);
			cellsMarks.IntoMover(mv, iPos);
			btnClr_Marks.IntoMover(mv, iPos);
		}

		private RectangleF ElemsArea_groupAxis()
		{
			return RectangleF.Union(chboxAxis.RectAround, btnClr_Axis.RectAround);
		}

		private void SynchroMove_groupAxis(int dx, int dy)
		{
			chboxAxis.Move(dx, dy);
			btnClr_Axis.Move(dx, dy);
		}

		private void DrawElems_groupAxis(Graphics grfx)
		{
			chboxAxis.Draw(grfx);
			btnClr_Axis.Draw(grfx);
		}

		private void IntoMover_groupAxis(Mover mv, int iPos)
		{
			mv.Insert(iPos, groupAxis);
			chboxAxis.IntoMover(mv, iPos);
			btnClr_Axis.IntoMover(mv, iPos);
		}

		/// <summary>
		/// Clears the mover and registers every object again, which is needed after objects are
		/// replaced or resized because the mover keeps the references it held before. The redraw is
		/// skipped until OnLoad finishes.
		/// </summary>
		private void RenewMover()
		{
			mover.Clear();
			info.IntoMover(mover, 0);
			groupNames.IntoMover(mover, 0);
			groupMarks.IntoMover(mover, 0);
			groupAxis.IntoMover(mover, 0);
			btnClr_Body.IntoMover(mover, 0);
			if (bAfterInit)
			{
				this.Invalidate();
			}
		}

		/// <summary>
		/// Info is drawn first and the body button last, so later items paint over earlier ones
		/// where they overlap.
		/// </summary>
		private void OnPaint(object sender, PaintEventArgs e)
		{
			Graphics grfx = e.Graphics;

			info.Draw(grfx);
			groupNames.Draw(grfx);
			groupMarks.Draw(grfx);
			groupAxis.Draw(grfx);
			btnClr_Body.Draw(grfx);
		}

		/// <summary>
		/// Lets the mover catch the object under the cursor and stores it in the field for its
		/// kind, so the mouse-up and menu handlers know what was pressed. Only a caught button
		/// triggers an immediate redraw.
		/// </summary>
		private void OnMouseDown(object sender, MouseEventArgs e)
		{
			ptMouse_Down = e.Location;
			if (mover.Catch(e.Location, e.Button))
			{
				GraphicalObject caughtObject = mover.CaughtSource;
				int nCaughtNode = mover.CaughtNode;
				if (caughtObject is Group_ArbitraryElements)
				{
					groupPressed = caughtObject as Group_ArbitraryElements;
					groupPressed.Press(e.Location, e.Button, nCaughtNode);
				}
				else if (caughtObject is Rectangle_CellsInView)
				{
					rectcellsPressed = caughtObject as Rectangle_CellsInView;
					rectcellsPressed.Press(e.Location, e.Button, nCaughtNode);
				}
				else if (caughtObject is CheckBox_GR)
				{
					chboxPressed = caughtObject as CheckBox_GR;
					chboxPressed.Press(e.Location, e.Button, nCaughtNode);
				}
				else if (caughtObject is Button_GR)
				{
					btnPressed = caughtObject as Button_GR;
					btnPressed.Press(e.Location, e.Button, nCaughtNode);
					this.Invalidate();
				}
				else if (caughtObject is Comment_ToRectangle)
				{
					cmntPressed = caughtObject as Comment_ToRectangle;
					cmntPressed.Press(e.Location, e.Button, nCaughtNode);
				}
				else if (caughtObject is Info_Resizable)
				{
					info.Press(e.Location, e.Button, nCaughtNode);
				}
			}
			// Reset on every press so that assigning a menu on mouse up always changes the
			// property; this raises ContextMenuStripChanged even when the same menu is assigned
			// again.
			this.ContextMenuStrip = null;
		}

		/// <summary>
		/// A release within 3 pixels of the press counts as a click. For example, press at (10,10)
		/// and release at (12,12) gives about 2.83 and counts; release at (13,12) gives about 3.61
		/// and is a drag. Left clicks act on buttons, checkboxes and cell rectangles. Right clicks
		/// pick a menu by the type of the object, or the empty-area menu when nothing was caught.
		/// </summary>
		private void OnMouseUp(object sender, MouseEventArgs e)
		{
			ptMouse_Up = e.Location;
			double dist = Auxi_Geometry.Distance(ptMouse_Down, ptMouse_Up);
			int nReleasedObject;
			int nReleasedNode;
			if (mover.Release(out nReleasedObject, out nReleasedNode))
			{
				GraphicalObject objectToBeProcessed = mover.ReleasedSource;
				long nID = objectToBeProcessed.ID;
				// Process button
				if (e.Button == MouseButtons.Left)
				{
					// Reaction on left click
					if ((objectToBeProcessed is Button_GR) && btnPressed.Enabled)
					{
						// An action needs a release on the button body within click distance; the
						// ID then selects which dialog opens.
						if (nReleasedNode == Button_GR.Node_Body && dist <= 3d)
						{
							if (nID == btnFont.ID)
							{
								ChangeFont_PointNames();
							}
							else if (nID == btnClr_Names.ID)
							{
								ChangeColor_PointNames();
							}
							else if (nID == btnClr_Marks.ID)
							{
								ChangeColor_PointMarks();
							}
							else if (nID == btnClr_Axis.ID)
							{
								ChangeColor_Axis();
							}
							else if (nID == btnClr_Body.ID)
							{
								ChangeColor_Body();
							}
						}
						// These steps follow any left release on an enabled button, even a drag or
						// a release off its body: the button is unpressed, Changed is raised, and
						// the mover is renewed, which also redraws.
						btnPressed.Pressed = false;
						if (Changed != null)
						{
							Changed(this, new EventArgs());
						}
						RenewMover();
					}
					// Process checkbox
					else if ((objectToBeProcessed is CheckBox_GR) && dist <= 3d)
					{
						// The chained assignment toggles the checkbox and writes the same new
						// value to the matching lens property.
						if (nID == chboxNamesAll.ID)
						{
							lensSrc.ShowNames_All = chboxNamesAll.Checked = !chboxNamesAll.Checked;
						}
						else if (nID == chboxMarksAll.ID)
						{
							lensSrc.ShowMarks_All = chboxMarksAll.Checked = !chboxMarksAll.Checked;
						}
						else if (nID == chboxAxis.ID)
						{
							lensSrc.ShowAxis = chboxAxis.Checked = !chboxAxis.Checked;
						}
						// Raised for any checkbox click, including one whose ID matches none of
						// the three.
						if (Changed != null)
						{
							Changed(this, new EventArgs());
						}
						this.Invalidate();
					}
					// Process rectangle with cells
					else if ((objectToBeProcessed is Rectangle_CellsInView) && dist <= 3d)
					{
						// Any cell rectangle other than the names one is handled as the marks one;
						// the form creates only these two.
						if (nID == cellsNames.ID)
						{
							ChangeShownNames();
						}
						else
						{
							ChangeShownMarks();
						}
						return;
					}
				}
				// Right click
				else if (e.Button == MouseButtons.Right && dist <= 3d)
				{
					// Buttons and cell rectangles get no menu, so right-clicking them shows
					// nothing.
					if (objectToBeProcessed is Group_ArbitraryElements)
					{
						this.ContextMenuStrip = menuOnGroup;
					}
					else if (objectToBeProcessed is CheckBox_GR)
					{
						this.ContextMenuStrip = menuOnCheckBox;
					}
					else if (objectToBeProcessed is Comment_ToRectangle)
					{
						this.ContextMenuStrip = menuOnComment;
					}
					else if (objectToBeProcessed is Info_Resizable)
					{
						this.ContextMenuStrip = menuOnInfo;
					}
				}
			}
			else if (e.Button == MouseButtons.Right && dist <= 3d)
			{
				// Nothing was caught, so the right click was on an empty spot and gets the
				// form-wide menu.
				this.ContextMenuStrip = menuOnEmpty;
			}
		}

		private void OnMouseMove(object sender, MouseEventArgs e)
		{
			// Redraws only when the mover reports that it moved something.
			if (mover.Move(e.Location))
			{
				this.Invalidate();
			}
		}

		/// <summary>
		/// Lets each group recompute itself after its parameters or elements changed.
		/// </summary>
		private void GroupsUpdate()
		{
			groupNames.Update();
			groupMarks.Update();
			groupAxis.Update();
		}

		/// <summary>
		/// Runs when the mouse handlers assign a menu. It closes the objects' parameter forms and
		/// shows the menu at the mouse-down point in screen coordinates. Assigning null in
		/// OnMouseDown also triggers it, but then nothing is shown.
		/// </summary>
		private void OnContextMenuChanged(object sender, EventArgs e)
		{
			if (this.ContextMenuStrip != null)
			{
				// To close all child tuning forms
				CloseTuningForms();
				// To show menu
				this.ContextMenuStrip.Show(this.PointToScreen(ptMouse_Down));
			}
		}

		private void CloseTuningForms()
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
		/// Callback handed to the parameter dialogs; refreshes the groups and redraws.
		/// </summary>
		private void ParamsChanged(object sender, EventArgs ea)
		{
			GroupsUpdate();
			this.Invalidate();
		}

		/// <summary>
		/// Finds the cell under the mouse-up point; a negative result means no cell, and nothing
		/// happens. Cells 0 to 4 toggle names A, B, C, D and M. Any other non-negative index
		/// toggles nothing but still raises Changed and redraws.
		/// </summary>
		private void ChangeShownNames()
		{
			int nOccupied = cellsNames.OccupiedCell(ptMouse_Up);
			if (nOccupied >= 0)
			{
				switch (nOccupied)
				{
					case 0:
						lensSrc.ShowName_A = !lensSrc.ShowName_A;
						break;
					case 1:
						lensSrc.ShowName_B = !lensSrc.ShowName_B;
						break;
					case 2:
						lensSrc.ShowName_C = !lensSrc.ShowName_C;
						break;
					case 3:
						lensSrc.ShowName_D = !lensSrc.ShowName_D;
						break;
					case 4:
						lensSrc.ShowName_M = !lensSrc.ShowName_M;
						break;
				}
				if (Changed != null)
				{
					Changed(this, new EventArgs());
				}
				// Re-syncs All, since toggling one name can complete or break the full set.
				UpdateBySource_groupNames();
				this.Invalidate();
			}
		}

		private void ChangeShownMarks()
		{
			int nOccupied = cellsMarks.OccupiedCell(ptMouse_Up);
			if (nOccupied >= 0)
			{
				switch (nOccupied)
				{
					case 0:
						lensSrc.ShowMark_A = !lensSrc.ShowMark_A;
						break;
					case 1:
						lensSrc.ShowMark_B = !lensSrc.ShowMark_B;
						break;
					case 2:
						lensSrc.ShowMark_C = !lensSrc.ShowMark_C;
						break;
					case 3:
						lensSrc.ShowMark_D = !lensSrc.ShowMark_D;
						break;
					case 4:
						lensSrc.ShowMark_M = !lensSrc.ShowMark_M;
						break;
				}
				if (Changed != null)
				{
					Changed(this, new EventArgs());
				}
				UpdateBySource_groupMarks();
				this.Invalidate();
			}
		}

		/// <summary>
		/// The dialog starts from the lens's current color; the lens is changed and Changed raised
		/// only when the user confirms with OK.
		/// </summary>
		private void ChangeColor_PointNames()
		{
			ColorDialog cdlg = new ColorDialog();
			cdlg.Color = lensSrc.Color_PointNames;
			if (cdlg.ShowDialog() == DialogResult.OK)
			{
				lensSrc.Color_PointNames = cdlg.Color;
				if (Changed != null)
				{
					Changed(this, new EventArgs());
				}
			}
		}

		private void ChangeColor_PointMarks()
		{
			ColorDialog cdlg = new ColorDialog();
			cdlg.Color = lensSrc.Color_PointMarks;
			if (cdlg.ShowDialog() == DialogResult.OK)
			{
				lensSrc.Color_PointMarks = cdlg.Color;
				if (Changed != null)
				{
					Changed(this, new EventArgs());
				}
			}
		}

		private void ChangeColor_Axis()
		{
			ColorDialog cdlg = new ColorDialog();
			cdlg.Color = lensSrc.Color_Axis;
			if (cdlg.ShowDialog() == DialogResult.OK)
			{
				lensSrc.Color_Axis = cdlg.Color;
				if (Changed != null)
				{
					Changed(this, new EventArgs());
				}
			}
		}

		private void ChangeColor_Body()
		{
			ColorDialog cdlg = new ColorDialog();
			cdlg.Color = lensSrc.Color;
			if (cdlg.ShowDialog() == DialogResult.OK)
			{
				lensSrc.Color = cdlg.Color;
				if (Changed != null)
				{
					Changed(this, new EventArgs());
				}
			}
		}

		/// <summary>
		/// Font counterpart of the color dialogs, with the same OK-only rule.
		/// </summary>
		private void ChangeFont_PointNames()
		{
			FontDialog fdlg = new FontDialog();
			fdlg.Font = lensSrc.Font_PointNames;
			if (fdlg.ShowDialog() == DialogResult.OK)
			{
				lensSrc.Font_PointNames = fdlg.Font;
				if (Changed != null)
				{
					Changed(this, new EventArgs());
				}
			}
		}

		/// <summary>
		/// Acts on the group caught by the last mouse down, which is the group right-clicked to
		/// open this menu; the dialog appears at the mouse-up point.
		/// </summary>
		private void Click_miModify_Group(object sender, EventArgs e)
		{
			groupPressed.ParametersDialog(this, new EventHandler(ParamsChanged), PointToScreen(ptMouse_Up));
		}

		/// <summary>
		/// Rebuilds the right-clicked group at its current location; an ID that matches neither
		/// Names nor Marks is taken as Axis. The rebuild creates new objects, so RenewMover must
		/// follow to drop the old ones from the mover.
		/// </summary>
		private void Click_miDefaultView_Group(object sender, EventArgs e)
		{
			long nID = groupPressed.ID;
			PointF ptLocation = groupPressed.Location;
			if (nID == groupNames.ID)
			{
				DefaultView_groupNames(ptLocation);
			}
			else if (nID == groupMarks.ID)
			{
				DefaultView_groupMarks(ptLocation);
			}
			else
			{
				DefaultView_groupAxis(ptLocation);
			}
			RenewMover();
		}

		private void Click_miModify_CheckBox(object sender, EventArgs e)
		{
			chboxPressed.ParametersDialog(this, new EventHandler(ParamsChanged), PointToScreen(ptMouse_Up));
		}

		/// <summary>
		/// A new font can change the comment's size, so the mover is renewed; a color change only
		/// needs a redraw.
		/// </summary>
		private void Click_miFont_Cmnt(object sender, EventArgs e)
		{
			FontDialog fdlg = new FontDialog();
			fdlg.Font = cmntPressed.Font;
			if (fdlg.ShowDialog() == DialogResult.OK)
			{
				cmntPressed.Font = fdlg.Font;
				RenewMover();
			}
		}

		private void Click_miColor_Cmnt(object sender, EventArgs e)
		{
			ColorDialog cdlg = new ColorDialog();
			cdlg.Color = cmntPressed.Color;
			if (cdlg.ShowDialog() == DialogResult.OK)
			{
				cmntPressed.Color = cdlg.Color;
				this.Invalidate();
			}
		}

		private void Click_miModify_Info(object sender, EventArgs e)
		{
			info.ParametersDialog(this, new EventHandler(ParamsChanged), PointToScreen(ptMouse_Up));
		}

		/// <summary>
		/// Applies the chosen font to the letters in the cells, the body button comment, the
		/// checkbox labels, the group titles and the info block. Each group is updated after its
		/// title font changes, and RenewMover then re-registers the resized objects and redraws.
		/// FontTitleDefault is recomputed so that later default views take their titles from the
		/// new font.
		/// </summary>
		private void Click_miFont(object sender, EventArgs e)
		{
			FontDialog fdlg = new FontDialog();
			fdlg.Font = fntSelected;
			if (fdlg.ShowDialog() == DialogResult.OK)
			{
				fntSelected = fdlg.Font;
				FontTitleDefault();
				fntLettersInCells = fdlg.Font;
				btnClr_Body.Comment.Font = fntSelected;
				chboxNamesAll.Font = fntSelected;
				groupNames.TitleFont = fntSelected;
				groupNames.Update();
				chboxMarksAll.Font = fntSelected;
				groupMarks.TitleFont = fntSelected;
				groupMarks.Update();
				chboxAxis.Font = fntSelected;
				groupAxis.TitleFont = fntSelected;
				groupAxis.Update();
				info.Font = fntSelected;
				RenewMover();
			}
		}

		/// <summary>
		/// Rebuilds the whole layout with the current selected font and registers the new objects.
		/// </summary>
		private void Click_miDefaultView(object sender, EventArgs e)
		{
			DefaultView();
			RenewMover();
		}

		/// <summary>
		/// Writes under the current user hive, at the main program key plus strAddRegKey. The Main
		/// value holds nine strings: the version, the client width and height, then the name, size
		/// in points and style number of the selected font and of the letters font. Each object
		/// saves itself under its own name, and RestoreFromRegistry must read the same names. Any
		/// exception is swallowed, leaving whatever was already written, and the key is closed in
		/// finally.
		/// </summary>
		private void SaveIntoRegistry()
		{
			string strRegKeyMain = Form_Main.strRegKey + strAddRegKey;
			RegistryKey regkeyParent = null;
			try
			{
				regkeyParent = Registry.CurrentUser.CreateSubKey(strRegKeyMain);
				if (regkeyParent != null)
				{
					string[] strMain = new string[]
					{
						m_version.ToString(),
						this.ClientSize.Width.ToString(),
						this.ClientSize.Height.ToString(),
						fntSelected.Name.ToString(),
						fntSelected.SizeInPoints.ToString(),
						((int) fntSelected.Style).ToString(),
						fntLettersInCells.Name.ToString(),
						fntLettersInCells.SizeInPoints.ToString(),
						((int) fntLettersInCells.Style).ToString()
					};
					regkeyParent.SetValue(nameMain, strMain, RegistryValueKind.MultiString);
					info.IntoRegistry(regkeyParent, "Info");
					btnClr_Body.IntoRegistry(regkeyParent, "btnClr_Body");
					chboxNamesAll.IntoRegistry(regkeyParent, "chboxNamesAll");
					cellsNames.IntoRegistry(regkeyParent, "cellsNames");
					btnFont.IntoRegistry(regkeyParent, "btnFont");
					btnClr_Names.IntoRegistry(regkeyParent, "btnClr_Names");
					groupNames.IntoRegistry(regkeyParent, "groupNames");
					chboxMarksAll.IntoRegistry(regkeyParent, "chboxMarksAll");
					cellsMarks.IntoRegistry(regkeyParent, "cellsMarks");
					btnClr_Marks.IntoRegistry(regkeyParent, "btnClr_Marks");
					groupMarks.IntoRegistry(regkeyParent, "groupMarks");
					chboxAxis.IntoRegistry(regkeyParent, "chboxAxis");
					btnClr_Axis.IntoRegistry(regkeyParent, "btnClr_Axis");
					groupAxis.IntoRegistry(regkeyParent, "groupAxis");
				}
			}
			catch
			{
			}
			finally
			{
				if (regkeyParent != null)
				{
					regkeyParent.Close();
				}
			}
		}

		/// <summary>
		/// Reads back what SaveIntoRegistry wrote and accepts Main only when it has exactly nine
		/// entries and its first entry equals m_version; a non-numeric first entry throws and is
		/// swallowed like any other failure. Objects come back level by level, and each group is
		/// restored only after all its elements returned. bRestored is set only when the last
		/// group, Axis, succeeds. Otherwise OnLoad runs DefaultView, which rebuilds every object
		/// and resets ClientSize, so partly restored values do not survive.
		/// </summary>
		private void RestoreFromRegistry()
		{
			string strRegKeyMain = Form_Main.strRegKey + strAddRegKey;
			RegistryKey regkeyParent = null;
			try
			{
				regkeyParent = Registry.CurrentUser.OpenSubKey(strRegKeyMain);
				if (regkeyParent != null)
				{
					string[] strMain = (string[]) regkeyParent.GetValue(nameMain);
					if (strMain != null && strMain.Length == 9 && Convert.ToInt32(strMain[0]) == m_version)
					{
						// Client size comes from the entries starting at index 1; the two fonts
						// come from the three-entry blocks starting at 3 and 6.
						this.ClientSize = Auxi_Convert.ToSize(strMain, 1);
						fntSelected = Auxi_Convert.ToFont(strMain, 3);
						fntLettersInCells = Auxi_Convert.ToFont(strMain, 6);
						info = Info_Resizable.FromRegistry(this, mover, regkeyParent, "Info");
						btnClr_Body = Button_Drawing.FromRegistry(this, mover, regkeyParent, "btnClr_Body", Auxi_Drawing.ButtonTop_Rainbow);
						if (fntSelected != null && fntLettersInCells != null && info != null && btnClr_Body != null)
						{
							// The title font is not saved, so it is recomputed from the restored
							// selected font.
							FontTitleDefault();

							chboxNamesAll = CheckBox_GR.FromRegistry(this, mover, regkeyParent, "chboxNamesAll");
							cellsNames = Rectangle_CellsInView.FromRegistry(this, mover, regkeyParent, "cellsNames", DrawCells_groupNames);
							btnFont = Button_Drawing.FromRegistry(this, mover, regkeyParent, "btnFont", Auxi_Drawing.ButtonTop_Letters);
							btnClr_Names = Button_Drawing.FromRegistry(this, mover, regkeyParent, "btnClr_Names", Auxi_Drawing.ButtonTop_Rainbow);
							if (chboxNamesAll != null && cellsNames != null && btnFont != null && btnClr_Names != null)
							{
								groupNames = Group_ArbitraryElements.FromRegistry(this, mover, regkeyParent, "groupNames", ElemsArea_groupNames, DrawElems_groupNames, SynchroMove_groupNames, IntoMover_groupNames);
								if (groupNames != null)
								{
									chboxMarksAll = CheckBox_GR.FromRegistry(this, mover, regkeyParent, "chboxMarksAll");
									cellsMarks = Rectangle_CellsInView.FromRegistry(this, mover, regkeyParent, "cellsMarks", DrawCells_groupMarks);
									btnClr_Marks = Button_Drawing.FromRegistry(this, mover, regkeyParent, "btnClr_Marks", Auxi_Drawing.ButtonTop_Rainbow);
									if (chboxMarksAll != null && cellsMarks != null && btnClr_Marks != null)
									{
										groupMarks = Group_ArbitraryElements.FromRegistry(this, mover, regkeyParent, "groupMarks", ElemsArea_groupMarks, DrawElems_groupMarks, SynchroMove_groupMarks, IntoMover_groupMarks);
										if (groupMarks != null)
										{
											chboxAxis = CheckBox_GR.FromRegistry(this, mover, regkeyParent, "chboxAxis");
											btnClr_Axis = Button_Drawing.FromRegistry(this, mover, regkeyParent, "btnClr_Axis", Auxi_Drawing.ButtonTop_Rainbow);
											if (chboxAxis != null && btnClr_Axis != null)
											{
												groupAxis = Group_ArbitraryElements.FromRegistry(this, mover, regkeyParent, "groupAxis", ElemsArea_groupAxis, DrawElems_groupAxis, SynchroMove_groupAxis, IntoMover_groupAxis);
												if (groupAxis != null)
												{
													bRestored = true;
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
			catch
			{
			}
			finally
			{
				if (regkeyParent != null)
				{
					regkeyParent.Close();
				}
			}
		}

		/// <summary>
		/// Disposes the designer container that owns the context menus.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the five context menus and wires their item handlers and the form's events; the
		/// ContextMenuStripChanged subscription is what makes assigning ContextMenuStrip show a
		/// menu.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.menuOnGroup = new ContextMenuStrip(this.components);
			this.miModify_Group = new ToolStripMenuItem();
			this.toolStripSeparator1 = new ToolStripSeparator();
			this.miDefaultView_Group = new ToolStripMenuItem();
			this.menuOnInfo = new ContextMenuStrip(this.components);
			this.miModify_Info = new ToolStripMenuItem();
			this.menuOnEmpty = new ContextMenuStrip(this.components);
			this.miFont = new ToolStripMenuItem();
			this.toolStripSeparator2 = new ToolStripSeparator();
			this.miDefaultView_Form = new ToolStripMenuItem();
			this.menuOnCheckBox = new ContextMenuStrip(this.components);
			this.miModify_CheckBox = new ToolStripMenuItem();
			this.menuOnComment = new ContextMenuStrip(this.components);
			this.miFont_CommentedControl = new ToolStripMenuItem();
			this.miColor_Comment = new ToolStripMenuItem();
			this.menuOnGroup.SuspendLayout();
			this.menuOnInfo.SuspendLayout();
			this.menuOnEmpty.SuspendLayout();
			this.menuOnCheckBox.SuspendLayout();
			this.menuOnComment.SuspendLayout();
			this.SuspendLayout();
			// 
			// menuOnGroup
			// 
			this.menuOnGroup.Items.AddRange(new ToolStripItem[] {
				this.miModify_Group,
				this.toolStripSeparator1,
				this.miDefaultView_Group});
			this.menuOnGroup.Name = "menuOnGroup";
			this.menuOnGroup.ShowImageMargin = false;
			this.menuOnGroup.Size = new Size(200, 54);
			// 
			// miModify_Group
			// 
			this.miModify_Group.Name = "miModify_Group";
			this.miModify_Group.Size = new Size(199, 22);
			this.miModify_Group.Text = "Modify group...";
			this.miModify_Group.Click += new EventHandler(this.Click_miModify_Group);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new Size(196, 6);
			// 
			// miDefaultView_Group
			// 
			this.miDefaultView_Group.Name = "miDefaultView_Group";
			this.miDefaultView_Group.Size = new Size(199, 22);
			this.miDefaultView_Group.Text = "Default view (group)";
			this.miDefaultView_Group.Click += new EventHandler(this.Click_miDefaultView_Group);
			// 
			// menuOnInfo
			// 
			this.menuOnInfo.Items.AddRange(new ToolStripItem[] {
				this.miModify_Info});
			this.menuOnInfo.Name = "menuOnListView";
			this.menuOnInfo.ShowImageMargin = false;
			this.menuOnInfo.Size = new Size(125, 26);
			// 
			// miModify_Info
			// 
			this.miModify_Info.Name = "miModify_Info";
			this.miModify_Info.Size = new Size(127, 22);
			this.miModify_Info.Text = "Modify...";
			this.miModify_Info.Click += new EventHandler(this.Click_miModify_Info);
			// 
			// menuOnEmpty
			// 
			this.menuOnEmpty.Items.AddRange(new ToolStripItem[] {
				this.miFont,
				this.toolStripSeparator2,
				this.miDefaultView_Form});
			this.menuOnEmpty.Name = "menuOnEmpty";
			this.menuOnEmpty.ShowImageMargin = false;
			this.menuOnEmpty.Size = new Size(194, 54);
			// 
			// miFont
			// 
			this.miFont.Name = "miFont";
			this.miFont.Size = new Size(193, 22);
			this.miFont.Text = "Font...";
			this.miFont.Click += new EventHandler(this.Click_miFont);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new Size(190, 6);
			// 
			// miDefaultView_Form
			// 
			this.miDefaultView_Form.Name = "miDefaultView_Form";
			this.miDefaultView_Form.Size = new Size(193, 22);
			this.miDefaultView_Form.Text = "Default view (form)";
			this.miDefaultView_Form.Click += new EventHandler(this.Click_miDefaultView);
			// 
			// menuOnCheckBox
			// 
			this.menuOnCheckBox.Items.AddRange(new ToolStripItem[] {
				this.miModify_CheckBox});
			this.menuOnCheckBox.Name = "menuOnCheckBox";
			this.menuOnCheckBox.ShowImageMargin = false;
			this.menuOnCheckBox.Size = new Size(125, 26);
			// 
			// miModify_CheckBox
			// 
			this.miModify_CheckBox.Name = "miModify_CheckBox";
			this.miModify_CheckBox.Size = new Size(124, 22);
			this.miModify_CheckBox.Text = "Modify...";
			this.miModify_CheckBox.Click += new EventHandler(this.Click_miModify_CheckBox);
			// 
			// menuOnComment
			// 
			this.menuOnComment.Items.AddRange(new ToolStripItem[] {
				this.miFont_CommentedControl,
				this.miColor_Comment});
			this.menuOnComment.Name = "menuOnComment";
			this.menuOnComment.ShowImageMargin = false;
			this.menuOnComment.Size = new Size(114, 48);
			// 
			// miFont_CommentedControl
			// 
			this.miFont_CommentedControl.Name = "miFont_CommentedControl";
			this.miFont_CommentedControl.Size = new Size(113, 22);
			this.miFont_CommentedControl.Text = "Font...";
			this.miFont_CommentedControl.Click += new EventHandler(this.Click_miFont_Cmnt);
			// 
			// miColor_Comment
			// 
			this.miColor_Comment.Name = "miColor_Comment";
			this.miColor_Comment.Size = new Size(113, 22);
			this.miColor_Comment.Text = "Color...";
			this.miColor_Comment.Click += new EventHandler(this.Click_miColor_Cmnt);
			// 
			// Form_Tuning_Lens_PlanoConvex
			// 
			this.AutoScaleDimensions = new SizeF(8F, 16F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(654, 397);
			this.DoubleBuffered = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Form_Tuning_Lens_PlanoConvex";
			this.ShowIcon = false;
			this.Text = "Tuning plano convex lens";
			this.Load += new EventHandler(this.OnLoad);
			this.MouseUp += new MouseEventHandler(this.OnMouseUp);
			this.Paint += new PaintEventHandler(this.OnPaint);
			this.ContextMenuStripChanged += new EventHandler(this.OnContextMenuChanged);
			this.MouseDown += new MouseEventHandler(this.OnMouseDown);
			this.FormClosing += new FormClosingEventHandler(this.OnFormClosing);
			this.MouseMove += new MouseEventHandler(this.OnMouseMove);
			this.menuOnGroup.ResumeLayout(false);
			this.menuOnInfo.ResumeLayout(false);
			this.menuOnEmpty.ResumeLayout(false);
			this.menuOnCheckBox.ResumeLayout(false);
			this.menuOnComment.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
