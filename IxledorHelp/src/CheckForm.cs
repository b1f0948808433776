/*
 * Runs a fixed list of system checks on a background worker and shows each result in a list, with
 * a summary and a help entry at the end. Each check reports through a shared CheckContext whose
 * callback, GotMessage, moves results onto the UI thread and counts passes and failures.
 * StartChecks resets the counters, disables the buttons and starts the worker. The worker sets the
 * progress range and runs the checks. On completion, FinishStart writes the summary and re-enables
 * the buttons. A marker file in the control directory is created before a run and deleted when it
 * finishes, so finding it at load means the last run was cut off.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Ixledor.BuildProps;
using Ixledor.Library;
using Ixledor.UiElements;
using log4net;

internal sealed class CheckForm : FormBase {
	/// <summary>
	/// Gives anonymous methods a concrete delegate type, which Control.Invoke needs because it
	/// takes a plain Delegate.
	/// </summary>
	private delegate void UiAction();

	private CheckContext context;

	private System.ComponentModel.IContainer components;

	private System.Windows.Forms.TableLayoutPanel container_panel;
	private System.Windows.Forms.TableLayoutPanel status_panel;
	private System.Windows.Forms.ProgressBar all_progress_bar;
	private System.Windows.Forms.Label desc_label;
	private System.Windows.Forms.Panel list_panel;
	private Ixledor.UiElements.ListPanel pass_fail_items;
	private System.Windows.Forms.TableLayoutPanel buttons_panel;
	private System.Windows.Forms.Button retry_button;
	private System.Windows.Forms.Button continue_button;
	private System.Windows.Forms.Button help_button;
	private Label instructionsLabel;

	/// <summary>
	/// Counts of passed and failed results for the current run; they are changed only inside the
	/// UI-thread delegate in GotMessage and read by FinishStart.
	/// </summary>
	private int all_true = 0;
	private int all_false = 0;
	/// <summary>
	/// Total number of messages the checks say they will send; it becomes the progress bar maximum.
	/// </summary>
	private int all_count = 0;
	private int maximum = 0;

	/// <summary>
	/// Called by the context, possibly from the worker thread; Invoke blocks the caller until the
	/// item is added and counted on the UI thread, and any exception there is logged rather than
	/// passed back to the check.
	/// </summary>
	private void GotMessage(ErrorInfo info) {
		this.Invoke((UiAction)delegate() {
			try {
				pass_fail_items.Add(info);
				if (info.wasSuccessful) {
					this.all_true += 1;
				} else {
					this.all_false += 1;
				}
			} catch (Exception e) {
				Log.Debug("invoke exception", e);
			}
		});
	}

	/// <summary>
	/// Passes a null app to the base form.
	/// </summary>
	public CheckForm() : this(null) {
	}

	public CheckForm(MainForm app) : base(app) {
		// Theme colours are applied only after InitializeComponent, because the controls do not
		// exist before it.
		InitializeComponent();
		Ixledor.Branding.Theme theme = ThemeProvider.GetTheme();

		BackColor = theme.ColorBackDark;
		this.ForeColor = theme.ColorFontDark;
		all_progress_bar.BackColor = theme.ColorBackLight;
		continue_button.BackColor = theme.ColorButton;
		continue_button.ForeColor = theme.ColorFontDark;
		retry_button.BackColor = theme.ColorButton;
		retry_button.ForeColor = theme.ColorFontDark;
		help_button.BackColor = theme.ColorButton;
		help_button.ForeColor = theme.ColorFontDark;

		instructionsLabel.ForeColor = theme.ColorFontLight;
		instructionsLabel.Visible = true;
		instructionsLabel.Text = theme.ReplaceWithBrandedNames(instructionsLabel.Text);

		if (!theme.ShowHelp) {
			help_button.Visible = false;
		}

		desc_label.ForeColor = theme.ColorFontLight;
		// Every check built in GetChecks and Worker_DoWork shares this context, so all their
		// results arrive at GotMessage.
		context = new CheckContext(GotMessage);
	}

	public static readonly ILog Log = log4net.LogManager.GetLogger(typeof(CheckForm));

	public void StartChecks() {
		Log.Debug("dophase1");
		Log.Debug("doing check");
		string subdir = Directories.Control;
		string skiptest = subdir + "/skiptest.txt";
		// The marker is written before the worker starts; if the process ends before FinishStart
		// deletes it, CheckForm_Load finds it on the next load.
		if (!File.Exists(skiptest)) {
			Directory.CreateDirectory(subdir);
			File.Create(skiptest).Close();
		}

		BackgroundWorker worker = new BackgroundWorker();
		// Each of the worker's three events has a handler of its own.
		worker.DoWork += new DoWorkEventHandler(Worker_DoWork);
		worker.ProgressChanged += new ProgressChangedEventHandler(Worker_ProgressChanged);
		worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(Worker_RunWorkerCompleted);
		worker.WorkerReportsProgress = true;

		// Counters are cleared so the summary covers only this run and not earlier re-checks.
		all_true = 0;
		all_false = 0;
		all_count = 0;
		maximum = 0;

		// Runs RetryStart before the worker starts, so the old list is cleared and both buttons
		// are disabled before any new result arrives.
		this.Invoke(new UiAction(RetryStart));

		Log.Debug("dophase3");

		worker.RunWorkerAsync();
		Log.Debug("dophase4");
	}

	private void Worker_ProgressChanged(object sender, ProgressChangedEventArgs e) {
		// The percentage is written straight into the bar, so it must lie between 0 and the
		// all_count maximum set by SetProgressRange.
		all_progress_bar.Value = e.ProgressPercentage;
	}

	private void Worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
		this.Invoke(new UiAction(FinishStart));
	}

	private void linkClicked(object sender,LinkClickedEventArgs e) {
		try {
			// The link is opened on its own thread so the UI thread does not wait on
			// Process.Start; failures on either thread are only logged.
			Thread thread = new Thread(delegate() {
				try {
					System.Diagnostics.Process.Start(e.LinkText);
				} catch (Exception exc) {
					Log.Debug("url fails to open", exc);
				}
			});

			thread.Start();
		}catch(Exception exc) {
			Log.Debug("url fails to open", exc);
		}
	}

	/// <summary>
	/// List order is run order, and Worker_DoWork stops at the first check that returns false, so
	/// later checks are skipped.
	/// </summary>
	private List<Check> GetChecks() {
		List<Check> ret = new List<Check>();
		ret.Add(new RuntimeCheck(context));
		ret.Add(new ServiceCheck(context));
		ret.Add(new DriverCheck(context));
		ret.Add(new NetworkCheck(context));
		return ret;
	}

	private void Worker_DoWork(object sender, DoWorkEventArgs e) {
		List<Check> checks = GetChecks();
		Check configCheck = new ConfigCheck(context);

		// Message counts of all checks, including the config check, are summed before any check
		// runs so the progress range is known in advance.
		all_count = 0;
		foreach (Check check in checks) {
			all_count += check.MessageCount();
		}

		all_count += configCheck.MessageCount();
		this.Invoke(new UiAction(SetProgressRange));

		for (int i = 0; i < checks.Count; i++) {
			Check check = checks[i];

			Log.Debug("doing " + check.GetType().ToString() + "...");
			// A failing check ends the loop, but the config check below still runs in every case
			// and the result is always true.
			if (!check.DoCheck()) {
				Log.Error("failed at step");
				break;
			}
			Log.Debug(check.GetType().ToString() + " finished.");
		}
		Log.Debug("checks done");
		configCheck.DoCheck();
		Log.Debug("restart done");
		e.Result = true;
	}

	public override void FocusDefaultButton() {
		if (retry_button.Enabled) {
			retry_button.Select();
		} else {
			continue_button.Select();
		}

	}

	private void Recheck(object sender, EventArgs e) {
		StartChecks();
	}

	/// <summary>
	/// Continue: starts the checks until a run has finished (Re-check is enabled), then advances.
	/// </summary>
	private void Next(object sender, EventArgs e) {
		// While a run is in progress, Continue is disabled by RetryStart, so this branch cannot
		// start a second run at the same time.
		if (!retry_button.Enabled) {
			StartChecks();
		} else if (coordinator != null) {
			coordinator.AdvanceView();
		}
	}

	private void StartHelp(object sender, EventArgs e) {
		if (coordinator != null) {
			coordinator.OpenSupportAddress(Log);
		}
	}

	/// <summary>
	/// Enabling Re-check also switches Continue from starting checks to advancing the view.
	/// </summary>
	private void EnableRecheck() {
		OnCompleted();
		retry_button.Enabled = true;
	}

	private void CheckForm_Load(object sender, EventArgs e) {
		// The handle is created here so that Invoke calls made before the form is shown have a
		// window to post to.
		if (!this.IsHandleCreated) {
			this.CreateHandle();
		}
		this.CreateControl();

		continue_button.Focus();
		Log.Debug("retry button frofused");
		string subdir = Directories.Control;
		string file = subdir + "/skiptest.txt";
		// A leftover marker means the previous run never reached FinishStart; it is removed and
		// Re-check enabled so the user can retry or move on.
		if (File.Exists(file)) {
			File.Delete(file);
			EnableRecheck();
			MessageBox.Show("The check process stopped unexpectedly. Please try to run it again. If the problem persists please contact your network administrator.");
		}
	}

	protected override void Dispose(bool disposing) {
		if (disposing && (components != null)) {
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent() {
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CheckForm));
		this.container_panel = new System.Windows.Forms.TableLayoutPanel();
		this.instructionsLabel = new System.Windows.Forms.Label();
		this.status_panel = new System.Windows.Forms.TableLayoutPanel();
		this.all_progress_bar = new System.Windows.Forms.ProgressBar();
		this.desc_label = new System.Windows.Forms.Label();
		this.list_panel = new System.Windows.Forms.Panel();
		this.pass_fail_items = new Ixledor.UiElements.ListPanel();
		this.buttons_panel = new System.Windows.Forms.TableLayoutPanel();
		this.continue_button = new System.Windows.Forms.Button();
		this.retry_button = new System.Windows.Forms.Button();
		this.help_button = new System.Windows.Forms.Button();
		this.container_panel.SuspendLayout();
		this.status_panel.SuspendLayout();
		this.list_panel.SuspendLayout();
		this.buttons_panel.SuspendLayout();
		this.SuspendLayout();
		// 
		// container_panel
		// 
		this.container_panel.ColumnCount = 1;
		this.container_panel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
		this.container_panel.Controls.Add(this.instructionsLabel, 0, 1);
		this.container_panel.Controls.Add(this.status_panel, 0, 0);
		this.container_panel.Controls.Add(this.list_panel, 0, 2);
		this.container_panel.Controls.Add(this.buttons_panel, 0, 3);
		this.container_panel.Dock = System.Windows.Forms.DockStyle.Fill;
		this.container_panel.Location = new System.Drawing.Point(0, 0);
		this.container_panel.Name = "container_panel";
		this.container_panel.RowCount = 4;
		this.container_panel.RowStyles.Add(new System.Windows.Forms.RowStyle());
		this.container_panel.RowStyles.Add(new System.Windows.Forms.RowStyle());
		this.container_panel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
		this.container_panel.RowStyles.Add(new System.Windows.Forms.RowStyle());
		this.container_panel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
		this.container_panel.Size = new System.Drawing.Size(566, 331);
		this.container_panel.TabIndex = 1;
		// 
		// instructionsLabel
		// 
		this.instructionsLabel.Dock = System.Windows.Forms.DockStyle.Fill;
		this.instructionsLabel.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		this.instructionsLabel.Location = new System.Drawing.Point(12, 134);
		this.instructionsLabel.Margin = new System.Windows.Forms.Padding(12);
		this.instructionsLabel.Name = "instructionsLabel";
		this.instructionsLabel.Size = new System.Drawing.Size(542, 99);
		this.instructionsLabel.TabIndex = 5;
		this.instructionsLabel.Text = resources.GetString("instructionsLabel.Text");
		// 
		// status_panel
		// 
		this.status_panel.AutoSize = true;
		this.status_panel.ColumnCount = 1;
		this.status_panel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
		this.status_panel.Controls.Add(this.all_progress_bar, 0, 1);
		this.status_panel.Controls.Add(this.desc_label, 0, 0);
		this.status_panel.Dock = System.Windows.Forms.DockStyle.Fill;
		this.status_panel.Location = new System.Drawing.Point(3, 3);
		this.status_panel.Name = "status_panel";
		this.status_panel.RowCount = 2;
		this.status_panel.RowStyles.Add(new System.Windows.Forms.RowStyle());
		this.status_panel.RowStyles.Add(new System.Windows.Forms.RowStyle());
		this.status_panel.Size = new System.Drawing.Size(560, 116);
		this.status_panel.TabIndex = 1;
		// 
		// all_progress_bar
		// 
		this.all_progress_bar.Dock = System.Windows.Forms.DockStyle.Fill;
		this.all_progress_bar.Location = new System.Drawing.Point(12, 68);
		this.all_progress_bar.Margin = new System.Windows.Forms.Padding(12);
		this.all_progress_bar.Name = "all_progress_bar";
		this.all_progress_bar.Size = new System.Drawing.Size(536, 36);
		this.all_progress_bar.TabIndex = 4;
		this.all_progress_bar.Visible = false;
		// 
		// desc_label
		// 
		this.desc_label.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
		this.desc_label.AutoSize = true;
		this.desc_label.Font = new System.Drawing.Font("Segoe UI", 20F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		this.desc_label.Location = new System.Drawing.Point(12, 12);
		this.desc_label.Margin = new System.Windows.Forms.Padding(12);
		this.desc_label.Name = "desc_label";
		this.desc_label.Size = new System.Drawing.Size(536, 32);
		this.desc_label.TabIndex = 6;
		this.desc_label.Text = "Checking to see if your system is compatible . . .";
		// 
		// list_panel
		// 
		this.list_panel.AutoScroll = true;
		this.list_panel.Controls.Add(this.pass_fail_items);
		this.list_panel.Dock = System.Windows.Forms.DockStyle.Fill;
		this.list_panel.Location = new System.Drawing.Point(12, 257);
		this.list_panel.Margin = new System.Windows.Forms.Padding(12);
		this.list_panel.Name = "list_panel";
		this.list_panel.Size = new System.Drawing.Size(542, 13);
		this.list_panel.TabIndex = 3;
		// 
		// pass_fail_items
		// 
		this.pass_fail_items.AutoSize = true;
		this.pass_fail_items.ColumnCount = 1;
		this.pass_fail_items.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
		this.pass_fail_items.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
		this.pass_fail_items.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
		this.pass_fail_items.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
		this.pass_fail_items.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
		this.pass_fail_items.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
		this.pass_fail_items.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
		this.pass_fail_items.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
		this.pass_fail_items.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
		this.pass_fail_items.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
		this.pass_fail_items.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
		this.pass_fail_items.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
		this.pass_fail_items.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
		this.pass_fail_items.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
		this.pass_fail_items.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
		this.pass_fail_items.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
		this.pass_fail_items.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
		this.pass_fail_items.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
		this.pass_fail_items.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
		this.pass_fail_items.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
		this.pass_fail_items.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
		this.pass_fail_items.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
		this.pass_fail_items.Dock = System.Windows.Forms.DockStyle.Top;
		this.pass_fail_items.Location = new System.Drawing.Point(0, 0);
		this.pass_fail_items.Margin = new System.Windows.Forms.Padding(0);
		this.pass_fail_items.Name = "pass_fail_items";
		this.pass_fail_items.RowCount = 1;
		this.pass_fail_items.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
		this.pass_fail_items.Size = new System.Drawing.Size(542, 0);
		this.pass_fail_items.Sorted = true;
		this.pass_fail_items.TabIndex = 4;
		// 
		// buttons_panel
		// 
		this.buttons_panel.AutoSize = true;
		this.buttons_panel.ColumnCount = 4;
		this.buttons_panel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
		this.buttons_panel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
		this.buttons_panel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
		this.buttons_panel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
		this.buttons_panel.Controls.Add(this.continue_button, 2, 0);
		this.buttons_panel.Controls.Add(this.retry_button, 3, 0);
		this.buttons_panel.Controls.Add(this.help_button, 0, 0);
		this.buttons_panel.Dock = System.Windows.Forms.DockStyle.Fill;
		this.buttons_panel.Location = new System.Drawing.Point(0, 282);
		this.buttons_panel.Margin = new System.Windows.Forms.Padding(0);
		this.buttons_panel.Name = "buttons_panel";
		this.buttons_panel.RowCount = 1;
		this.buttons_panel.RowStyles.Add(new System.Windows.Forms.RowStyle());
		this.buttons_panel.Size = new System.Drawing.Size(566, 49);
		this.buttons_panel.TabIndex = 4;
		// 
		// continue_button
		// 
		this.continue_button.AutoSize = true;
		this.continue_button.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		this.continue_button.Location = new System.Drawing.Point(364, 12);
		this.continue_button.Margin = new System.Windows.Forms.Padding(12);
		this.continue_button.Name = "continue_button";
		this.continue_button.Size = new System.Drawing.Size(83, 25);
		this.continue_button.TabIndex = 1;
		this.continue_button.Text = "Continue";
		this.continue_button.UseVisualStyleBackColor = true;
		this.continue_button.Click += new System.EventHandler(this.Next);
		// 
		// retry_button
		// 
		this.retry_button.AutoSize = true;
		this.retry_button.Enabled = false;
		this.retry_button.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		this.retry_button.Location = new System.Drawing.Point(471, 12);
		this.retry_button.Margin = new System.Windows.Forms.Padding(12);
		this.retry_button.Name = "retry_button";
		this.retry_button.Size = new System.Drawing.Size(83, 25);
		this.retry_button.TabIndex = 2;
		this.retry_button.Text = "Re-check";
		this.retry_button.UseVisualStyleBackColor = true;
		this.retry_button.Click += new System.EventHandler(this.Recheck);
		// 
		// help_button
		// 
		this.help_button.AutoSize = true;
		this.help_button.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		this.help_button.Location = new System.Drawing.Point(12, 12);
		this.help_button.Margin = new System.Windows.Forms.Padding(12);
		this.help_button.Name = "help_button";
		this.help_button.Size = new System.Drawing.Size(81, 25);
		this.help_button.TabIndex = 3;
		this.help_button.Text = "Get Help";
		this.help_button.UseVisualStyleBackColor = true;
		this.help_button.Click += new System.EventHandler(this.StartHelp);
		// 
		// CheckForm
		// 
		this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.Controls.Add(this.container_panel);
		this.Name = "init_panel";
		this.Size = new System.Drawing.Size(566, 331);
		this.Load += new System.EventHandler(this.CheckForm_Load);
		this.container_panel.ResumeLayout(false);
		this.container_panel.PerformLayout();
		this.status_panel.ResumeLayout(false);
		this.status_panel.PerformLayout();
		this.list_panel.ResumeLayout(false);
		this.list_panel.PerformLayout();
		this.buttons_panel.ResumeLayout(false);
		this.buttons_panel.PerformLayout();
		this.ResumeLayout(false);

	}

	/// <summary>
	/// Clears results from any earlier run and hides the instructions while the checks run.
	/// </summary>
	private void RetryStart() {
		this.SuspendLayout();
		this.pass_fail_items.SuspendLayout();

		//remove old items
		this.pass_fail_items.Clear();
		this.pass_fail_items.ResumeLayout();

		this.all_progress_bar.Visible = true;
		this.desc_label.Visible = true;
		continue_button.Enabled = false;
		retry_button.Enabled = false;
		this.instructionsLabel.Visible = false;
		this.desc_label.Text = "Checking to see if your system is compatible . . .";

		this.ResumeLayout();
	}

	/// <summary>
	/// Builds the summary from the counters. For example, all_false 2 and all_true 1 gives
	/// "Checking complete, but 2 things are wrong, and 1 thing is right". With both at 0 it reports
	/// that no data was collected.
	/// </summary>
	private void FinishStart() {
		this.SuspendLayout();
		this.all_progress_bar.Visible = false;

		this.continue_button.Text = "Continue";
		this.continue_button.Enabled = true;
		this.continue_button.Focus();
		this.retry_button.Enabled = true;

		if (all_false > 0 && all_true > 0) {
			if (all_false == 1 && all_true == 1) {
				desc_label.Text = "Checking complete, " + all_false + " thing is wrong, and " + all_true + " thing is right";
			} else if (all_false == 1) {
				desc_label.Text = "Checking complete, " + all_false + " thing is wrong, and " + all_true + " things are right";
			} else if (all_true == 1) {
				desc_label.Text = "Checking complete, but " + all_false + " things are wrong, and " + all_true + " thing is right";
			} else {
				desc_label.Text = "Checking complete, but " + all_false + " things are wrong, and " + all_true + " things are right";
			}
		} else if (all_false > 0) {
			if (all_false == 1) {
				desc_label.Text = "Checking complete, " + all_false + " thing is wrong";
			} else {
				desc_label.Text = "Checking complete, but " + all_false + " things are wrong";
			}
		} else if (all_true > 0) {
			if (all_true == 1) {
				desc_label.Text = "Checking complete, " + all_true + " thing is right";
			} else {
				desc_label.Text = "Checking complete, but " + all_true + " things are right";
			}
		} else {
			desc_label.Text = "Checking complete, but no data was collected";
		}

		this.ResumeLayout();

		this.pass_fail_items.SuspendLayout();

		Ixledor.Branding.Theme theme = ThemeProvider.GetTheme();

		// A help entry with the support link is appended after the results on every run, whether
		// or not anything failed; RetryStart clears it with the rest.
		ResultSplitContainer item = new ResultSplitContainer();
		item.BackColor = theme.ColorBackMediumDark;
		item.Panel2.BackColor = theme.ColorBackMedium;
		FlowLayoutPanel header = new FlowLayoutPanel();
		PictureBox icon = new PictureBox();
		icon.Image = ImageLibrary.GetErrorIcon();
		icon.Size = new System.Drawing.Size(20, 20);
		icon.Margin = new Padding(3);
		icon.SizeMode = PictureBoxSizeMode.Zoom;

		Label title = new Label();
		title.Text = "There was a problem";
		title.Dock = System.Windows.Forms.DockStyle.Left;
		title.AutoSize = true;
		title.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

		header.Controls.Add(icon);
		header.Controls.Add(title);
		header.Dock = DockStyle.Fill;
		item.Panel1.Controls.Add(header);
		item.Margin = new Padding(1);

		RichTextBox fail_message = new RichTextBox();
		fail_message.ReadOnly = true;
		fail_message.Text = "Please visit the " + Ixledor.BuildProps.Props.supportSub + " support web page for more help." + "\r\n" + Ixledor.BuildProps.Props.baseUrl ;
		fail_message.LinkClicked += new LinkClickedEventHandler(linkClicked);
		fail_message.AutoSize = true;
		fail_message.BorderStyle = System.Windows.Forms.BorderStyle.None;
		fail_message.Dock = System.Windows.Forms.DockStyle.Top;
		fail_message.BackColor = theme.ColorBackLight;
		item.Panel2.Margin = new Padding(3);
		item.Panel2.Controls.Add(fail_message);
		item.Dock = DockStyle.Top;

		pass_fail_items.Add(item);
		item.Visible = true;
		

		this.pass_fail_items.ResumeLayout();
		EnableRecheck();
		Log.Debug("done");
		string subdir = Directories.Control;
		string file = subdir + "/skiptest.txt";
		// Deleting the marker here is what tells the next load that this run finished.
		if (File.Exists(file)) {
			File.Delete(file);
		}
	}

	/// <summary>
	/// Runs through Invoke from the worker, so the bar range is set on the UI thread before any
	/// check sends results; with no messages the range is 0 to 0.
	/// </summary>
	private void SetProgressRange() {
		this.SuspendLayout();
		this.all_progress_bar.Maximum = all_count;
		this.all_progress_bar.Minimum = 0;
		this.ResumeLayout();
	}

}
