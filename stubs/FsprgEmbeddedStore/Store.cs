// Stand-in for the FsprgEmbeddedStore web store: it answers unpaid; only a test's own call (Controller.SetOrderForTest) reports an order.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using FsprgEmbeddedStore.Model;

namespace FsprgEmbeddedStore
{
	public enum OrderProcessType { Detail, Instant }

	public enum Mode { Active, Test }

	public class StoreParameters
	{
		public OrderProcessType OrderProcessType;
		public string StoreId;
		public string ProductId;
		public Mode Mode;
		public string Language;
		public string Referrer;
		public string Coupon;
	}

	public class DidLoadStoreEventArgs : EventArgs
	{
		public readonly StoreParameters Parameters;
		public DidLoadStoreEventArgs(StoreParameters parameters) { Parameters = parameters; }
	}

	public class DidReceiveOrderEventArgs : EventArgs
	{
		public readonly Order Order;
		public DidReceiveOrderEventArgs(Order order) { Order = order; }
	}

	public class Controller
	{
		private static Order testOrder;

		public event EventHandler<DidLoadStoreEventArgs> DidLoadStore;
		public event EventHandler<DidReceiveOrderEventArgs> DidReceiveOrder;
		public WebBrowser WebView;

		/// <summary>
		/// Tests only: the next store load reports this order, as if it had been paid.
		/// </summary>
		public static void SetOrderForTest(Order order) { testOrder = order; }

		/// <summary>
		/// Shows the store page for the product. No payment can be made, so no order follows,
		/// unless a test set one.
		/// </summary>
		public void LoadWithParameters(StoreParameters parameters)
		{
			if (WebView != null)
				WebView.DocumentText = "<html><body><h3>Store " + parameters.StoreId + ": " + parameters.ProductId
					+ "</h3><p>This store takes no payment here. Nothing has been paid.</p></body></html>";
			if (DidLoadStore != null) DidLoadStore(this, new DidLoadStoreEventArgs(parameters));
			Order order = testOrder;
			testOrder = null;
			if (order != null && DidReceiveOrder != null) DidReceiveOrder(this, new DidReceiveOrderEventArgs(order));
		}
	}
}

namespace FsprgEmbeddedStore.Model
{
	public class Order
	{
		public string CustomerEmail;
		public List<OrderItem> OrderItems = new List<OrderItem>();
	}

	public class OrderItem
	{
		public string ProductName;
		public License License;
	}

	public class License
	{
		public string FirstLicenseCode;
	}
}
