/*
 * Runs a tuning window for a concave meniscus lens where the user chooses which point names and
 * marks (A, B, D, E) and whether the axis are shown, and picks their colors, the name font and the
 * body color. Every element is a movable graphical object kept in one Mover, arranged in three
 * groups plus a resizable info panel and a body color button. InitParams must link the lens before
 * the form loads, because OnLoad restores the layout from the registry, falls back to DefaultView,
 * syncs the checkboxes from the lens and fills the mover. Mouse down catches an object; mouse up
 * treats a short press as a click, writes to the lens and raises Changed. Closing unlinks the
 * lens, closes floating tuning forms and saves the layout.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using Microsoft.Win32;

using MoveGraphLibrary;

namespace GeometricOptics
{
    // Form with model parameters of the concave meniscus lens
    public class Form_Tuning_Lens_ConcaveMeniscus : Form // version with all parameters for new model
    {
        #region private constants
        // for registry
        private const string strAddRegKey = "Form_Tuning_Lens_ConcaveMeniscus";
        /// <summary>
        /// Registry value name for the nine-string main record (version, client size, two fonts)
        /// written by SaveIntoRegistry and checked by RestoreFromRegistry.
        /// </summary>
        private const string nameMain = "Main";
        #endregion

        #region private fields - Screen
        /// <summary>
        /// Screen point given to the constructor; OnLoad passes it to Auxi_Common.FormPosition to
        /// place the form once its size is known.
        /// </summary>
        Point ptMouseInit;      // initial position of mouse
        #endregion

        #region private fields - Main
        /// <summary>
        /// Backing multicast delegate for Changed; each handler that alters lensSrc invokes it
        /// after a null check, so with no subscribers nothing is called.
        /// </summary>
        EventHandler evChanged; // to run this handler after changing

        // lens which parameters are tuned
        Lens_ConcaveMeniscus lensSrc;

        // Graphical collection
        private Mover mover;
        /// <summary>
        /// Press position; OnMouseUp measures the drag distance from it, and OnContextMenuChanged
        /// opens menus at it.
        /// </summary>
        private Point ptMouse_Down;
        /// <summary>
        /// Release position; ChangeShownNames and ChangeShownMarks locate the clicked cell with it,
        /// and the Modify dialogs open at it.
        /// </summary>
        private Point ptMouse_Up;

        /// <summary>
        /// Main font for checkboxes, group titles, the body button comment and info; saved in the
        /// registry and replaced from the Font menu.
        /// </summary>
        private Font fntSelected;
        /// <summary>
        /// Bold italic group title font derived from fntSelected by FontTitleDefault, so it has to
        /// be rebuilt each time fntSelected changes.
        /// </summary>
        private Font fntTitleDefault;
        /// <summary>
        /// Last caught object of each kind, set in OnMouseDown; they keep their value after
        /// release, which lets the context menu handlers opened by a right click reach that object.
        /// </summary>
        private Button_GR btnPressed = null;
        private CheckBox_GR chboxPressed = null;
        private Group_ArbitraryElements groupPressed = null;
        /// <summary>
        /// Set when a cell strip is caught; OnMouseUp itself identifies the strip by the released
        /// object's ID.
        /// </summary>
        private Rectangle_CellsInView rectcellsPressed = null;
        /// <summary>
        /// Set only when a Comment_ToRectangle is caught; Click_miFont_Cmnt and Click_miColor_Cmnt
        /// work on it.
        /// </summary>
        private Comment_ToRectangle cmntPressed = null;
        // Group elements
        private Pen penAuxi = new Pen(Color.DarkGray);
        /// <summary>
        /// Group of the Names checkbox, cell strip, color button and font button.
        /// </summary>
        private Group_ArbitraryElements groupNames;
        /// <summary>
        /// Group of the Marks checkbox, cell strip and color button.
        /// </summary>
        private Group_ArbitraryElements groupMarks;
        /// <summary>
        /// Group of the axis checkbox and its color button.
        /// </summary>
        private Group_ArbitraryElements groupAxis;
        /// <summary>
        /// Fill behind cells; matches the form background so unselected cells blend in.
        /// </summary>
        private SolidBrush brushCell_Unselected;
        /// <summary>
        /// Fill for cells whose letter is currently shown on the lens.
        /// </summary>
        private SolidBrush brushCell_Selected;
        /// <summary>
        /// Font of the letters inside cells; saved separately in the registry and also replaced by
        /// the Font menu.
        /// </summary>
        Font fntLettersInCells;
        /// <summary>
        /// Letter color taken from the form's ForeColor in the constructor.
        /// </summary>
        Color clrLettersInCells;
        // Elements
        Button_Drawing btnClr_Body;
        /// <summary>
        /// Toggles all four names at once; its checked state is derived from the four lens flags.
        /// </summary>
        CheckBox_GR chboxNamesAll;
        /// <summary>
        /// One-row strip with one cell per letter in strNames; it paints itself through
        /// DrawCells_groupNames, which reads the lens at each paint.
        /// </summary>
        Rectangle_CellsInView cellsNames;
        /// <summary>
        /// Opens a font dialog for the lens point names.
        /// </summary>
        Button_Drawing btnFont;
        Button_Drawing btnClr_Names;
        /// <summary>
        /// Toggles all four marks at once; checked only while every mark is shown.
        /// </summary>
        CheckBox_GR chboxMarksAll;
        /// <summary>
        /// Cell strip for marks, painted through DrawCells_groupMarks.
        /// </summary>
        Rectangle_CellsInView cellsMarks;
        Button_Drawing btnClr_Marks;
        /// <summary>
        /// Mirrors lensSrc.ShowAxis and toggles it on click.
        /// </summary>
        CheckBox_GR chboxAxis;
        Button_Drawing btnClr_Axis;
        // buttons
        int nBtnSize = 30;
        // auxi
        string[] strNames = { "A", "B", "D", "E" };
        /// <summary>
        /// Letters drawn in the mark cells; index n matches cell n, and ChangeShownMarks maps the
        /// same indices to ShowMark_A, B, D and E.
        /// </summary>
        string[] strMarks = { "A", "B", "D", "E" };
        // Info
        string txtInfo = "Rectangle with letters is resizable \nby its right and bottom sides\nand by the bottom right corner.\n"
            + "Menu can be called anywhere except\nbuttons and rectangles with letters.";
        /// <summary>
        /// Resizable panel showing txtInfo; created by DefaultView or restored from the registry,
        /// and placed into the mover first by RenewMover.
        /// </summary>
        Info_Resizable info;

        // version of the data saved in Registry
        int m_version = 801;

        // flows of forms status  
        bool bAfterInit;   // 'true' after all initializations
        /// <summary>
        /// Set only at the very end of RestoreFromRegistry when every element came back; any early
        /// return or exception leaves it false so OnLoad builds the default view.
        /// </summary>
        bool bRestored = false; // 'true' after successfull restoring from Registry
        #endregion

        #region private fields - Main MenuStrip
        /// <summary>
        /// Container owning the context menus; Dispose releases it.
        /// </summary>
        private IContainer components;  // requared by designer.cs
        /// <summary>
        /// Menu for a right-clicked group; OnMouseUp assigns one of these menus to ContextMenuStrip
        /// and OnContextMenuChanged shows it.
        /// </summary>
        private ContextMenuStrip menuOnGroup;
        private ToolStripMenuItem miModify_Group;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem miDefaultView_Group;
        /// <summary>
        /// Menu for the info panel, offering its parameter dialog.
        /// </summary>
        private ContextMenuStrip menuOnInfo;
        private ToolStripMenuItem miModify_Info;
        /// <summary>
        /// Menu for a right click on an empty spot: form font and default view of the whole form.
        /// </summary>
        private ContextMenuStrip menuOnEmpty;
        private ToolStripMenuItem miFont;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem miDefaultView_Form;
        /// <summary>
        /// Menu for a right-clicked checkbox.
        /// </summary>
        private ContextMenuStrip menuOnCheckBox;
        private ToolStripMenuItem miModify_CheckBox;
        /// <summary>
        /// Menu for a right-clicked comment, offering its font and color.
        /// </summary>
        private ContextMenuStrip menuOnComment;
        private ToolStripMenuItem miFont_CommentedControl;
        private ToolStripMenuItem miColor_Comment;
        #endregion
        #region properties
        /// <summary>
        /// Raised after every change this form makes to lensSrc so subscribers can react; add and
        /// remove just forward to evChanged.
        /// </summary>
        public event EventHandler Changed  // initiated in Tune.cs, handled in everywhere
        {
            add { evChanged += value; }		// multicasting
            remove { evChanged -= value; }
        }
        #endregion
        #region constructor
        /// <summary>
        /// Creates the designer components, the Mover and the default fonts and brushes; the lens
        /// is attached later by InitParams, which has to run before the form is shown because
        /// OnLoad reads lensSrc.
        /// </summary>
        public Form_Tuning_Lens_ConcaveMeniscus(Point ptMouseScreen)
        {
            // Builds the context menus and hooks the form events before any other setup.
            InitializeComponent();

            // Only stored here; the form is positioned in OnLoad after the layout sets its size.
            ptMouseInit = ptMouseScreen;

            // Graphical collection
            mover = new Mover(this);

            // exemplars
            fntSelected = this.Font;
            // Depends on fntSelected, so it must follow the line above.
            FontTitleDefault(); 
            // Uses the form background color, so unselected cells look like empty form area.
            brushCell_Unselected = new SolidBrush(this.BackColor);
            brushCell_Selected = new SolidBrush(Color.LightGreen);
            fntLettersInCells = this.Font;
            clrLettersInCells = this.ForeColor;
        }
        /// <summary>
        /// Links the lens both ways: the form keeps the lens and the lens's TuningForm points back
        /// to the form; OnFormClosing sets that back-reference to null.
        /// </summary>
        public void InitParams(Lens_ConcaveMeniscus lens_src)  // initial setting params from the calling program
        {
            // initial link on exemplar
            lensSrc = lens_src;

            lensSrc.TuningForm = this; // make mutual reference
        }
        #endregion

        #region form and menu events handlers

        // Setting the form before showing
        private void OnLoad(object sender, EventArgs e)
        {
            // Tries to rebuild every element plus saved size and fonts; on failure bRestored stays
            // false.
            RestoreFromRegistry(); // restore all
            if (!bRestored)
            {
                // Fallback: creates all elements fresh, replacing any that a partial restore left
                // in the fields.
                DefaultView(); // set arranged locations of object lens_src
            }
            // Checkbox states come from lensSrc, not the registry, so they match the lens even
            // after a restore.
            UpdateFormView(); // set initial states of the controls in form

            // Elements must be in the mover before any mouse event, because OnMouseDown relies on
            // mover.Catch.
            RenewMover();

            // Set after the first RenewMover so that call skips Invalidate; later calls repaint.
            bAfterInit = true; // further all actions are handled in OnPaint()

            // set the form in right position
            this.Location = Auxi_Common.FormPosition(this, ptMouseInit,
                SystemInformation.PrimaryMonitorSize.Width * 3 / 4, SystemInformation.PrimaryMonitorSize.Height * 3 / 4, 0);
        }
        // Closing by Alt+F4 or by SystemMenu+Close
        private void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            // Breaks the back-reference first, then floating tuning forms are closed and the
            // layout is saved.
            lensSrc.TuningForm = null; // form lens_src will be invisible

            // close floating forms
            CloseTuningForms();
            
            // Saves on every closing, so the next opening restores this layout.
            SaveIntoRegistry();
        }

        /// <summary>
        /// Keeps the family of fntSelected, scales its size by 1.15 and makes it bold italic; for
        /// example, 8 pt gives a 9.2 pt title.
        /// </summary>
        private void FontTitleDefault()
        {
            // Creates a new Font object on each call and stores it in fntTitleDefault.
            fntTitleDefault = new Font(fntSelected.FontFamily, fntSelected.SizeInPoints * 1.15f,
                      FontStyle.Bold | FontStyle.Italic);
        }
        #endregion

        #region Building mover: default view, paring

        // update form view by source
        private void UpdateFormView()
        {
            // group Names
            UpdateBySource_groupNames();
            
            // group Marks
            UpdateBySource_groupMarks();

            // group Axis
            UpdateBySource_groupAxis();
        }

        // default view
        private void DefaultView()
        {
            // Guards Spaces and the element constructors against a missing font.
            if (fntSelected == null) { fntSelected = this.Font; }
            // Spacing values derived from the form and font, used for every gap below.
            Spaces spc = new Spaces(this, fntSelected);
            float xForm = spc.FormSideSpace;
            //
            DefaultView_groupNames(new PointF(xForm, 20)); // groupNames.RectAround can be used
            // After the group exists its location is reset so that its title, which stands above
            // the frame by TitleProminence, keeps the VerMin top gap.
            groupNames.Location = new PointF(xForm, spc.VerMin + groupNames.TitleProminence);
            // Marks group starts below the Names frame, with the same title allowance.
            DefaultView_groupMarks(new PointF(xForm, groupNames.Bottom + spc.VerMin + groupNames.TitleProminence));
            // Axis group sits beside the Names frame, aligned with its top.
            DefaultView_groupAxis(new PointF(groupNames.Right + spc.Hor_betweenFrames, groupNames.FrameArea.Top));
            //
            btnClr_Body = new Button_Drawing(this, mover, new RectangleF(chboxAxis.Left, 
                groupAxis.Bottom + nBtnSize, nBtnSize, nBtnSize), 
                new Delegate_DrawInRect(Auxi_Drawing.ButtonTop_Rainbow), "Body", fntSelected);
            // Fixed square of nBtnSize pixels; resizing is switched off.
            btnClr_Body.Resizing = Resizing.None;
            //
            info = new Info_Resizable(this, mover, new PointF(xForm, 
                groupMarks.Bottom + spc.Ver_betweenFrames), txtInfo, fntSelected, Color.LightYellow);
            //
            ClientSize = Size.Round(new SizeF(Math.Max(groupAxis.Right, info.Right) + spc.FormSideSpace, 
                                                        info.Bottom + spc.FormBtmSpace));
        }
        /// <summary>
        /// Builds the Names checkbox, cell strip and two buttons, then wraps them in a group whose
        /// delegates let it compute its frame, draw, move and register these elements; ends by
        /// syncing the checkbox from the lens.
        /// </summary>
        private void DefaultView_groupNames(PointF ptLT)
        {
            // Spacing values derived from the form and the current font.
            Spaces spc = new Spaces(this, fntSelected);
            //
            chboxNamesAll = new CheckBox_GR(this, mover, new PointF(ptLT.X + 10, ptLT.Y + 10), "All", fntSelected);
            //
            float width = 30, heght = 30;
            // One row and one column per letter, which gives four columns here.
            int rows = 1, colmns = strNames.Length;
            // Strip placed one VerMin gap below the checkbox; size 4 * 30 + 2 = 122 by 1 * 30 + 2
            // = 32, two pixels more each way than the cells.
            RectangleF cellsNamesArea = new RectangleF(chboxNamesAll.Left, chboxNamesAll.Bottom + spc.VerMin,
                                                colmns * width + 2, rows * heght + 2);
            // Cell count equals strNames.Length, so every letter gets its own 30 by 30 cell.
            cellsNames = new Rectangle_CellsInView(this, mover, cellsNamesArea,
                    strNames.Length, width, heght, new Delegate_Draw(DrawCells_groupNames));
            //
            btnClr_Names = new Button_Drawing(this, mover, new RectangleF(cellsNamesArea.Right + 20,
                                chboxNamesAll.Top, nBtnSize, nBtnSize), new Delegate_DrawInRect(Auxi_Drawing.ButtonTop_Rainbow));
            // Color button is 20 pixels right of the strip, level with the checkbox, and stays a
            // fixed square.
            btnClr_Names.Resizing = Resizing.None;
            //
            btnFont = new Button_Drawing(this, mover, new RectangleF(btnClr_Names.Left, btnClr_Names.Bottom + spc.VerMin,
                                nBtnSize, nBtnSize), new Delegate_DrawInRect(Auxi_Drawing.ButtonTop_Letters));
            // Font button directly under the color button, separated by VerMin.
            btnFont.Resizing = Resizing.None;

            // group
            groupNames = new Group_ArbitraryElements(this, mover, ptLT, new GroupParameters(this, fntTitleDefault), 
                        "Names", new Delegate_Bounds(ElemsArea_groupNames), new Delegate_Draw(DrawElems_groupNames), 
                        new Delegate_Move(SynchroMove_groupNames), new Delegate_IntoMover(IntoMover_groupNames));

            // update 
            UpdateBySource_groupNames();
        }
        /// <summary>
        /// The All checkbox is checked only when all four names are shown; hiding any one clears
        /// it. The cells need no update because DrawCells_groupNames reads the lens at paint time.
        /// </summary>
        private void UpdateBySource_groupNames()
        {
            // chboxNamesAll
            chboxNamesAll.Checked = lensSrc.ShowName_A && lensSrc.ShowName_B && lensSrc.ShowName_D && lensSrc.ShowName_E;
            //
            // cellsNames - used DrawCells_groupNames
        }
        //
        private void DefaultView_groupMarks(PointF ptLT)
        {
            // Same layout as the Names group, but without a font button.
            Spaces spc = new Spaces(this, fntSelected);
            //
            chboxMarksAll = new CheckBox_GR(this, mover, new PointF(ptLT.X + 10, ptLT.Y + 10),
                "All", fntSelected);
            //
            float width = 30, heght = 30;
            // Four columns of 30 by 30 cells, giving a 122 by 32 strip.
            int rows = 1, colmns = strMarks.Length;
            RectangleF cellsMarksArea = new RectangleF(chboxMarksAll.Left, chboxMarksAll.Bottom + spc.VerMin, 
                                                colmns * width + 2, rows * heght + 2);
            // Cell count comes from strMarks.Length.
            cellsMarks = new Rectangle_CellsInView(this, mover, cellsMarksArea, strMarks.Length,
                    width, heght, new Delegate_Draw(DrawCells_groupMarks));
            //
            btnClr_Marks = new Button_Drawing(this, mover, new RectangleF(cellsMarksArea.Right + 20, 
                                chboxMarksAll.Top, nBtnSize, nBtnSize),
                                new Delegate_DrawInRect(Auxi_Drawing.ButtonTop_Rainbow));
            // Fixed-size color button to the right of the marks strip.
            btnClr_Marks.Resizing = Resizing.None;

            // group
            groupMarks = new Group_ArbitraryElements(this, mover, ptLT, new GroupParameters(this, fntTitleDefault),
                        "Marks", new Delegate_Bounds(ElemsArea_groupMarks), new Delegate_Draw(DrawElems_groupMarks),
                        new Delegate_Move(SynchroMove_groupMarks), new Delegate_IntoMover(IntoMover_groupMarks));
            // Syncs the All checkbox from the lens once the group exists.
            UpdateBySource_groupMarks();
        }
        /// <summary>
        /// Checked only when all four marks are shown on the lens.
        /// </summary>
        private void UpdateBySource_groupMarks()
        {
            // chboxMarksAll
            chboxMarksAll.Checked = lensSrc.ShowMark_A && lensSrc.ShowMark_B && lensSrc.ShowMark_D && lensSrc.ShowMark_E;
            //
            // cellsMarks - used DrawCells_groupMarks
        }
        //
        private void DefaultView_groupAxis(PointF ptLT)
        {
            // Placed at ptLT itself, while the other groups indent their checkbox by 10 pixels.
            chboxAxis = new CheckBox_GR(this, mover, ptLT, "Show", fntSelected);
            //
            RectangleF rectAroundChb = chboxAxis.RectAround;
            // Button 20 pixels right of the checkbox, centred vertically: top is the checkbox
            // middle minus nBtnSize / 2, which is 15.
            btnClr_Axis = new Button_Drawing(this, mover, new RectangleF(rectAroundChb.Right + 20,
                Auxi_Geometry.Middle(rectAroundChb).Y - nBtnSize / 2, 
                nBtnSize, nBtnSize), new Delegate_DrawInRect(Auxi_Drawing.ButtonTop_Rainbow));
            // Fixed size like the other color buttons.
            btnClr_Axis.Resizing = Resizing.None;

            // group
            groupAxis = new Group_ArbitraryElements(this, mover, ptLT, new GroupParameters(this, fntTitleDefault),
                        "Axis", new Delegate_Bounds(ElemsArea_groupAxis), new Delegate_Draw(DrawElems_groupAxis),
                        new Delegate_Move(SynchroMove_groupAxis), new Delegate_IntoMover(IntoMover_groupAxis));
            //
            UpdateBySource_groupAxis();
        }
        /// <summary>
        /// Mirrors lensSrc.ShowAxis directly.
        /// </summary>
        private void UpdateBySource_groupAxis()
        {
            // chboxAxis
            chboxAxis.Checked = lensSrc.ShowAxis;
        }
        #endregion

        #region operations with groups and other elements

        /// <summary>
        /// Paints the Names strip from the current lens flags on each draw: background, green fill
        /// for shown letters, grid, sunken frame, letters. Fills come first so grid and letters
        /// stay visible on top.
        /// </summary>
        public void DrawCells_groupNames(Graphics grfx)
        {
            PointF ptLoc = cellsNames.Location;
            float w = cellsNames.CellWidth;
            float h = cellsNames.CellHeight;
            int rows = cellsNames.Rows;
            int columns = cellsNames.Columns;
            int minCells = cellsNames.MinCellsInView;
            // Covers the cells only, without the two extra pixels of Area.
            RectangleF rect = new RectangleF(ptLoc.X, ptLoc.Y, columns * w, rows * h);
            // Cell indices 0 to 3 below match A, B, D, E in strNames order.
            grfx.FillRectangle(brushCell_Unselected, rect);
            // occupied
            if (lensSrc.ShowName_A) { grfx.FillRectangle(brushCell_Selected, cellsNames.CellArea(0)); }
            if (lensSrc.ShowName_B) { grfx.FillRectangle(brushCell_Selected, cellsNames.CellArea(1)); }
            if (lensSrc.ShowName_D) { grfx.FillRectangle(brushCell_Selected, cellsNames.CellArea(2)); }
            if (lensSrc.ShowName_E) { grfx.FillRectangle(brushCell_Selected, cellsNames.CellArea(3)); }
            // grid
            float x, y;
            // Vertical lines at each column's right edge; with w = 30 and four columns they fall
            // at 30, 60, 90 and 120 pixels from the left.
            for (int d = 1; d <= columns; d++)
            {
                x = ptLoc.X + d * w;
                grfx.DrawLine(penAuxi, x, rect.Top, x, rect.Bottom);
            }
            // Horizontal lines at each row's bottom edge; one row gives a single line.
            for (int d = 1; d <= rows; d++)
            {
                y = ptLoc.Y + d * h;
                grfx.DrawLine(penAuxi, rect.Left, y, rect.Right, y);
            }
            // Sunken frame around the whole Area, rounded to whole pixels.
            ControlPaint.DrawBorder3D(grfx, Rectangle.Round(cellsNames.Area), Border3DStyle.Sunken); // frame
            // text in cells
            for (int n = 0; n < minCells; n++)
            {
                // Letters are written into the first MinCellsInView cells; strNames has four
                // entries, so this needs that count to be no more than four.
                Auxi_Drawing.Text(grfx, strNames[n], fntLettersInCells, 0, clrLettersInCells,
                                        Auxi_Geometry.Middle(cellsNames.CellArea(n)), TextBasis.M);
            }
        }
        /// <summary>
        /// Same painting as the Names strip, driven by the ShowMark flags and strMarks.
        /// </summary>
        public void DrawCells_groupMarks(Graphics grfx)
        {
            PointF ptLoc = cellsMarks.Location;
            float w = cellsMarks.CellWidth;
            float h = cellsMarks.CellHeight;
            int rows = cellsMarks.Rows;
            int columns = cellsMarks.Columns;
            int minCells = cellsMarks.MinCellsInView;
            // Background area spans only the cells, as for names.
            RectangleF rect = new RectangleF(ptLoc.X, ptLoc.Y, columns * w, rows * h);
            grfx.FillRectangle(brushCell_Unselected, rect);
            // occupied
            if (lensSrc.ShowMark_A) { grfx.FillRectangle(brushCell_Selected, cellsMarks.CellArea(0)); }
            if (lensSrc.ShowMark_B) { grfx.FillRectangle(brushCell_Selected, cellsMarks.CellArea(1)); }
            if (lensSrc.ShowMark_D) { grfx.FillRectangle(brushCell_Selected, cellsMarks.CellArea(2)); }
            if (lensSrc.ShowMark_E) { grfx.FillRectangle(brushCell_Selected, cellsMarks.CellArea(3)); }
            // grid
            float x, y;
            // Grid lines at the right edge of each column.
            for (int d = 1; d <= columns; d++)
            {
                x = ptLoc.X + d * w;
                grfx.DrawLine(penAuxi, x, rect.Top, x, rect.Bottom);
            }
            for (int d = 1; d <= rows; d++)
            {
                y = ptLoc.Y + d * h;
                grfx.DrawLine(penAuxi, rect.Left, y, rect.Right, y);
            }
            // Frame drawn around the whole marks Area.
            ControlPaint.DrawBorder3D(grfx, Rectangle.Round(cellsMarks.Area), Border3DStyle.Sunken); // frame
            // text in cells
            for (int n = 0; n < minCells; n++)
            {
                // Centred letter in each counted cell.
                Auxi_Drawing.Text(grfx, strMarks[n], fntLettersInCells, 0, clrLettersInCells,
                                        Auxi_Geometry.Middle(cellsMarks.CellArea(n)), TextBasis.M);
            }
        }
        //
        // Group Names
        private RectangleF ElemsArea_groupNames()
        {
            // Frame area is the union of every element's RectAround; an element added to this
            // group must also be added to the move, draw and mover delegates below.
            RectangleF rtFrame = chboxNamesAll.RectAround;
            rtFrame = RectangleF.Union(rtFrame, cellsNames.RectAround);
            rtFrame = RectangleF.Union(rtFrame, btnClr_Names.RectAround);
            rtFrame = RectangleF.Union(rtFrame, btnFont.RectAround);
            return rtFrame;
        }
        /// <summary>
        /// Moves every element by the same offset so they follow the group frame.
        /// </summary>
        private void SynchroMove_groupNames(int dx, int dy)
        {
            chboxNamesAll.Move(dx, dy);
            cellsNames.Move(dx, dy);
            btnClr_Names.Move(dx, dy);
            btnFont.Move(dx, dy);
        }
        /// <summary>
        /// Draws the elements; the group calls this through its draw delegate.
        /// </summary>
        private void DrawElems_groupNames(Graphics grfx)
        {
            chboxNamesAll.Draw(grfx);
            cellsNames.Draw(grfx);
            btnClr_Names.Draw(grfx);
            btnFont.Draw(grfx);
        }
        /// <summary>
        /// Inserts the group and then each element at the same index iPos; this call order sets
        /// their relative order in the mover.
        /// </summary>
        private void IntoMover_groupNames(Mover mv, int iPos)
        {
            mv.Insert(iPos, groupNames);
            //
            chboxNamesAll.IntoMover(mv, iPos);
            cellsNames.IntoMover(mv, iPos);
            btnClr_Names.IntoMover(mv, iPos);
            btnFont.IntoMover(mv, iPos);
        }
        //
        // Group Marks
        private RectangleF ElemsArea_groupMarks()
        {
            // Marks group has three elements, so the union covers three rectangles.
            RectangleF rtFrame = chboxMarksAll.RectAround;
            rtFrame = RectangleF.Union(rtFrame, cellsMarks.RectAround);
            rtFrame = RectangleF.Union(rtFrame, btnClr_Marks.RectAround);
            return rtFrame;
        }
        /// <summary>
        /// Moves the three Marks elements together.
        /// </summary>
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
        /// <summary>
        /// Group then its three elements, all at iPos.
        /// </summary>
        private void IntoMover_groupMarks(Mover mv, int iPos)
        {
            mv.Insert(iPos, groupMarks);
            //
            chboxMarksAll.IntoMover(mv, iPos);
            cellsMarks.IntoMover(mv, iPos);
            btnClr_Marks.IntoMover(mv, iPos);
        }
        //
        // Group Axis
        private RectangleF ElemsArea_groupAxis()
        {
            // Axis frame covers only the checkbox and its button.
            RectangleF rtFrame = chboxAxis.RectAround;
            rtFrame = RectangleF.Union(rtFrame, btnClr_Axis.RectAround);
            return rtFrame;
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
        /// <summary>
        /// Group then its two elements, all at iPos.
        /// </summary>
        private void IntoMover_groupAxis(Mover mv, int iPos)
        {
            mv.Insert(iPos, groupAxis);
            //
            chboxAxis.IntoMover(mv, iPos);
            btnClr_Axis.IntoMover(mv, iPos);
        }
        #endregion

        // Renew mover
        private void RenewMover()
        {
            // Clears and re-inserts every element; needed whenever elements are recreated (default
            // view, font change), because new objects are not in the mover until inserted.
            mover.Clear();

            // to mover
            info.IntoMover(mover, 0);
            // All inserts use index 0, so the order of these calls sets the order in the mover.
            groupNames.IntoMover(mover, 0);
            groupMarks.IntoMover(mover, 0);
            groupAxis.IntoMover(mover, 0);
            btnClr_Body.IntoMover(mover, 0);

            // Skips the repaint during OnLoad, before the form is shown.
            if (bAfterInit) { Invalidate(); }
        }

        #region mouse events handlers

        /// <summary>
        /// Draws info, the three groups (each draws its elements through its delegate) and the body
        /// button; later drawings cover earlier ones.
        /// </summary>
        private void OnPaint(object sender, PaintEventArgs e)
        {
            Graphics gr = e.Graphics;

            // graphical objects
            info.Draw(gr);

            groupNames.Draw(gr);
            groupMarks.Draw(gr);
            groupAxis.Draw(gr);

            btnClr_Body.Draw(gr);
        }
        /// <summary>
        /// Asks the mover for the object under the cursor, stores it in the field for its kind and
        /// passes the press on with the caught node.
        /// </summary>
        private void OnMouseDown(object sender, MouseEventArgs e)
        {
            ptMouse_Down = e.Location;
            // Records the press point first, so OnMouseUp can compare it even when nothing is
            // caught.
            if (mover.Catch(e.Location, e.Button))
            {
                GraphicalObject obj_caught = mover.CaughtSource;
                int node_caught = mover.CaughtNode;
                //
                if (obj_caught is Group_ArbitraryElements)
                {
                    groupPressed = obj_caught as Group_ArbitraryElements;
                    groupPressed.Press(e.Location, e.Button, node_caught);
                }
                else if (obj_caught is Rectangle_CellsInView)
                {
                    rectcellsPressed = obj_caught as Rectangle_CellsInView;
                    rectcellsPressed.Press(e.Location, e.Button, node_caught);
                }
                else if (obj_caught is CheckBox_GR)
                {
                    chboxPressed = obj_caught as CheckBox_GR;
                    chboxPressed.Press(e.Location, e.Button, node_caught);
                }
                else if (obj_caught is Button_GR)  
                {
                    btnPressed = obj_caught as Button_GR;
                    // Only buttons repaint immediately, showing the pressed state before release.
                    btnPressed.Press(e.Location, e.Button, node_caught); Invalidate();
                }
                else if (obj_caught is Comment_ToRectangle)
                {
                    cmntPressed = obj_caught as Comment_ToRectangle;
                    cmntPressed.Press(e.Location, e.Button, node_caught);
                }
                else if (obj_caught is Info_Resizable)
                {
                    info.Press(e.Location, e.Button, node_caught);
                }
            }
            // Cleared on each press so that OnMouseUp can assign a menu again;
            // ContextMenuStripChanged is raised only when the value changes, so reassigning the
            // same menu would not show it otherwise.
            ContextMenuStrip = null;
        }
        /// <summary>
        /// A release within 3 pixels of the press counts as a click; a longer move was a drag and
        /// nothing else happens except for buttons. Left clicks act on buttons, checkboxes and cell
        /// strips; right clicks choose a context menu.
        /// </summary>
        private void OnMouseUp(object sender, MouseEventArgs e)
        {
            ptMouse_Up = e.Location;
            // Example: press at (10,10) and release at (12,12) gives about 2.83, a click; release
            // at (14,10) gives 4, a drag.
            double L = Auxi_Geometry.Distance(ptMouse_Down, ptMouse_Up);

            int iObject, node;
            // Release reports the released object and node; false means the press did not catch
            // anything.
            if (mover.Release(out iObject, out node))
            {
                GraphicalObject obj_released = mover.ReleasedSource;
                long ID = obj_released.ID;
                if (e.Button == MouseButtons.Left)
                {
                    // Uses btnPressed from the press; button releases run this branch whether or
                    // not the mouse moved.
                    if ((obj_released is Button_GR) && btnPressed.Enabled)
                    {
                        // Interrelation objects
                        if ((node == Button_GR.Node_Body) && L <= 3)
                        {
                            if (ID == btnFont.ID) { ChangeFont_PointNames(); }
                            else if (ID == btnClr_Names.ID) { ChangeColor_PointNames(); }
                            else if (ID == btnClr_Marks.ID) { ChangeColor_PointMarks(); }
                            else if (ID == btnClr_Axis.ID) { ChangeColor_Axis(); }
                            else if (ID == btnClr_Body.ID) { ChangeColor_Body(); }
                        }
                        // extra operation
                        btnPressed.Pressed = false; // deflate button     
                        //
                        if (evChanged != null) { evChanged(this, new EventArgs()); }
                        // After every button release Changed is raised and the mover is rebuilt.
                        RenewMover();
                    }
                    else if ((obj_released is CheckBox_GR) && L <= 3)
                    {
                        // The chained assignments below toggle the checkbox and write the same
                        // value to the lens; the cells pick it up at the next paint.
                        if (ID == chboxNamesAll.ID)
                        {
                            lensSrc.ShowNames_All = chboxNamesAll.Checked = !chboxNamesAll.Checked;
                        }
                        else if (ID == chboxMarksAll.ID)
                        {
                            lensSrc.ShowMarks_All = chboxMarksAll.Checked = !chboxMarksAll.Checked;
                        }
                        else if (ID == chboxAxis.ID)
                        {
                            lensSrc.ShowAxis = chboxAxis.Checked = !chboxAxis.Checked;
                        }
                        //
                        if (evChanged != null) { evChanged(this, new EventArgs()); }
                        // Repaints the cells, which now reflect the new lens flags.
                        Invalidate();
                    }
                    else if ((obj_released is Rectangle_CellsInView) && L <= 3)
                    {
                        // Any strip other than cellsNames is treated as the marks strip.
                        if (ID == cellsNames.ID) { ChangeShownNames(); }
                        else { ChangeShownMarks(); }
                    }
                }
                else if ((e.Button == MouseButtons.Right) && (L <= 3))
                {
                    // Buttons and cell strips get no menu on right click.
                    if (obj_released is Group_ArbitraryElements) { ContextMenuStrip = menuOnGroup; }
                    else if (obj_released is CheckBox_GR) { ContextMenuStrip = menuOnCheckBox; }
                    else if (obj_released is Comment_ToRectangle) { ContextMenuStrip = menuOnComment; }
                    else if (obj_released is Info_Resizable) { ContextMenuStrip = menuOnInfo; }
                }
            }
            else
            {
                // A right click off every object opens the form-wide menu.
                if (e.Button == MouseButtons.Right && (L <= 3)) { ContextMenuStrip = menuOnEmpty; }
            }
        }
        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            // Repaints only when the mover actually moved or resized something.
            if (mover.Move(e.Location)) { Invalidate(); }
        }
        #endregion

        #region methods to own and other operations

        /// <summary>
        /// Lets each group recompute its frame after elements changed.
        /// </summary>
        private void GroupsUpdate()
        {
            groupNames.Update();
            groupMarks.Update();
            groupAxis.Update();
        }

        
        /// <summary>
        /// Raised when OnMouseUp assigns a menu; shows it at the press point after closing any open
        /// tuning forms. The null set in OnMouseDown also raises it and is skipped here.
        /// </summary>
        private void OnContextMenuChanged(object sender, EventArgs e)
        {
            if (ContextMenuStrip != null)
            {
                CloseTuningForms();
                //
                ContextMenuStrip.Show(PointToScreen(ptMouse_Down));
            }
        }
        // close floating forms by end of work with parent form - info, checkboxes, groups
        private void CloseTuningForms()
        {
            // Each object closes its own floating tuning form, if one is open.
            info.CloseTuningForm();
            //
            chboxNamesAll.CloseTuningForm();
            chboxMarksAll.CloseTuningForm();
            chboxAxis.CloseTuningForm();
            //
            groupNames.CloseTuningForm();
            groupMarks.CloseTuningForm();
            groupAxis.CloseTuningForm();
        }
        /// <summary>
        /// Callback given to the parameter dialogs; groups re-fit their frames, then the form
        /// repaints.
        /// </summary>
        private void ParamsChanged(object sender, EventArgs ea)
        {
            GroupsUpdate();

            Invalidate();
        }
        //
        private void ChangeShownNames()
        {
            // OccupiedCell gives the index of the cell under the release point; a negative value
            // means no cell and nothing changes.
            int n = cellsNames.OccupiedCell(ptMouse_Up);
            if (n >= 0)
            {
                // Indices 0 to 3 map to A, B, D, E, as in strNames.
                switch (n)
                {
                    case 0: lensSrc.ShowName_A = !lensSrc.ShowName_A; break;
                    case 1: lensSrc.ShowName_B = !lensSrc.ShowName_B; break;
                    case 2: lensSrc.ShowName_D = !lensSrc.ShowName_D; break;
                    case 3: lensSrc.ShowName_E = !lensSrc.ShowName_E; break;
                }
                // update
                if (evChanged != null) { evChanged(this, new EventArgs()); }
                // Re-derives the All checkbox: with all names shown, hiding D unchecks it.
                UpdateBySource_groupNames();
                Invalidate();
            }
        }
        private void ChangeShownMarks()
        {
            // Same cell lookup on the marks strip, using the release point.
            int n = cellsMarks.OccupiedCell(ptMouse_Up);
            if (n >= 0)
            {
                switch (n)
                {
                    case 0: lensSrc.ShowMark_A = !lensSrc.ShowMark_A; break;
                    case 1: lensSrc.ShowMark_B = !lensSrc.ShowMark_B; break;
                    case 2: lensSrc.ShowMark_D = !lensSrc.ShowMark_D; break;
                    case 3: lensSrc.ShowMark_E = !lensSrc.ShowMark_E; break;
                }
                // update
                if (evChanged != null) { evChanged(this, new EventArgs()); }
                // Re-derives the marks All checkbox after the toggle.
                UpdateBySource_groupMarks();
                Invalidate();
            }
        }
        //
        private void ChangeColor_PointNames()
        {
            // build dialog
            ColorDialog clrdlg = new ColorDialog();
            // Dialog starts at the current color; Cancel changes nothing and raises nothing.
            clrdlg.Color = lensSrc.Color_PointNames;
            if (clrdlg.ShowDialog() == DialogResult.OK)
            {
                lensSrc.Color_PointNames = clrdlg.Color;
                // update other forms
                if (evChanged != null) { evChanged(this, new EventArgs()); }
            }
        }
        private void ChangeColor_PointMarks()
        {
            // build dialog
            ColorDialog clrdlg = new ColorDialog();
            // Starts at the current mark color; only OK writes to the lens.
            clrdlg.Color = lensSrc.Color_PointMarks;
            if (clrdlg.ShowDialog() == DialogResult.OK)
            {
                lensSrc.Color_PointMarks = clrdlg.Color;
                // update other forms
                if (evChanged != null) { evChanged(this, new EventArgs()); }
            }
        }
        //
        private void ChangeColor_Axis()
        {
            // build dialog
            ColorDialog clrdlg = new ColorDialog();
            // Starts at the current axis color; only OK writes to the lens.
            clrdlg.Color = lensSrc.Color_Axis;
            if (clrdlg.ShowDialog() == DialogResult.OK)
            {
                lensSrc.Color_Axis = clrdlg.Color;
                // update other forms
                if (evChanged != null) { evChanged(this, new EventArgs()); }
            }
        }
        //
        private void ChangeColor_Body()
        {
            // build dialog
            ColorDialog clrdlg = new ColorDialog();
            // Starts at the current body color; only OK writes to the lens.
            clrdlg.Color = lensSrc.Color;
            if (clrdlg.ShowDialog() == DialogResult.OK)
            {
                lensSrc.Color = clrdlg.Color;
                // update other forms
                if (evChanged != null) { evChanged(this, new EventArgs()); }
            }
        }
        // 
        private void ChangeFont_PointNames()
        {
            // build dialog
            FontDialog fntdlg = new FontDialog();
            // Starts at the current name font; only OK writes to the lens and raises Changed.
            fntdlg.Font = lensSrc.Font_PointNames;
            if (fntdlg.ShowDialog() == DialogResult.OK)
            {
                lensSrc.Font_PointNames = fntdlg.Font;
                // update other forms
                if (evChanged != null) { evChanged(this, new EventArgs()); }
            }
        }
        #endregion

        #region ContextMenu
        /// <summary>
        /// Opens the dialog of the last group pressed; that menu appears only after a right click
        /// on a group, which OnMouseDown records first. ParamsChanged is called back on changes.
        /// </summary>
        private void Click_miModify_Group(object sender, EventArgs e)
        {
            groupPressed.ParametersDialog(this, new EventHandler(ParamsChanged), PointToScreen(ptMouse_Up));
        }
        private void Click_miDefaultView_Group(object sender, EventArgs e)
        {
            // Rebuilds only the pressed group at its current location; the final else covers the
            // Axis group.
            long id = groupPressed.ID;
            PointF ptLoc = groupPressed.Location;
            //
            if (id == groupNames.ID) { DefaultView_groupNames(ptLoc); }
            else if (id == groupMarks.ID) { DefaultView_groupMarks(ptLoc); }
            else { DefaultView_groupAxis(ptLoc); }

            // New elements replaced the old ones, so the mover must be refilled.
            RenewMover();
        }
        /// <summary>
        /// Dialog for the last checkbox pressed, called back through ParamsChanged.
        /// </summary>
        private void Click_miModify_CheckBox(object sender, EventArgs e)
        {
            chboxPressed.ParametersDialog(this, new EventHandler(ParamsChanged), PointToScreen(ptMouse_Up));
        }
        /// <summary>
        /// Changes the font of the last comment pressed, then refills the mover.
        /// </summary>
        private void Click_miFont_Cmnt(object sender, EventArgs e)
        {
            FontDialog fntdlg = new FontDialog();
            fntdlg.Font = cmntPressed.Font;
            if (fntdlg.ShowDialog() == DialogResult.OK)
            {
                cmntPressed.Font = fntdlg.Font;

                RenewMover();
            }
        }
        /// <summary>
        /// Changes the color of the last comment pressed; only a repaint is needed.
        /// </summary>
        private void Click_miColor_Cmnt(object sender, EventArgs e)
        {
            ColorDialog clrdlg = new ColorDialog();
            clrdlg.Color = cmntPressed.Color;
            if (clrdlg.ShowDialog() == DialogResult.OK)
            {
                cmntPressed.Color = clrdlg.Color;

                Invalidate();
            }
        }


        /// <summary>
        /// Dialog for the info panel, called back through ParamsChanged.
        /// </summary>
        private void Click_miModify_Info(object sender, EventArgs e)
        {
            info.ParametersDialog(this, new EventHandler(ParamsChanged), PointToScreen(ptMouse_Up));
        }
        /// <summary>
        /// Applies a new main font across the form: the title font is recomputed, the cell letters
        /// follow, every element takes the font, groups re-fit their frames and the mover is
        /// refilled.
        /// </summary>
        private void Click_miFont(object sender, EventArgs e)
        {
            FontDialog fntdlg = new FontDialog();
            fntdlg.Font = fntSelected;
            if (fntdlg.ShowDialog() == DialogResult.OK)
            {
                fntSelected = fntdlg.Font;
                // Must follow the assignment above, since the title font is derived from
                // fntSelected.
                FontTitleDefault(); // dependence from fntSelected
                fntLettersInCells = fntdlg.Font;

                btnClr_Body.Comment.Font = fntSelected;  // comment was updated itself but not 'btnClr_Body' 

                chboxNamesAll.Font = fntSelected;
                groupNames.TitleFont = fntSelected;
                // Re-fits the group frame to the resized checkbox and title.
                groupNames.Update();
                chboxMarksAll.Font = fntSelected;
                groupMarks.TitleFont = fntSelected;
                groupMarks.Update();
                chboxAxis.Font = fntSelected;
                groupAxis.TitleFont = fntSelected;
                groupAxis.Update();

                // Info panel takes the same font.
                info.Font = fntSelected;
                
                RenewMover();
            }
        }
        /// <summary>
        /// Rebuilds the whole layout from scratch, discarding current positions, then refills the
        /// mover.
        /// </summary>
        private void Click_miDefaultView(object sender, EventArgs e)
        {
            DefaultView();

            RenewMover();
        }
        #endregion //private MenuStrip methods

        #region registry
        /// <summary>
        /// Writes the layout under the current-user key Form_Main.strRegKey plus strAddRegKey: one
        /// nine-string main record and one value per element. Exceptions are swallowed, and the key
        /// is closed in finally.
        /// </summary>
        private void SaveIntoRegistry()
        {
            string strRegKeyThisForm = Form_Main.strRegKey + strAddRegKey;
            RegistryKey rk = null;
            try
            {
                rk = Registry.CurrentUser.CreateSubKey(strRegKeyThisForm);
                if (rk != null)
                {
                    // main values
                    string[] strsMainValues = {
                        m_version.ToString(), 
                        this.ClientSize.Width.ToString(), 
                        this.ClientSize.Height.ToString(), 
                        fntSelected.Name.ToString(), 
                        fntSelected.SizeInPoints.ToString(),
                        ((int)fntSelected.Style).ToString(),
                        fntLettersInCells.Name.ToString(),
                        fntLettersInCells.SizeInPoints.ToString(),
                        ((int)fntLettersInCells.Style).ToString()
                    };
                    // Array order must match the indices RestoreFromRegistry reads: 0 version, 1
                    // and 2 size, 3 to 5 main font, 6 to 8 letter font.
                    rk.SetValue(nameMain, strsMainValues, RegistryValueKind.MultiString);

                    // 
                    info.IntoRegistry(rk, "Info");
                    //
                    btnClr_Body.IntoRegistry(rk, "btnClr_Body");
                    // Value names here must match those used by RestoreFromRegistry.
                    chboxNamesAll.IntoRegistry(rk, "chboxNamesAll");
                    cellsNames.IntoRegistry(rk, "cellsNames");
                    btnFont.IntoRegistry(rk, "btnFont");
                    btnClr_Names.IntoRegistry(rk, "btnClr_Names");
                    groupNames.IntoRegistry(rk, "groupNames");
                    chboxMarksAll.IntoRegistry(rk, "chboxMarksAll");
                    cellsMarks.IntoRegistry(rk, "cellsMarks");
                    btnClr_Marks.IntoRegistry(rk, "btnClr_Marks");
                    groupMarks.IntoRegistry(rk, "groupMarks");
                    chboxAxis.IntoRegistry(rk, "chboxAxis");
                    btnClr_Axis.IntoRegistry(rk, "btnClr_Axis");
                    groupAxis.IntoRegistry(rk, "groupAxis");
                    //
                }
            }
            catch { }
            finally
            {
                if (rk != null) { rk.Close(); }
            }
        }
        /// <summary>
        /// Restores in stages, checking each for null and returning early with bRestored false;
        /// fields set before a failure stay assigned until DefaultView replaces them. An exception
        /// has the same effect.
        /// </summary>
        private void RestoreFromRegistry()
        {
            string strRegKeyThisForm = Form_Main.strRegKey + strAddRegKey;
            RegistryKey rk = null;
            try
            {
                rk = Registry.CurrentUser.OpenSubKey(strRegKeyThisForm);
                if (rk != null)
                {
                    // main values
                    string[] strsMainValues = (string[])rk.GetValue(nameMain);
                    // Accepted only with exactly nine strings and version 801; a record with
                    // another version is ignored and the default view is built.
                    if (strsMainValues != null && strsMainValues.Length == 9
                                && Convert.ToInt32(strsMainValues[0]) == m_version)
                    {
                        // Size from indices 1 and 2; fonts read from indices 3 and 6, three
                        // strings each.
                        this.ClientSize = Auxi_Convert.ToSize(strsMainValues, 1);
                        fntSelected = Auxi_Convert.ToFont(strsMainValues, 3);
                        fntLettersInCells = Auxi_Convert.ToFont(strsMainValues, 6);

                        // info (1st as early exit as fail)
                        info = Info_Resizable.FromRegistry(this, mover, rk, "Info");

                        // others groups
                        btnClr_Body = Button_Drawing.FromRegistry(this, mover, rk, "btnClr_Body", 
                                                            new Delegate_DrawInRect(Auxi_Drawing.ButtonTop_Rainbow));
                        // exit if error
                        if (fntSelected == null || fntLettersInCells == null || info == null || btnClr_Body == null) { return; }

                        // restore and init other fields
                        FontTitleDefault(); // depends by new fntSelected

                        // Elements are restored before their group, since the group's delegates
                        // refer to these fields.
                        chboxNamesAll = CheckBox_GR.FromRegistry(this, mover, rk, "chboxNamesAll");
                        cellsNames = Rectangle_CellsInView.FromRegistry(this, mover, rk, "cellsNames", 
                                                                            new Delegate_Draw(DrawCells_groupNames));
                        btnFont = Button_Drawing.FromRegistry(this, mover, rk, "btnFont",
                                                                    new Delegate_DrawInRect(Auxi_Drawing.ButtonTop_Letters));
                        btnClr_Names = Button_Drawing.FromRegistry(this, mover, rk, "btnClr_Names", 
                                                                    new Delegate_DrawInRect(Auxi_Drawing.ButtonTop_Rainbow));
                        // exit if error
                        if (chboxNamesAll == null || cellsNames == null || btnFont == null || btnClr_Names == null) { return; }
                        //
                        groupNames = Group_ArbitraryElements.FromRegistry(this, mover, rk, "groupNames",
                                        new Delegate_Bounds(ElemsArea_groupNames), new Delegate_Draw(DrawElems_groupNames),
                                        new Delegate_Move(SynchroMove_groupNames), new Delegate_IntoMover(IntoMover_groupNames));
                        // exit if error
                        if (groupNames == null) { return; }

                        //
                        chboxMarksAll = CheckBox_GR.FromRegistry(this, mover, rk, "chboxMarksAll");
                        cellsMarks = Rectangle_CellsInView.FromRegistry(this, mover, rk, "cellsMarks", 
                                                                            new Delegate_Draw(DrawCells_groupMarks));
                        btnClr_Marks = Button_Drawing.FromRegistry(this, mover, rk, "btnClr_Marks", 
                                                                    new Delegate_DrawInRect(Auxi_Drawing.ButtonTop_Rainbow));
                        // exit if error
                        if (chboxMarksAll == null || cellsMarks == null || btnClr_Marks == null) { return; }
                        //
                        groupMarks = Group_ArbitraryElements.FromRegistry(this, mover, rk, "groupMarks",
                                        new Delegate_Bounds(ElemsArea_groupMarks), new Delegate_Draw(DrawElems_groupMarks),
                                        new Delegate_Move(SynchroMove_groupMarks), new Delegate_IntoMover(IntoMover_groupMarks));
                        // exit if error
                        if (groupMarks == null) { return; }

                        //
                        chboxAxis = CheckBox_GR.FromRegistry(this, mover, rk, "chboxAxis");
                        btnClr_Axis = Button_Drawing.FromRegistry(this, mover, rk, "btnClr_Axis", 
                                                                        new Delegate_DrawInRect(Auxi_Drawing.ButtonTop_Rainbow));
                        // exit if error
                        if (chboxAxis == null || btnClr_Axis == null) { return; }
                        //
                        groupAxis = Group_ArbitraryElements.FromRegistry(this, mover, rk, "groupAxis",
                                        new Delegate_Bounds(ElemsArea_groupAxis), new Delegate_Draw(DrawElems_groupAxis),
                                        new Delegate_Move(SynchroMove_groupAxis), new Delegate_IntoMover(IntoMover_groupAxis));
                        // exit if error
                        if (groupAxis == null) { return; }

                        // all of moved objects was restored
                        bRestored = true; 
                    }
                }
            }
            catch { }
            finally
            {
                // Key closed whether restoring succeeded or not.
                if (rk != null) { rk.Close(); }
            }
        }
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Releases the designer container, which holds the context menus.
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
        /// Creates the five context menus and wires their clicks, then sets the form's size and
        /// flags and hooks Load, Paint, mouse, closing and ContextMenuStripChanged events.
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
            this.miModify_Info.Size = new System.Drawing.Size(127, 22);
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
            this.menuOnEmpty.Size = new System.Drawing.Size(194, 54);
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
            this.menuOnComment.Size = new System.Drawing.Size(128, 70);
            // 
            // miFont_CommentedControl
            // 
            this.miFont_CommentedControl.Name = "miFont_CommentedControl";
            this.miFont_CommentedControl.Size = new System.Drawing.Size(127, 22);
            this.miFont_CommentedControl.Text = "Font...";
            this.miFont_CommentedControl.Click += new System.EventHandler(this.Click_miFont_Cmnt);
            // 
            // miColor_Comment
            // 
            this.miColor_Comment.Name = "miColor_Comment";
            this.miColor_Comment.Size = new System.Drawing.Size(127, 22);
            this.miColor_Comment.Text = "Color...";
            this.miColor_Comment.Click += new System.EventHandler(this.Click_miColor_Cmnt);
            // 
            // Form_Tuning_Lens_ConcaveMeniscus
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(419, 456);
            this.DoubleBuffered = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = strAddRegKey;
            this.ShowIcon = false;
            this.Text = "Tuning concave meniscus lens";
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
        #endregion

    }
}
