/*
 * Builds a tuning window for a plano-concave lens object, made of movable graphical controls that
 * are drawn in OnPaint and dragged through one Mover. On load it either restores a saved layout
 * from the current user's registry or builds a default one, then registers every object with the
 * Mover. Mouse-down hands the caught object its press. Mouse-up tells a short click (at most 3
 * pixels of travel) from a drag and turns clicks into toggles, colour and font dialogs, or context
 * menus. Every change is written straight into the lens passed to InitParams, which must be called
 * before the form loads, and is announced through Changed; on closing, the layout is saved back
 * and the lens's link to the form is cleared.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using MoveGraphLibrary;

namespace GeometricOptics
{
    /// <summary>
    /// Holds three groups (names, marks, axis), a standalone body colour button and a resizable
    /// info panel; the lens object keeps the real settings and this form only shows and edits them.
    /// </summary>
    public class Form_Tuning_Lens_PlanoConcave : Form
    {
        #region Registration

        #region Classvars

        /// <summary>
        /// Written as the first entry of the saved Main value; RestoreFromRegistry accepts saved
        /// data only when this number matches, so changing it makes every older saved layout fall
        /// back to DefaultView.
        /// </summary>
        private int m_version = 801;
        /// <summary>
        /// Appended to Form_Main.strRegKey to form the subkey under the current user where this
        /// form's layout is stored.
        /// </summary>
        private const string strAddRegKey = "Form_Tuning_Lens_PlanoConcave";
        /// <summary>
        /// Name of the multi-string registry value holding the version, the client size and both
        /// fonts.
        /// </summary>
        private const string nameMain = "Main";

        #endregion

        #endregion

        #region Variables

        /// <summary>
        /// Raised after each change made to the lens so a listener can react; it is not raised when
        /// a colour or font dialog is cancelled.
        /// </summary>
        public event EventHandler Changed;

        /// <summary>
        /// Screen point passed to the constructor; used only in OnLoad to place the form near it.
        /// </summary>
        private Point ptMouseInit;

        /// <summary>
        /// Set by InitParams; every UpdateBySource and DrawCells method reads it, so it must be
        /// assigned before the form loads.
        /// </summary>
        private Lens_PlanoConcave lensSrc;	// Linking to the source of events

        // Moving the objects at the mouse events
        private Mover mover = null;
        /// <summary>
        /// Stored at mouse-down; its distance to ptMouse_Up decides whether a release counts as a
        /// click, and it also places the context menu.
        /// </summary>
        private Point ptMouse_Down = new Point(0, 0);
        /// <summary>
        /// Point of release; ChangeShownNames and ChangeShownMarks use it to find the clicked cell,
        /// and the parameter dialogs open at it.
        /// </summary>
        private Point ptMouse_Up = new Point(0, 0);

        // Pressed objects of Mover at the mouse events
        private Button_GR btnPressed = null;
        /// <summary>
        /// The Pressed fields keep the last object of each type caught at mouse-down; they are
        /// never reset to null, so the menu handlers act on whichever one was pressed most
        /// recently.
        /// </summary>
        private CheckBox_GR chboxPressed = null;

        private Group_ArbitraryElements groupPressed = null;
        private Rectangle_CellsInView rectcellsPressed = null;
        private Comment_ToRectangle cmntPressed = null;

        // Groups of the componenets
        private Group_ArbitraryElements groupNames = null;
        private Group_ArbitraryElements groupMarks = null;
        private Group_ArbitraryElements groupAxis = null;

        // Elements of the groups
        private Button_Drawing btnClr_Body = null;
        private CheckBox_GR chboxNamesAll = null;
        /// <summary>
        /// Six-cell table whose cells 0 to 5 stand for the letters in strNames; a click in a cell
        /// toggles the matching ShowName flag of the lens.
        /// </summary>
        private Rectangle_CellsInView cellsNames = null;
        private Button_Drawing btnFont = null;
        private Button_Drawing btnClr_Names = null;
        private CheckBox_GR chboxMarksAll = null;
        /// <summary>
        /// Six-cell table for the marks, toggling the ShowMark flags in the same cell order as the
        /// names table.
        /// </summary>
        private Rectangle_CellsInView cellsMarks = null;
        private Button_Drawing btnClr_Marks = null;
        private CheckBox_GR chboxAxis = null;
        private Button_Drawing btnClr_Axis = null;
        /// <summary>
        /// Resizable text panel showing txtInfo; it is placed below the taller of the two letter
        /// groups.
        /// </summary>
        private Info_Resizable info = null;

        // Pen for Auxiliary lines
        private Pen penAuxi = new Pen(Color.DarkGray);

        // Letters to be displayed 
        private string[] strNames = new string[] { "A", "B", "C", "D", "E", "M" };
        /// <summary>
        /// Cell k in each table shows entry k of its array, and cells 0 to 5 match A, B, C, D, E
        /// and M in the switch statements below, so this order must stay in step with them.
        /// </summary>
        private string[] strMarks = new string[] { "A", "B", "C", "D", "E", "M" };

        // Brushes to paint cells in the view
        private SolidBrush brushCell_Unselected = null;
        /// <summary>
        /// Cells whose flag is on are filled with the selected brush over a background painted in
        /// the form's back colour.
        /// </summary>
        private SolidBrush brushCell_Selected = null;
        // Letter fonts in the cells
        private Font fntSelected = null;
        /// <summary>
        /// Title font for groups built by the default view, derived from fntSelected by
        /// FontTitleDefault.
        /// </summary>
        private Font fntTitleDefault = null;
        /// <summary>
        /// Font of the letters in both cell tables; it follows the font chosen from the empty-area
        /// menu and is saved separately from fntSelected.
        /// </summary>
        private Font fntLettersInCells = null;

        // Color of the Letters in the cells
        private Color clrLettersInCells;

        // Text assigned to the info object
        private string txtInfo = "Rectangle with letters is resizable \nby its right and bottom sides\nand by the bottom right corner.\nMenu can be called anywhere except\nbuttons and rectangles with letters.";

        // Parameters

        // Size of buttons
        private int nBtnSize = 30;

        #endregion

        #region Form events

        /// <summary>
        /// Only prepares fonts, brushes and the Mover; the graphical objects are created later, in
        /// OnLoad, after InitParams has supplied the lens.
        /// </summary>
        public Form_Tuning_Lens_PlanoConcave(Point ptMouseScreen)
        {
            InitializeComponent();

            ptMouseInit = ptMouseScreen;

            // Every graphical object created later is tied to this Mover, so it must exist before
            // DefaultView or RestoreFromRegistry runs.
            mover = new Mover(this);

            fntSelected = this.Font;
            // Depends on fntSelected being set on the line above.
            FontTitleDefault();

            brushCell_Unselected = new SolidBrush(this.BackColor);
            brushCell_Selected = new SolidBrush(Color.LightGreen);

            fntLettersInCells = this.Font;
            clrLettersInCells = this.ForeColor;
        }

        /// <summary>
        /// Two-way link: the lens gets a reference to this form, which OnFormClosing clears again.
        /// </summary>
        public void InitParams(Lens_PlanoConcave lens_src)
        {
            lensSrc = lens_src;
            lensSrc.TuningForm = this;
        }

        /// <summary>
        /// Lets RenewMover skip Invalidate while OnLoad is still building the form.
        /// </summary>
        private bool bAfterInit = false;
        /// <summary>
        /// Set only when every saved object was read back; otherwise OnLoad builds the default
        /// layout.
        /// </summary>
        private bool bRestored = false;
        private void OnLoad(object sender, EventArgs e)
        {
            RestoreFromRegistry();

            // A partial restore leaves some fields read from the registry, but DefaultView
            // reassigns every graphical object, so no half-restored layout survives.
            if (!bRestored)
            {
                DefaultView();
            }

            // Runs after a restore too, so the checkboxes show the lens's current flags rather
            // than the saved state.
            UpdateFormView();

            RenewMover();

            bAfterInit = true;

            // Passes three quarters of the primary monitor's size; for a 1920 by 1080 monitor that
            // is 1440 and 810.
            Location = Auxi_Common.FormPosition(this, ptMouseInit,
                   SystemInformation.PrimaryMonitorSize.Width * 3 / 4, SystemInformation.PrimaryMonitorSize.Height * 3 / 4, 0);
        }

        private void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            // Clears the link set in InitParams before the form goes away.
            lensSrc.TuningForm = null;

            CloseTuningForms();

            // Saved last, after any open parameter forms of the elements have been closed.
            SaveIntoRegistry();
        }

        private void FontTitleDefault()
        {
            // Title font is 15 percent larger than the selected font and bold italic; a 10 point
            // font gives an 11.5 point title.
            fntTitleDefault = new Font(fntSelected.FontFamily, fntSelected.SizeInPoints * 1.15F, FontStyle.Bold | FontStyle.Italic);
        }

        /// <summary>
        /// Brings the three checkboxes in line with the lens flags; it draws nothing itself.
        /// </summary>
        private void UpdateFormView()
        {
            UpdateBySource_groupNames();
            UpdateBySource_groupMarks();
            UpdateBySource_groupAxis();
        }

        /// <summary>
        /// Rebuilds every graphical object from scratch and sizes the window around them: the axis
        /// group to the right of the body button, the names group below the axis group, the marks
        /// group to the right of names, and the info panel below both.
        /// </summary>
        private void DefaultView()
        {
            if (fntSelected == null)
            {
                fntSelected = this.Font;
            }

            Spaces sps = new Spaces(this, fntSelected);

            // Horizontal Left position
            float x = sps.FormSideSpace;

            // Body button
            btnClr_Body = new Button_Drawing(this, mover, new RectangleF(20, 20, nBtnSize, nBtnSize), Auxi_Drawing.ButtonTop_Rainbow, "Body", fntSelected);
            btnClr_Body.Resizing = Resizing.None;

            DefaultView_groupAxis(new PointF(btnClr_Body.RectAround.Right + 2 * nBtnSize, 20));
            // Moves the axis group down so its title, which stands above the frame by
            // TitleProminence, stays inside the window.
            groupAxis.Location = new PointF(groupAxis.Left, sps.VerMin + groupAxis.TitleProminence);

            // Names is placed from groupAxis.Bottom and marks from groupNames, so these calls must
            // stay in this order.
            DefaultView_groupNames(new PointF(x, groupAxis.Bottom + sps.VerMin + groupAxis.TitleProminence));
            DefaultView_groupMarks(new PointF(groupNames.Right + sps.Hor_betweenFrames, groupNames.FrameArea.Top));

            // Math.Max keeps the info panel below whichever letter group reaches lower.
            info = new Info_Resizable(this, mover, new PointF(x, Math.Max(groupNames.Bottom, groupMarks.Bottom) + sps.Ver_betweenFrames),
                txtInfo, fntSelected, Color.LightYellow);

            // Width ends at the rightmost of the axis group, marks group and info panel plus a
            // side margin; height ends at the info panel plus a bottom margin.
            ClientSize = Size.Round(new SizeF(Math.Max(Math.Max(groupAxis.Right, groupMarks.Right), info.Right) + sps.FormSideSpace, info.Bottom + sps.FormBtmSpace));
        }

        /// <summary>
        /// Builds the names group at ptLT: the All checkbox, the letters table beneath it, the
        /// colour and font buttons to its right, then a group whose delegates below compute its
        /// area and draw, move and register its elements.
        /// </summary>
        private void DefaultView_groupNames(PointF ptLT)
        {
            Spaces sps = new Spaces(this, fntSelected);

            // All checkbox
            chboxNamesAll = new CheckBox_GR(this, mover, new PointF(ptLT.X + 10, ptLT.Y + 10), "All", fntSelected);

            // Initialization of the object Rectangle_CellsInView

            // Size of cells
            float nSzWidth = 30;
            float nSzHeight = 30;
            // Number of cells in 1st and 2nd directions
            int nCellsInView2 = 2;
            int nCellsInView1 = 3;
            // The view holds 3 columns of 30 and 2 rows of 30, 92 by 62 pixels with the extra 2,
            // so all six letters are visible at once.
            RectangleF rcView = new RectangleF(
                chboxNamesAll.Left,
                chboxNamesAll.Bottom + sps.VerMin,
                nCellsInView1 * nSzWidth + 2,
                nCellsInView2 * nSzHeight + 2);
            // The cell count comes from strNames, so it is six.
            cellsNames = new Rectangle_CellsInView(this, mover, rcView,
                strNames.Length, nSzWidth, nSzHeight, DrawCells_groupNames);

            // Change color button
            btnClr_Names = new Button_Drawing(this, mover, new RectangleF(rcView.Right + 20, chboxNamesAll.Top, nBtnSize, nBtnSize), Auxi_Drawing.ButtonTop_Rainbow);
            btnClr_Names.Resizing = Resizing.None;

            // Change font button
            btnFont = new Button_Drawing(this, mover, new RectangleF(btnClr_Names.Left, btnClr_Names.Bottom + sps.VerMin, nBtnSize, nBtnSize), Auxi_Drawing.ButtonTop_Letters);
            btnFont.Resizing = Resizing.None;

            // The group is created last because its area delegate reads all four elements.
            groupNames = new Group_ArbitraryElements(this, mover, ptLT,
                new GroupParameters(this, fntTitleDefault), "Names",
                ElemsArea_groupNames, DrawElems_groupNames, SynchroMove_groupNames, IntoMover_groupNames);

            UpdateBySource_groupNames();
        }

        private void UpdateBySource_groupNames()
        {
            // All is checked only when all six name flags are on; one flag off clears it.
            chboxNamesAll.Checked = lensSrc.ShowName_A && lensSrc.ShowName_B && lensSrc.ShowName_C && lensSrc.ShowName_D && lensSrc.ShowName_E && lensSrc.ShowName_M;
        }

        /// <summary>
        /// Same layout as the names group, without the font button.
        /// </summary>
        private void DefaultView_groupMarks(PointF ptLT)
        {
            Spaces sps = new Spaces(this, fntSelected);

            // All checkbox
            chboxMarksAll = new CheckBox_GR(this, mover, new PointF(ptLT.X + 10, ptLT.Y + 10), "All", fntSelected);

            // Initialization of the object Rectangle_CellsInView

            // Size of cells
            float nSzWidth = 30;
            float nSzHeight = 30;
            // Number of cells in 1st and 2nd directions
            int nCellsInView2 = 2;
            int nCellsInView1 = 3;
            RectangleF rcView = new RectangleF(
                chboxMarksAll.Left,
                chboxMarksAll.Bottom + sps.VerMin,
                nCellsInView1 * nSzWidth + 2,
                nCellsInView2 * nSzHeight + 2);
            cellsMarks = new Rectangle_CellsInView(this, mover, rcView,
                strMarks.Length, nSzWidth, nSzHeight, DrawCells_groupMarks);

            // Change color button
            btnClr_Marks = new Button_Drawing(this, mover, new RectangleF(rcView.Right + 20, chboxMarksAll.Top, nBtnSize, nBtnSize), Auxi_Drawing.ButtonTop_Rainbow);
            btnClr_Marks.Resizing = Resizing.None;

            groupMarks = new Group_ArbitraryElements(this, mover, ptLT,
                new GroupParameters(this, fntTitleDefault), "Marks",
                ElemsArea_groupMarks, DrawElems_groupMarks, SynchroMove_groupMarks, IntoMover_groupMarks);

            UpdateBySource_groupMarks();
        }

        private void UpdateBySource_groupMarks()
        {
            // All is checked only when all six mark flags are on.
            chboxMarksAll.Checked = lensSrc.ShowMark_A && lensSrc.ShowMark_B && lensSrc.ShowMark_C && lensSrc.ShowMark_D && lensSrc.ShowMark_E && lensSrc.ShowMark_M;
        }

        /// <summary>
        /// The checkbox is centred vertically on the colour button: its top is the button's middle
        /// Y minus half the checkbox square.
        /// </summary>
        private void DefaultView_groupAxis(PointF ptLT)
        {
            btnClr_Axis = new Button_Drawing(this, mover, new RectangleF(ptLT.X, ptLT.Y, nBtnSize, nBtnSize), Auxi_Drawing.ButtonTop_Rainbow);
            btnClr_Axis.Resizing = Resizing.None;

            chboxAxis = new CheckBox_GR(this, mover, new PointF(btnClr_Axis.Right + 20, Auxi_Geometry.Middle(btnClr_Axis.RectAround).Y - CheckBox_GR.SquareSide / 2), "Show", fntSelected);

            groupAxis = new Group_ArbitraryElements(this, mover, ptLT,
                new GroupParameters(this, fntTitleDefault), "Axis",
                ElemsArea_groupAxis, DrawElems_groupAxis, SynchroMove_groupAxis, IntoMover_groupAxis);

            UpdateBySource_groupAxis();
        }

        private void UpdateBySource_groupAxis()
        {
            // Mirrors the single ShowAxis flag of the lens.
            chboxAxis.Checked = lensSrc.ShowAxis;
        }

        #endregion

        #region Keeping the component areas calculated

        /// <summary>
        /// Draw callback of cellsNames: fills the table background, paints cells whose name flag is
        /// on, then draws grid lines, a sunken border and the letters on top.
        /// </summary>
        public void DrawCells_groupNames(Graphics grfx)
        {
            PointF ptCR = cellsNames.Location;
            float nWdSmall = cellsNames.CellWidth;
            float nHeSmall = cellsNames.CellHeight;

            int nRows = cellsNames.Rows;
            int nColumns = cellsNames.Columns;
            int nMinCellsInView = cellsNames.MinCellsInView;

            // Covers the whole table, Columns × CellWidth by Rows × CellHeight, not just the
            // visible view.
            RectangleF rcfWholeTable = new RectangleF(ptCR.X, ptCR.Y, nColumns * nWdSmall, nRows * nHeSmall);
            grfx.FillRectangle(brushCell_Unselected, rcfWholeTable);

            // Coloring of the selected cells
            if (lensSrc.ShowName_A) grfx.FillRectangle(brushCell_Selected, cellsNames.CellArea(0));
            if (lensSrc.ShowName_B) grfx.FillRectangle(brushCell_Selected, cellsNames.CellArea(1));
            if (lensSrc.ShowName_C) grfx.FillRectangle(brushCell_Selected, cellsNames.CellArea(2));
            if (lensSrc.ShowName_D) grfx.FillRectangle(brushCell_Selected, cellsNames.CellArea(3));
            if (lensSrc.ShowName_E) grfx.FillRectangle(brushCell_Selected, cellsNames.CellArea(4));
            if (lensSrc.ShowName_M) grfx.FillRectangle(brushCell_Selected, cellsNames.CellArea(5));

            // Setting the auxiliary lines
            float nVer, nHor;
            // Lines go at the right edge of each column and the bottom edge of each row, with n
            // and m starting at 1; the left and top edges are left to the 3D border.
            for (int n = 1; n <= nColumns; n++)
            {
                nVer = ptCR.X + n * nWdSmall;
                grfx.DrawLine(penAuxi, nVer, rcfWholeTable.Top, nVer, rcfWholeTable.Bottom);
            }
            for (int m = 1; m <= nRows; m++)
            {
                nHor = ptCR.Y + m * nHeSmall;
                grfx.DrawLine(penAuxi, rcfWholeTable.Left, nHor, rcfWholeTable.Right, nHor);
            }
            // Border follows cellsNames.Area, the visible view, rounded to whole pixels.
            ControlPaint.DrawBorder3D(grfx, Rectangle.Round(cellsNames.Area), Border3DStyle.Sunken);

            // Setting the Letters
            for (int k = 0; k < nMinCellsInView; k++)
            {
                // Letters are drawn for the first MinCellsInView cells, each centred on its cell;
                // strNames has six entries, so this count must not exceed six.
                Auxi_Drawing.Text(grfx, strNames[k], fntLettersInCells, 0.0, clrLettersInCells,
                    Auxi_Geometry.Middle(cellsNames.CellArea(k)), TextBasis.M);
            }
        }

        /// <summary>
        /// Same drawing as DrawCells_groupNames, driven by the mark flags and cellsMarks.
        /// </summary>
        public void DrawCells_groupMarks(Graphics grfx)
        {
            PointF ptCR = cellsMarks.Location;
            float nWdSmall = cellsMarks.CellWidth;
            float nHeSmall = cellsMarks.CellHeight;

            int nRows = cellsMarks.Rows;
            int nColumns = cellsMarks.Columns;
            int nMinCellsInView = cellsMarks.MinCellsInView;

            RectangleF rcfWholeTable = new RectangleF(ptCR.X, ptCR.Y, nColumns * nWdSmall, nRows * nHeSmall);
            grfx.FillRectangle(brushCell_Unselected, rcfWholeTable);

            // Coloring of the selected cells
            if (lensSrc.ShowMark_A) grfx.FillRectangle(brushCell_Selected, cellsMarks.CellArea(0));
            if (lensSrc.ShowMark_B) grfx.FillRectangle(brushCell_Selected, cellsMarks.CellArea(1));
            if (lensSrc.ShowMark_C) grfx.FillRectangle(brushCell_Selected, cellsMarks.CellArea(2));
            if (lensSrc.ShowMark_D) grfx.FillRectangle(brushCell_Selected, cellsMarks.CellArea(3));
            if (lensSrc.ShowMark_E) grfx.FillRectangle(brushCell_Selected, cellsMarks.CellArea(4));
            if (lensSrc.ShowMark_M) grfx.FillRectangle(brushCell_Selected, cellsMarks.CellArea(5));

            // Setting the auxiliary lines
            float nVer, nHor;
            for (int n = 1; n <= nColumns; n++)
            {
                nVer = ptCR.X + n * nWdSmall;
                grfx.DrawLine(penAuxi, nVer, rcfWholeTable.Top, nVer, rcfWholeTable.Bottom);
            }
            for (int m = 1; m <= nRows; m++)
            {
                nHor = ptCR.Y + m * nHeSmall;
                grfx.DrawLine(penAuxi, rcfWholeTable.Left, nHor, rcfWholeTable.Right, nHor);
            }
            ControlPaint.DrawBorder3D(grfx, Rectangle.Round(cellsMarks.Area), Border3DStyle.Sunken);

            // Setting the Letters
            for (int k = 0; k < nMinCellsInView; k++)
            {
                Auxi_Drawing.Text(grfx, strMarks[k], fntLettersInCells, 0.0, clrLettersInCells,
                    Auxi_Geometry.Middle(cellsMarks.CellArea(k)), TextBasis.M);
            }
        }

        #endregion

        #region Delagates for the GUI objects

        // Names
        private RectangleF ElemsArea_groupNames()  // Delegate
        {
            // The group's area is the union of its four elements' outer rectangles, so moving or
            // resizing an element changes the frame after Update.
            return (RectangleF.Union(RectangleF.Union(RectangleF.Union(chboxNamesAll.RectAround, cellsNames.RectAround), btnClr_Names.RectAround), btnFont.RectAround));
        }
        private void SynchroMove_groupNames(int dx, int dy)
        {
            // Every element moves by the same offset as the group frame, which keeps their layout
            // inside the group.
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
        /// The group is inserted first and each element then at the same position, which puts the
        /// elements ahead of the group in the Mover's list.
        /// </summary>
        private void IntoMover_groupNames(Mover mv, int iPos)
        {
            mv.Insert(iPos, groupNames);

            chboxNamesAll.IntoMover(mv, iPos);
            cellsNames.IntoMover(mv, iPos);
            btnClr_Names.IntoMover(mv, iPos);
            btnFont.IntoMover(mv, iPos);
        }

        // Marks
        private RectangleF ElemsArea_groupMarks()  // Delegate
        {
            // Three elements only; the marks group has no font button.
            return (RectangleF.Union(RectangleF.Union(chboxMarksAll.RectAround, cellsMarks.RectAround), btnClr_Marks.RectAround));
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

        // Axis
        private RectangleF ElemsArea_groupAxis()  // Delegate
        {
            // Axis group area covers just its checkbox and colour button.
            return (RectangleF.Union(chboxAxis.RectAround, btnClr_Axis.RectAround));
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

        #endregion

        #region Refilling Mover

        /// <summary>
        /// Clears the Mover and registers everything again; needed whenever objects are replaced or
        /// their sizes change. Each insertion at position 0 goes before earlier ones, so the final
        /// order is the reverse of the calls: btnClr_Body first, info last.
        /// </summary>
        private void RenewMover()
        {
            // Preparing
            mover.Clear();

            // Fill
            info.IntoMover(mover, 0);

            groupNames.IntoMover(mover, 0);
            groupMarks.IntoMover(mover, 0);

            groupAxis.IntoMover(mover, 0);

            btnClr_Body.IntoMover(mover, 0);

            // Redrawing
            if (bAfterInit) Invalidate();
        }

        #endregion

        #region Mouse events

        // Painting of the content of the window
        private void OnPaint(object sender, PaintEventArgs e)
        {
            Graphics grfx = e.Graphics;

            // Drawing runs in the reverse of the Mover order, so the info panel is painted first
            // and the body button last, on top.
            info.Draw(grfx);

            groupNames.Draw(grfx);
            groupMarks.Draw(grfx);
            groupAxis.Draw(grfx);

            btnClr_Body.Draw(grfx);
        }

        private void OnMouseDown(object sender, MouseEventArgs e)
        {
            // Remembered for the click test in OnMouseUp and for placing a context menu.
            ptMouse_Down = e.Location;

            // Catch reports whether a registered object lies under the point; CaughtSource and
            // CaughtNode then give the object and the caught part.
            if (mover.Catch(e.Location, e.Button))
            {
                GraphicalObject goCaught = mover.CaughtSource;
                int iNode = mover.CaughtNode;

                // The object's type decides which Pressed field is filled; Press hands the point,
                // button and node to that object.
                if (goCaught is Group_ArbitraryElements)
                {
                    groupPressed = goCaught as Group_ArbitraryElements;
                    groupPressed.Press(e.Location, e.Button, iNode);
                }
                else if (goCaught is Rectangle_CellsInView)
                {
                    rectcellsPressed = goCaught as Rectangle_CellsInView;
                    rectcellsPressed.Press(e.Location, e.Button, iNode);
                }
                else if (goCaught is CheckBox_GR)
                {
                    chboxPressed = goCaught as CheckBox_GR;
                    chboxPressed.Press(e.Location, e.Button, iNode);
                }
                else if (goCaught is Button_GR)
                {
                    btnPressed = goCaught as Button_GR;
                    btnPressed.Press(e.Location, e.Button, iNode);
                    // Only a button press repaints here, so its pressed look shows at once.
                    Invalidate();
                }
                else if (goCaught is Comment_ToRectangle)
                {
                    cmntPressed = goCaught as Comment_ToRectangle;
                    cmntPressed.Press(e.Location, e.Button, iNode);
                }
                else if (goCaught is Info_Resizable)
                {
                    info.Press(e.Location, e.Button, iNode);
                }
            }

            // Resetting to null makes a menu assigned at mouse-up always a change, so
            // ContextMenuStripChanged fires; it also keeps the form's own right-click handling
            // from opening the previous menu.
            ContextMenuStrip = null;
        }

        private void OnMouseUp(object sender, MouseEventArgs e)
        {
            ptMouse_Up = e.Location;
            // Up to 3 pixels of travel counts as a click: down at (100, 100) and up at (102, 102)
            // gives about 2.83, a click; up at (103, 103) gives about 4.24, a drag.
            double distUpDown = Auxi_Geometry.Distance(ptMouse_Down, ptMouse_Up);

            int iObjectReleased;
            int iNodeCaught;
            // Release returns true when an object had been caught; its number and caught node come
            // back through the out parameters.
            if (mover.Release(out iObjectReleased, out iNodeCaught))
            {
                GraphicalObject goReleased = mover.ReleasedSource;
                long IDcaught = goReleased.ID;

                if (e.Button == MouseButtons.Left)
                {
                    // Uses btnPressed from mouse-down; a disabled button does nothing.
                    if (goReleased is Button_GR && btnPressed.Enabled)
                    {
                        // Only a click on the button's body opens a dialog; the object ID picks
                        // which one.
                        if (iNodeCaught == Button_GR.Node_Body && distUpDown <= 3.0)
                        {
                            if (IDcaught == btnFont.ID)
                            {
                                ChangeFont_PointNames();
                            }
                            else if (IDcaught == btnClr_Names.ID)
                            {
                                ChangeColor_PointNames();
                            }
                            else if (IDcaught == btnClr_Marks.ID)
                            {
                                ChangeColor_PointMarks();
                            }
                            else if (IDcaught == btnClr_Axis.ID)
                            {
                                ChangeColor_Axis();
                            }
                            else if (IDcaught == btnClr_Body.ID)
                            {
                                ChangeColor_Body();
                            }
                        }

                        // Reached after any left release on an enabled button, click or drag: the
                        // pressed look is cleared, Changed is raised and the Mover is refilled.
                        btnPressed.Pressed = false;
                        if (Changed != null) Changed(this, new EventArgs());
                        RenewMover();
                    }
                    else if (goReleased is CheckBox_GR && distUpDown <= 3.0)
                    {
                        #region Check boxes

                        // The checkbox is toggled first and its new value is then written into the
                        // lens's All property through the chained assignment.
                        if (IDcaught == chboxNamesAll.ID) lensSrc.ShowNames_All = chboxNamesAll.Checked = (!chboxNamesAll.Checked);
                        else if (IDcaught == chboxMarksAll.ID) lensSrc.ShowMarks_All = chboxMarksAll.Checked = (!chboxMarksAll.Checked);
                        else if (IDcaught == chboxAxis.ID) lensSrc.ShowAxis = chboxAxis.Checked = (!chboxAxis.Checked);

                        if (Changed != null) Changed(this, new EventArgs());

                        Invalidate();

                        #endregion
                    }
                    else if (goReleased is Rectangle_CellsInView && distUpDown <= 3.0)
                    {
                        #region Check for view

                        // Any cell table other than the names one is taken to be the marks table.
                        if (IDcaught == cellsNames.ID) ChangeShownNames();
                        else ChangeShownMarks();

                        #endregion
                    }
                }
                else if (e.Button == MouseButtons.Right && distUpDown <= 3.0)
                {
                    #region Right button

                    // Only these four types get a menu; a right click on a button or a cell table
                    // sets none.
                    if (goReleased is Group_ArbitraryElements) ContextMenuStrip = menuOnGroup;
                    else if (goReleased is CheckBox_GR) ContextMenuStrip = menuOnCheckBox;
                    else if (goReleased is Comment_ToRectangle) ContextMenuStrip = menuOnComment;
                    else if (goReleased is Info_Resizable) ContextMenuStrip = menuOnInfo;

                    #endregion
                }
            }
            else
            {
                if (e.Button == MouseButtons.Right && distUpDown <= 3.0)
                {
                    #region Nothing found

                    // A right click on empty space opens the form menu with font and default view.
                    ContextMenuStrip = menuOnEmpty;

                    #endregion
                }
            }
        }

        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            // Move returns true when a caught object was moved, and only then is the form
            // repainted.
            if (mover.Move(e.Location)) Invalidate();
        }

        /// <summary>
        /// Recalculates each group's frame from its current elements.
        /// </summary>
        private void GroupsUpdate()
        {
            groupNames.Update();
            groupMarks.Update();
            groupAxis.Update();
        }

        #endregion

        #region Context menu / Preparation

        /// <summary>
        /// Fires whenever ContextMenuStrip is assigned; the null assignment from OnMouseDown shows
        /// nothing.
        /// </summary>
        private void OnContextMenuChanged(object sender, EventArgs e)
        {
            if (ContextMenuStrip != null)
            {
                CloseTuningForms();
                // Shown at the mouse-down point, which for a click is within 3 pixels of the
                // release point.
                ContextMenuStrip.Show(PointToScreen(ptMouse_Down));
            }
        }

        /// <summary>
        /// Closes any parameter forms opened from the elements' menus, both before a new menu opens
        /// and when the form closes.
        /// </summary>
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
        /// Callback passed to the parameter dialogs: after each change the group frames are
        /// recalculated and the form repainted.
        /// </summary>
        private void ParamsChanged(object sender, EventArgs ea)
        {
            GroupsUpdate();
            Invalidate();
        }

        #endregion

        #region Changing the parameters follows

        private void ChangeShownNames()
        {
            // OccupiedCell returns a negative number when the point is not on a cell, and then
            // nothing changes.
            int iCell = cellsNames.OccupiedCell(ptMouse_Up);
            if (iCell >= 0)
            {
                // There is cell indeed
                switch (iCell)
                {
                    case 0:
                        lensSrc.ShowName_A = (!lensSrc.ShowName_A);
                        break;
                    case 1:
                        lensSrc.ShowName_B = (!lensSrc.ShowName_B);
                        break;
                    case 2:
                        lensSrc.ShowName_C = (!lensSrc.ShowName_C);
                        break;
                    case 3:
                        lensSrc.ShowName_D = (!lensSrc.ShowName_D);
                        break;
                    case 4:
                        lensSrc.ShowName_E = (!lensSrc.ShowName_E);
                        break;
                    case 5:
                        lensSrc.ShowName_M = (!lensSrc.ShowName_M);
                        break;
                }

                if (Changed != null) Changed(this, new EventArgs());

                // Resyncs the All checkbox: with A to E on and M off, a click on cell 5 turns M on
                // and All becomes checked.
                UpdateBySource_groupNames();
                Invalidate();
            }
        }

        /// <summary>
        /// Marks version of ChangeShownNames, with the same cell-to-letter order.
        /// </summary>
        private void ChangeShownMarks()
        {
            int iCell = cellsMarks.OccupiedCell(ptMouse_Up);
            if (iCell >= 0)
            {
                // There is cell indeed
                switch (iCell)
                {
                    case 0:
                        lensSrc.ShowMark_A = (!lensSrc.ShowMark_A);
                        break;
                    case 1:
                        lensSrc.ShowMark_B = (!lensSrc.ShowMark_B);
                        break;
                    case 2:
                        lensSrc.ShowMark_C = (!lensSrc.ShowMark_C);
                        break;
                    case 3:
                        lensSrc.ShowMark_D = (!lensSrc.ShowMark_D);
                        break;
                    case 4:
                        lensSrc.ShowMark_E = (!lensSrc.ShowMark_E);
                        break;
                    case 5:
                        lensSrc.ShowMark_M = (!lensSrc.ShowMark_M);
                        break;
                }

                if (Changed != null) Changed(this, new EventArgs());

                UpdateBySource_groupMarks();
                Invalidate();
            }
        }

        private void ChangeColor_PointNames()
        {
            // The dialog starts with the lens's current colour; the lens changes and Changed fires
            // only on OK.
            ColorDialog cdg = new ColorDialog();
            cdg.Color = lensSrc.Color_PointNames;
            if (cdg.ShowDialog() == DialogResult.OK)
            {
                lensSrc.Color_PointNames = cdg.Color;
                if (Changed != null) Changed(this, new EventArgs());
            }
        }

        private void ChangeColor_PointMarks()
        {
            // Same pattern for the colour of the point marks.
            ColorDialog cdg = new ColorDialog();
            cdg.Color = lensSrc.Color_PointMarks;
            if (cdg.ShowDialog() == DialogResult.OK)
            {
                lensSrc.Color_PointMarks = cdg.Color;
                if (Changed != null) Changed(this, new EventArgs());
            }
        }

        private void ChangeColor_Axis()
        {
            // Same pattern for the colour of the axis.
            ColorDialog cdg = new ColorDialog();
            cdg.Color = lensSrc.Color_Axis;
            if (cdg.ShowDialog() == DialogResult.OK)
            {
                lensSrc.Color_Axis = cdg.Color;
                if (Changed != null) Changed(this, new EventArgs());
            }
        }

        private void ChangeColor_Body()
        {
            // Same pattern for the colour of the lens body.
            ColorDialog cdg = new ColorDialog();
            cdg.Color = lensSrc.Color;
            if (cdg.ShowDialog() == DialogResult.OK)
            {
                lensSrc.Color = cdg.Color;
                if (Changed != null) Changed(this, new EventArgs());
            }
        }

        /// <summary>
        /// The point-name font lives in the lens, unlike fntLettersInCells, which only affects this
        /// form.
        /// </summary>
        private void ChangeFont_PointNames()
        {
            FontDialog fdg = new FontDialog();
            fdg.Font = lensSrc.Font_PointNames;
            if (fdg.ShowDialog() == DialogResult.OK)
            {
                lensSrc.Font_PointNames = fdg.Font;
                if (Changed != null) Changed(this, new EventArgs());
            }
        }

        #endregion

        #region Context menu

        private void Click_miModify_Group(object sender, EventArgs e)
        {
            // Acts on the group caught at the last mouse-down; ParamsChanged is called back as the
            // dialog changes it.
            groupPressed.ParametersDialog(this, ParamsChanged, PointToScreen(ptMouse_Up));
        }
        private void Click_miDefaultView_Group(object sender, EventArgs e)
        {
            // Rebuilds only the pressed group at its current top-left point; anything that is
            // neither names nor marks is taken to be the axis group. RenewMover then replaces the
            // old objects in the Mover.
            long IDcaught = groupPressed.ID;
            PointF ptLT = groupPressed.Location;
            if (IDcaught == groupNames.ID) DefaultView_groupNames(ptLT);
            else if (IDcaught == groupMarks.ID) DefaultView_groupMarks(ptLT);
            else DefaultView_groupAxis(ptLT);
            RenewMover();
        }

        private void Click_miModify_CheckBox(object sender, EventArgs e)
        {
            chboxPressed.ParametersDialog(this, ParamsChanged, PointToScreen(ptMouse_Up));
        }

        /// <summary>
        /// A comment's font changes its size, so the Mover is refilled; a colour change below only
        /// needs a repaint.
        /// </summary>
        private void Click_miFont_Cmnt(object sender, EventArgs e)
        {
            FontDialog fdg = new FontDialog();
            fdg.Font = cmntPressed.Font;
            if (fdg.ShowDialog() == DialogResult.OK)
            {
                cmntPressed.Font = fdg.Font;
                RenewMover();
            }
        }
        private void Click_miColor_Cmnt(object sender, EventArgs e)
        {
            ColorDialog cdg = new ColorDialog();
            cdg.Color = cmntPressed.Color;
            if (cdg.ShowDialog() == DialogResult.OK)
            {
                cmntPressed.Color = cdg.Color;
                Invalidate();
            }
        }

        private void Click_miModify_Info(object sender, EventArgs e)
        {
            info.ParametersDialog(this, ParamsChanged, PointToScreen(ptMouse_Up));
        }

        /// <summary>
        /// Applies the new font to the letters in the cells, the body button comment, the three
        /// checkboxes, the group titles and the info panel; each group is updated after its title
        /// and checkbox fonts change, and the Mover is refilled last.
        /// </summary>
        private void Click_miFont(object sender, EventArgs e)
        {
            FontDialog fdg = new FontDialog();
            fdg.Font = fntSelected;
            if (fdg.ShowDialog() == DialogResult.OK)
            {
                fntSelected = fdg.Font;
                // Recomputed so groups built later by a default view get a title that matches the
                // new font.
                FontTitleDefault();
                fntLettersInCells = fdg.Font;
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
        private void Click_miDefaultView(object sender, EventArgs e)
        {
            // Replaces every object and the window size, then registers the new objects.
            DefaultView();
            RenewMover();
        }

        #endregion

        #region Save and Restore paramters in registry

        /// <summary>
        /// Writes the Main value and each object under its own name in one subkey of the current
        /// user's key; any exception is swallowed, and the key is closed in finally either way.
        /// </summary>
        private void SaveIntoRegistry()
        {
            String strRegSubKeyName = Form_Main.strRegKey + strAddRegKey;

            Microsoft.Win32.RegistryKey rkLocal = null;

            try
            {
                rkLocal = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(strRegSubKeyName);
                if (rkLocal != null)
                {
                    #region Main

                    // Nine entries in fixed order: version, width, height, then name, size in
                    // points and style as a number for fntSelected and again for
                    // fntLettersInCells.
                    string[] strMain =
                    {
                        m_version.ToString(),
                        ClientSize.Width.ToString(),
                        ClientSize.Height.ToString(),
                        fntSelected.Name.ToString(),
                        fntSelected.SizeInPoints.ToString(),
                        ((int)fntSelected.Style).ToString(),
                        fntLettersInCells.Name.ToString(),
                        fntLettersInCells.SizeInPoints.ToString(),
                        ((int)fntLettersInCells.Style).ToString()
                    };
                    rkLocal.SetValue(nameMain, strMain, Microsoft.Win32.RegistryValueKind.MultiString);

                    #endregion

                    info.IntoRegistry(rkLocal, "Info");
                    btnClr_Body.IntoRegistry(rkLocal, "btnClr_Body");

                    chboxNamesAll.IntoRegistry(rkLocal, "chboxNamesAll");
                    cellsNames.IntoRegistry(rkLocal, "cellsNames");
                    btnFont.IntoRegistry(rkLocal, "btnFont");
                    btnClr_Names.IntoRegistry(rkLocal, "btnClr_Names");
                    groupNames.IntoRegistry(rkLocal, "groupNames");

                    chboxMarksAll.IntoRegistry(rkLocal, "chboxMarksAll");
                    cellsMarks.IntoRegistry(rkLocal, "cellsMarks");
                    btnClr_Marks.IntoRegistry(rkLocal, "btnClr_Marks");
                    groupMarks.IntoRegistry(rkLocal, "groupMarks");

                    chboxAxis.IntoRegistry(rkLocal, "chboxAxis");
                    btnClr_Axis.IntoRegistry(rkLocal, "btnClr_Axis");
                    groupAxis.IntoRegistry(rkLocal, "groupAxis");
                }
            }
            catch
            {
            }
            finally
            {
                if (rkLocal != null) rkLocal.Close();
            }
        }

        /// <summary>
        /// Reads in the order dependencies need: fonts and standalone objects, then each group's
        /// elements, then the group itself. Any missing piece returns at once with bRestored still
        /// false, and any exception, such as a non-numeric version entry, ends the same way.
        /// </summary>
        private void RestoreFromRegistry()
        {
            String strRegSubKeyName = Form_Main.strRegKey + strAddRegKey;

            Microsoft.Win32.RegistryKey rkLocal = null;

            try
            {
                rkLocal = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(strRegSubKeyName);
                if (rkLocal != null)
                {
                    string[] strMain = (string[])rkLocal.GetValue(nameMain);
                    if (strMain != null)
                    {
                        // Exactly nine entries and a matching version are required; anything else
                        // is ignored.
                        if (strMain.Length == 9 &&
                            Convert.ToInt32(strMain[0]) == m_version)
                        {
                            // Index 1 starts the width and height pair, 3 and 6 start the two font
                            // triples, matching the positions written by SaveIntoRegistry.
                            ClientSize = Auxi_Convert.ToSize(strMain, 1);
                            fntSelected = Auxi_Convert.ToFont(strMain, 3);
                            fntLettersInCells = Auxi_Convert.ToFont(strMain, 6);

                            info = Info_Resizable.FromRegistry(this, mover, rkLocal, "Info");
                            btnClr_Body = Button_Drawing.FromRegistry(this, mover, rkLocal, "btnClr_Body", Auxi_Drawing.ButtonTop_Rainbow);

                            if (fntSelected == null || fntLettersInCells == null ||
                                info == null || btnClr_Body == null)
                            {
                                return;
                            }

                            // Recomputed from the restored fntSelected.
                            FontTitleDefault();

                            chboxNamesAll = CheckBox_GR.FromRegistry(this, mover, rkLocal, "chboxNamesAll");
                            // The draw callback is passed again, since a delegate cannot be read
                            // back from the registry.
                            cellsNames = Rectangle_CellsInView.FromRegistry(this, mover, rkLocal, "cellsNames", DrawCells_groupNames);
                            btnFont = Button_Drawing.FromRegistry(this, mover, rkLocal, "btnFont", Auxi_Drawing.ButtonTop_Letters);
                            btnClr_Names = Button_Drawing.FromRegistry(this, mover, rkLocal, "btnClr_Names", Auxi_Drawing.ButtonTop_Rainbow);

                            if (chboxNamesAll == null || cellsNames == null || btnFont == null || btnClr_Names == null)
                            {
                                return;
                            }

                            // The group needs its four delegates and comes after its elements,
                            // because its area delegate reads them.
                            groupNames = Group_ArbitraryElements.FromRegistry(this, mover, rkLocal, "groupNames", ElemsArea_groupNames, DrawElems_groupNames,
                                SynchroMove_groupNames, IntoMover_groupNames);
                            if (groupNames == null)
                            {
                                return;
                            }

                            chboxMarksAll = CheckBox_GR.FromRegistry(this, mover, rkLocal, "chboxMarksAll");
                            cellsMarks = Rectangle_CellsInView.FromRegistry(this, mover, rkLocal, "cellsMarks", DrawCells_groupMarks);
                            btnClr_Marks = Button_Drawing.FromRegistry(this, mover, rkLocal, "btnClr_Marks", Auxi_Drawing.ButtonTop_Rainbow);

                            if (chboxMarksAll == null || cellsMarks == null || btnClr_Marks == null)
                            {
                                return;
                            }

                            groupMarks = Group_ArbitraryElements.FromRegistry(this, mover, rkLocal, "groupMarks", ElemsArea_groupMarks, DrawElems_groupMarks,
                                SynchroMove_groupMarks, IntoMover_groupMarks);
                            if (groupMarks == null)
                            {
                                return;
                            }

                            chboxAxis = CheckBox_GR.FromRegistry(this, mover, rkLocal, "chboxAxis");
                            btnClr_Axis = Button_Drawing.FromRegistry(this, mover, rkLocal, "btnClr_Axis", Auxi_Drawing.ButtonTop_Rainbow);

                            if (chboxAxis == null || btnClr_Axis == null)
                            {
                                return;
                            }

                            groupAxis = Group_ArbitraryElements.FromRegistry(this, mover, rkLocal, "groupAxis", ElemsArea_groupAxis, DrawElems_groupAxis,
                                SynchroMove_groupAxis, IntoMover_groupAxis);
                            if (groupAxis == null)
                            {
                                return;
                            }

                            // Reached only when every object came back.
                            bRestored = true;
                        }
                    }
                }
            }
            catch
            {
            }
            finally
            {
                if (rkLocal != null) rkLocal.Close();
            }
        }

        #endregion

        #region Initialisation of the form controls

        /// <summary>
        /// Disposes the container holding the context menus, then the form itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Designer implementation of the Designer Support
        /// Do not modify contents by the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.menuOnGroup = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.miModify_Group = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.miDefaultView_Group = new System.Windows.Forms.ToolStripMenuItem();
            this.menuOnInfo = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.miModify_Info = new System.Windows.Forms.ToolStripMenuItem();
            this.menuOnEmpty = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.miFont = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.miDefaultView_Form = new System.Windows.Forms.ToolStripMenuItem();
            this.menuOnCheckBox = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.miModify_CheckBox = new System.Windows.Forms.ToolStripMenuItem();
            this.menuOnComment = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.miFont_CommentedControl = new System.Windows.Forms.ToolStripMenuItem();
            this.miColor_Comment = new System.Windows.Forms.ToolStripMenuItem();
            this.menuOnGroup.SuspendLayout();
            this.menuOnInfo.SuspendLayout();
            this.menuOnEmpty.SuspendLayout();
            this.menuOnCheckBox.SuspendLayout();
            this.menuOnComment.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuOnGroup
            // 
            this.menuOnGroup.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miModify_Group,
            this.toolStripSeparator1,
            this.miDefaultView_Group});
            this.menuOnGroup.Name = "menuOnGroup";
            this.menuOnGroup.ShowImageMargin = false;
            this.menuOnGroup.Size = new System.Drawing.Size(200, 54);
            // 
            // miModify_Group
            // 
            this.miModify_Group.Name = "miModify_Group";
            this.miModify_Group.Size = new System.Drawing.Size(199, 22);
            this.miModify_Group.Text = "Modify group...";
            this.miModify_Group.Click += new System.EventHandler(this.Click_miModify_Group);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(196, 6);
            // 
            // miDefaultView_Group
            // 
            this.miDefaultView_Group.Name = "miDefaultView_Group";
            this.miDefaultView_Group.Size = new System.Drawing.Size(199, 22);
            this.miDefaultView_Group.Text = "Default view (group)";
            this.miDefaultView_Group.Click += new System.EventHandler(this.Click_miDefaultView_Group);
            // 
            // menuOnInfo
            // 
            this.menuOnInfo.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miModify_Info});
            this.menuOnInfo.Name = "menuOnListView";
            this.menuOnInfo.ShowImageMargin = false;
            this.menuOnInfo.Size = new System.Drawing.Size(125, 26);
            // 
            // miModify_Info
            // 
            this.miModify_Info.Name = "miModify_Info";
            this.miModify_Info.Size = new System.Drawing.Size(124, 22);
            this.miModify_Info.Text = "Modify...";
            this.miModify_Info.Click += new System.EventHandler(this.Click_miModify_Info);
            // 
            // menuOnEmpty
            // 
            this.menuOnEmpty.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miFont,
            this.toolStripSeparator2,
            this.miDefaultView_Form});
            this.menuOnEmpty.Name = "menuOnEmpty";
            this.menuOnEmpty.ShowImageMargin = false;
            this.menuOnEmpty.Size = new System.Drawing.Size(194, 76);
            // 
            // miFont
            // 
            this.miFont.Name = "miFont";
            this.miFont.Size = new System.Drawing.Size(193, 22);
            this.miFont.Text = "Font...";
            this.miFont.Click += new System.EventHandler(this.Click_miFont);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(190, 6);
            // 
            // miDefaultView_Form
            // 
            this.miDefaultView_Form.Name = "miDefaultView_Form";
            this.miDefaultView_Form.Size = new System.Drawing.Size(193, 22);
            this.miDefaultView_Form.Text = "Default view (form)";
            this.miDefaultView_Form.Click += new System.EventHandler(this.Click_miDefaultView);
            // 
            // menuOnCheckBox
            // 
            this.menuOnCheckBox.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miModify_CheckBox});
            this.menuOnCheckBox.Name = "menuOnCheckBox";
            this.menuOnCheckBox.ShowImageMargin = false;
            this.menuOnCheckBox.Size = new System.Drawing.Size(125, 26);
            // 
            // miModify_CheckBox
            // 
            this.miModify_CheckBox.Name = "miModify_CheckBox";
            this.miModify_CheckBox.Size = new System.Drawing.Size(124, 22);
            this.miModify_CheckBox.Text = "Modify...";
            this.miModify_CheckBox.Click += new System.EventHandler(this.Click_miModify_CheckBox);
            // 
            // menuOnComment
            // 
            this.menuOnComment.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miFont_CommentedControl,
            this.miColor_Comment});
            this.menuOnComment.Name = "menuOnComment";
            this.menuOnComment.ShowImageMargin = false;
            this.menuOnComment.Size = new System.Drawing.Size(114, 48);
            // 
            // miFont_CommentedControl
            // 
            this.miFont_CommentedControl.Name = "miFont_CommentedControl";
            this.miFont_CommentedControl.Size = new System.Drawing.Size(113, 22);
            this.miFont_CommentedControl.Text = "Font...";
            this.miFont_CommentedControl.Click += new System.EventHandler(this.Click_miFont_Cmnt);
            // 
            // miColor_Comment
            // 
            this.miColor_Comment.Name = "miColor_Comment";
            this.miColor_Comment.Size = new System.Drawing.Size(113, 22);
            this.miColor_Comment.Text = "Color...";
            this.miColor_Comment.Click += new System.EventHandler(this.Click_miColor_Cmnt);
            // 
            // Form_Tuning_Lens_PlanoConcave
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(570, 441);
            this.DoubleBuffered = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form_Tuning_Lens_PlanoConcave";
            this.ShowIcon = false;
            this.Text = "Tuning plano concave lens";
            this.Load += new System.EventHandler(this.OnLoad);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnMouseUp);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.OnPaint);
            this.ContextMenuStripChanged += new System.EventHandler(this.OnContextMenuChanged);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDown);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnFormClosing);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnMouseMove);
            this.menuOnGroup.ResumeLayout(false);
            this.menuOnInfo.ResumeLayout(false);
            this.menuOnEmpty.ResumeLayout(false);
            this.menuOnCheckBox.ResumeLayout(false);
            this.menuOnComment.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Container owning the context menus created in InitializeComponent; disposed in Dispose.
        /// </summary>
        private IContainer components;

        /// <summary>
        /// Menus chosen in OnMouseUp by the type of object released: groups, info panel, empty
        /// space, checkboxes and comments.
        /// </summary>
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

        #endregion

        #endregion
    }
}
