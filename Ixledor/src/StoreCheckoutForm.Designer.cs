using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using GrayIris.Utilities.UI.Controls;
using Microsoft.Win32;

using Ixledor;
using Ixledor.Library;
using FsprgEmbeddedStore;

internal sealed partial class StoreCheckoutForm
{
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components;
    private TableLayoutPanel storeTablePanel;
    private WebBrowser storeBrowser;
    private ProgressBar storeUrlProgress;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (this.components != null))
        {
            this.components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent( )
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StoreCheckoutForm));
        this.storeTablePanel = new System.Windows.Forms.TableLayoutPanel();
        this.storeBrowser = new System.Windows.Forms.WebBrowser();
        this.storeUrlProgress = new System.Windows.Forms.ProgressBar();
        this.storeTablePanel.SuspendLayout();
        this.SuspendLayout();
        // 
        // storeTablePanel
        // 
        this.storeTablePanel.ColumnCount = 1;
        this.storeTablePanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
        this.storeTablePanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
        this.storeTablePanel.Controls.Add(this.storeBrowser, 0, 0);
        this.storeTablePanel.Controls.Add(this.storeUrlProgress, 0, 1);
        this.storeTablePanel.Dock = System.Windows.Forms.DockStyle.Fill;
        this.storeTablePanel.Location = new System.Drawing.Point(0, 0);
        this.storeTablePanel.Name = "storeTablePanel";
        this.storeTablePanel.RowCount = 2;
        this.storeTablePanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
        this.storeTablePanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
        this.storeTablePanel.Size = new System.Drawing.Size(674, 662);
        this.storeTablePanel.TabIndex = 0;
        // 
        // storeBrowser
        // 
        this.storeBrowser.AllowWebBrowserDrop = false;
        this.storeBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
        this.storeBrowser.IsWebBrowserContextMenuEnabled = false;
        this.storeBrowser.Location = new System.Drawing.Point(3, 3);
        this.storeBrowser.MinimumSize = new System.Drawing.Size(20, 20);
        this.storeBrowser.Name = "storeBrowser";
        this.storeBrowser.ScriptErrorsSuppressed = true;
        this.storeBrowser.Size = new System.Drawing.Size(668, 627);
        this.storeBrowser.TabIndex = 1;
        this.storeBrowser.WebBrowserShortcutsEnabled = false;
        // 
        // storeUrlProgress
        // 
        this.storeUrlProgress.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
        this.storeUrlProgress.Location = new System.Drawing.Point(3, 636);
        this.storeUrlProgress.Name = "storeUrlProgress";
        this.storeUrlProgress.Size = new System.Drawing.Size(668, 23);
        this.storeUrlProgress.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
        this.storeUrlProgress.TabIndex = 7;
        this.storeUrlProgress.Visible = false;
        // 
        // StoreCheckoutForm
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(674, 662);
        this.Controls.Add(this.storeTablePanel);
        this.DoubleBuffered = true;
        this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.MinimumSize = new System.Drawing.Size(690, 500);
        this.Name = "IxledorStoreForm";
        this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        this.Text = "Ixledor";
        this.storeTablePanel.ResumeLayout(false);
        this.ResumeLayout(false);

    }

    #endregion
}
