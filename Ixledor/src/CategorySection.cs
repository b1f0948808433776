using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

using Ixledor.Branding;
using Ixledor.UiElements;

using Scannify;

using Ixledor.Plugin;


/// <summary>
/// Represents a service in the ixledor user interface.
/// </summary>
internal sealed partial class CategorySection : UserControl {
  /// <summary>
  /// The section's category; its name below is cached once because the header text is rebuilt
  /// on every add and remove.
  /// </summary>
  private CategoryServiceData serviceData;
  // Keeps track of how many clients are in the listpanel
  private int numClients;
  private string categoryServiceName;

  /// <summary>
  /// Initializes a new instance of the CategorySection class.
  /// </summary>
  public CategorySection(CategoryServiceData newService) {
    InitializeComponent();

    serviceData = newService;
    numClients = 0;
    categoryServiceName = TextHelpers.GetEnumText(serviceData);

    // Shows a count of zero before any client is added, replacing the designer placeholder.
    UpdateHeaderText();

    // A category without a case here keeps an empty picture box.
    switch (serviceData) {
    case CategoryServiceData.HTTP:
      imgCategory.Image = AccessIconManager.GetImage(@"\httpcategory.png");
      break;
    case CategoryServiceData.DNS:
      imgCategory.Image = AccessIconManager.GetImage(@"\dnscategory.png");
      break;
    case CategoryServiceData.WIFI:
      imgCategory.Image = AccessIconManager.GetImage(@"\wificategory.png");
      break;
    case CategoryServiceData.NTP:
      imgCategory.Image = AccessIconManager.GetImage(@"\ntpcategory.png");
      break;
    default: break;
    }

    listpanel.BorderColor = AppConfig.GetTheme().ColorSettingBorder;
    boxCollapse.HeaderBorderColor = AppConfig.GetTheme().ColorSettingBorder;

    // The open state is kept per category under "BOX." plus the enum name. SaveOpenState writes
    // the same key, so the two must change together. With no stored entry, the designer default
    // stays.
    if (AppSettings.GetInstance().cboxStates.ContainsKey("BOX." + newService.ToString())) {
      boxCollapse.Open = AppSettings.GetInstance().cboxStates["BOX." + newService.ToString()];
    }

    // Subscribed only after the stored state is applied, so restoring Open cannot reach
    // SaveOpenState.
    boxCollapse.Opened += new CollapsibleBox.OpenedHandler(SaveOpenState);
  }  // End of constructor.

  internal CategoryServiceData GetServiceData() {
    return this.serviceData;
  }  // End of GetServiceData().

  // saves the box state in the persistent and current ixledor state when opened
  private void SaveOpenState(CollapsibleBox sender, bool state) {
    AppSettings.GetInstance().cboxStates["BOX." + serviceData.ToString()] = state;
  }  // End of SaveOpenState().

  /// <summary>
  /// Removes a client from the list panel.
  /// </summary>
  internal void RemoveItem(DeviceEntry entry) {
    // The count changes only when the panel really held the entry, so removing an unknown entry
    // leaves numClients as it is.
    if (listpanel.Contains(entry)) {
      this.listpanel.Remove(entry);
      numClients--;

      UpdateHeaderText();
    }
  }  // End of RemoveItem().

  /// <summary>
  /// Places a client into the list panel.
  /// </summary>
  internal void AddItem(DeviceEntry entry) {
    // Adding the same entry twice neither duplicates it nor raises the count.
    if (!listpanel.Contains(entry)) {
      this.listpanel.Add(entry);
      numClients++;

      UpdateHeaderText();
    }
  }  // End of AddItem().


  /// <summary>
  /// Returns the client with specific client and service data.
  /// </summary>
  internal DeviceEntry FindItem(Ixledor.ServiceComms.IxledorNOWServiceClient.IxledorNOWClientData clientData, BaseServiceData serviceData) {
    // Returns the first match in panel order, or null when nothing matches.
    foreach (DeviceEntry client in listpanel.Controls) {
      if (client.MatchesDevice(clientData, serviceData)) {
        return client;
      }  // End of if.
    }    // End of foreach().
    return null;
  }  // End of FindItem().

  /// <summary>
  /// Finds all service data matching the provided client data, and removes them from the list.
  /// </summary>
  internal void RemoveItemsFor(Ixledor.ServiceComms.IxledorNOWServiceClient.IxledorNOWClientData clientData) {
    // Matches are collected first so that listpanel is not changed while its Controls are
    // enumerated.
    List<DeviceEntry> matchingClients = new List<DeviceEntry>();

    foreach (DeviceEntry client in listpanel.Controls) {
      if (client.MatchesClient(clientData)) {
        matchingClients.Add(client);
      }  // End of if.
    }    // End of foreach().


    foreach (DeviceEntry matchClient in matchingClients) {
      this.listpanel.Remove(matchClient);
      numClients--;
    }  // End of foreach().

    // Runs even when nothing matched; it then rewrites the same count.
    UpdateHeaderText();
  }  // End of RemoveItemsFor()


  internal void UpdateItem(DeviceEntry entry) {
    if (listpanel.Contains(entry)) {
      this.listpanel.Update(entry);
    }
  }

  /// <summary>
  /// Leaves only the header visible, with the overview button in place of the expander.
  /// </summary>
  internal void ShowExpandButton() {
    boxCollapse.Panel2.Visible = false;
    boxCollapse.DisableBttnExpander();
    btnOverview.Show();
  }

  private void ClickHandlerButtonShowGlobal(Object sender, EventArgs ev) {
    try {
      LicenseDialog fd = new LicenseDialog(false);
      fd.Show();
    } catch (System.Exception) {
      // Debug.Assert only acts in debug builds; otherwise a failure here is silently dropped.
      Debug.Assert(false);
    }
  }

  /// <summary>
  /// Updates the display of the collapsed box header.
  /// </summary>
  private void UpdateHeaderText() {
    // Example: a category name X and 3 clients give "X (3 " followed by Strings.CLIENTS and ")".
    labelTitle.Text = categoryServiceName + " (" + numClients.ToString() + " " + Strings.CLIENTS + ")";
  }  // End of UpdateHeaderText().
}    // End of class CategorySection.
