/*
 * Hosts a window with a left column holding a logo and three clickable tabs, and a content panel
 * that shows one of five cached views chosen by selectedTab. Tab clicks, SetView and AdvanceView
 * all change selectedTab and call performUpdate, which restyles the tab labels and swaps the view
 * in. The Check and Settings views report completion through handlers. Once both have completed
 * while navigation is enabled, the third tab unlocks. Views can block tab clicks through
 * DisableNavigation and EnableNavigation. The form also starts background threads for a network
 * request and for a support-address task.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using log4net;
using Ixledor;
using Ixledor.BuildProps;
using Ixledor.Branding;
using Control = System.Windows.Forms.Control;
using Form = System.Windows.Forms.Form;

public sealed partial class MainForm : Form {
    private readonly bool embedded;

    public MainForm(bool embedded)
        : this(ViewKind.Start, embedded) {
    }

    private IContainer components;

    private TableLayoutPanel mainPanel;
    private Panel contentPanel;
    private TableLayoutPanel tabTable;
    private Panel firstPanel;
    private Panel secondPanel;
    private Panel thirdPanel;
    private TableLayoutPanel firstTable;
    private TableLayoutPanel secondTable;
    private TableLayoutPanel thirdTable;
    private PictureBox firstImage;
    private PictureBox secondImage;
    private PictureBox thirdImage;
    private Label firstLabel;
    private Label secondLabel;
    private Label thirdLabel;

    /// <summary>
    /// Both fonts are shared by all three tab labels: the underlined one marks the selected tab and
    /// the bold one restores the rest.
    /// </summary>
    private Font fontUnderline = new Font(StringResolver.Get(1379027207), 10, FontStyle.Bold | FontStyle.Underline);
    private Font fontBold = new Font(StringResolver.Get(1379027207), 10, FontStyle.Bold);
    private PictureBox logoPicture;
    private Panel logoPanel;

    /// <summary>
    /// Every click handler checks this flag first, so while it is false, clicks on the tabs and the
    /// logo do nothing.
    /// </summary>
    private bool navigationEnabled = true;
    private ViewKind selectedTab;
    /// <summary>
    /// Each flag is set the first time its view's completed handler fires. No code in this form
    /// ever clears it.
    /// </summary>
    private bool firstDone;
    private bool secondDone;
    private bool thirdDone;
    private bool exitUnlocked;
    private CheckForm checkView;
    private SettingsView settingsView;
    private AboutView aboutView;
    private StartView startView;
    private ExitView exitView;
    private Theme theme;

    public MainForm(ViewKind selectedTab, bool embedded) {
        this.embedded = embedded;
        // Must run before the label colours below are set, because it is what creates the label
        // controls. The first view is not shown here; MainForm_Load does that.
        InitializeComponent();

        this.selectedTab = selectedTab;
        // Starting directly on the Exit view unlocks the third tab without the two completion
        // steps.
        if (selectedTab == ViewKind.Exit)
            exitUnlocked = true;

        theme = ThemeProvider.GetTheme();

        BackColor = theme.ColorBackDark;
        ForeColor = theme.ColorFontDark;
        firstLabel.ForeColor = theme.ColorSupportFontUnselected;
        secondLabel.ForeColor = theme.ColorSupportFontUnselected;
        thirdLabel.ForeColor = theme.ColorSupportFontDisabled;

        this.Text = theme.NameShort + StringResolver.Get(1379029006);
    }

    internal void SetView(ViewKind newSelectedTab) {
        // When the tab is already selected, nothing is refreshed. The click handlers skip this
        // check and always rebuild the view.
        if (newSelectedTab == selectedTab)
            return;
        selectedTab = newSelectedTab;
        performUpdate();
    }

    internal bool IsEmbedded() {
        return embedded;
    }

    private void performUpdate() {
        // When called from another thread, the update is marshalled to the UI thread, but only
        // once a window handle exists. Otherwise the call is dropped without any update.
        if (InvokeRequired) {
            if (IsHandleCreated) {
                Invoke(new ViewRefreshHandler(performUpdate));
            }
            return;
        }

        // Resets every label to its unselected style first, so that only the case below
        // re-highlights a tab. Start and About highlight no tab.
        activateTabs();
        contentPanel.Controls.Clear();

        Control viewControl = null;
        switch (selectedTab) {
            case ViewKind.Start:
                // Each view is created on first use and then reused, so its state survives tab
                // switches. Completed handlers are attached only at creation, which keeps a
                // handler from being added again on each visit.
                if (startView == null) {
                    startView = new StartView(this);
                }
                viewControl = startView;
                startView.FocusDefaultButton();
                break;
            case ViewKind.Check:
                if (checkView == null) {
                    checkView = new CheckForm(this);
                    checkView.AddCompletedHandler(CheckCompleted);
                }
                viewControl = checkView;
                checkView.FocusDefaultButton();
                firstLabel.ForeColor = theme.ColorSupportFontSelected;
                firstLabel.Font = fontUnderline;
                break;
            case ViewKind.About:
                if (aboutView == null) {
                    aboutView = new AboutView(this);
                }
                viewControl = aboutView;
                aboutView.FocusDefaultButton();
                break;
            case ViewKind.Settings:
                if (settingsView == null) {
                    settingsView = new SettingsView(this);
                    settingsView.AddCompletedHandler(SettingsCompleted);
                }
                viewControl = settingsView;
                settingsView.FocusDefaultButton();
                secondLabel.ForeColor = theme.ColorSupportFontSelected;
                secondLabel.Font = fontUnderline;
                break;
            case ViewKind.Exit:
                if (exitView == null) {
                    exitView = new ExitView(this);
                    exitView.AddCompletedHandler(ExitCompleted);
                }
                viewControl = exitView;
                exitView.FocusDefaultButton();
                thirdLabel.ForeColor = theme.ColorSupportFontSelected;
                thirdLabel.Font = fontUnderline;
                break;
        }
        viewControl.Dock = DockStyle.Fill;
        contentPanel.Controls.Add(viewControl);
    }

    private void MainForm_Load(object sender, EventArgs e) {
        // Makes sure a handle exists before the first performUpdate, so that its InvokeRequired
        // and IsHandleCreated checks work.
        if (!IsHandleCreated)
            CreateHandle();
        CreateControl();
        performUpdate();

        var updateThread = new Thread(UpdateThread);
        // As a background thread, it cannot keep the process alive after the form closes.
        updateThread.IsBackground = true;
        updateThread.Start();
    }

    private void UpdateThread() {
        try {
            // Sends one request to a resolved address with a 2000 ms timeout, closes the response
            // unread, and swallows every exception, so a failure has no visible effect.
            var webrequest = WebRequest.Create(StringResolver.Get(1379029044)) as HttpWebRequest;
            if (webrequest != null) webrequest.Timeout = 2000;
            if (webrequest != null) { var webresponse = webrequest.GetResponse(); webresponse.Close(); }
        } catch (Exception) { }
    }

    private void firstPanel_Click(object sender, EventArgs e) {
        if (!navigationEnabled) return;
        selectedTab = ViewKind.Check;
        performUpdate();
    }

    private void secondPanel_Click(object sender, EventArgs e) {
        if (!navigationEnabled) return;
        selectedTab = ViewKind.Settings;
        performUpdate();
    }

    private void thirdPanel_Click(object sender, EventArgs e) {
        if (!navigationEnabled) return;
        // The final page opens only after allDone has set exitUnlocked; otherwise a message is
        // shown instead.
        if (exitUnlocked) {
            selectedTab = ViewKind.Exit;
            performUpdate();
        }
        else {
            MessageBox.Show(StringResolver.Get(1379029064));
        }
    }

    private void CheckCompleted(object sender, EventArgs e) {
        if (!firstDone) {
            firstDone = true;
            firstImage.Image = ImageLibrary.GetDoneIcon();
        }
        // Unlocking needs both steps. For example, if Settings finished earlier and Check finishes
        // now, allDone runs. If navigation is disabled at that moment, the unlock waits for a
        // later completion event.
        if (secondDone && navigationEnabled)
            allDone();
    }

    private void SettingsCompleted(object sender, EventArgs e) {
        if (!secondDone) {
            secondDone = true;
            secondImage.Image = ImageLibrary.GetDoneIcon();
        }
        if (firstDone && navigationEnabled)
            allDone();
    }

    /// <summary>
    /// Only swaps the icon. Completing the exit view unlocks nothing further.
    /// </summary>
    private void ExitCompleted(object sender, EventArgs e) {
        if (!thirdDone) {
            thirdDone = true;
            thirdImage.Image = ImageLibrary.GetDoneIcon();
        }
    }

    /// <summary>
    /// Unlocking is one-way; nothing in this form clears exitUnlocked again.
    /// </summary>
    private void allDone() {
        exitUnlocked = true;
        thirdLabel.ForeColor = theme.ColorSupportFontUnselected;
    }

    internal void DisableNavigation() {
        navigationEnabled = false;
        // Greys out all three labels, including the underline of the selected one.
        deactivateTabs();
    }

    internal void EnableNavigation() {
        navigationEnabled = true;
        // Restores the unselected styling only. The selected tab's underline comes back on the
        // next performUpdate.
        activateTabs();
    }

    private void logoPicture_Click(object sender, EventArgs e) {
        if (!navigationEnabled) return;
        selectedTab = ViewKind.Start;
        performUpdate();
    }

    /// <summary>
    /// Moves to the first unfinished step. Example: on Start with Check done but Settings not, the
    /// next view is Settings. From Check with Settings already done, it goes to Exit. From About or
    /// Exit, it returns to Start. Because it goes through SetView, it does not check
    /// navigationEnabled.
    /// </summary>
    public void AdvanceView() {
        switch (selectedTab) {
            case ViewKind.Start:
                if (!firstDone)
                    SetView(ViewKind.Check);
                else if (!secondDone)
                    SetView(ViewKind.Settings);
                else
                    SetView(ViewKind.Exit);
                break;
            case ViewKind.Check:
                if (secondDone)
                    SetView(ViewKind.Exit);
                else
                    SetView(ViewKind.Settings);
                break;
            case ViewKind.Settings:
                if (firstDone)
                    SetView(ViewKind.Exit);
                else
                    SetView(ViewKind.Check);
                break;
            default:
                SetView(ViewKind.Start);
                break;
        }
    }

    private void activateTabs() {
        firstLabel.ForeColor = theme.ColorSupportFontUnselected;
        firstLabel.Font = fontBold;
        secondLabel.ForeColor = theme.ColorSupportFontUnselected;
        secondLabel.Font = fontBold;
        thirdLabel.Font = fontBold;
        // The third label keeps the disabled colour until exitUnlocked is set, either by allDone
        // or by starting on the Exit view.
        if (!exitUnlocked) {
            thirdLabel.ForeColor = theme.ColorSupportFontDisabled;
            return;
        }
        thirdLabel.ForeColor = theme.ColorSupportFontUnselected;
    }

    private void deactivateTabs() {
        firstLabel.ForeColor = theme.ColorSupportFontDisabled;
        firstLabel.Font = fontBold;
        secondLabel.ForeColor = theme.ColorSupportFontDisabled;
        secondLabel.Font = fontBold;
        thirdLabel.ForeColor = theme.ColorSupportFontDisabled;
        thirdLabel.Font = fontBold;
    }

    internal void RunTaskInBackground(string address, ILog logger) {
        var state = new SupportAddressTask();
        state.address = address;
        state.logger = logger;
        try {
            // Only a failure to start the thread is caught here. Exceptions thrown inside Run
            // occur on the new thread and are not caught by this block.
            var taskThread = new Thread(state.Run);
            taskThread.Start();
        }
        catch (Exception ex) {
            var errors = new Errors();
            // The error text ends with the address, so the report shows which address was
            // involved.
            errors.errorText = StringResolver.Get(1379030965) + state.address;
            errors.errorCode = 3473973249u;
            ErrorReporter.Report(errors, StringResolver.Get(1379030802), state.logger, ex);
        }
    }

    internal void OpenSupportAddress(ILog logger) {
        var modifier = ThemeProvider.GetTheme().URLModifier;
        // Concatenates resolved fragments with Props.webSub and Props.baseUrl. The last fragment
        // and the theme's URL modifier are appended only when the modifier is non-empty.
        var address = StringResolver.Get(1379028383) + Props.webSub + StringResolver.Get(1379028365) + Props.baseUrl + StringResolver.Get(1379030835)
            + (string.IsNullOrEmpty(modifier) ? string.Empty : StringResolver.Get(1379028396) + modifier);
        RunTaskInBackground(address, logger);
    }

    private void thirdPanel_Paint(object sender, PaintEventArgs e) {
        // Draws a white separator along the top edge, inset 12 px on each side. With the designer
        // width of 175, the line runs from x=12 to x=163 at y=0.
        e.Graphics.DrawLine(Pens.White, 12, 0, thirdPanel.Width - 12, 0);
    }

    private void tab_MouseEnter(object sender, EventArgs e) {
        // Attached to the images, the labels and the logo but not to the panels, so the hand
        // cursor appears only over those controls.
        this.Cursor = Cursors.Hand;
    }

    private void tab_MouseLeave(object sender, EventArgs e) {
        this.Cursor = Cursors.Default;
    }

    private sealed partial class SupportAddressTask {
        /// <summary>
        /// Carries the address and the logger to the thread started in RunTaskInBackground.
        /// </summary>
        public string address;
        public ILog logger;
    }

    /// <summary>
    /// Matches performUpdate's signature so that the method can be passed to Invoke.
    /// </summary>
    private delegate void ViewRefreshHandler();
}
