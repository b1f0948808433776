using System;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Licence key entry: key and name fields, Activate through FeatureFlags2, and the store to buy a key.
/// </summary>
internal sealed class LicenseDialog : Form
{
	private readonly TextBox keyBox = new TextBox();
	private readonly TextBox nameBox = new TextBox();
	private readonly Label statusLabel = new Label();
	private readonly Button activateButton = new Button();
	private readonly Button buyButton = new Button();
	private readonly Button closeButton = new Button();

	/// <param name="startup">Shown at the start of a FREE copy: closing goes on with FREE.</param>
	public LicenseDialog(bool startup)
	{
		FeatureFlags2 licensing = FeatureFlags2.GetInstance();
		Text = "Licence";
		FormBorderStyle = FormBorderStyle.FixedDialog;
		MaximizeBox = false;
		MinimizeBox = false;
		StartPosition = FormStartPosition.CenterScreen;
		ClientSize = new Size(420, 190);

		TableLayoutPanel table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, RowCount = 4, Padding = new Padding(8) };
		table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 100F));
		table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
		keyBox.Name = "keyBox";
		keyBox.Dock = DockStyle.Fill;
		// Prefilled with the stored key and name, so reopening the dialog shows the current
		// licence.
		keyBox.Text = licensing.GetLicenseKey();
		nameBox.Name = "nameBox";
		nameBox.Dock = DockStyle.Fill;
		nameBox.Text = licensing.GetActivationName();
		statusLabel.Name = "statusLabel";
		statusLabel.Dock = DockStyle.Fill;
		statusLabel.Text = "Edition: " + licensing.GetEditionName();
		table.Controls.Add(new Label { Text = "Licence key:", AutoSize = true }, 0, 0);
		table.Controls.Add(keyBox, 1, 0);
		table.Controls.Add(new Label { Text = "Name:", AutoSize = true }, 0, 1);
		table.Controls.Add(nameBox, 1, 1);
		table.Controls.Add(statusLabel, 0, 2);
		table.SetColumnSpan(statusLabel, 2);
		table.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
		table.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
		table.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
		table.RowStyles.Add(new RowStyle(SizeType.Absolute, 36F));

		FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.RightToLeft };
		// At startup this button goes on with the FREE edition.
		closeButton.Text = startup ? "Continue FREE" : "Close";
		closeButton.AutoSize = true;
		closeButton.Click += delegate { Close(); };
		activateButton.Name = "activateButton";
		activateButton.Text = "Activate";
		activateButton.Click += delegate { ActivateKey(); };
		buyButton.Name = "buyButton";
		buyButton.Text = "Buy";
		buyButton.Click += delegate { Buy(); };
		// RightToLeft flow puts Close rightmost, then Activate, then Buy.
		buttons.Controls.AddRange(new Control[] { closeButton, activateButton, buyButton });
		table.Controls.Add(buttons, 0, 3);
		table.SetColumnSpan(buttons, 2);
		Controls.Add(table);
		// Enter activates and Esc closes.
		AcceptButton = activateButton;
		CancelButton = closeButton;
	}

	public void MakeTopMost(bool topMost)
	{
		TopMost = topMost;
	}

	/// <summary>
	/// Activates the entered key; a refusal shows the status and message of the check.
	/// </summary>
	public bool ActivateKey()
	{
		FeatureFlags2 licensing = FeatureFlags2.GetInstance();
		bool activated = licensing.Activate(keyBox.Text, nameBox.Text);
		statusLabel.Text = activated
			? "Edition: " + licensing.GetEditionName()
			: licensing.GetStatus() + ": " + licensing.GetStatusMessage();
		return activated;
	}

	/// <summary>
	/// Opens the store; a paid order fills in its key and email and activates them.
	/// </summary>
	private void Buy()
	{
		using (StoreCheckoutForm store = new StoreCheckoutForm()) {
			if (store.ShowDialog(this) != DialogResult.OK) {
				statusLabel.Text = "No licence was bought.";
				return;
			}
			// Read before the store is disposed; activation runs after.
			keyBox.Text = store.GetLicenseCode();
			// The customer's email becomes the activation name.
			nameBox.Text = store.GetCustomerEmail();
		}
		ActivateKey();
	}
}
