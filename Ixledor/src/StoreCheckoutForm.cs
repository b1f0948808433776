/*
 * Hosts an embedded store checkout in a WebBrowser: the constructor fills StoreParameters from its
 * arguments, the registry and the current culture, hands the browser to a Controller and starts
 * loading. The controller's order event decides the outcome: the form records the license code and
 * customer email, sets DialogResult and closes, and callers read the results through the two
 * getters afterwards.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using GrayIris.Utilities.UI.Controls;
using Microsoft.Win32;

using Ixledor;
using Ixledor.Library;
using FsprgEmbeddedStore;
using FsprgEmbeddedStore.Model;

internal sealed partial class StoreCheckoutForm : Form
{
    private StoreParameters parameters;
    private Controller controller;

    private Order order;
    private string licenseCode;
    private string customerEmail;

    public StoreCheckoutForm( ) : this( null, "instant", "YOUR_STORE_ID" ) { }

    public StoreCheckoutForm( string couponCode, string processType, string productId )
    {
        InitializeComponent( );

        parameters = new StoreParameters();

        // Only a processType equal to that resource text selects Detail; every other value, null
        // included, selects Instant.
        if ( processType == ResourceStrings.GetString( -1639320324 ) )
        {
            parameters.OrderProcessType = OrderProcessType.Detail;
        } else
        {
            parameters.OrderProcessType = OrderProcessType.Instant;
        }

        parameters.StoreId = "YOUR_STORE_ID";

        // A null or empty productId falls back to the same value used for StoreId.
        if ( productId != null && !productId.Equals(String.Empty) )
        {
            parameters.ProductId = productId;
        } else {
            parameters.ProductId = "YOUR_STORE_ID";
        }

        parameters.Mode = Mode.Active;
        parameters.Language = System.Globalization.CultureInfo.CurrentCulture.TwoLetterISOLanguageName;

        // The referrer comes from a value under LocalMachine; when it is absent or empty, a
        // resource default is used instead.
        string foreignKey = Ixledor.Library.Registry.ReadString(Microsoft.Win32.Registry.LocalMachine, ResourceStrings.GetString( -1639353076 ), ResourceStrings.GetString( -1639320341 ));
        if(string.IsNullOrEmpty(foreignKey)) {
            foreignKey = ResourceStrings.GetString( -1639320346 );
        }
        parameters.Referrer = foreignKey;
        parameters.Coupon = couponCode;

        // Handlers are attached before LoadWithParameters so that events from the first load reach
        // them.
        controller = new Controller();
        controller.DidLoadStore += controller_DidLoadStore;
        controller.DidReceiveOrder += controller_DidReceiveOrder;
        controller.WebView = storeBrowser;

        storeBrowser.Navigating += storeBrowser_Navigating;
        storeBrowser.DocumentCompleted += storeBrowser_DocumentCompleted;

        controller.LoadWithParameters(parameters);
    }

    private void storeBrowser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
    {
        storeUrlProgress.Visible = false;
    }

    private void storeBrowser_Navigating(object sender, WebBrowserNavigatingEventArgs e)
    {
        storeUrlProgress.Visible = true;
    }

    /// <summary>
    /// Results are cleared first, so a later order never leaves stale values; the last item whose
    /// name matches that product name supplies the license code.
    /// </summary>
    private void controller_DidReceiveOrder(Object sender, DidReceiveOrderEventArgs e)
    {
        order = e.Order;
        customerEmail = null;
        licenseCode = null;

        if(order != null)
        {
            string customLicenseCode = null;
            foreach (OrderItem item in order.OrderItems)
            {
                if (item.ProductName.Equals("Bezahlung per gültiger Seriennummer"))
                {
                    FsprgEmbeddedStore.Model.License license = item.License;
                    customLicenseCode = license.FirstLicenseCode;
                }
            }

            // Without a match DialogResult is not set, yet the form still closes below.
            if (customLicenseCode != null)
            {
                // success
                customerEmail = order.CustomerEmail;
                licenseCode = customLicenseCode;
                DialogResult = System.Windows.Forms.DialogResult.OK;
            }

        }

        Close();
    }

    private void controller_DidLoadStore(Object sender, DidLoadStoreEventArgs e)
    {
        order = null;
    }

    private void buyButton_Click(object sender, EventArgs e)
    {
        controller.LoadWithParameters(parameters);
    }

    /// <summary>
    /// Both getters return null until an order with a matching item has arrived.
    /// </summary>
    internal string GetLicenseCode( )
    {
        return licenseCode;
    }

    internal string GetCustomerEmail( )
    {
        return customerEmail;
    }
}
