/*
 * Shows one service of one client as a row with an icon, a name label, an address label and a
 * checkbox, and defines how rows sort. Bind stores new client and service data, updates the
 * labels, reloads the icon from an embedded resource named by the client, and resets the tooltips.
 * The constructor and RefreshFromClient both go through Bind. ConnectionManager is told when a
 * label text actually changed. Every mouse and paint handler forwards the client's IP and the
 * service to the shared hover-highlight logic.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Scannify;
using Ixledor.UiElements;
using System.IO;
using System.Reflection;

using log4net;

/// <summary>
/// Provide IService Panel with Alt text and Tool Tip
/// </summary>
sealed class DeviceEntry : DeviceControlBase, IComparable
{
    /// <summary>
    /// The service shown by this row; together with the client's MAC it identifies the row in
    /// MatchesDevice and breaks ties in CompareTo.
    /// </summary>
    protected Scannify.BaseServiceData serviceData;
    private System.ComponentModel.IContainer components;
    private ContextMenuStrip contextMenuStrip1;
    private ToolStripMenuItem removeToolStripMenuItem;

    public DeviceEntry(Ixledor.ServiceComms.IxledorNOWServiceClient.IxledorNOWClientData clientData,
        Scannify.BaseServiceData serviceData) : base(clientData)
    {
        // serviceData must be stored before RefreshFromClient, because Bind reassigns it from this
        // field and then reads the name from it.
        InitializeComponent();

        this.serviceData = serviceData;
        RefreshFromClient();
        this.checkBox.Size = new Size(20, 20);
    }

    protected static readonly ILog Log = LogManager.GetLogger
        (typeof(DeviceEntry));

    /// <summary>
    /// Compare ClientData and serviceData
    /// </summary>
    internal bool MatchesDevice(Ixledor.ServiceComms.IxledorNOWServiceClient.IxledorNOWClientData clientData,
        Scannify.BaseServiceData serviceData)
    {
        if ((this.clientData == null) || (clientData == null))
        {
            return false;
        }
        // Matches by MAC rather than by address, so a client whose IP changes still finds its
        // existing row; the service must also compare equal.
        return this.clientData.MacString.Equals(clientData.MacString) &&
                   this.serviceData.CompareTo(serviceData) == 0;
    }

    /// <summary>
    /// Update Panel
    /// </summary>
    internal override void RefreshFromClient()
    {
        // Rebinds the current data to itself, so changes made to the client object in place show
        // up in labels, icon and tooltips.
        Bind(this.clientData, this.serviceData);
    }

    /// <summary>
    /// Set the client and service data and update the display
    /// </summary>
    internal void Bind(Ixledor.ServiceComms.IxledorNOWServiceClient.IxledorNOWClientData clientData, Scannify.BaseServiceData serviceData)
    {
        this.clientData = clientData;
        this.serviceData = serviceData;

        updateRepresentation();

        updateIcon();

        setToolTips();
    }

    private void setToolTips()
    {
        List<String> addresses =
            AccessIconManager.getAllFoundAddresses(clientData);

        String ipAddress = string.Empty;

        // Only the first found address is used; with none, the tooltip is the service name alone,
        // otherwise the name, " @ ", and that address.
        if (addresses.Count > 0)
        {
            ipAddress = addresses[0];
        }

        String toolTipText = serviceData.getName() +
            (string.IsNullOrEmpty(ipAddress) ? string.Empty : " @ " + ipAddress);

        // The same text goes on the row and on each child control, because a ToolTip shows only
        // over the controls it is registered for.
        toolTip.SetToolTip(this, toolTipText); // Entire Service panel
        toolTip.SetToolTip(picbox, toolTipText);
        toolTip.SetToolTip(parentLabel, toolTipText);
        toolTip.SetToolTip(childLabel, toolTipText);

        UpdateIconToolTip();
    }

    protected override void UpdateIconToolTip()
    {
        // The checkbox tooltip is one of two resource strings, chosen by isEnabled().
        String toolTip = ResourceStrings.Get(-1639329800);
        if (isEnabled())
        {
            toolTip = ResourceStrings.Get(-1639329565);
        }

        this.toolTip.SetToolTip(checkBox, toolTip);
    }

    /// <summary>
    /// Load the Service Panel Icon
    /// </summary>
    private void updateIcon()
    {
        // Shares the lock from getLock() with updateRepresentation, so icon and label updates on
        // one row do not interleave.
        lock (getLock())
        {
            try
            {
                Assembly assem = System.Reflection.Assembly.GetExecutingAssembly();
                // The icon name from the client data picks an embedded resource; if none exists
                // the stream is null, the Bitmap constructor throws, and the error is logged while
                // the old image stays; a replaced image is disposed.
                Stream iconStream = assem.GetManifestResourceStream("Ixledor.Resources.Images." + this.clientData.icon);
                // The old image is disposed only after the new one is assigned, so the picture box
                // never holds a disposed bitmap.
                Image oldImage = picbox.Image;
                picbox.Image = new System.Drawing.Bitmap(iconStream);
                if (oldImage != null)
                {
                    oldImage.Dispose();
                }
            }
            catch (Exception ex)
            {
                Log.Error("Cant load Service Icon" + this.clientData.icon, ex);
            }
        }
    }

    /// <summary>
    /// Update the parent and child Labels
    /// </summary>
    private void updateRepresentation()
    {
        // The flag is acted on after the lock is released, so ConnectionManager is called without
        // the row's lock held, and at most once per call.
        bool update = false;
        lock (getLock())
        {
            List<String> addresses =
                AccessIconManager.getAllFoundAddresses(clientData);

            String ipAddress = string.Empty;
            if (addresses.Count > 0)
            {
                ipAddress = addresses[0];
            }

            // If the IPAddress has changed then update repetition
            if (!childLabel.Text.Equals(ipAddress))
            {
                childLabel.Text = ipAddress;
                update = true;
            }

            // Comparing before assigning keeps an unchanged rebind from raising a notification.
            if (!parentLabel.Text.Equals(serviceData.getName()))
            {
                parentLabel.Text = serviceData.getName();
                update = true;
            }

        }

        if (update)
        {
            ConnectionManager.Instance().EntryLabelsChanged(this);
        }
    }

    internal Scannify.CategoryServiceData GetCategory()
    {
        // CategoryPanel uses this to pick the section for adding, updating and removing the row.
        return serviceData.getCategory();
    }

    protected override void OnClick(object sender, EventArgs e)
    {
        // Each handler reads the current client and service, so the highlight follows the latest
        // Bind.
        DeviceControlBase.UpdateHoverHighlight(this, clientData.IP, serviceData);
    }

    protected override void OnPaint(object sender, EventArgs e)
    {
        DeviceControlBase.UpdateHoverHighlight(this, clientData.IP, serviceData);
    }

    protected override void OnMouseEnter(object sender, EventArgs e)
    {
        DeviceControlBase.UpdateHoverHighlight(this, clientData.IP, serviceData);
    }

    protected override void OnMouseLeave(object sender, EventArgs e)
    {
        DeviceControlBase.UpdateHoverHighlight(this, clientData.IP, serviceData);
    }

    protected override void OnMouseMove(object sender, EventArgs e)
    {
        DeviceControlBase.UpdateHoverHighlight(this, clientData.IP, serviceData);
    }

    protected override void OnMouseDown(object sender, EventArgs e)
    {
        DeviceControlBase.UpdateHoverHighlight(this, clientData.IP, serviceData);
    }

    protected override void OnMouseUp(object sender, EventArgs e)
    {
        DeviceControlBase.UpdateHoverHighlight(this, clientData.IP, serviceData);
    }

    internal bool MatchesClient(Ixledor.ServiceComms.IxledorNOWServiceClient.IxledorNOWClientData clientData)
    {
        if (this.clientData == null || clientData == null)
        {
            return false;
        }
        // This is the same MAC test as MatchesDevice without the service check, so it matches
        // every row of one client.
        return this.clientData.MacString.Equals(clientData.MacString);
    }

    public int CompareTo(object obj)
    {
        DeviceEntry otherEntry = obj as DeviceEntry;
        if (otherEntry == null)
        {
            // A non-entry or an entry without client data always sorts this entry first.
            return -1;
        }

        Ixledor.ServiceComms.IxledorNOWServiceClient.IxledorNOWClientData otherClientData = otherEntry.clientData;

        if (otherClientData == null)
        {
            return -1;
        }

        // Addresses are fetched afresh on each comparison, so sorting reflects the currently found
        // addresses.
        List<String> ipAddresses1 =
            AccessIconManager.getAllFoundAddresses(clientData);

        List<String> ipAddresses2 =
            AccessIconManager.getAllFoundAddresses(otherClientData);
        if (ipAddresses1.Count < 1 || ipAddresses2.Count < 1)
        {
            // An entry without an address sorts before those with one; two without go by service.
            return ipAddresses1.Count == ipAddresses2.Count ?
                serviceData.CompareTo(otherEntry.serviceData) : (ipAddresses1.Count < 1 ? -1 : 1);
        }
        int compareIpAddress =
            ipAddresses1[0].CompareTo(ipAddresses2[0]);
        if (compareIpAddress != 0)
        {
            return compareIpAddress;
        }

        // With the same first address, as for two services of one client, the order falls back to
        // the service comparison.
        return serviceData.CompareTo(otherEntry.serviceData);
    }
    
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Designer setup: the context menu is created owned by components, so Dispose releases it, and
    /// its single Hide item is added while layout is suspended.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        contextMenuStrip1 = new ContextMenuStrip(components);
        removeToolStripMenuItem = new ToolStripMenuItem();
        contextMenuStrip1.SuspendLayout();
        SuspendLayout();
        // 
        // contextMenuStrip1
        // 
        contextMenuStrip1.Items.AddRange(new ToolStripItem[] { removeToolStripMenuItem });
        contextMenuStrip1.Name = "contextMenuStrip1";
        contextMenuStrip1.Size = new Size(131, 26);
        // 
        // removeToolStripMenuItem
        // 
        removeToolStripMenuItem.Name = "removeToolStripMenuItem";
        removeToolStripMenuItem.Size = new Size(130, 22);
        removeToolStripMenuItem.Text = "Hide";
        // 
        // DeviceEntry
        // 
        AutoScaleDimensions = new SizeF(6F, 13F);
        AutoScaleMode = AutoScaleMode.Font;
        Name = "IxledorNOWService";
        contextMenuStrip1.ResumeLayout(false);
        ResumeLayout(false);

    }
}
