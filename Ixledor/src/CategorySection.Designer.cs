partial class CategorySection {
  /// <summary> 
  /// Required designer variable.
  /// </summary>
  private System.ComponentModel.IContainer components = null;

  /// <summary>
  /// Clean up any resources being used.
  /// </summary>
  /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
  protected override void Dispose(bool disposing) {
    if (disposing && (components != null)) {
      components.Dispose();
    }
    base.Dispose(disposing);
  }

  #region Component Designer generated code

  /// <summary>
  /// Required method for Designer support - do not modify
  /// the contents of this method with the code editor.
  /// </summary>
  private void InitializeComponent() {
    this.boxCollapse = new CollapsiblePanel();
    this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
    this.imgCategory = new System.Windows.Forms.PictureBox();
    this.labelTitle = new System.Windows.Forms.Label();
    this.btnOverview = new Ixledor.UiElements.PictureButton();
    this.listpanel = new Ixledor.UiElements.ListPanel();
    this.boxCollapse.Panel1.SuspendLayout();
    this.boxCollapse.Panel2.SuspendLayout();
    this.tableLayoutPanel1.SuspendLayout();
    ((System.ComponentModel.ISupportInitialize)(this.imgCategory)).BeginInit();
    ((System.ComponentModel.ISupportInitialize)(this.btnOverview)).BeginInit();
    this.SuspendLayout();
    // 
    // boxCollapse
    // 
    this.boxCollapse.AutoSize = true;
    this.boxCollapse.BackColor = System.Drawing.Color.WhiteSmoke;
    this.boxCollapse.Dock = System.Windows.Forms.DockStyle.Fill;
    this.boxCollapse.HeaderBorderColor = System.Drawing.Color.Transparent;
    this.boxCollapse.HeaderHeight = 30;
    this.boxCollapse.Location = new System.Drawing.Point(0, 0);
    this.boxCollapse.Name = "boxCollapse";
    // 
    // boxCollapse.Panel1
    // 
    this.boxCollapse.Panel1.Controls.Add(this.tableLayoutPanel1);
    this.boxCollapse.Panel1.Dock = System.Windows.Forms.DockStyle.Fill;
    this.boxCollapse.Panel1.Location = new System.Drawing.Point(2, 0);
    this.boxCollapse.Panel1.Margin = new System.Windows.Forms.Padding(0);
    this.boxCollapse.Panel1.Name = "boxCollapsePanel1";
    this.boxCollapse.Panel1.Size = new System.Drawing.Size(215, 30);
    this.boxCollapse.Panel1.TabIndex = 2;
    // 
    // boxCollapse.Panel2
    // 
    this.boxCollapse.Panel2.AutoSize = true;
    this.boxCollapse.Panel2.Controls.Add(this.listpanel);
    this.boxCollapse.Panel2.Dock = System.Windows.Forms.DockStyle.Fill;
    this.boxCollapse.Panel2.Location = new System.Drawing.Point(0, 30);
    this.boxCollapse.Panel2.Margin = new System.Windows.Forms.Padding(0);
    this.boxCollapse.Panel2.Name = "boxCollapsePanel2";
    this.boxCollapse.Panel2.Size = new System.Drawing.Size(250, 120);
    this.boxCollapse.Panel2.TabIndex = 3;
    this.boxCollapse.Size = new System.Drawing.Size(250, 150);
    this.boxCollapse.TabIndex = 0;
    // 
    // tableLayoutPanel1
    // 
    this.tableLayoutPanel1.AutoSize = true;
    this.tableLayoutPanel1.ColumnCount = 3;
    this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 40F));
    this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
    this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
    this.tableLayoutPanel1.Controls.Add(this.imgCategory, 0, 0);
    this.tableLayoutPanel1.Controls.Add(this.labelTitle, 1, 0);
    this.tableLayoutPanel1.Controls.Add(this.btnOverview, 2, 0);
    this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
    this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
    this.tableLayoutPanel1.Name = "tableLayoutPanel1";
    this.tableLayoutPanel1.RowCount = 1;
    this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
    this.tableLayoutPanel1.Size = new System.Drawing.Size(215, 30);
    this.tableLayoutPanel1.TabIndex = 0;
    // 
    // imgCategory
    // 
    this.imgCategory.Anchor = System.Windows.Forms.AnchorStyles.None;
    this.imgCategory.Location = new System.Drawing.Point(8, 3);
    this.imgCategory.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
    this.imgCategory.Name = "imgCategory";
    this.imgCategory.Size = new System.Drawing.Size(24, 24);
    this.imgCategory.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
    this.imgCategory.TabIndex = 3;
    this.imgCategory.TabStop = false;
    // 
    // labelTitle
    // 
    this.labelTitle.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
    this.labelTitle.AutoSize = true;
    this.labelTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
    this.labelTitle.ForeColor = System.Drawing.SystemColors.InfoText;
    this.labelTitle.Location = new System.Drawing.Point(43, 8);
    this.labelTitle.Name = "labelTitle";
    this.labelTitle.Size = new System.Drawing.Size(134, 14);
    this.labelTitle.TabIndex = 1;
    this.labelTitle.Text = "HEADER";
    this.labelTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
    // 
    // btnOverview
    // 
    this.btnOverview.ActiveImage = ImageResources.GetOverviewImage();
    this.btnOverview.Anchor = System.Windows.Forms.AnchorStyles.None;
    this.btnOverview.DisabledImage = null;
    this.btnOverview.HoverImage = ImageResources.GetOverviewHoverImage();
    this.btnOverview.Image = ImageResources.GetOverviewImage();
    this.btnOverview.Location = new System.Drawing.Point(183, 7);
    this.btnOverview.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
    this.btnOverview.Name = "btnOverview";
    this.btnOverview.PressedImage = ImageResources.GetOverviewPressedImage();
    this.btnOverview.RestImage = ImageResources.GetOverviewImage();
    this.btnOverview.Size = new System.Drawing.Size(29, 16);
    this.btnOverview.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
    this.btnOverview.TabIndex = 4;
    this.btnOverview.TabStop = false;
    this.btnOverview.UseNativeDraw = false;
    this.btnOverview.Visible = false;
    this.btnOverview.Click += new System.EventHandler(this.ClickHandlerButtonShowGlobal);
    // 
    // listpanel
    // 
    this.listpanel.AutoSize = true;
    this.listpanel.BackColor = System.Drawing.Color.White;
    this.listpanel.ColumnCount = 1;
    this.listpanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
    this.listpanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
    this.listpanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
    this.listpanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
    this.listpanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
    this.listpanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
    this.listpanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
    this.listpanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
    this.listpanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
    this.listpanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
    this.listpanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
    this.listpanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
    this.listpanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
    this.listpanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
    this.listpanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
    this.listpanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
    this.listpanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
    this.listpanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
    this.listpanel.Dock = System.Windows.Forms.DockStyle.Fill;
    this.listpanel.Location = new System.Drawing.Point(0, 0);
    this.listpanel.Margin = new System.Windows.Forms.Padding(0);
    this.listpanel.Name = "listpanel";
    this.listpanel.Size = new System.Drawing.Size(250, 120);
    this.listpanel.Sorted = true;
    this.listpanel.TabIndex = 2;
    // 
    // CategorySection
    // 
    this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
    this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
    this.AutoSize = true;
    this.BackColor = System.Drawing.Color.Transparent;
    this.Controls.Add(this.boxCollapse);
    this.DoubleBuffered = true;
    this.Name = "ServiceBranding";
    this.Size = new System.Drawing.Size(250, 150);
    this.boxCollapse.Panel1.ResumeLayout(false);
    this.boxCollapse.Panel1.PerformLayout();
    this.boxCollapse.Panel2.ResumeLayout(false);
    this.boxCollapse.Panel2.PerformLayout();
    this.tableLayoutPanel1.ResumeLayout(false);
    this.tableLayoutPanel1.PerformLayout();
    ((System.ComponentModel.ISupportInitialize)(this.imgCategory)).EndInit();
    ((System.ComponentModel.ISupportInitialize)(this.btnOverview)).EndInit();
    this.ResumeLayout(false);
    this.PerformLayout();

  }

  #endregion

  private CollapsiblePanel boxCollapse;
  private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
  private System.Windows.Forms.Label labelTitle;
  private System.Windows.Forms.PictureBox imgCategory;
  private Ixledor.UiElements.ListPanel listpanel;
  private Ixledor.UiElements.PictureButton btnOverview;
}
