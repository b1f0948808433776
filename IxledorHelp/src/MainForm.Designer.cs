public sealed partial class MainForm {
    protected override void Dispose(bool disposing) {
        if (disposing && components != null) {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent() {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
        this.mainPanel = new System.Windows.Forms.TableLayoutPanel();
        this.contentPanel = new System.Windows.Forms.Panel();
        this.logoPanel = new System.Windows.Forms.Panel();
        this.tabTable = new System.Windows.Forms.TableLayoutPanel();
        this.firstPanel = new System.Windows.Forms.Panel();
        this.firstTable = new System.Windows.Forms.TableLayoutPanel();
        this.firstImage = new System.Windows.Forms.PictureBox();
        this.firstLabel = new System.Windows.Forms.Label();
        this.secondPanel = new System.Windows.Forms.Panel();
        this.secondTable = new System.Windows.Forms.TableLayoutPanel();
        this.secondImage = new System.Windows.Forms.PictureBox();
        this.secondLabel = new System.Windows.Forms.Label();
        this.thirdPanel = new System.Windows.Forms.Panel();
        this.thirdTable = new System.Windows.Forms.TableLayoutPanel();
        this.thirdImage = new System.Windows.Forms.PictureBox();
        this.thirdLabel = new System.Windows.Forms.Label();
        this.logoPicture = new System.Windows.Forms.PictureBox();
        this.mainPanel.SuspendLayout();
        this.logoPanel.SuspendLayout();
        this.tabTable.SuspendLayout();
        this.firstPanel.SuspendLayout();
        this.firstTable.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.firstImage)).BeginInit();
        this.secondPanel.SuspendLayout();
        this.secondTable.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.secondImage)).BeginInit();
        this.thirdPanel.SuspendLayout();
        this.thirdTable.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.thirdImage)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.logoPicture)).BeginInit();
        this.SuspendLayout();
        // 
        // mainPanel
        // 
        this.mainPanel.ColumnCount = 2;
        this.mainPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 181F));
        this.mainPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
        this.mainPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
        this.mainPanel.Controls.Add(this.contentPanel, 1, 0);
        this.mainPanel.Controls.Add(this.logoPanel, 0, 0);
        this.mainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
        this.mainPanel.Location = new System.Drawing.Point(0, 0);
        this.mainPanel.Margin = new System.Windows.Forms.Padding(0);
        this.mainPanel.Name = StringResolver.Get(1379028825);
        this.mainPanel.RowCount = 1;
        this.mainPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
        this.mainPanel.Size = new System.Drawing.Size(794, 472);
        this.mainPanel.TabIndex = 0;
        // 
        // contentPanel
        // 
        this.contentPanel.Dock = System.Windows.Forms.DockStyle.Fill;
        this.contentPanel.Location = new System.Drawing.Point(184, 3);
        this.contentPanel.Name = StringResolver.Get(1379030821);
        this.contentPanel.Size = new System.Drawing.Size(607, 466);
        this.contentPanel.TabIndex = 1;
        // 
        // logoPanel
        // 
        this.logoPanel.BackgroundImage = ImageLibrary.GetBackground();
        this.logoPanel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
        this.logoPanel.Controls.Add(this.tabTable);
        this.logoPanel.Dock = System.Windows.Forms.DockStyle.Fill;
        this.logoPanel.Location = new System.Drawing.Point(0, 0);
        this.logoPanel.Margin = new System.Windows.Forms.Padding(0);
        this.logoPanel.Name = StringResolver.Get(1379030857);
        this.logoPanel.Size = new System.Drawing.Size(181, 472);
        this.logoPanel.TabIndex = 3;
        // 
        // tabTable
        // 
        this.tabTable.BackColor = System.Drawing.Color.Transparent;
        this.tabTable.ColumnCount = 1;
        this.tabTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
        this.tabTable.Controls.Add(this.firstPanel, 0, 1);
        this.tabTable.Controls.Add(this.secondPanel, 0, 2);
        this.tabTable.Controls.Add(this.thirdPanel, 0, 3);
        this.tabTable.Controls.Add(this.logoPicture, 0, 0);
        this.tabTable.Dock = System.Windows.Forms.DockStyle.Fill;
        this.tabTable.Location = new System.Drawing.Point(0, 0);
        this.tabTable.Name = StringResolver.Get(1379025906);
        this.tabTable.RowCount = 5;
        this.tabTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 40F));
        this.tabTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 15F));
        this.tabTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 15F));
        this.tabTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 15F));
        this.tabTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 15F));
        this.tabTable.Size = new System.Drawing.Size(181, 472);
        this.tabTable.TabIndex = 2;
        // 
        // firstPanel
        // 
        this.firstPanel.Controls.Add(this.firstTable);
        this.firstPanel.Dock = System.Windows.Forms.DockStyle.Fill;
        this.firstPanel.Location = new System.Drawing.Point(3, 191);
        this.firstPanel.Name = StringResolver.Get(1379030905);
        this.firstPanel.Size = new System.Drawing.Size(175, 64);
        this.firstPanel.TabIndex = 1;
        this.firstPanel.Click += new System.EventHandler(this.firstPanel_Click);
        // 
        // firstTable
        // 
        this.firstTable.ColumnCount = 3;
        this.firstTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 10F));
        this.firstTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 24F));
        this.firstTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
        this.firstTable.Controls.Add(this.firstImage, 1, 1);
        this.firstTable.Controls.Add(this.firstLabel, 2, 0);
        this.firstTable.Dock = System.Windows.Forms.DockStyle.Fill;
        this.firstTable.Location = new System.Drawing.Point(0, 0);
        this.firstTable.Margin = new System.Windows.Forms.Padding(0);
        this.firstTable.Name = StringResolver.Get(1379030895);
        this.firstTable.RowCount = 3;
        this.firstTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
        this.firstTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
        this.firstTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
        this.firstTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
        this.firstTable.Size = new System.Drawing.Size(175, 64);
        this.firstTable.TabIndex = 0;
        this.firstTable.Click += new System.EventHandler(this.firstPanel_Click);
        // 
        // firstImage
        // 
        this.firstImage.BackColor = System.Drawing.Color.Transparent;
        this.firstImage.Dock = System.Windows.Forms.DockStyle.Fill;
        this.firstImage.Image = ImageLibrary.GetBullet();
        this.firstImage.Location = new System.Drawing.Point(10, 20);
        this.firstImage.Margin = new System.Windows.Forms.Padding(0);
        this.firstImage.Name = StringResolver.Get(1379030667);
        this.firstImage.Size = new System.Drawing.Size(24, 24);
        this.firstImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
        this.firstImage.TabIndex = 0;
        this.firstImage.TabStop = false;
        this.firstImage.Click += new System.EventHandler(this.firstPanel_Click);
        this.firstImage.MouseEnter += new System.EventHandler(this.tab_MouseEnter);
        this.firstImage.MouseLeave += new System.EventHandler(this.tab_MouseLeave);
        // 
        // firstLabel
        // 
        this.firstLabel.Dock = System.Windows.Forms.DockStyle.Fill;
        this.firstLabel.Font = new System.Drawing.Font(StringResolver.Get(1379027207), 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.firstLabel.Location = new System.Drawing.Point(37, 0);
        this.firstLabel.Name = StringResolver.Get(1379030719);
        this.firstTable.SetRowSpan(this.firstLabel, 3);
        this.firstLabel.Size = new System.Drawing.Size(135, 64);
        this.firstLabel.TabIndex = 1;
        this.firstLabel.Text = StringResolver.Get(1379030691);
        this.firstLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.firstLabel.Click += new System.EventHandler(this.firstPanel_Click);
        this.firstLabel.MouseEnter += new System.EventHandler(this.tab_MouseEnter);
        this.firstLabel.MouseLeave += new System.EventHandler(this.tab_MouseLeave);
        // 
        // secondPanel
        // 
        this.secondPanel.Controls.Add(this.secondTable);
        this.secondPanel.Dock = System.Windows.Forms.DockStyle.Fill;
        this.secondPanel.Location = new System.Drawing.Point(3, 261);
        this.secondPanel.Name = StringResolver.Get(1379030734);
        this.secondPanel.Size = new System.Drawing.Size(175, 64);
        this.secondPanel.TabIndex = 2;
        this.secondPanel.Click += new System.EventHandler(this.secondPanel_Click);
        // 
        // secondTable
        // 
        this.secondTable.ColumnCount = 3;
        this.secondTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 10F));
        this.secondTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 24F));
        this.secondTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
        this.secondTable.Controls.Add(this.secondImage, 1, 1);
        this.secondTable.Controls.Add(this.secondLabel, 2, 0);
        this.secondTable.Dock = System.Windows.Forms.DockStyle.Fill;
        this.secondTable.Location = new System.Drawing.Point(0, 0);
        this.secondTable.Margin = new System.Windows.Forms.Padding(0);
        this.secondTable.Name = StringResolver.Get(1379030768);
        this.secondTable.RowCount = 3;
        this.secondTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
        this.secondTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
        this.secondTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
        this.secondTable.Size = new System.Drawing.Size(175, 64);
        this.secondTable.TabIndex = 1;
        this.secondTable.Click += new System.EventHandler(this.secondPanel_Click);
        // 
        // secondImage
        // 
        this.secondImage.BackColor = System.Drawing.Color.Transparent;
        this.secondImage.Dock = System.Windows.Forms.DockStyle.Fill;
        this.secondImage.Image = ImageLibrary.GetBullet();
        this.secondImage.Location = new System.Drawing.Point(10, 20);
        this.secondImage.Margin = new System.Windows.Forms.Padding(0);
        this.secondImage.Name = StringResolver.Get(1379030552);
        this.secondImage.Size = new System.Drawing.Size(24, 24);
        this.secondImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
        this.secondImage.TabIndex = 1;
        this.secondImage.TabStop = false;
        this.secondImage.Click += new System.EventHandler(this.secondPanel_Click);
        this.secondImage.MouseEnter += new System.EventHandler(this.tab_MouseEnter);
        this.secondImage.MouseLeave += new System.EventHandler(this.tab_MouseLeave);
        // 
        // secondLabel
        // 
        this.secondLabel.Dock = System.Windows.Forms.DockStyle.Fill;
        this.secondLabel.Font = new System.Drawing.Font(StringResolver.Get(1379027207), 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.secondLabel.Location = new System.Drawing.Point(37, 0);
        this.secondLabel.Name = StringResolver.Get(1379030536);
        this.secondTable.SetRowSpan(this.secondLabel, 3);
        this.secondLabel.Size = new System.Drawing.Size(135, 64);
        this.secondLabel.TabIndex = 2;
        this.secondLabel.Text = StringResolver.Get(1379025607);
        this.secondLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.secondLabel.Click += new System.EventHandler(this.secondPanel_Click);
        this.secondLabel.MouseEnter += new System.EventHandler(this.tab_MouseEnter);
        this.secondLabel.MouseLeave += new System.EventHandler(this.tab_MouseLeave);
        // 
        // thirdPanel
        // 
        this.thirdPanel.Controls.Add(this.thirdTable);
        this.thirdPanel.Dock = System.Windows.Forms.DockStyle.Fill;
        this.thirdPanel.Location = new System.Drawing.Point(3, 331);
        this.thirdPanel.Name = StringResolver.Get(1379030584);
        this.thirdPanel.Size = new System.Drawing.Size(175, 64);
        this.thirdPanel.TabIndex = 3;
        this.thirdPanel.Click += new System.EventHandler(this.thirdPanel_Click);
        this.thirdPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.thirdPanel_Paint);
        // 
        // thirdTable
        // 
        this.thirdTable.ColumnCount = 3;
        this.thirdTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 10F));
        this.thirdTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 24F));
        this.thirdTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
        this.thirdTable.Controls.Add(this.thirdImage, 1, 1);
        this.thirdTable.Controls.Add(this.thirdLabel, 2, 0);
        this.thirdTable.Dock = System.Windows.Forms.DockStyle.Fill;
        this.thirdTable.Location = new System.Drawing.Point(0, 0);
        this.thirdTable.Margin = new System.Windows.Forms.Padding(0);
        this.thirdTable.Name = StringResolver.Get(1379030570);
        this.thirdTable.RowCount = 3;
        this.thirdTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
        this.thirdTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
        this.thirdTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
        this.thirdTable.Size = new System.Drawing.Size(175, 64);
        this.thirdTable.TabIndex = 1;
        this.thirdTable.Click += new System.EventHandler(this.thirdPanel_Click);
        // 
        // thirdImage
        // 
        this.thirdImage.BackColor = System.Drawing.Color.Transparent;
        this.thirdImage.Dock = System.Windows.Forms.DockStyle.Fill;
        this.thirdImage.Image = ImageLibrary.GetBullet();
        this.thirdImage.Location = new System.Drawing.Point(10, 20);
        this.thirdImage.Margin = new System.Windows.Forms.Padding(0);
        this.thirdImage.Name = StringResolver.Get(1379030614);
        this.thirdImage.Size = new System.Drawing.Size(24, 24);
        this.thirdImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
        this.thirdImage.TabIndex = 1;
        this.thirdImage.TabStop = false;
        this.thirdImage.Click += new System.EventHandler(this.thirdPanel_Click);
        this.thirdImage.MouseEnter += new System.EventHandler(this.tab_MouseEnter);
        this.thirdImage.MouseLeave += new System.EventHandler(this.tab_MouseLeave);
        // 
        // thirdLabel
        // 
        this.thirdLabel.Dock = System.Windows.Forms.DockStyle.Fill;
        this.thirdLabel.Font = new System.Drawing.Font(StringResolver.Get(1379027207), 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.thirdLabel.Location = new System.Drawing.Point(37, 0);
        this.thirdLabel.Name = StringResolver.Get(1379030650);
        this.thirdTable.SetRowSpan(this.thirdLabel, 3);
        this.thirdLabel.Size = new System.Drawing.Size(135, 64);
        this.thirdLabel.TabIndex = 2;
        this.thirdLabel.Text = StringResolver.Get(1379028792);
        this.thirdLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.thirdLabel.Click += new System.EventHandler(this.thirdPanel_Click);
        this.thirdLabel.MouseEnter += new System.EventHandler(this.tab_MouseEnter);
        this.thirdLabel.MouseLeave += new System.EventHandler(this.tab_MouseLeave);
        // 
        // logoPicture
        // 
        this.logoPicture.Dock = System.Windows.Forms.DockStyle.Fill;
        this.logoPicture.Image = ImageLibrary.GetLogo();
        this.logoPicture.Location = new System.Drawing.Point(0, 0);
        this.logoPicture.Margin = new System.Windows.Forms.Padding(0);
        this.logoPicture.Name = StringResolver.Get(1379030638);
        this.logoPicture.Size = new System.Drawing.Size(181, 188);
        this.logoPicture.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
        this.logoPicture.TabIndex = 4;
        this.logoPicture.TabStop = false;
        this.logoPicture.Click += new System.EventHandler(this.logoPicture_Click);
        this.logoPicture.MouseEnter += new System.EventHandler(this.tab_MouseEnter);
        this.logoPicture.MouseLeave += new System.EventHandler(this.tab_MouseLeave);
        // 
        // MainForm
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(794, 472);
        this.Controls.Add(this.mainPanel);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
        this.Icon = ((System.Drawing.Icon)(resources.GetObject(StringResolver.Get(1379029676))));
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.MinimumSize = new System.Drawing.Size(491, 376);
        this.Name = StringResolver.Get(1379030416);
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        this.Text = StringResolver.Get(1379030416);
        this.Load += new System.EventHandler(this.MainForm_Load);
        this.mainPanel.ResumeLayout(false);
        this.logoPanel.ResumeLayout(false);
        this.tabTable.ResumeLayout(false);
        this.firstPanel.ResumeLayout(false);
        this.firstTable.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.firstImage)).EndInit();
        this.secondPanel.ResumeLayout(false);
        this.secondTable.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.secondImage)).EndInit();
        this.thirdPanel.ResumeLayout(false);
        this.thirdTable.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.thirdImage)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.logoPicture)).EndInit();
        this.ResumeLayout(false);

    }
}
