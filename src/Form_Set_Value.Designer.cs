namespace GeometricOptics
{
    partial class Form_Set_Value
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.menuOnControl = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.miFont_Control = new System.Windows.Forms.ToolStripMenuItem();
            this.menuOnComment = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.miFont_Cmnt = new System.Windows.Forms.ToolStripMenuItem();
            this.miColor_Cmnt = new System.Windows.Forms.ToolStripMenuItem();
            this.menuOnEmpty = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.miFont = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.miDefaultView = new System.Windows.Forms.ToolStripMenuItem();
            this.textboxValue = new System.Windows.Forms.TextBox();
            this.menuOnControl.SuspendLayout();
            this.menuOnComment.SuspendLayout();
            this.menuOnEmpty.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuOnControl
            // 
            this.menuOnControl.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miFont_Control});
            this.menuOnControl.Name = "menuOnControl";
            this.menuOnControl.ShowImageMargin = false;
            this.menuOnControl.Size = new System.Drawing.Size(111, 26);
            // 
            // miFont_Control
            // 
            this.miFont_Control.Name = "miFont_Control";
            this.miFont_Control.Size = new System.Drawing.Size(110, 22);
            this.miFont_Control.Text = "Font...";
            this.miFont_Control.Click += new System.EventHandler(this.Click_miFont_Control);
            // 
            // menuOnComment
            // 
            this.menuOnComment.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miFont_Cmnt,
            this.miColor_Cmnt});
            this.menuOnComment.Name = "menuOnComment";
            this.menuOnComment.ShowImageMargin = false;
            this.menuOnComment.Size = new System.Drawing.Size(114, 48);
            // 
            // miFont_Cmnt
            // 
            this.miFont_Cmnt.Name = "miFont_Cmnt";
            this.miFont_Cmnt.Size = new System.Drawing.Size(113, 22);
            this.miFont_Cmnt.Text = "Font...";
            this.miFont_Cmnt.Click += new System.EventHandler(this.Click_miFont_Cmnt);
            // 
            // miColor_Cmnt
            // 
            this.miColor_Cmnt.Name = "miColor_Cmnt";
            this.miColor_Cmnt.Size = new System.Drawing.Size(113, 22);
            this.miColor_Cmnt.Text = "Color...";
            this.miColor_Cmnt.Click += new System.EventHandler(this.Click_miColor_Cmnt);
            // 
            // menuOnEmpty
            // 
            this.menuOnEmpty.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miFont,
            this.toolStripSeparator4,
            this.miDefaultView});
            this.menuOnEmpty.Name = "menuOnEmpty";
            this.menuOnEmpty.ShowImageMargin = false;
            this.menuOnEmpty.Size = new System.Drawing.Size(146, 76);
            // 
            // miFont
            // 
            this.miFont.Name = "miFont";
            this.miFont.Size = new System.Drawing.Size(145, 22);
            this.miFont.Text = "Font...";
            this.miFont.Click += new System.EventHandler(this.Click_miFont);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(142, 6);
            // 
            // miDefaultView
            // 
            this.miDefaultView.Name = "miDefaultView";
            this.miDefaultView.Size = new System.Drawing.Size(145, 22);
            this.miDefaultView.Text = "Default view";
            this.miDefaultView.Click += new System.EventHandler(this.Click_miDefaultView);
            // 
            // textboxValue
            // 
            this.textboxValue.ContextMenuStrip = this.menuOnControl;
            this.textboxValue.Location = new System.Drawing.Point(63, 49);
            this.textboxValue.MaximumSize = new System.Drawing.Size(200, 50);
            this.textboxValue.MinimumSize = new System.Drawing.Size(60, 20);
            this.textboxValue.Name = "textboxValue";
            this.textboxValue.Size = new System.Drawing.Size(122, 22);
            this.textboxValue.TabIndex = 18;
            this.textboxValue.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.KeyPress_textboxValue);
            // 
            // Form_Set_Value
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(405, 271);
            this.Controls.Add(this.textboxValue);
            this.DoubleBuffered = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = strAddRegKey;
            this.ShowIcon = false;
            this.Text = "Set value";
            this.Load += new System.EventHandler(this.OnLoad);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnMouseUp);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.OnPaint);
            this.ContextMenuStripChanged += new System.EventHandler(this.OnContextMenuChanged);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDown);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnFormClosing);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnMouseMove);
            this.menuOnControl.ResumeLayout(false);
            this.menuOnComment.ResumeLayout(false);
            this.menuOnEmpty.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ContextMenuStrip menuOnControl;
        private System.Windows.Forms.ToolStripMenuItem miFont_Control;
        private System.Windows.Forms.ContextMenuStrip menuOnComment;
        private System.Windows.Forms.ToolStripMenuItem miFont_Cmnt;
        private System.Windows.Forms.ToolStripMenuItem miColor_Cmnt;
        private System.Windows.Forms.ContextMenuStrip menuOnEmpty;
        private System.Windows.Forms.ToolStripMenuItem miFont;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripMenuItem miDefaultView;
        private System.Windows.Forms.TextBox textboxValue;
    }
}
