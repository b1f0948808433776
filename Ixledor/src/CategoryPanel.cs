/*
 * Builds one CategorySection for each CategoryServiceData value and routes each DeviceEntry to the
 * section whose category matches the entry's service category. AddOrUpdateDevice and RefreshDevice
 * first look the entry up by client and service through the matching section. They then either
 * create and add a new entry, rebind the existing one, or ask the section to update it. Every
 * routing loop casts each child control to CategorySection, so it relies on the panel holding only
 * sections.
 */
using System;
using System.Windows.Forms;

using Ixledor.UiElements;
using Ixledor.ServiceComms;

using Scannify;

using log4net;

/// <summary>
/// Holds one sub panel per device category
/// </summary>
sealed class CategoryPanel:Panel
{
    private System.ComponentModel.IContainer components;

    protected static readonly ILog Log = LogManager.GetLogger
        (typeof(CategoryPanel));


    public CategoryPanel()
    {
        // InitializeComponent must run first so the components container exists; InitializePanel
        // then fills Controls with the sections that every later lookup searches.
        InitializeComponent();
        InitializePanel();
    }
    private void InitializePanel()
    {
        try
        {
            foreach (Scannify.CategoryServiceData category in Enum.GetValues(typeof(CategoryServiceData)))
            {
                // A failure while building one section is logged and the loop moves on, so the
                // remaining categories still get their sections.
                try
                {
                    Log.Debug("Creating Panel:" + category);
                    CategorySection subPanel =
                        new CategorySection(
                        category
                        );
                    subPanel.Dock = System.Windows.Forms.DockStyle.Top;

                    string categoryName = category.ToString();
                    FeatureFlags2 featureFlags = FeatureFlags2.GetInstance();

                    // When feature 7 is not available and the category is not named UNSUPPORTED,
                    // the section shows only its header, with the overview button.
                    if (!featureFlags.IsFeatureAvailable(7) &&
                        !categoryName.Equals("UNSUPPORTED"))
                    {
                        subPanel.ShowExpandButton();
                    }
                    
                    // Every section is added, also one cut to its header, because the lookups below
                    // match devices against these controls by category.
                    this.Controls.Add(subPanel);
                }
                catch (Exception ex)
                {
                    Log.Error("Unable to add Sub panel to list", ex);
                }
            }
        }
        catch (Exception ex)
        {
            Log.Error(ResourceStrings.Get(-1639329578), ex);
        }
    }

    /// <summary>
    /// Find the device entry in its sub panel
    /// </summary>
    private DeviceEntry findService(Ixledor.ServiceComms.IxledorNOWServiceClient.IxledorNOWClientData clientData, Scannify.BaseServiceData serviceData)
    {
        Scannify.CategoryServiceData category = serviceData.getCategory();
        // Only the first section with the service's category is searched; if none matches, null
        // comes back and AddOrUpdateDevice treats the device as new.
        foreach (CategorySection subCategory in Controls)
        {
            if (subCategory.GetServiceData() == category)
            {
                return subCategory.FindItem(clientData, serviceData);
            }
        }
        return null;
    }

    void addSubpanel(DeviceEntry service)
    {
        Scannify.CategoryServiceData category = service.GetCategory();
        // Adds to every section whose category matches; an entry whose category has no section is
        // not shown anywhere.
        foreach (CategorySection subpanel in Controls)
        {
            if (subpanel.GetServiceData() == category)
            {
                subpanel.AddItem(service);
            }
        }
    }

    void fixSubpanel(DeviceEntry service)
    {
        // Hands the already found entry to its section's UpdateItem; no new data is passed, so the
        // entry keeps the client and service data it was last bound to.
        Scannify.CategoryServiceData category = service.GetCategory();
        foreach (CategorySection subpanel in Controls)
        {
            if (subpanel.GetServiceData() == category)
            {
                subpanel.UpdateItem(service);
            }
        }
    }

    internal void RemoveDeviceEntry(DeviceEntry service)
    {
        // Removal is routed by the entry's current category, so it reaches the section the entry
        // was added to only while that category is unchanged.
        CategoryServiceData category = service.GetCategory();
        foreach (CategorySection subpanel in Controls)
        {
            if (subpanel.GetServiceData() == category)
            {
                subpanel.RemoveItem(service);
            }
        }
    }

    /// <summary>
    /// Update IService Panel with fresh info
    /// </summary>
    internal void AddOrUpdateDevice(Ixledor.ServiceComms.IxledorNOWServiceClient.IxledorNOWClientData clientData, Scannify.BaseServiceData serviceData)
    {
        lock (this)
        {
            // Lookup and insertion happen under one lock, shared with RefreshDevice, so two calls
            // for the same device cannot both miss and add duplicate entries.
            DeviceEntry existingService = findService(clientData, serviceData);
            if (existingService == null)
            {
                // A new entry binds itself in its constructor, so it reaches its section already
                // showing labels, icon and tooltips.
                existingService = new DeviceEntry(clientData, serviceData);
                existingService.Dock = System.Windows.Forms.DockStyle.Top;
                addSubpanel(existingService);
            }
            else
            {
                existingService.Bind(clientData, serviceData);
            }
        }
    }

    /// <summary>
    /// Update IService Panel with fresh info
    /// </summary>
    internal void RefreshDevice(Ixledor.ServiceComms.IxledorNOWServiceClient.IxledorNOWClientData clientData, Scannify.BaseServiceData serviceData)
    {
        lock (this)
        {
            DeviceEntry existingService = findService(clientData, serviceData);
            if (existingService != null)
            {
                fixSubpanel(existingService);
            }
        }
    }

    /// <summary>
    /// Update all IService Panels with given client data
    /// </summary>
    internal void UpdateClientData(Ixledor.ServiceComms.IxledorNOWServiceClient.IxledorNOWClientData clientData)
    {
        // Every section is visited because one client can offer services in several categories;
        // each section drops whatever items it holds for this client.
        foreach (CategorySection subCategory in Controls)
        {
            subCategory.RemoveItemsFor(clientData);
        }
    }

    protected override void Dispose(bool disposing)
    {
        // The designer container is disposed only on an explicit Dispose, not from the finalizer;
        // Panel then does its own disposal.
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
    }
}
