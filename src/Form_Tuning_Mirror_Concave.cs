/*
 * Provides a modeless tuning form for a concave mirror: it builds movable on-screen elements (a
 * thickness trackbar, colour and font buttons, check boxes, two 3×3 letter grids and an info box),
 * sorts them into four groups and registers all of them with a Mover. Mouse events go through the
 * Mover; clicks toggle display flags, open colour or font dialogs or move the thickness slider.
 * Each change is written straight into mirrorSrc and raises Changed so the owner can redraw. The
 * order of calls matters: the constructor, then InitParams, then OnLoad, which restores the layout
 * from the registry or builds the default one, syncs the controls with the mirror and fills the
 * Mover. Closing detaches the form from the mirror and saves the layout to the registry.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;

using MoveGraphLibrary;

namespace GeometricOptics
{
    /// <summary>
    /// Tuning concave mirror.
    /// </summary>
    public partial class Form_Tuning_Mirror_Concave : Form
    {
        /// <summary>
        /// Appended to Form_Main.strRegKey to form the per-user subkey read by RestoreFromRegistry
        /// and written by SaveIntoRegistry.
        /// </summary>
        private const string strAddRegKey = "Form_Tuning_Mirror_Concave";
        /// <summary>
        /// Name of the multi-string registry value that holds the nine main entries: version,
        /// client size, and the two fonts.
        /// </summary>
        private const string nameMain = "Main";

        /// <summary>
        /// version of the view data saved in the registry
        /// </summary>
        private int m_version = 801;

        /// <summary>
        /// position of mouse when this form was opened, in screen coordinate system
        /// </summary>
        private Point ptMouseInit;

        /// <summary>
        /// the parameters of the mirror are changed, so that the drawing needs updating
        /// </summary>
        public event EventHandler Changed;

        /// <summary>
        /// source mirror with tuning
        /// </summary>
        private Mirror_Concave mirrorSrc;

        // instruments for independent moving of elements

        /// <summary>
        /// mover for independent moving of elements in this Form
        /// </summary>
        private Mover mover;

        /// <summary>
        /// position of last mouse click, when button was pressed
        /// </summary>
        private Point ptMouse_Down;

        /// <summary>
        /// position of last mouse click, when button was released
        /// </summary>
        private Point ptMouse_Up;

        // groups of elements that can be moved each within itself dependently

        /// <summary>
        /// group that has been pressed last
        /// </summary>
        private Group_ArbitraryElements groupPressed;

        /// <summary>
        /// cell rectangle that has been pressed last
        /// </summary>
        private Rectangle_CellsInView rectcellsPressed;

        /// <summary>
        /// check-box that has been pressed last
        /// </summary>
        private CheckBox_GR chboxPressed;

        /// <summary>
        /// button that has been pressed last
        /// </summary>
        private Button_GR btnPressed;

        /// <summary>
        /// comment that has been pressed last
        /// </summary>
        private Comment_ToRectangle cmntPressed;

        /// <summary>
        /// the current font in all elements
        /// </summary>
        private Font fntSelected;

        /// <summary>
        /// the current font for all group titles
        /// </summary>
        private Font fntTitleDefault;

        /// <summary>
        /// default thickness range
        /// </summary>
        private double minThickness = Mirror_Concave.MinimumThickness;

        /// <summary>
        /// Upper end of the thickness range; the trackbar coefficient in [0, 1] maps linearly onto
        /// [minThickness, maxThickness], so a range of 2 to 12 with coefficient 0.5 gives a
        /// thickness of 7.
        /// </summary>
        private double maxThickness = Mirror_Concave.MaximumThickness;

        // groups

        private Group_ArbitraryElements groupBody;
        /// <summary>
        /// Group of the auxiliary-lines colour button and the three line check boxes (axis, lines
        /// to ends, chord).
        /// </summary>
        private Group_ArbitraryElements groupAuxiLines;
        /// <summary>
        /// Group of the "All" names check box, the names cell grid and the colour and font buttons
        /// for point names.
        /// </summary>
        private Group_ArbitraryElements groupNames;
        /// <summary>
        /// Group of the "All" marks check box, the marks cell grid and the colour button for point
        /// marks.
        /// </summary>
        private Group_ArbitraryElements groupMarks;

        /// <summary>
        /// Pen for the internal grid lines of both cell areas; the outer edge of each area is drawn
        /// separately as a sunken 3D border.
        /// </summary>
        private Pen penAuxi = new Pen(Color.DarkGray);

        /// <summary>
        /// color brush of an unselected cell; is constant
        /// (as well as color brush of a selected cell)
        /// </summary>
        private SolidBrush brushCell_Unselected;

        /// <summary>
        /// color brush of a selected cell; is constant
        /// </summary>
        private SolidBrush brushCell_Selected;

        /// <summary>
        /// string names of point names
        /// </summary>
        private string[] strNames =
            new string[] {
                "A", "B", "C", "E", "F", "G", "H", "M", "N" };

        /// <summary>
        /// string names of point marks
        /// </summary>
        private string[] strMarks =
            new string[] {
                "A", "B", "C", "E", "F", "G", "H", "M", "N" };

        /// <summary>
        /// font of letters, by which points are named
        /// </summary>
        private Font fntLettersInCells;

        /// <summary>
        /// color of letters, by which points are named
        /// </summary>
        private Color clrLettersInCells;

        // some elements

        /// <summary>
        /// sets thickness of a mirror
        /// </summary>
        private Trackbar_GR trackbar;

        /// <summary>
        /// Opens a colour dialog for the mirror body colour; it sits to the left of the trackbar.
        /// </summary>
        private Button_Drawing btnClr_Body;
        /// <summary>
        /// Opens a colour dialog for the reflective side; it is the one button with a text comment,
        /// which Click_miFont reaches through its Comment property.
        /// </summary>
        private Button_Drawing btnClr_ReflectiveSide;

        /// <summary>
        /// Enabled only while at least one of the axis, lines-to-ends or chord flags is on, because
        /// it has nothing to colour otherwise.
        /// </summary>
        private Button_Drawing btnClr_AuxiLines;
        private CheckBox_GR chboxAxis;
        private CheckBox_GR chbox_LinesToEnds;
        private CheckBox_GR chbox_Chord;
        
        /// <summary>
        /// Reflects whether all nine name flags are on; clicking it sets the mirror's all-names
        /// flag.
        /// </summary>
        private CheckBox_GR chboxNamesAll;
        /// <summary>
        /// Nine clickable cells whose index 0..8 maps to the letters A, B, C, E, F, G, H, M, N in
        /// strNames and to the matching ShowName flags.
        /// </summary>
        private Rectangle_CellsInView cellsNames;
        /// <summary>
        /// Opens a font dialog for the point-name font of the mirror, drawn with a letters face
        /// rather than a rainbow.
        /// </summary>
        private Button_Drawing btnFont;
        private Button_Drawing btnClr_Names;

        /// <summary>
        /// Reflects whether all nine mark flags are on; clicking it sets the mirror's all-marks
        /// flag.
        /// </summary>
        private CheckBox_GR chboxMarksAll;
        /// <summary>
        /// Nine clickable cells whose indices map to the ShowMark flags in the same letter order as
        /// strMarks.
        /// </summary>
        private Rectangle_CellsInView cellsMarks;
        /// <summary>
        /// Opens a colour dialog for the point-mark colour of the mirror.
        /// </summary>
        private Button_Drawing btnClr_Marks;

        /// <summary>
        /// the mode of sagitta changing: symmetrically about M, or free
        /// </summary>
        private CheckBox_GR chbox_SDC;

        /// <summary>
        /// information
        /// </summary>
        private Info_Resizable info;
        /// <summary>
        /// information about this instrument, when the form was loaded
        /// </summary>
        private string txtInfo =
          "Trackbar is resizable by its left and right sides." +
          "\nRectangle with letters is resizable by its right" +
          "\nand bottom sides and by the bottom right corner." +
          "\nMenu can be called anywhere except buttons," +
          "\ntrackbar, and rectangles with letters.";

        /// <summary>
        /// Side, in pixels, of every square colour or font button; every Button_Drawing here is
        /// also made non-resizable.
        /// </summary>
        private int nBtnSize = 30;

        /// <summary>
        /// Stays false until OnLoad finishes, so RenewMover skips Invalidate during the first
        /// layout, when the form is not yet shown.
        /// </summary>
        private bool bAfterInit;
        /// <summary>
        /// true, if system registry was successfully read
        /// </summary>
        private bool bRestored;

        #region ------------ creation ---------------

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="ptMouseScreen"> position of mouse, when the form was opened, in screen coordinate system </param>
        public Form_Tuning_Mirror_Concave(Point ptMouseScreen)
        {
            // Creates the context menus and wires the event handlers before any movable element
            // exists.
            InitializeComponent();

            // Kept until OnLoad, where it decides where the form appears on screen.
            ptMouseInit = ptMouseScreen;

            // The Mover must exist first because every element constructor and every FromRegistry
            // call receives it.
            mover = new Mover(this);

            // The form's own font is the starting font for all element texts; a registry restore
            // may replace it later.
            fntSelected = Font;
            // Must follow fntSelected because the title font is derived from it.
            FontTitleDefault();
            // The unselected cell brush equals the form background, so cells whose flag is off
            // look blank apart from grid lines and letters.
            brushCell_Unselected = new SolidBrush(BackColor);
            brushCell_Selected = new SolidBrush(Color.LightGreen);
            // Grid letters start with the form font and colour; the font-change handler and the
            // registry restore may replace the font.
            fntLettersInCells = Font;
            clrLettersInCells = ForeColor;
        }

        /// <summary>
        /// filling in parameters of the form on the basis of a source object
        /// </summary>
        /// <param name="mirror_src"> source mirror </param>
        public void InitParams(Mirror_Concave mirror_src)
        {
            // Must be called before the form is shown, since OnLoad, DefaultView and every
            // UpdateBySource method read mirrorSrc.
            mirrorSrc = mirror_src;
            // A two-way link: the mirror keeps a reference to this form until OnFormClosing sets
            // it back to null.
            mirrorSrc.TuningForm = this;
        }

        #endregion

        #region ------ verification of contact -------

        /// <summary>
        /// Runs once: restore or build the layout, sync with the mirror, register the elements with
        /// the Mover and place the form.
        /// </summary>
        private void OnLoad(object sender, EventArgs e)
        {
            // bRestored becomes true only if every element was read; a partial read may have
            // already replaced some fields.
            RestoreFromRegistry();
            if (!bRestored)
            {
                // Rebuilds every element and group from scratch, replacing any objects left by an
                // incomplete restore.
                DefaultView();
            }
            // Runs after either path so check states come from the current mirror rather than from
            // values stored in the registry.
            UpdateFormView();
            // Must follow element creation because it registers the current objects with the
            // Mover.
            RenewMover();

            // Set only after the first RenewMover, so later calls to RenewMover also repaint.
            bAfterInit = true;

            // Positions the form relative to the mouse point captured in the constructor, passing
            // three quarters of the primary monitor size as limits.
            Location = Auxi_Common.FormPosition(this, ptMouseInit,
                SystemInformation.PrimaryMonitorSize.Width * 3/4,
                SystemInformation.PrimaryMonitorSize.Height * 3/4);
        }

        /// <summary>
        /// form is closing
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            // Breaks the mirror's link back to this form before the form goes away.
            mirrorSrc.TuningForm = null;
            // Closes any parameter dialogs opened from the context menus so none outlives this
            // form.
            CloseTuningForms();
            // Saves the current layout, fonts and element states so the next OnLoad can restore
            // them.
            SaveIntoRegistry();
        }

        /// <summary>
        /// Derives the group title font from fntSelected: same family, 1.15 times the size, bold
        /// italic, so a 10-point selected font gives an 11.5-point title.
        /// </summary>
        private void FontTitleDefault()
        {
            fntTitleDefault = new Font(
                fntSelected.FontFamily,
                fntSelected.SizeInPoints * 1.15f, FontStyle.Bold | FontStyle.Italic);
        }

        /// <summary>
        /// update the position of controls, in conformity with the source mirror settings
        /// </summary>
        private void UpdateFormView()
        {
            // Brings every group's controls into line with the mirror; the body group only resets
            // the trackbar position.
            UpdateBySource_groupBody();
            UpdateBySource_groupAuxiLines();
            UpdateBySource_groupNames();
            UpdateBySource_groupMarks();

            // chbox_SDC exists after either a restore or a default build, so it can always be
            // synced here.
            chbox_SDC.Checked = mirrorSrc.SagittaDirectChange;
        }

        /// <summary>
        /// default view of the entire form
        /// </summary>
        private void DefaultView()
        {
            // Guards the case where the font is still null when this is reached from OnLoad after
            // a failed restore.
            if (fntSelected == null)
            {
                fntSelected = Font;
            }

            // Spacing values come from the form and current font, so the layout scales with the
            // chosen font.
            Spaces space = new Spaces(this, fntSelected);
            // Every left-column element starts at the standard side margin.
            float xLeft = space.FormSideSpace;
            // position of the group at the top left of the form
            DefaultView_groupBody(new PointF(xLeft, 30));

            // updating for the exact title height
            float yDown = space.VerMin + groupBody.TitleProminence;
            // The body group is built at a provisional y of 30, then moved so its title, which
            // rises above the frame by TitleProminence, clears the top margin.
            groupBody.Location = new PointF(xLeft, yDown);

            // The auxiliary-lines group goes below the body group, separated by the same vertical
            // offset used at the top.
            DefaultView_groupAuxiLines(
                new PointF(xLeft,
                groupBody.Bottom + yDown));

            // The names group starts to the right of whichever left-column group is wider and is
            // aligned with the top of the body frame.
            DefaultView_groupNames(
                new PointF(Math.Max(groupBody.Right, groupAuxiLines.Right) +
                space.Hor_betweenFrames,
                groupBody.FrameArea.Top));

            // The marks group follows the names group to the right, with matching frame tops.
            DefaultView_groupMarks(
                new PointF(groupNames.Right + space.Hor_betweenFrames,
                groupNames.FrameArea.Top));

            // The sagitta check box goes under the lower of the two right-hand groups.
            float yUp = Math.Max(groupNames.Bottom, groupMarks.Bottom);

            // Left-aligned with the names "All" check box, and placed below the right-hand groups.
            chbox_SDC = new CheckBox_GR(this, mover,
                new PointF(chboxNamesAll.Left, yUp + space.Ver_betweenFrames),
                "Sagitta direct change" + "\n" + "(by point M)", fntSelected);
            // The check box Location is not its top edge; adding the gap between Location.Y and
            // RectAround.Top puts the top of the surrounding rectangle exactly one gap below yUp.
            chbox_SDC.Location = new PointF(
                chbox_SDC.Left,
                yUp + space.Ver_betweenFrames +
                (chbox_SDC.Location.Y - chbox_SDC.RectAround.Top));
        
            // The info box spans from the left margin below whichever is lower, the auxiliary
            // group or the sagitta check box.
            info = new Info_Resizable(this, mover,
                new PointF(xLeft,
                Math.Max(groupAuxiLines.Bottom, chbox_SDC.Bottom) + space.Ver_betweenFrames),
                txtInfo, fntSelected, Color.LightYellow);

            // The client area is sized to cover the rightmost and the lowest elements plus the
            // side and bottom margins.
            ClientSize = Size.Round(new SizeF(
                Math.Max(Math.Max(groupMarks.Right, chbox_SDC.Right), info.Right) + space.FormSideSpace,
                info.Bottom + space.FormBtmSpace));
        }

        #region ------ group of body parameters ------

        /// <summary>
        /// Builds the trackbar and the two colour buttons, then wraps them in a group;
        /// Click_miDefaultView_Group calls it with the group's current location to rebuild the
        /// group in place.
        /// </summary>
        private void DefaultView_groupBody(PointF ptLT)
        {
            Spaces space = new Spaces(this, fntSelected);

            float xLeft;
            float yUp;

            // A 40-pixel offset leaves room for the colour buttons placed to the left of the
            // trackbar.
            xLeft = ptLT.X + 40;

            // trackbar for selection of mirror Thickness
            yUp = ptLT.Y + 30;

            // Inverse of the OnMouseMove mapping: with a range of 2 to 12 and thickness 4.5, the
            // coefficient is 2.5 / 10 = 0.25.
            double coeff = (mirrorSrc.Thickness - minThickness) / (maxThickness - minThickness);
            trackbar = new Trackbar_GR(this, mover, Side.Top,
                        new PointF(xLeft, yUp), 120, coeff);

            // Five tick marks across the slider range.
            trackbar.TicksNumber = 5;
            Auxi_Geometry.String_Measure(this, "Thickness", fntSelected);
            // Labels at coefficient 0 and 1 show the range ends with no decimals, and the label at
            // 0.5 names the value being set.
            trackbar.AddComment(0, 6, TextBasis.N, minThickness.ToString("F0"), fntSelected, 0, ForeColor);
            trackbar.AddComment(1, 6, TextBasis.N, maxThickness.ToString("F0"), fntSelected, 0, ForeColor);
            trackbar.AddComment(
                0.5, 6, TextBasis.N, "Thickness", fntSelected, 0, ForeColor);
            // The body colour button sits one button width plus 20 pixels left of the trackbar's
            // full outline, level with its top.
            xLeft = trackbar.RectAround.Left - (nBtnSize + 20);
            btnClr_Body = new Button_Drawing(this, mover,
                new RectangleF(xLeft,
                    trackbar.RectAround.Top, nBtnSize, nBtnSize),
                Auxi_Drawing.ButtonTop_Rainbow);
            // Fixed size keeps the button a 30-pixel square whatever the user does.
            btnClr_Body.Resizing = Resizing.None;
      
            // Placed under the body button, at the trackbar's lower edge plus the minimum vertical
            // gap.
            btnClr_ReflectiveSide = new Button_Drawing(this, mover,
                new RectangleF(btnClr_Body.Left,
                trackbar.RectAround.Bottom + space.VerMin, nBtnSize, nBtnSize),
                Auxi_Drawing.ButtonTop_Rainbow, "Reflective side", fntSelected);
            btnClr_ReflectiveSide.Resizing = Resizing.None;
   
            // The four delegates let the group compute its frame from its members, draw them, move
            // them together and register them with the Mover.
            groupBody = new Group_ArbitraryElements(this, mover, ptLT,
                new GroupParameters(this, fntTitleDefault), "Body",
                ElemsArea_groupBody, DrawElems_groupBody, SynchroMove_groupBody, IntoMover_groupBody);

            // Puts the new trackbar at the mirror's current thickness.
            UpdateBySource_groupBody();
        }

        /// <summary>
        /// update positions by source mirror
        /// </summary>
        private void UpdateBySource_groupBody()
        {
            // Recomputes the slider position from the mirror thickness, using the same linear
            // mapping as at creation.
            trackbar.Coefficient = (mirrorSrc.Thickness - minThickness) / (maxThickness - minThickness);
        }

        #endregion

        #region ------ auxiliary lines ------
 
        /// <summary>
        /// Builds the auxiliary-lines colour button and the three check boxes beside it, then wraps
        /// them in a group.
        /// </summary>
        private void DefaultView_groupAuxiLines(PointF ptLT)
        {
            Spaces space = new Spaces(this, fntSelected);

            float xLeft;
            float yUp;

            xLeft = ptLT.X + 10;

            // button for setting the color of auxiliary lines
            yUp = ptLT.Y + 10;
            btnClr_AuxiLines = new Button_Drawing(this, mover,
                new RectangleF(xLeft, yUp, nBtnSize, nBtnSize),
                Auxi_Drawing.ButtonTop_Rainbow);
            btnClr_AuxiLines.Resizing = Resizing.None;

            // Check boxes form a column 20 pixels right of the colour button, the first one
            // aligned with its top.
            xLeft = btnClr_AuxiLines.Right + 20;
            chboxAxis = new CheckBox_GR(this, mover,
                new PointF(xLeft, btnClr_AuxiLines.Top), "Axis", fntSelected);

            // Each following check box goes one check-box height plus the minimum gap below the
            // previous one's location.
            chbox_LinesToEnds = new CheckBox_GR(this, mover,
                new PointF(xLeft, chboxAxis.Location.Y + chboxAxis.Height + space.VerMin),
                "Lines to ends", fntSelected);

            chbox_Chord = new CheckBox_GR(this, mover,
                new PointF(xLeft, chbox_LinesToEnds.Location.Y + chbox_LinesToEnds.Height + space.VerMin),
                "Chord", fntSelected);

            // Groups are built after their members because the area delegate reads the members'
            // rectangles.
            groupAuxiLines = new Group_ArbitraryElements(this, mover, ptLT,
                new GroupParameters(this, fntTitleDefault), "Auxiliary lines",
                ElemsArea_groupAuxiLines, DrawElems_groupAuxiLines, SynchroMove_groupAuxiLines, IntoMover_groupAuxiLines);

            UpdateBySource_groupAuxiLines();
        }
        private void UpdateBySource_groupAuxiLines()
        {
            chboxAxis.Checked = mirrorSrc.ShowAxis;
            chbox_LinesToEnds.Checked = mirrorSrc.Show_LinesToEnds;
            chbox_Chord.Checked = mirrorSrc.Show_Chord;

            // Same rule used after each check-box toggle in OnMouseUp: the colour button works
            // only while some auxiliary line is visible.
            btnClr_AuxiLines.Enabled = mirrorSrc.ShowAxis || mirrorSrc.Show_LinesToEnds || mirrorSrc.Show_Chord;
        }
         #endregion

        #region ------ group of parameters for displaying letters in points ------

        /// <summary>
        /// Builds the names "All" check box, a 3×3 grid of letter cells and the colour and font
        /// buttons, then wraps them in a group.
        /// </summary>
        private void DefaultView_groupNames(PointF ptLT)
        {
            Spaces space = new Spaces(this, fntSelected);

            float xLeft;
            float yUp;

            xLeft = ptLT.X + 10;
       
            yUp = ptLT.Y + 10;
            chboxNamesAll = new CheckBox_GR(this, mover,
                new PointF(xLeft, yUp), "All", fntSelected);

            // position of the table of all flags for displaying letters in points
            float cellWidth = 30;
            // Cells are 30 by 30 pixels; the Rectangle_CellsInView is given these sizes and the
            // number of letters.
            float cellHeight = 30;
            // Three rows by three columns give exactly nine cells for the nine letters in
            // strNames.
            int rows = 3;
            int cols = 3;
            // Two extra pixels in each direction leave room for the border: 3 × 30 + 2 = 92 by 92
            // for the starting area.
            RectangleF rect = new RectangleF(
                chboxNamesAll.Left, chboxNamesAll.Bottom + space.VerMin,
                (float)cols * cellWidth + 2, (float)rows * cellHeight + 2);
            // cell area must be redrawn when resizing area: auxiliary lines should be drawn
            cellsNames = new Rectangle_CellsInView(this, mover,
                rect, strNames.Length, cellWidth, cellHeight,
                new Delegate_Draw(DrawCells_groupNames));
   
            // Buttons sit 20 pixels right of the cell area, the colour button level with the check
            // box.
            xLeft = rect.Right + 20;
         
            btnClr_Names = new Button_Drawing(this, mover,
                new RectangleF(xLeft, chboxNamesAll.Top, nBtnSize, nBtnSize),
                Auxi_Drawing.ButtonTop_Rainbow);
            btnClr_Names.Resizing = Resizing.None;
          
            // The font button is placed under the colour button, one minimum gap lower.
            btnFont = new Button_Drawing(this, mover,
                new RectangleF(btnClr_Names.Left, btnClr_Names.Bottom + space.VerMin, nBtnSize, nBtnSize),
                Auxi_Drawing.ButtonTop_Letters);
            btnFont.Resizing = Resizing.None;
           
            groupNames = new Group_ArbitraryElements(this, mover, ptLT,
                new GroupParameters(this, fntTitleDefault), "Point names",
                ElemsArea_groupNames, DrawElems_groupNames, SynchroMove_groupNames, IntoMover_groupNames);

            UpdateBySource_groupNames();
        }
        /// <summary>
        /// update positions by source mirror
        /// </summary>
        private void UpdateBySource_groupNames()
        {
            // "All" is checked only when every one of the nine name flags is on; any single false
            // flag clears it.
            chboxNamesAll.Checked =
                mirrorSrc.ShowName_A &&
                mirrorSrc.ShowName_B &&
                mirrorSrc.ShowName_C &&
                mirrorSrc.ShowName_G &&
                mirrorSrc.ShowName_E &&
                mirrorSrc.ShowName_F &&
                mirrorSrc.ShowName_H &&
                mirrorSrc.ShowName_M &&
                mirrorSrc.ShowName_N;
        }

        #endregion

        #region ------ group of parameters for displaying marks of points ------

        /// <summary>
        /// Same pattern as the names group but with a single colour button and the mark flags.
        /// </summary>
        private void DefaultView_groupMarks(PointF ptLT)
        {
            Spaces space = new Spaces(this, fntSelected);

            float xLeft;
            float yUp;

            xLeft = ptLT.X + 10;

            yUp = ptLT.Y + 10;
            chboxMarksAll = new CheckBox_GR(this, mover,
                new PointF(xLeft, yUp), "All", fntSelected);

            // position of the table of all flags for displaying marks of points
            float cellWidth = 30;
            float cellHeight = 30;
            int rows = 3;
            int cols = 3;
            // Same 92-by-92 starting area as the names grid, under the marks "All" check box.
            RectangleF rect = new RectangleF(
                chboxMarksAll.Left, chboxMarksAll.Bottom + space.VerMin,
                (float)cols * cellWidth + 2, (float)rows * cellHeight + 2);
             cellsMarks = new Rectangle_CellsInView(this, mover,
                rect, strMarks.Length, cellWidth, cellHeight,
                new Delegate_Draw(DrawCells_groupMarks));
   
            xLeft = rect.Right + 20;
          
            btnClr_Marks = new Button_Drawing(this, mover,
                new RectangleF(xLeft, chboxMarksAll.Top, nBtnSize, nBtnSize),
                Auxi_Drawing.ButtonTop_Rainbow);
            btnClr_Marks.Resizing = Resizing.None;
           
            groupMarks = new Group_ArbitraryElements(this, mover, ptLT,
                new GroupParameters(this, fntTitleDefault), "Point marks",
                ElemsArea_groupMarks, DrawElems_groupMarks, SynchroMove_groupMarks, IntoMover_groupMarks);

            UpdateBySource_groupMarks();
        }
        /// <summary>
        /// update positions by source mirror
        /// </summary>
        private void UpdateBySource_groupMarks()
        {
            // "All" is checked only when every one of the nine mark flags is on.
            chboxMarksAll.Checked =
                mirrorSrc.ShowMark_A &&
                mirrorSrc.ShowMark_B &&
                mirrorSrc.ShowMark_C &&
                mirrorSrc.ShowMark_G &&
                mirrorSrc.ShowMark_E &&
                mirrorSrc.ShowMark_F &&
                mirrorSrc.ShowMark_H &&
                mirrorSrc.ShowMark_M &&
                mirrorSrc.ShowMark_N;
        }

        /// <summary>
        /// delegate for drawing cells area of the group with names of points
        /// </summary>
        /// <param name="grfx"> draw environment </param>
        public void DrawCells_groupNames(Graphics grfx)
        {
            // Paints in a fixed order: background, highlights for active flags, grid lines, sunken
            // border, then letters; painting the fills later would cover the lines and letters.
            PointF areaLT = cellsNames.Location;
            float cellWidth = cellsNames.CellWidth;
            float cellHeight = cellsNames.CellHeight;
            int rows = cellsNames.Rows;
            int cols = cellsNames.Columns;
            // Bounds the letter loop; each drawn index i both reads strNames[i] and names cell i,
            // so letters follow the same order as the flag checks below.
            int minCellQuantity = cellsNames.MinCellsInView;
            // cells are located below the check-box "All"
            RectangleF areaAll = new RectangleF(areaLT.X, areaLT.Y,
                (float)cols * cellWidth, (float)rows * cellHeight);
            // background of the cells
            grfx.FillRectangle(brushCell_Unselected, areaAll);

            // Cell 0 is A, 1 is B, 2 is C, 3 is E, 4 is F, 5 is G, 6 is H, 7 is M and 8 is N, the
            // same order ChangeShownNames uses to toggle flags.
            if (mirrorSrc.ShowName_A)
            {
                grfx.FillRectangle(brushCell_Selected, cellsNames.CellArea(0));
            }
            if (mirrorSrc.ShowName_B)
            {
                grfx.FillRectangle(brushCell_Selected, cellsNames.CellArea(1));
            }
            if (mirrorSrc.ShowName_C)
            {
                grfx.FillRectangle(brushCell_Selected, cellsNames.CellArea(2));
            }
            if (mirrorSrc.ShowName_E)
            {
                grfx.FillRectangle(brushCell_Selected, cellsNames.CellArea(3));
            }
            if (mirrorSrc.ShowName_F)
            {
                grfx.FillRectangle(brushCell_Selected, cellsNames.CellArea(4));
            }
            if (mirrorSrc.ShowName_G)
            {
                grfx.FillRectangle(brushCell_Selected, cellsNames.CellArea(5));
            }
            if (mirrorSrc.ShowName_H)
            {
                grfx.FillRectangle(brushCell_Selected, cellsNames.CellArea(6));
            }
            if (mirrorSrc.ShowName_M)
            {
                grfx.FillRectangle(brushCell_Selected, cellsNames.CellArea(7));
            }
            if (mirrorSrc.ShowName_N)
            {
                grfx.FillRectangle(brushCell_Selected, cellsNames.CellArea(8));
            }

            // cell grid
            float xv = 0;
            // Starts at 1 because the left edge is covered by the border; with cellWidth 30 and 3
            // columns, lines fall at left+30, +60 and +90.
            for (int i = 1; i <= cols; i++)
            {
                xv = areaLT.X + i * cellWidth;
                grfx.DrawLine(penAuxi, xv, areaAll.Top, xv, areaAll.Bottom);
            }
            float yh = 0;
            // Horizontal lines follow the same rule, one at the bottom of each row.
            for (int i = 1; i <= rows; i++)
            {
                yh = areaLT.Y + i * cellHeight;
                grfx.DrawLine(penAuxi, areaAll.Left, yh, areaAll.Right, yh);
            }

            // frame
            ControlPaint.DrawBorder3D(grfx, Rectangle.Round(cellsNames.Area),
                Border3DStyle.Sunken);
            // letters in cells
            for (int i = 0; i < minCellQuantity; i++)
            {
                // Each letter is centred in its cell with the shared letters font and colour.
                Auxi_Drawing.Text(grfx,
                    strNames[i], fntLettersInCells, 0, clrLettersInCells,
                    Auxi_Geometry.Middle(cellsNames.CellArea(i)), TextBasis.M);
            }
        }

        /// <summary>
        /// delegate for drawing cells area of the group with flags of points
        /// </summary>
        /// <param name="grfx"> draw environment </param>
        public void DrawCells_groupMarks(Graphics grfx)
        {
            // Same layout and paint order as the names grid, but highlights follow the ShowMark
            // flags.
            PointF areaLT = cellsMarks.Location;
            float cellWidth = cellsMarks.CellWidth;
            float cellHeight = cellsMarks.CellHeight;
            int rows = cellsMarks.Rows;
            int cols = cellsMarks.Columns;
            int minCellQuantity = cellsMarks.MinCellsInView;

            // cells are located below the check-box "All"
            RectangleF areaAll = new RectangleF(areaLT.X, areaLT.Y,
                (float)cols * cellWidth, (float)rows * cellHeight);
            // background of the cells
            grfx.FillRectangle(brushCell_Unselected, areaAll);
            // Cell index to mark flag uses the A, B, C, E, F, G, H, M, N order, matching
            // ChangeShownMarks.
            if (mirrorSrc.ShowMark_A)
            {
                grfx.FillRectangle(brushCell_Selected, cellsMarks.CellArea(0));
            }
            if (mirrorSrc.ShowMark_B)
            {
                grfx.FillRectangle(brushCell_Selected, cellsMarks.CellArea(1));
            }
            if (mirrorSrc.ShowMark_C)
            {
                grfx.FillRectangle(brushCell_Selected, cellsMarks.CellArea(2));
            }
            if (mirrorSrc.ShowMark_E)
            {
                grfx.FillRectangle(brushCell_Selected, cellsMarks.CellArea(3));
            }
            if (mirrorSrc.ShowMark_F)
            {
                grfx.FillRectangle(brushCell_Selected, cellsMarks.CellArea(4));
            }
            if (mirrorSrc.ShowMark_G)
            {
                grfx.FillRectangle(brushCell_Selected, cellsMarks.CellArea(5));
            }
            if (mirrorSrc.ShowMark_H)
            {
                grfx.FillRectangle(brushCell_Selected, cellsMarks.CellArea(6));
            }
            if (mirrorSrc.ShowMark_M)
            {
                grfx.FillRectangle(brushCell_Selected, cellsMarks.CellArea(7));
            }
            if (mirrorSrc.ShowMark_N)
            {
                grfx.FillRectangle(brushCell_Selected, cellsMarks.CellArea(8));
            }

            // cell grid
            float xv = 0;
            // Vertical grid lines at each column's right edge, from 1 to cols.
            for (int i = 1; i <= cols; i++)
            {
                xv = areaLT.X + i * cellWidth;
                grfx.DrawLine(penAuxi, xv, areaAll.Top, xv, areaAll.Bottom);
            }
            float yh = 0;
            for (int i = 1; i <= rows; i++)
            {
                yh = areaLT.Y + i * cellHeight;
                grfx.DrawLine(penAuxi, areaAll.Left, yh, areaAll.Right, yh);
            }
         
            // The sunken border is drawn after the grid so it frames the outer cell edges.
            ControlPaint.DrawBorder3D(grfx, Rectangle.Round(cellsMarks.Area),
                Border3DStyle.Sunken);

            // Letters are drawn last so the fills and grid never cover them.
            for (int i = 0; i < minCellQuantity; i++)
            {
                Auxi_Drawing.Text(grfx,
                    strMarks[i], fntLettersInCells, 0, clrLettersInCells,
                    Auxi_Geometry.Middle(cellsMarks.CellArea(i)), TextBasis.M);
            }
        }

        #endregion

        #region ------ groups for refreshing, including delegates ------

        /// <summary>
        /// The group frame is computed around this union of the outline rectangles of the trackbar
        /// and both buttons.
        /// </summary>
        private RectangleF ElemsArea_groupBody()
        {
            return RectangleF.Union(RectangleF.Union(
                    trackbar.RectAround, btnClr_Body.RectAround),
                    btnClr_ReflectiveSide.RectAround);
        }

        /// <summary>
        /// Dragging the group shifts every member by the same pixel offset so their layout inside
        /// the frame is kept.
        /// </summary>
        private void SynchroMove_groupBody(int dx, int dy)
        {
            trackbar.Move(dx, dy);
            btnClr_Body.Move(dx, dy);
            btnClr_ReflectiveSide.Move(dx, dy);
        }

        /// <summary>
        /// Called when the group draws its contents.
        /// </summary>
        private void DrawElems_groupBody(Graphics grfx)
        {
            trackbar.Draw(grfx);
            btnClr_Body.Draw(grfx);
            btnClr_ReflectiveSide.Draw(grfx);
        }

        /// <summary>
        /// The group and each member are all inserted at the same index; with list-style insertion
        /// each later one goes ahead of the earlier ones, so members come before their group frame.
        /// </summary>
        private void IntoMover_groupBody(Mover mv, int iPos)
        {
            mv.Insert(iPos, groupBody);
            trackbar.IntoMover(mv, iPos);
            btnClr_Body.IntoMover(mv, iPos);
            btnClr_ReflectiveSide.IntoMover(mv, iPos);
        }

        /// <summary>
        /// Frame area of the auxiliary group is the union of the button and the three check boxes.
        /// </summary>
        private RectangleF ElemsArea_groupAuxiLines()
        {
            return RectangleF.Union(RectangleF.Union(RectangleF.Union(
                    btnClr_AuxiLines.RectAround, chboxAxis.RectAround), chbox_LinesToEnds.RectAround), chbox_Chord.RectAround);
        }

        /// <summary>
        /// Moves all four members together when the group is dragged.
        /// </summary>
        private void SynchroMove_groupAuxiLines(int dx, int dy)
        {
            btnClr_AuxiLines.Move(dx, dy);
            chboxAxis.Move(dx, dy);
            chbox_LinesToEnds.Move(dx, dy);
            chbox_Chord.Move(dx, dy);
        }
        private void DrawElems_groupAuxiLines(Graphics grfx)
        {
            btnClr_AuxiLines.Draw(grfx);
            chboxAxis.Draw(grfx);
            chbox_LinesToEnds.Draw(grfx);
            chbox_Chord.Draw(grfx);
        }

        /// <summary>
        /// Inserts the group, then its members, at one index, in the same way as the body group.
        /// </summary>
        private void IntoMover_groupAuxiLines(Mover mv, int iPos)
        {
            mv.Insert(iPos, groupAuxiLines);
            btnClr_AuxiLines.IntoMover(mv, iPos);
            chboxAxis.IntoMover(mv, iPos);
            chbox_LinesToEnds.IntoMover(mv, iPos);
            chbox_Chord.IntoMover(mv, iPos);
        }

        /// <summary>
        /// Frame area of the names group covers the check box, the cell area and both buttons.
        /// </summary>
        private RectangleF ElemsArea_groupNames()
        {
            return RectangleF.Union(RectangleF.Union(RectangleF.Union(
                    chboxNamesAll.RectAround, cellsNames.RectAround),
                    btnClr_Names.RectAround),
                    btnFont.RectAround);
        }

        /// <summary>
        /// Moves all four names-group members together.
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
        /// Registers the names group and its four members at one index.
        /// </summary>
        private void IntoMover_groupNames(Mover mv, int iPos)
        {
            mv.Insert(iPos, groupNames);
            chboxNamesAll.IntoMover(mv, iPos);
            cellsNames.IntoMover(mv, iPos);
            btnClr_Names.IntoMover(mv, iPos);
            btnFont.IntoMover(mv, iPos);
        }

        /// <summary>
        /// Frame area of the marks group covers the check box, the cell area and the colour button.
        /// </summary>
        private RectangleF ElemsArea_groupMarks()
        {
            return RectangleF.Union(RectangleF.Union(
                    chboxMarksAll.RectAround, cellsMarks.RectAround),
                    btnClr_Marks.RectAround);
        }

        /// <summary>
        /// Moves all three marks-group members together.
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
        /// Registers the marks group and its three members at one index.
        /// </summary>
        private void IntoMover_groupMarks(Mover mv, int iPos)
        {
            mv.Insert(iPos, groupMarks);
            chboxMarksAll.IntoMover(mv, iPos);
            cellsMarks.IntoMover(mv, iPos);
            btnClr_Marks.IntoMover(mv, iPos);
        }

        /// <summary>
        /// Must run whenever any element object is replaced (default view, font change, group
        /// rebuild), so that the Mover no longer refers to discarded objects.
        /// </summary>
        private void RenewMover()
        {
            mover.Clear();

            // Every item goes in at index 0, so the last one inserted, chbox_SDC, ends up first
            // and the info box ends up last.
            info.IntoMover(mover, 0);
            
            groupBody.IntoMover(mover, 0);

            groupAuxiLines.IntoMover(mover, 0);

            groupNames.IntoMover(mover, 0);

            groupMarks.IntoMover(mover, 0);

            chbox_SDC.IntoMover(mover, 0);

            // Before OnLoad completes the form is not shown yet, so painting is skipped.
            if (bAfterInit)
            {
                Invalidate();
            }
        }
        #endregion

        #endregion

        #region ------ work with elements -------

        /// <summary>
        /// Draws the info box first, then the groups and the sagitta check box on top of it.
        /// </summary>
        private void OnPaint(object sender, PaintEventArgs e)
        {
            Graphics grfx = e.Graphics;
            info.Draw(grfx);
            groupBody.Draw(grfx);
            groupAuxiLines.Draw(grfx);
            groupNames.Draw(grfx);
            groupMarks.Draw(grfx);
            chbox_SDC.Draw(grfx);
        }

        /// <summary>
        /// Records the press point, lets the Mover catch whatever lies under the cursor and stores
        /// the caught object by type so later menu handlers know their target.
        /// </summary>
        private void OnMouseDown(object sender, MouseEventArgs e)
        {
            ptMouse_Down = e.Location;

            // Catch fails on empty space; then no pressed field changes and only the press point
            // is updated.
            if (mover.Catch(e.Location, e.Button))
            {
                GraphicalObject source = mover.CaughtSource;
                int node = mover.CaughtNode;
                if (source is Group_ArbitraryElements)
                {
                    groupPressed = source as Group_ArbitraryElements;
                    groupPressed.Press(e.Location, e.Button, node);
                }
                else if (source is Rectangle_CellsInView)
                {
                    rectcellsPressed = source as Rectangle_CellsInView;
                    rectcellsPressed.Press(e.Location, e.Button, node);
                }
                else if (source is CheckBox_GR)
                {
                    chboxPressed = source as CheckBox_GR;
                    chboxPressed.Press(e.Location, e.Button, node);
                }
                else if (source is Button_GR)
                {
                    btnPressed = source as Button_GR;
                    btnPressed.Press(e.Location, e.Button, node);
                    // Repaints at once so the button is shown pressed; OnMouseUp clears Pressed
                    // again.
                    Invalidate();
                }
                else if (source is Trackbar_GR)
                {
                    // The form has a single trackbar, so the field is used directly instead of a
                    // cast.
                    trackbar.Press(e.Location, e.Button, node);
                }
                else if (source is Comment_ToRectangle)
                {
                    cmntPressed = source as Comment_ToRectangle;
                    cmntPressed.Press(e.Location, e.Button, node);
                }
                else if (source is Info_Resizable)
                {
                    info.Press(e.Location, e.Button, node);
                }
            }
            // Clearing the menu makes sure the next assignment in OnMouseUp is a real change, so
            // ContextMenuStripChanged fires and shows the menu even when the same menu is chosen
            // twice.
            ContextMenuStrip = null;
        }

        /// <summary>
        /// object release
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnMouseUp(object sender, MouseEventArgs e)
        {
            // Saved for ChangeShownNames, ChangeShownMarks and the placement of parameter dialogs.
            ptMouse_Up = e.Location;

            // A release within 3 pixels of the press counts as a click: from (10,10) to (12,12)
            // the distance is about 2.83, so it is a click, while (10,10) to (14,10) is 4, so it
            // is a drag.
            double path = Auxi_Geometry.Distance(ptMouse_Down, ptMouse_Up);

            int iObject;
            int iGripChecked;
            // Release reports whether an object was under the mouse; iGripChecked names the part
            // of it that was caught.
            bool bSensitive = mover.Release(out iObject, out iGripChecked);

            if (bSensitive)
            {
                GraphicalObject sourceChecked = mover.ReleasedSource;
                long sourceID = sourceChecked.ID;

                if (e.Button == MouseButtons.Left)
                {
                    if (sourceChecked is Button_GR)
                    {
                        // btnPressed is the button stored at mouse-down; a disabled button falls
                        // through to the checks below without any action.
                        if (btnPressed.Enabled)
                        {
                            // An action fires only for a click on the button body, so dragging a
                            // button moves it without opening a dialog.
                            if (iGripChecked == Button_GR.Node_Body && path <= 3)
                            {
                                // Buttons are told apart by their ID, because all of them share
                                // the Button_GR type.
                                if (sourceID == btnFont.ID)
                                {
                                    ChangeFont_PointNames();
                                }
                                else if (sourceID == btnClr_Names.ID)
                                {
                                    ChangeColor_PointNames();
                                }
                                else if (sourceID == btnClr_Marks.ID)
                                {
                                    ChangeColor_PointMarks();
                                }
                                else if (sourceID == btnClr_Body.ID)
                                {
                                    ChangeColor_Body();
                                }
                                else if (sourceID == btnClr_ReflectiveSide.ID)
                                {
                                    ChangeColor_ReflectiveSide();
                                }
                                else if (sourceID == btnClr_AuxiLines.ID)
                                {
                                    ChangeColor_AuxiLines();
                                }
                            }
                            // Runs for any release of an enabled button, click or drag: the
                            // pressed look is cleared, Changed is raised and the Mover is
                            // refreshed.
                            btnPressed.Pressed = false;
                            if (Changed != null)
                            {
                                Changed(this, new EventArgs());
                            }
                            RenewMover();
                            return;
                        }
                    }

                    // Each branch flips the check box and writes the new state to the matching
                    // mirror flag in a single chained assignment.
                    if (sourceChecked is CheckBox_GR && path <= 3)
                    {
                        if (sourceID == chboxNamesAll.ID)
                        {
                            // The "All" box sets the mirror's all-names flag; the cell grid is
                            // redrawn from the mirror's individual flags.
                            mirrorSrc.ShowNames_All = chboxNamesAll.Checked = !chboxNamesAll.Checked;
                        }
                        else if (sourceID == chboxMarksAll.ID)
                        {
                            mirrorSrc.ShowMarks_All = chboxMarksAll.Checked = !chboxMarksAll.Checked;
                        }
                        else if (sourceID == chboxAxis.ID)
                        {
                            mirrorSrc.ShowAxis = chboxAxis.Checked = !chboxAxis.Checked;
                            // Recomputed after each auxiliary-line toggle, so the colour button is
                            // disabled as soon as all three lines are off.
                            btnClr_AuxiLines.Enabled = mirrorSrc.ShowAxis || mirrorSrc.Show_LinesToEnds || mirrorSrc.Show_Chord;

                        }
                        else if (sourceID == chbox_LinesToEnds.ID)
                        {
                            mirrorSrc.Show_LinesToEnds = chbox_LinesToEnds.Checked = !chbox_LinesToEnds.Checked;
                            btnClr_AuxiLines.Enabled = mirrorSrc.ShowAxis || mirrorSrc.Show_LinesToEnds || mirrorSrc.Show_Chord;

                        }
                        else if (sourceID == chbox_Chord.ID)
                        {
                            mirrorSrc.Show_Chord = chbox_Chord.Checked = !chbox_Chord.Checked;
                            btnClr_AuxiLines.Enabled = mirrorSrc.ShowAxis || mirrorSrc.Show_LinesToEnds || mirrorSrc.Show_Chord;

                        }
                        else if (sourceID == chbox_SDC.ID)
                        {
                            // Switches how the sagitta is changed through point M, as the check
                            // box label states.
                            mirrorSrc.SagittaDirectChange = chbox_SDC.Checked = !chbox_SDC.Checked;
                        }
                        // Raised once for whichever check box was clicked, so the owner redraws
                        // the mirror.
                        if (Changed != null)
                        {
                            Changed(this, new EventArgs());
                        }
                        Invalidate();
                        return;
                    }
                    // A click inside a cell area toggles the cell under the release point; any
                    // cell area other than cellsNames is handled as the marks grid.
                    if (sourceChecked is Rectangle_CellsInView && path <= 3)
                    {
                        if (sourceID == cellsNames.ID)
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

                else if (e.Button == MouseButtons.Right && path <= 3)
                {
                    // Right-click menus are picked by the type of the released object; the
                    // assignment fires OnContextMenuChanged, which shows the menu.
                    if (sourceChecked is Group_ArbitraryElements)
                    {
                        ContextMenuStrip = menuOnGroup;
                        return;
                    }
                    if (sourceChecked is CheckBox_GR)
                    {
                        ContextMenuStrip = menuOnCheckBox;
                        return;
                    }
                    if (sourceChecked is Comment_ToRectangle)
                    {
                        ContextMenuStrip = menuOnComment;
                        return;
                    }
                    if (sourceChecked is Info_Resizable)
                    {
                        ContextMenuStrip = menuOnInfo;
                        return;
                    }
                }
            }
            else
            {
                // A right click on empty space offers the form-wide font and default-view
                // commands.
                if (e.Button == MouseButtons.Right && path <= 3)
                {
                    ContextMenuStrip = menuOnEmpty;
                }
            }
        }

        /// <summary>
        /// While an object is caught, a move drags it; only the trackbar slider also changes the
        /// mirror.
        /// </summary>
        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            bool bSensitive = mover.Move(e.Location);
            if (bSensitive)
            {
                GraphicalObject sourceChecked = mover.CaughtSource;
                int iNode = mover.CaughtNode;

                // Only the slider node changes thickness; moving the trackbar by other parts
                // leaves the mirror alone.
                if (sourceChecked is Trackbar_GR && iNode == Trackbar_GR.Node_Slider)
                {
                    // Maps the slider back onto the range: with 2 to 12 and coefficient 0.3, the
                    // thickness becomes 2 + 10 × 0.3 = 5.
                    mirrorSrc.Thickness = minThickness + (maxThickness - minThickness) * trackbar.Coefficient;
                    if (Changed != null)
                    {
                        Changed(this, new EventArgs());
                    }
                }
                // Repaints after any Mover-driven move so the dragged element follows the cursor.
                Invalidate();
            }
        }

        /// <summary>
        /// Recomputes each group's frame after its members change size, such as after a parameter
        /// dialog.
        /// </summary>
        private void GroupsUpdate()
        {
            groupBody.Update();
            groupAuxiLines.Update();
            groupNames.Update();
            groupMarks.Update();
        }

        #endregion

        #region ------ context menu ------

        /// <summary>
        /// Fires on every assignment from OnMouseUp and also on the reset to null in OnMouseDown;
        /// only a non-null menu is shown.
        /// </summary>
        private void OnContextMenuChanged(object sender, EventArgs e)
        {
            if (ContextMenuStrip != null)
            {
                // Only one parameter dialog stays open at a time, because any open ones are closed
                // before a new menu appears.
                CloseTuningForms();
                // The menu opens at the mouse-down point, converted from client to screen
                // coordinates.
                ContextMenuStrip.Show(PointToScreen(ptMouse_Down));
            }
        }

        /// <summary>
        /// closes all tuning forms that will be opened from the context menus
        /// </summary>
        private void CloseTuningForms()
        {
            // Each element closes its own tuning form, if it has one.
            info.CloseTuningForm();
            chboxNamesAll.CloseTuningForm();
            chboxMarksAll.CloseTuningForm();
            chboxAxis.CloseTuningForm();
            chbox_LinesToEnds.CloseTuningForm();
            chbox_Chord.CloseTuningForm();
            chbox_SDC.CloseTuningForm();
            groupBody.CloseTuningForm();
            groupAuxiLines.CloseTuningForm();
            groupNames.CloseTuningForm();
            groupMarks.CloseTuningForm();
        }

        /// <summary>
        /// event for parameters saving from the context menu
        /// </summary>
        /// <param name="sender"> source Form object </param>
        /// <param name="ea"></param>
        private void ParamsChanged(object sender, EventArgs ea)
        {
            // Callback handed to the parameter dialogs: a change may resize elements, so group
            // frames are updated before the repaint.
            GroupsUpdate();
            Invalidate();
        }

        #endregion

        #region ------ local methods ------

        /// <summary>
        /// mouse is released over the selected cell
        /// </summary>
        private void ChangeShownNames()
        {
            // OccupiedCell gives a negative index when the release point is not over a cell, so
            // such a click changes nothing.
            int iCell = cellsNames.OccupiedCell(ptMouse_Up);
            if (iCell >= 0)
            {
                // Cell indices 0 to 8 toggle the flags for A, B, C, E, F, G, H, M and N, in the
                // same order the grid is drawn.
                switch (iCell)
                {
                    case 0:
                        mirrorSrc.ShowName_A = !mirrorSrc.ShowName_A;
                        break;
                    case 1:
                        mirrorSrc.ShowName_B = !mirrorSrc.ShowName_B;
                        break;
                    case 2:
                        mirrorSrc.ShowName_C = !mirrorSrc.ShowName_C;
                        break;
                    case 3:
                        mirrorSrc.ShowName_E = !mirrorSrc.ShowName_E;
                        break;
                    case 4:
                        mirrorSrc.ShowName_F = !mirrorSrc.ShowName_F;
                        break;
                    case 5:
                        mirrorSrc.ShowName_G = !mirrorSrc.ShowName_G;
                        break;
                    case 6:
                        mirrorSrc.ShowName_H = !mirrorSrc.ShowName_H;
                        break;
                    case 7:
                        mirrorSrc.ShowName_M = !mirrorSrc.ShowName_M;
                        break;
                    case 8:
                        mirrorSrc.ShowName_N = !mirrorSrc.ShowName_N;
                        break;
                }
                if (Changed != null)
                {
                    Changed(this, new EventArgs());
                }
                // "All" is recomputed after each toggle, so turning off any one letter clears it
                // and turning on the last missing one sets it.
                chboxNamesAll.Checked =
                mirrorSrc.ShowName_A &&
                mirrorSrc.ShowName_B &&
                mirrorSrc.ShowName_C &&
                mirrorSrc.ShowName_E &&
                mirrorSrc.ShowName_F &&
                mirrorSrc.ShowName_G &&
                mirrorSrc.ShowName_H &&
                mirrorSrc.ShowName_M &&
                mirrorSrc.ShowName_N;

                Invalidate();
            }
        }

        /// <summary>
        /// mouse is released over the selected cell
        /// </summary>
        private void ChangeShownMarks()
        {
            // Same handling as for names, but for mark flags.
            int iCell = cellsMarks.OccupiedCell(ptMouse_Up);
            if (iCell >= 0)
            {
                // Cell indices 0 to 8 toggle the mark flags for A, B, C, E, F, G, H, M and N.
                switch (iCell)
                {
                    case 0:
                        mirrorSrc.ShowMark_A = !mirrorSrc.ShowMark_A;
                        break;
                    case 1:
                        mirrorSrc.ShowMark_B = !mirrorSrc.ShowMark_B;
                        break;
                    case 2:
                        mirrorSrc.ShowMark_C = !mirrorSrc.ShowMark_C;
                        break;
                    case 3:
                        mirrorSrc.ShowMark_E = !mirrorSrc.ShowMark_E;
                        break;
                    case 4:
                        mirrorSrc.ShowMark_F = !mirrorSrc.ShowMark_F;
                        break;
                    case 5:
                        mirrorSrc.ShowMark_G = !mirrorSrc.ShowMark_G;
                        break;
                    case 6:
                        mirrorSrc.ShowMark_H = !mirrorSrc.ShowMark_H;
                        break;
                    case 7:
                        mirrorSrc.ShowMark_M = !mirrorSrc.ShowMark_M;
                        break;
                    case 8:
                        mirrorSrc.ShowMark_N = !mirrorSrc.ShowMark_N;
                        break;
                }
                if (Changed != null)
                {
                    Changed(this, new EventArgs());
                }
                // Checked only when all nine mark flags are on after the toggle.
                chboxMarksAll.Checked =
                    mirrorSrc.ShowMark_A &&
                    mirrorSrc.ShowMark_B &&
                    mirrorSrc.ShowMark_C &&
                    mirrorSrc.ShowMark_G &&
                    mirrorSrc.ShowMark_E &&
                    mirrorSrc.ShowMark_F &&
                    mirrorSrc.ShowMark_H &&
                    mirrorSrc.ShowMark_M &&
                    mirrorSrc.ShowMark_N;

                Invalidate();
            }
        }

        /// <summary>
        /// color changing of the point name brushes
        /// </summary>
        private void ChangeColor_PointNames()
        {
            // The dialog opens with the mirror's current colour; only OK writes the new colour and
            // raises Changed, so Cancel leaves the mirror as it was.
            ColorDialog dlg = new ColorDialog();
            dlg.Color = mirrorSrc.Color_PointNames;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                mirrorSrc.Color_PointNames = dlg.Color;
                if (Changed != null)
                {
                    Changed(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// color changing of the point mark brushes
        /// </summary>
        private void ChangeColor_PointMarks()
        {
            // Same dialog pattern for the point-mark colour.
            ColorDialog dlg = new ColorDialog();
            dlg.Color = mirrorSrc.Color_PointMarks;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                mirrorSrc.Color_PointMarks = dlg.Color;
                if (Changed != null)
                {
                    Changed(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// color changing of the mirror body
        /// </summary>
        private void ChangeColor_Body()
        {
            // Same dialog pattern for the body colour.
            ColorDialog dlg = new ColorDialog();
            dlg.Color = mirrorSrc.Color_Body;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                mirrorSrc.Color_Body = dlg.Color;
                if (Changed != null)
                {
                    Changed(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// color changing of reflective side
        /// </summary>
        private void ChangeColor_ReflectiveSide()
        {
            // Same dialog pattern for the reflective-side colour.
            ColorDialog dlg = new ColorDialog();
            dlg.Color = mirrorSrc.Color_ReflectiveSide;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                mirrorSrc.Color_ReflectiveSide = dlg.Color;
                if (Changed != null)
                {
                    Changed(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// changing of color of auxiliary lines
        /// </summary>
        private void ChangeColor_AuxiLines()
        {
            // Same dialog pattern for the colour of the auxiliary lines.
            ColorDialog dlg = new ColorDialog();
            dlg.Color = mirrorSrc.Color_AuxiLines;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                mirrorSrc.Color_AuxiLines = dlg.Color;
                if (Changed != null)
                {
                    Changed(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// changing of brush font for labeling points
        /// </summary>
        private void ChangeFont_PointNames()
        {
            // The dialog opens with the mirror's current point-name font; only OK applies a new
            // font and raises Changed.
            FontDialog dlg = new FontDialog();
            dlg.Font = mirrorSrc.Font_PointNames;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                mirrorSrc.Font_PointNames = dlg.Font;
                if (Changed != null)
                {
                    Changed(this, new EventArgs());
                }
            }
        }

        #endregion

        #region ------ delegated methods for the context menu ------

        /// <summary>
        /// event  from context menu for changing the group
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Click_miModify_Group(object sender, EventArgs e)
        {
            // groupPressed was stored at the last mouse-down; the dialog opens at the release
            // point and calls ParamsChanged when parameters change.
            groupPressed.ParametersDialog(
                this, new EventHandler(ParamsChanged),
                PointToScreen(ptMouse_Up));
        }

        /// <summary>
        /// event from context menu for the default view of group
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Click_miDefaultView_Group(object sender, EventArgs e)
        {
            // The chosen group is rebuilt in its default arrangement at its current location; the
            // final else covers the marks group.
            long idGroup = groupPressed.ID;
            PointF ptLT = groupPressed.Location;
            if (idGroup == groupBody.ID)
            {
                DefaultView_groupBody(ptLT);
            }
            else if (idGroup == groupAuxiLines.ID)
            {
                DefaultView_groupAuxiLines(ptLT);
            }
            else if (idGroup == groupNames.ID)
            {
                DefaultView_groupNames(ptLT);
            }
            else
            {
                DefaultView_groupMarks(ptLT);
            }
            // The rebuild creates new element objects, so the Mover has to be refilled.
            RenewMover();
        }

        /// <summary>
        /// event from context menu for changing the flag
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Click_miModify_CheckBox(object sender, EventArgs e)
        {
            // Opens the parameters dialog for the check box stored at the last mouse-down.
            chboxPressed.ParametersDialog(
                this, new EventHandler(ParamsChanged),
                PointToScreen(ptMouse_Up));
        }

        /// <summary>
        /// event from context menu for comment font
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Click_miFont_Cmnt(object sender, EventArgs e)
        {
            // Applies a new font to the comment stored at mouse-down; only groupBody's frame is
            // recalculated afterwards.
            FontDialog dlg = new FontDialog();
            dlg.Font = cmntPressed.Font;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                cmntPressed.Font = dlg.Font;

                // update of comment position
                groupBody.Update();
                // Refills the Mover and repaints after the comment font change.
                RenewMover();
            }
        }
        /// <summary>
        /// event from context menu for changing the comment color
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Click_miColor_Cmnt(object sender, EventArgs e)
        {
            // Changes only the colour of the stored comment, so a repaint is enough.
            ColorDialog dlg = new ColorDialog();
            dlg.Color = cmntPressed.Color;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                cmntPressed.Color = dlg.Color;
                Invalidate();
            }
        }

        /// <summary>
        /// event from context menu for the dialog of parameters change of information textbox
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Click_miModify_Info(object sender, EventArgs e)
        {
            // Opens the parameters dialog for the info box; changes come back through
            // ParamsChanged.
            info.ParametersDialog(
                this, new EventHandler(ParamsChanged),
                PointToScreen(ptMouse_Up));
        }
       
        /// <summary>
        /// event from the context menu for changing the font of the entire form
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Click_miFont(object sender, EventArgs e)
        {
            // Applies one chosen font to the letters in cells, the trackbar comments, the button
            // comment, the check boxes, the group titles and the info box.
            FontDialog dlg = new FontDialog();
            dlg.Font = fntSelected;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                fntSelected = dlg.Font;
                // The derived title font is refreshed for groups built later by a default view;
                // the groups below receive fntSelected directly as their title font.
                FontTitleDefault();

                fntLettersInCells = dlg.Font;

                trackbar.CommentsFont = fntSelected;
                (btnClr_ReflectiveSide.Comment as Comment_Adh).Font = fntSelected;
                groupBody.TitleFont = fntSelected;
                // Each group's frame is recalculated after its members and title change size.
                groupBody.Update();

                chboxAxis.Font = fntSelected;
                chbox_LinesToEnds.Font = fntSelected;
                chbox_Chord.Font = fntSelected;
                groupAuxiLines.TitleFont = fntSelected;
                groupAuxiLines.Update();

                chboxNamesAll.Font = fntSelected;
                groupNames.TitleFont = fntSelected;
                groupNames.Update();

                chboxMarksAll.Font = fntSelected;
                groupMarks.TitleFont = fntSelected;
                groupMarks.Update();

                chbox_SDC.Font = fntSelected;

                info.Font = fntSelected;

                // Text sizes changed, so the Mover is refilled and the form repainted.
                RenewMover();
            }
        }

        /// <summary>
        /// event from the context menu for initial view of the entire form
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Click_miDefaultView(object sender, EventArgs e)
        {
            // Rebuilds every element and resizes the form; the Mover must then be refilled with
            // the new objects.
            DefaultView();
            RenewMover();
        }
  
#endregion

        #region ------ procedures to work with the system registry ------

        /// <summary>
        /// save context in the system registry
        /// </summary>
        private void SaveIntoRegistry()
        {
            // The subkey under the current user is created if it does not exist yet.
            string stRegKey = Form_Main.strRegKey + strAddRegKey;

            RegistryKey key = null;
            try
            {
                key = Registry.CurrentUser.CreateSubKey(stRegKey);
                if (key != null)
                {
                    // Entry order must match RestoreFromRegistry: 0 version, 1–2 client size, 3–5
                    // form font name, size and style, 6–8 letters font name, size and style.
                    string[] info_main = new string[] {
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
                    key.SetValue(nameMain, info_main, RegistryValueKind.MultiString);

                    // Each element stores its own state under its own value name, which must match
                    // the names read back in RestoreFromRegistry.
                    info.IntoRegistry(key, "Info");
                    chbox_SDC.IntoRegistry(key, "chbox_SDC");

                    btnClr_Body.IntoRegistry(key, "btnClr_Body");
                    btnClr_ReflectiveSide.IntoRegistry(key, "btnClr_ReflectiveSide");
                    trackbar.IntoRegistry(key, "trackbar");

                    // Groups are written after their members, the same order in which they are
                    // read back.
                    groupBody.IntoRegistry(key, "groupBody");

                    btnClr_AuxiLines.IntoRegistry(key, "btnClr_AuxiLines");
                    chboxAxis.IntoRegistry(key, "chboxAxis");
                    chbox_LinesToEnds.IntoRegistry(key, "chbox_LinesToEnds");
                    chbox_Chord.IntoRegistry(key, "chbox_Chord");
                    groupAuxiLines.IntoRegistry(key, "groupAuxiLines");

                    chboxNamesAll.IntoRegistry(key, "chboxNamesAll");
                    cellsNames.IntoRegistry(key, "cellsNames");
                    btnFont.IntoRegistry(key, "btnFont");
                    btnClr_Names.IntoRegistry(key, "btnClr_Names");
                    groupNames.IntoRegistry(key, "groupNames");

                    chboxMarksAll.IntoRegistry(key, "chboxMarksAll");
                    cellsMarks.IntoRegistry(key, "cellsMarks");
                    btnClr_Marks.IntoRegistry(key, "btnClr_Marks");
                    groupMarks.IntoRegistry(key, "groupMarks");
                }
            }
            catch { }
            finally
            {
                // The key is closed whether or not the writes succeeded; exceptions are caught
                // above and ignored.
                if (key != null)
                {
                    key.Close();
                }
            }
        }

        /// <summary>
        /// restore context from the system registry
        /// </summary>
        private void RestoreFromRegistry()
        {
            // Any missing key, wrong value, version mismatch or unreadable element leaves
            // bRestored false, so OnLoad falls back to DefaultView.
            string stRegKey = Form_Main.strRegKey + strAddRegKey;
            RegistryKey key = null;
            try
            {
                key = Registry.CurrentUser.OpenSubKey(stRegKey);
                if (key != null)
                {
                    // Only nine entries whose first entry parses to 801 are accepted; a
                    // non-numeric first entry throws, is caught, and so also leaves defaults.
                    string[] info_main = (string[])key.GetValue(nameMain);
                    // version 801, main information
                    if (info_main != null &&
                        info_main.Length == 9 && Convert.ToInt32(info_main[0]) == m_version)
                    {
                        // Size comes from entries 1–2, the form font from 3–5 and the letters font
                        // from 6–8.
                        ClientSize = Auxi_Convert.ToSize(info_main, 1);
                        fntSelected = Auxi_Convert.ToFont(info_main, 3);
                        fntLettersInCells = Auxi_Convert.ToFont(info_main, 6);

                        info = Info_Resizable.FromRegistry(this, mover, key, "Info");
                        chbox_SDC = CheckBox_GR.FromRegistry(this, mover, key, "chbox_SDC");

                        btnClr_Body = Button_Drawing.FromRegistry(
                            this, mover, key, "btnClr_Body", Auxi_Drawing.ButtonTop_Rainbow);
                        btnClr_ReflectiveSide = Button_Drawing.FromRegistry(
                            this, mover, key, "btnClr_ReflectiveSide", Auxi_Drawing.ButtonTop_Rainbow);
                        trackbar = Trackbar_GR.FromRegistry(this, mover, key, "trackbar");

                        // One missing object aborts the restore here; the fields already assigned
                        // are replaced later by DefaultView.
                        if (fntSelected == null ||
                            fntLettersInCells == null ||
                            info == null ||
                            chbox_SDC == null ||
                            btnClr_Body == null ||
                            btnClr_ReflectiveSide == null ||
                            trackbar == null)
                        {
                            return;
                        }

                        // The title font must be derived from the restored fntSelected before the
                        // groups are read.
                        FontTitleDefault();

                        // Each group is read after its members because its delegates read those
                        // member fields.
                        groupBody = Group_ArbitraryElements.FromRegistry(
                            this, mover, key, "groupBody",
                            ElemsArea_groupBody, DrawElems_groupBody, SynchroMove_groupBody, IntoMover_groupBody);
                        if (groupBody == null)
                        {
                            return;
                        }

                        btnClr_AuxiLines = Button_Drawing.FromRegistry(
                            this, mover, key, "btnClr_AuxiLines", Auxi_Drawing.ButtonTop_Rainbow);
                        chboxAxis = CheckBox_GR.FromRegistry(this, mover, key, "chboxAxis"); 
                        chbox_LinesToEnds = CheckBox_GR.FromRegistry(this, mover, key, "chbox_LinesToEnds");
                        // The auxiliary group's four members are checked together before the group
                        // is read.
                        chbox_Chord = CheckBox_GR.FromRegistry(this, mover, key, "chbox_Chord"); if (btnClr_AuxiLines == null ||
                            chboxAxis == null ||
                            chbox_LinesToEnds == null ||
                            chbox_Chord == null)
                        {
                            return;
                        }

                        groupAuxiLines = Group_ArbitraryElements.FromRegistry(
                            this, mover, key, "groupAuxiLines",
                            ElemsArea_groupAuxiLines, DrawElems_groupAuxiLines, SynchroMove_groupAuxiLines, IntoMover_groupAuxiLines);
                        if (groupAuxiLines == null)
                        {
                            return;
                        }

                        chboxNamesAll = CheckBox_GR.FromRegistry(
                            this, mover, key, "chboxNamesAll");
                        // The cell areas receive their draw delegates again; delegates are not
                        // read from the registry.
                        cellsNames = Rectangle_CellsInView.FromRegistry(
                            this, mover, key, "cellsNames", DrawCells_groupNames); 
                        btnFont = Button_Drawing.FromRegistry(
                            this, mover, key, "btnFont", Auxi_Drawing.ButtonTop_Letters);
                        btnClr_Names = Button_Drawing.FromRegistry(
                            this, mover, key, "btnClr_Names", Auxi_Drawing.ButtonTop_Rainbow);
                        if (chboxNamesAll == null ||
                            cellsNames == null ||
                            btnFont == null ||
                            btnClr_Names == null)
                        {
                            return;
                        }

                        groupNames = Group_ArbitraryElements.FromRegistry(
                            this, mover, key, "groupNames",
                            ElemsArea_groupNames, DrawElems_groupNames, SynchroMove_groupNames, IntoMover_groupNames);
                        if (groupNames == null)
                        {
                            return;
                        }

                        chboxMarksAll = CheckBox_GR.FromRegistry(
                            this, mover, key, "chboxMarksAll");
                        cellsMarks = Rectangle_CellsInView.FromRegistry(
                            this, mover, key, "cellsMarks", DrawCells_groupMarks);
                        btnClr_Marks = Button_Drawing.FromRegistry(
                            this, mover, key, "btnClr_Marks", Auxi_Drawing.ButtonTop_Rainbow);
                        if (chboxMarksAll == null ||
                            cellsMarks == null ||
                            btnClr_Marks == null)
                        {
                            return;
                        }

                        groupMarks = Group_ArbitraryElements.FromRegistry(
                            this, mover, key, "groupMarks",
                            ElemsArea_groupMarks, DrawElems_groupMarks, SynchroMove_groupMarks, IntoMover_groupMarks);
                        if (groupMarks == null)
                        {
                            return;
                        }

                        // Reached only when every element and group was read, which tells OnLoad
                        // to skip the default layout.
                        bRestored = true;
                    }
                }
            }
            catch { }
            finally
            {
                if (key != null)
                {
                    // The key is closed on every path, including the early returns above.
                    key.Close();
                }
            }
        }


        #endregion
    }
}
