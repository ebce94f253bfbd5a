/*
 * Asks the user for one number within a fixed range and shows that range next to the input box.
 * The constructor stores the current value, the limits, the display format and a screen point.
 * Load restores the saved layout from the registry, or builds the default one, and then registers
 * both graphical objects with the mover and places the window near the stored point. Mouse
 * handlers send presses and drags through the mover and choose a context menu. Pressing Enter with
 * a valid in-range value stores NewValue and sets DialogResult to OK, and closing the form writes
 * the layout back to the registry.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using Microsoft.Win32;

using MG = MoveGraphLibrary;

namespace GeometricOptics
{
  /// <summary>
  /// Ввод нового значения для фиксированного параметра
  /// </summary>
  public class Form_NewValue_FromRange : Form
  {
    private const string strAddRegKey = "Form_NewValue_FromRange";
    private const string nameMain = "Main";
    /// <summary>
    /// Saved as the first registry string; RestoreFromRegistry accepts stored data only when it
    /// matches, so changing this number discards every saved layout.
    /// </summary>
    private int m_version = 801;      // регистрируемая версия представления окна

    double defaultValue;              // текущее числовое значение  
    double minValue;                  // минимальное значение
    double maxValue;                  // максимальное значение
    /// <summary>
    /// Assigned only when Enter is pressed on a parsable value inside [minValue, maxValue]; until
    /// then NewValue returns 0.
    /// </summary>
    double typedValue;                // введённое значение
    string strFormat;                 // формат вывода значения

    string txtInfo =                  // сообщение в окне 
"Values from the mentioned range are allowed.\n"+
"Type new value and press Enter.\n"+
"Menu can be called at any place.";

    Point ptMouseInit;                // положение мыши при вызове окна
    MG.Mover mover = null;            // перемещатель графических объектов

    Point ptMouse_Down;               // позиция мыши при нажатии кнопки
    Point ptMouse_Up;                 // позиция мыши при отпускании кнопки
    Font fntSelected;                 // текущий шрифт

    MG.Control_FreeComment ccNewValue;// ввод нового значения
    MG.Comment_ToRectangle cmntPressed;// цель меню "Комментарий" 
    MG.Info_Resizable info;           // поле информации
    /// <summary>
    /// Stays false during Load so that RenewMover does not invalidate a form that has not been
    /// shown yet.
    /// </summary>
    bool bAfterInit = false;          // конец инициализации
    /// <summary>
    /// Set only when RestoreFromRegistry rebuilt both objects; otherwise OnLoad falls back to
    /// DefaultView.
    /// </summary>
    bool bRestored = false;           // предыдущий вариант Load не закончен

    /// <summary>
    /// Ввод нового значения с позиции курсора мыши при вызове окна, 
    /// а также ввод и представление вводимого значения в заданном диапазоне
    /// </summary>
    /// <param name="curValue">Текущее значение</param>
    /// <param name="strTitle">Заголовок окна</param>
    /// <param name="minAllowed">Минимально допустимое значение</param>
    /// <param name="maxAllowed">Максимально допустимое значение</param>
    /// <param name="strView">Формат вывода</param>
    /// <param name="ptMouseScreen">Точка на экране, куда окну перейти</param>
    public Form_NewValue_FromRange(double curValue, string strTitle, 
                                   double minAllowed, double maxAllowed,
                                   string strView, Point ptMouseScreen)
    {
      InitializeComponent();
      defaultValue = curValue;
      Text = strTitle;
      minValue = minAllowed;
      maxValue = maxAllowed;
      strFormat = strView;
      ptMouseInit = ptMouseScreen;

      mover = new MG.Mover(this);
      fntSelected = this.Font;      // шрифт по умолчанию
    }
    void OnLoad(object sender, EventArgs e)
    {
      RestoreFromRegistry();        // восстановить представление окна
      // Must run before RenewMover, which uses info and ccNewValue from either branch.
      if (!bRestored) DefaultView();// представление по умолчанию
      RenewMover();
      bAfterInit = true;
      // Runs after the size is known; three quarters of the primary monitor, e.g. 1440 by 810 on a
      // 1920×1080 screen, is passed with the mouse point.
      Location = // размещение окна относительно заданной точки
        MG.Auxi_Common.FormPosition(this, ptMouseInit, 
          SystemInformation.PrimaryMonitorSize.Width*3/4,
          SystemInformation.PrimaryMonitorSize.Height*3/4, 0); 
    }
    void OnFormClosing(object sender, FormClosingEventArgs e)
    { // закрыть вторичные формы 
      // Info's tuning form is closed before the layout is saved.
      CloseTuningForms();
      SaveIntoRegistry();         // сохранение представления окна
    }
    private void DefaultView()
    {
      MG.Spaces s = new MG.Spaces(this, fntSelected);
      // With min 0, max 10 and format "F2" the comment reads "From [0.00,  10.00] range".
      string txtComment = "From [" + minValue.ToString(strFormat) +
                  ",  " + maxValue.ToString(strFormat) + "] range";
      // The box is placed before wrapping; its comment attaches to the right side, centered, 4
      // units away.
      textboxNewValue.Location = new Point(20,20);
      ccNewValue = new MG.Control_FreeComment( // ввод числа 
        this, mover, textboxNewValue, MG.Side.Right, 
        MG.SideAlignment.Center, 
        4f, txtComment, fntSelected, 0, Color.Blue); 
      ccNewValue.Control.Text = defaultValue.ToString(strFormat);
      ((MG.Comment_Adh)ccNewValue.Comment).Rotatable = false;

      // The information panel starts below the bounding rectangle of the commented box.
      info = new MG.Info_Resizable(     // поле информации
        this, mover, 
        new PointF(s.FormSideSpace, ccNewValue.RectAround.Bottom+
                                       s.Ver_betweenFrames),
        txtInfo, fntSelected, Color.Blue, Color.LightYellow);
      // Width is the larger right edge plus side space; height is the panel bottom plus bottom
      // space.
      ClientSize = Size.Round(new SizeF(Math.Max(
          ccNewValue.RectAround.Right, info.Right) + s.FormSideSpace, 
          info.Bottom + s.FormBtmSpace));
    }
    public void RenewMover()
    {
      // Both objects are re-registered after any rebuild or resize; ccNewValue is inserted at 0
      // last, so it ends up ahead of info in the mover's list.
      mover.Clear();

      mover.Insert(0, info);
      ccNewValue.IntoMover(mover,0);

      if (bAfterInit) this.Invalidate();  // перерисовать
    }
    void OnPaint(object sender, PaintEventArgs e)
    {
      Graphics gr = e.Graphics;

      info.Draw(gr);
      ccNewValue.Draw(gr);
    }
    void OnMouseDown(object sender, MouseEventArgs e)
    {
      ptMouse_Down = e.Location;
      // When something is caught, the caught node number j is passed on to the object's own Press.
      if (mover.Catch(e.Location, e.Button))
      { // что нажато
        MG.GraphicalObject o = mover.CaughtSource;
        int j = mover.CaughtNode;
        if (o is MG.Control_FreeComment)
        {
          ccNewValue.Press(e.Location, e.Button, j);
        }
        else if (o is MG.Comment_ToRectangle)
        {
          cmntPressed = o as MG.Comment_ToRectangle;
          cmntPressed.Press(e.Location, e.Button, j);
        }
        else if (o is MG.Info_Resizable)
        {// кнопки полосы прокрутки и изменение размера управляется внутри 
          info.Press(e.Location, e.Button, j);
        }
      }
      // Resetting ensures that assigning a menu in OnMouseUp changes the property, so
      // ContextMenuStripChanged fires even when the same menu is chosen twice.
      this.ContextMenuStrip = null;
    }
    void OnMouseMove(object sender, MouseEventArgs e)
    {
      if (mover.Move(e.Location))
      {
        // Moving the commented box repaints pending areas at once before the full invalidate.
        if (mover.CaughtSource is MG.Control_FreeComment) Update();
        this.Invalidate();
      }
    }
    void OnMouseUp(object sender, MouseEventArgs e)
    { // МЕНЮ
      ptMouse_Up = e.Location;
      // A right click opens a menu only if the mouse moved at most 3 pixels: (10,10) to (12,12) is
      // about 2.83 and qualifies; (10,10) to (13,13) is about 4.24 and does not.
      double mouseMovingRange = MG.Auxi_Geometry.Distance(ptMouse_Down,ptMouse_Up);

      int source,k;
      // Returns true when an object was caught on mouse down; a left release then needs no further
      // action.
      if (mover.Release(out source, out k))
      {
        MG.GraphicalObject o = mover.ReleasedSource;

        if (e.Button==MouseButtons.Left)
        { // Left Mouse Button is up: 
          return;
        }
        else if (e.Button==MouseButtons.Right && mouseMovingRange<=3.0)
        { // PopUp menu invoked
          // A released Control_FreeComment gets no menu here; the text box shows its own
          // menuOnControl.
          if (o is MG.Comment_ToRectangle)
          {
            this.ContextMenuStrip = menuOnComment;
          }
          else if (o is MG.Info_Resizable)
          {
            this.ContextMenuStrip = menuOnInfo;
          }
        }
      }
      else if (e.Button==MouseButtons.Right && mouseMovingRange<=3.0) 
      { // no objects were pressed:
        this.ContextMenuStrip = menuOnEmpty;
      }
    }
    void OnContextMenuChanged(object sender, EventArgs e)
    {
      if (this.ContextMenuStrip != null) 
      {
        CloseTuningForms();
        // The menu appears where the button was pressed, converted to screen coordinates.
        ContextMenuStrip.Show(this.PointToScreen(ptMouse_Down));
      }
    }
    /// <summary>
    /// Закрыть вторичные окна, допускающие изменение параметров
    /// </summary>
    private void CloseTuningForms()
    {
      // Info is the only object here that opens a tuning form.
      info.CloseTuningForm();
    }
    void KeyPress_textboxNewValue(object sender, KeyPressEventArgs e)
    {
      TextBox textbox = (TextBox)sender;
      double d;
      // Character 13 is Enter; other keys and unparsable text leave the form open.
      if (e.KeyChar==(char)13 && MG.Auxi_Convert.GetDouble(textbox.Text, 
                                          "New value", out d, true))
      {
        // Both bounds are inclusive: with range [0, 10], 10 is accepted, while 10.01 brings up the
        // error box and keeps the form open.
        if (minValue<=d && d<=maxValue) 
        {
          typedValue = d;
          this.DialogResult = DialogResult.OK;
        }
        else {MessageBox.Show(
            "Value must be inside the mentioned range", "Wrong value",
            MessageBoxButtons.OK, MessageBoxIcon.Error);}
      }
    }
    /// <summary>
    /// Meaningful to the caller only after the form has returned DialogResult.OK.
    /// </summary>
    public double NewValue { get { return typedValue; } }

    void Click_miFont_Cmnt(object sender, EventArgs e)
    { // шрифт для комментария
      FontDialog fd = new FontDialog();
      fd.Font = ccNewValue.CommentFont;
      if (fd.ShowDialog() == DialogResult.OK)
      {
        ccNewValue.CommentFont = fd.Font;
        // A new comment font changes the comment's size, so the mover must re-register the
        // objects; a colour change only needs a repaint.
        RenewMover();
      }
    }
    void Click_miColor_Cmnt(object sender, EventArgs e)
    { // цвет для комментария
      ColorDialog cd = new ColorDialog();
      cd.Color = ccNewValue.CommentColor;
      if (cd.ShowDialog() == DialogResult.OK)
      {
        ccNewValue.CommentColor = cd.Color;
        this.Invalidate();
      }
    }
    void Opening_menuOnControl(object sender, CancelEventArgs e)
    {
      // This menu belongs to the text box and bypasses OnContextMenuChanged, so tuning forms are
      // closed here.
      CloseTuningForms();
    }
    void Click_miFont_Control(object sender, EventArgs e)
    { // шрифт для поля ввода числового значения
      FontDialog fd = new FontDialog();
      fd.Font = ccNewValue.ControlFont;
      if (fd.ShowDialog() == DialogResult.OK)
      {
        ccNewValue.ControlFont = fd.Font;
        this.Invalidate();
      }
    }
    void Click_miModify_Info(object sender, EventArgs e)
    {
      // The dialog opens at the mouse-up point, and ParamsChanged repaints after each change.
      info.ParametersDialog(this,
        new EventHandler(ParamsChanged), PointToScreen(ptMouse_Up));
    }
    void ParamsChanged(object sender, EventArgs ea)
    { // изменились параметры информационного поля
      this.Invalidate();
    }
    void Click_miFont(object sender, EventArgs e)
    { // шрифт "по умолчанию"
      FontDialog fd = new FontDialog();
      fd.Font = fntSelected;
      if (fd.ShowDialog() == DialogResult.OK)
      {
        // Also used by DefaultView and written to the registry on closing.
        fntSelected = fd.Font;  // шрифт "по умолчанию"
        ccNewValue.Font = fntSelected;
        info.Font = fntSelected;
        this.Invalidate();  // перерисовать
      }
    }
    private void Click_miDefaultView(object sender, EventArgs e)
    {
      // Rebuilds both objects and the client size from fntSelected, dropping per-object fonts and
      // colours; the new objects then need registering with the mover.
      DefaultView();
      RenewMover();
    }
    // 
    // Сохранение и восстановления представления окна
    // 
    void SaveIntoRegistry()
    {
      // The key is the main form's registry path with this form's name appended.
      string strPath = Form_Main.strRegKey + strAddRegKey;
      RegistryKey rk = null;
      try
      {
      // создание раздела на той же ветви в реестре 
        rk = Registry.CurrentUser.CreateSubKey(strPath);
        if (rk!=null) 
        {
          // Six strings in a fixed order: version, width, height, font name, size in points, style
          // as an integer; RestoreFromRegistry reads the same positions.
          rk.SetValue(nameMain, 
            new string[] {
              m_version.ToString(),
              ClientSize.Width.ToString(), ClientSize.Height.ToString(),
              fntSelected.Name.ToString(),
              fntSelected.SizeInPoints.ToString(), 
              ((int)(fntSelected.Style)).ToString()
            }, RegistryValueKind.MultiString);
          // поля информации
          info.IntoRegistry(rk, "Info");
          ccNewValue.IntoRegistry(rk, "ccNewValue");    // ввод нового значения
        }
      }
      catch 
      {
      }
      finally 
      {
        // Runs whether writing succeeded or threw.
        if (rk!=null) rk.Close();
      }
    }
    void RestoreFromRegistry()
    {
      string strPath = MG.Auxi_DLL_Internal.PathDefinedByExecutable();
      strPath += strAddRegKey;
      RegistryKey rk = null;
      try
      {
        rk = Registry.CurrentUser.OpenSubKey(strPath);
        if (rk!=null) 
        {
          string[] sa = (string[])rk.GetValue(nameMain);
          // A non-string-array value or a non-numeric version throws, and the empty catch leaves
          // bRestored false so the default view is used.
          if (sa!=null && sa.Length==6 && 
              Convert.ToInt32(sa[0]) == m_version)
          {
            // Strings 1 and 2 give the size; strings 3 to 5 give the font.
            ClientSize = MG.Auxi_Convert.ToSize(sa,1);
            fntSelected = MG.Auxi_Convert.ToFont(sa,3);
            // поля информации
            info = MG.Info_Resizable.FromRegistry(this, mover, rk, "Info");
            // ввод нового значения
            ccNewValue = MG.Control_FreeComment.FromRegistry(this, mover,       
                        rk, "ccNewValue", textboxNewValue);
            // If either object cannot be rebuilt, bRestored stays false and OnLoad builds the
            // default view, which replaces both objects and the size but keeps the restored font.
            if (info==null || ccNewValue==null) return;

            // Value and range text are never taken from the registry; they always come from this
            // call's arguments.
            ccNewValue.Control.Text = defaultValue.ToString(strFormat);
            string txtComment = "From [" + minValue.ToString(strFormat) +
                        ",  " + maxValue.ToString(strFormat) + "] range";
            ccNewValue.CommentText = txtComment;

            bRestored = true;
          }
          rk.Close();
        }
      }
      catch 
      {
      }
      finally 
      {
        if (rk!=null) rk.Close();
      }
    }

    private IContainer components = null;
    private ContextMenuStrip menuOnComment;
    private ToolStripMenuItem miFont_CommentedControl;
    private ToolStripMenuItem miColor_Comment;
    private ContextMenuStrip menuOnControl;
    private ToolStripMenuItem miFont_Control;
    private ContextMenuStrip menuOnInfo;
    private ToolStripMenuItem miModify_Info;
    private ContextMenuStrip menuOnEmpty;
    private ToolStripMenuItem miFont;
    private ToolStripSeparator toolStripSeparator4;
    private ToolStripMenuItem miDefaultView;
    private TextBox textboxNewValue;

    /// <summary>
    /// Disposes the menus created in InitializeComponent through the components container.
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
    /// Creates the four context menus and the text box, and wires every form and menu event that
    /// the handlers above rely on; the text box carries menuOnControl directly.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new Container();
      this.menuOnComment = new ContextMenuStrip(this.components);
      this.miFont_CommentedControl = new ToolStripMenuItem();
      this.miColor_Comment = new ToolStripMenuItem();
      this.menuOnControl = new ContextMenuStrip(this.components);
      this.miFont_Control = new ToolStripMenuItem();
      this.menuOnInfo = new ContextMenuStrip(this.components);
      this.miModify_Info = new ToolStripMenuItem();
      this.menuOnEmpty = new ContextMenuStrip(this.components);
      this.miFont = new ToolStripMenuItem();
      this.toolStripSeparator4 = new ToolStripSeparator();
      this.miDefaultView = new ToolStripMenuItem();
      this.textboxNewValue = new TextBox();
      this.menuOnComment.SuspendLayout();
      this.menuOnControl.SuspendLayout();
      this.menuOnInfo.SuspendLayout();
      this.menuOnEmpty.SuspendLayout();
      this.SuspendLayout();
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
      // menuOnControl
      // 
      this.menuOnControl.Items.AddRange(new ToolStripItem[] {
        this.miFont_Control});
      this.menuOnControl.Name = "menuOnControl";
      this.menuOnControl.ShowImageMargin = false;
      this.menuOnControl.Size = new Size(111, 26);
      this.menuOnControl.Opening += new CancelEventHandler(this.Opening_menuOnControl);
      // 
      // miFont_Control
      // 
      this.miFont_Control.Name = "miFont_Control";
      this.miFont_Control.Size = new Size(110, 22);
      this.miFont_Control.Text = "Font...";
      this.miFont_Control.Click += new EventHandler(this.Click_miFont_Control);
      // 
      // menuOnInfo
      // 
      this.menuOnInfo.Items.AddRange(new ToolStripItem[] {
        this.miModify_Info});
      this.menuOnInfo.Name = "menuOnInfo";
      this.menuOnInfo.ShowImageMargin = false;
      this.menuOnInfo.Size = new Size(125, 26);
      // 
      // miModify_Info
      // 
      this.miModify_Info.Name = "miModify_Info";
      this.miModify_Info.Size = new Size(124, 22);
      this.miModify_Info.Text = "Modify...";
      this.miModify_Info.Click += new EventHandler(this.Click_miModify_Info);
      // 
      // menuOnEmpty
      // 
      this.menuOnEmpty.Items.AddRange(new ToolStripItem[] {
        this.miFont,
        this.toolStripSeparator4,
        this.miDefaultView});
      this.menuOnEmpty.Name = "menuOnEmpty";
      this.menuOnEmpty.ShowImageMargin = false;
      this.menuOnEmpty.Size = new Size(146, 54);
      // 
      // miFont
      // 
      this.miFont.Name = "miFont";
      this.miFont.Size = new Size(145, 22);
      this.miFont.Text = "Font...";
      this.miFont.Click += new EventHandler(this.Click_miFont);
      // 
      // toolStripSeparator4
      // 
      this.toolStripSeparator4.Name = "toolStripSeparator4";
      this.toolStripSeparator4.Size = new Size(142, 6);
      // 
      // miDefaultView
      // 
      this.miDefaultView.Name = "miDefaultView";
      this.miDefaultView.Size = new Size(145, 22);
      this.miDefaultView.Text = "Default view";
      this.miDefaultView.Click += new EventHandler(this.Click_miDefaultView);
      // 
      // textboxNewValue
      // 
      this.textboxNewValue.ContextMenuStrip = this.menuOnControl;
      this.textboxNewValue.Location = new Point(31, 28);
      this.textboxNewValue.MaximumSize = new Size(200, 50);
      this.textboxNewValue.MinimumSize = new Size(60, 20);
      this.textboxNewValue.Name = "textboxNewValue";
      this.textboxNewValue.Size = new Size(122, 22);
      this.textboxNewValue.TabIndex = 12;
      this.textboxNewValue.KeyPress += new KeyPressEventHandler(this.KeyPress_textboxNewValue);
      // 
      // Form_NewValue_FromRange
      // 
      this.AutoScaleDimensions = new SizeF(8F, 16F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.ClientSize = new Size(434, 322);
      this.Controls.Add(this.textboxNewValue);
      this.DoubleBuffered = true;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "Form_NewValue_FromRange";
      this.ShowIcon = false;
      this.Text = "Form_NewValue_FromRange";
      this.Load += new EventHandler(this.OnLoad);
      this.MouseUp += new MouseEventHandler(this.OnMouseUp);
      this.Paint += new PaintEventHandler(this.OnPaint);
      this.ContextMenuStripChanged += new EventHandler(this.OnContextMenuChanged);
      this.MouseDown += new MouseEventHandler(this.OnMouseDown);
      this.FormClosing += new FormClosingEventHandler(this.OnFormClosing);
      this.MouseMove += new MouseEventHandler(this.OnMouseMove);
      this.menuOnComment.ResumeLayout(false);
      this.menuOnControl.ResumeLayout(false);
      this.menuOnInfo.ResumeLayout(false);
      this.menuOnEmpty.ResumeLayout(false);
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
}
