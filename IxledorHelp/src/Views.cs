using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Ixledor.BuildProps;
using Ixledor.Help.LogGen;
using Ixledor.Library;

public enum ViewKind {
    Start,
    Check,
    About,
    Settings,
    Exit
}

/// <summary>
/// Base of the wizard's views: holds the MainForm that moves between them (null when a view stands
/// alone) and tells the handlers added with AddCompletedHandler when the view's step is done.
/// </summary>
internal class FormBase : UserControl {
    protected readonly MainForm coordinator;
    private EventHandler completed;

    public FormBase(MainForm coordinator) {
        this.coordinator = coordinator;
    }

    public virtual void FocusDefaultButton() {
    }

    public void AddCompletedHandler(EventHandler handler) {
        completed += handler;
    }

    /// <summary>
    /// The view's step is done and may be run again: the completed handlers are told.
    /// </summary>
    protected void OnCompleted() {
        if (completed != null)
            completed(this, EventArgs.Empty);
    }

    /// <summary>
    /// Builds the plain layout of a view: a title, a text and a row of buttons at the bottom.
    /// </summary>
    protected Label BuildLayout(string title, string text, params Button[] buttons) {
        var theme = ThemeProvider.GetTheme();
        BackColor = theme.ColorBackDark;
        ForeColor = theme.ColorFontLight;
        var titleLabel = new Label { Text = title, Dock = DockStyle.Top, Height = 56, Padding = new Padding(12),
            Font = new Font("Segoe UI", 20F, FontStyle.Bold) };
        var textLabel = new Label { Text = text, Dock = DockStyle.Fill, Padding = new Padding(12), Font = new Font("Segoe UI", 10F) };
        var buttonPanel = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 49, FlowDirection = FlowDirection.RightToLeft, Padding = new Padding(6) };
        foreach (var button in buttons) {
            button.AutoSize = true;
            button.BackColor = theme.ColorButton;
            button.ForeColor = theme.ColorFontDark;
            button.Margin = new Padding(6);
            buttonPanel.Controls.Add(button);
        }
        Controls.Add(textLabel);
        Controls.Add(buttonPanel);
        Controls.Add(titleLabel);
        return textLabel;
    }

    protected static Button NewButton(string text, EventHandler click) {
        var button = new Button { Text = text };
        button.Click += click;
        return button;
    }
}

/// <summary>
/// The opening view: Start goes to the first unfinished step, About shows the version.
/// </summary>
internal sealed class StartView : FormBase {
    private readonly Button startButton;

    public StartView(MainForm coordinator) : base(coordinator) {
        startButton = NewButton("Start", delegate { if (coordinator != null) coordinator.AdvanceView(); });
        BuildLayout(ThemeProvider.GetTheme().NameShort + " Help",
            "This wizard checks your system, shows where your settings are kept and collects your log files for support.",
            startButton, NewButton("About", delegate { if (coordinator != null) coordinator.SetView(ViewKind.About); }));
    }

    public override void FocusDefaultButton() {
        startButton.Select();
    }
}

internal sealed class AboutView : FormBase {
    private readonly Button backButton;

    public AboutView(MainForm coordinator) : base(coordinator) {
        backButton = NewButton("Back", delegate { if (coordinator != null) coordinator.AdvanceView(); });
        var theme = ThemeProvider.GetTheme();
        BuildLayout("About", theme.NameLong + "\r\nVersion " + Props.FullVersionStr, backButton);
    }

    public override void FocusDefaultButton() {
        backButton.Select();
    }
}

/// <summary>
/// Shows where the service keeps its settings and logs; Continue completes the step.
/// </summary>
internal sealed class SettingsView : FormBase {
    private readonly Button continueButton;

    public SettingsView(MainForm coordinator) : base(coordinator) {
        continueButton = NewButton("Continue", delegate {
            OnCompleted();
            if (coordinator != null) coordinator.AdvanceView();
        });
        string settingsFile = Directories.Settings + "IxledorSaveFile.xml";
        BuildLayout("Settings",
            "Settings file: " + settingsFile + (File.Exists(settingsFile) ? "" : " (not saved yet)") + "\r\nLog folder: " + Directories.Logs,
            continueButton);
    }

    public override void FocusDefaultButton() {
        continueButton.Select();
    }
}

/// <summary>
/// The last view: the log files can be saved for support before the wizard closes.
/// </summary>
internal sealed class ExitView : FormBase {
    private readonly Button logButton;

    public ExitView(MainForm coordinator) : base(coordinator) {
        logButton = NewButton("Save log file...", delegate { Generator.CreateLog(); OnCompleted(); });
        BuildLayout("Finish", "If the problem persists, save a log file and send it to support.",
            NewButton("Close", delegate {
                OnCompleted();
                if (coordinator != null && !coordinator.IsEmbedded()) coordinator.Close();
            }), logButton);
    }

    public override void FocusDefaultButton() {
        logButton.Select();
    }
}
