/*
 * Drives the hotspot adapter's addressing through Control, locating the adapter with
 * HotspotManager.GetCurrentApGuid and the address with IpChooser. SetupIPScheme forces a fresh
 * address search and then calls setHotspotStaticIp, which reads the cached choice and assigns it
 * with a /24 mask. TeardownIPScheme switches the adapter to dynamic and removes that same address.
 * Each method catches its own exceptions and reports failure by logging, by ErrorReporter or by
 * returning false, rather than throwing.
 */
using System;
using Ixledor.Library;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Net.Configuration;
using Ixledor.Library.Network.Adapter;
using log4net;

namespace FenteLix {
	public class IpServices {
		protected static readonly ILog log = LogManager.GetLogger(typeof(IpServices));
		
		
		/**
		 * Sets the hotspot interface to a static ip address.
		 * 
		 * These methods will wipe out any ips already assigned to the interface.
		 * 
		 * Never faults
		 */
		public static bool setHotspotStaticIp()
		{
			// isOk becomes true only after all three steps succeed, because every failure returns
			// false early.
			bool isOk = false;
			try {
				string virtualGuid = HotspotManager.GetCurrentApGuid();
				if ( string.IsNullOrEmpty(virtualGuid) ) {
					log.Error("Could not find the virtual interface to assign a static ip.");
					ErrorReporter.TrackAndPublishEvent(3472887818u);
					ErrorReporter.TrackAndPublishErrorMessage("Could not find the virtual interface to assign a static ip.");
					return false;
				}
				
				// Without recheck this returns the address cached in IpChooser, so after
				// SetupIPScheme it is the one just searched for; with nothing cached it runs a
				// full search.
				string desiredIp = IpChooser.GetUseableIp();
				if ( string.IsNullOrEmpty(desiredIp) ) {
					log.Error("Could not find an appropiate ip Assignment.");
					ErrorReporter.TrackAndPublishEvent(3472904196u);
					ErrorReporter.TrackAndPublishErrorMessage("Could not find an appropiate ip Assignment.");
					return false;
				}
				
				if ( !Control.setInterfaceIp(virtualGuid, desiredIp, "255.255.255.0") ) {
					log.Error("Could not assign a static ip.");
					ErrorReporter.TrackAndPublishEvent(3472904193u);
					ErrorReporter.TrackAndPublishErrorMessage("Could not assign a static ip.");
					return false;
				}
				
				isOk = true;
			} catch (Exception ex) {
				log.Error("Exception could not assign a static ip.", ex);
				return false;
			}
			return isOk;
		}
		
		/**
		 * Removes the ip from the interface, does not chek if it meets the address criteria.
		 * 
		 * Never faults
		 */
		public static bool removeStaticIp(string ipToRemove)
		{
			bool isOk = false;
			try {
				// Uses the same adapter lookup as the other methods; without an adapter there is
				// nothing to remove the address from.
				string virtualGuid = HotspotManager.GetCurrentApGuid();
				if ( string.IsNullOrEmpty(virtualGuid) ) {
					log.Error("Could not find the virtual interface to assign a static ip.");
					ErrorReporter.TrackAndPublishEvent(3472904196u);
					ErrorReporter.TrackAndPublishErrorMessage("Could not find the virtual interface to remove a static ip.");
					return false;
				}
				
				if ( !Control.deleteInterfaceIp(virtualGuid, ipToRemove) ) {
					log.Error("Could not remove the ip from the adapter.");
					ErrorReporter.TrackAndPublishEvent(3472904193u);
					ErrorReporter.TrackAndPublishErrorMessage("Could not assign a static ip.");
					return false;
				}
				
				isOk = true;
			} catch (Exception ex) {
				log.Error("Exception removing a static ip assignment.", ex);
				return false;
			}
			return isOk;
		}
		
		/**
		 * Sets the Hotspot interface to a dynamic ip.
		 * 
		 * These methods will wipe out any ips already assigned to the interface.
		 * 
		 * Never faults
		 */
		public static void setHotspotDynamicIp()
		{
			try {
				string virtualGuid = HotspotManager.GetCurrentApGuid();
				if ( string.IsNullOrEmpty(virtualGuid) ) {
					log.Error("Could not find the virtual interface to dynamically assign an ip.");
					ErrorReporter.TrackAndPublishEvent(3472904196u);
					ErrorReporter.TrackAndPublishErrorMessage("Could not find the virtual interface to dynamically assign an ip.");
					return;
				}
				
				// A failure here is reported but does not stop the address removal below.
				if ( !Control.setInterfaceIp(virtualGuid, null) ) {
					log.Error("Could not dynamically assign an ip.");
					ErrorReporter.TrackAndPublishEvent(3472904194u);
					ErrorReporter.TrackAndPublishErrorMessage("Could not dynamically assign an ip.");
				}
				
				// Reads the cached choice, which is the address setHotspotStaticIp assigned, and
				// deletes it from the adapter; the result of the delete is not checked.
				string desiredIp = IpChooser.GetUseableIp();
				if ( !string.IsNullOrEmpty(desiredIp) ) {
					Control.deleteInterfaceIp(virtualGuid, desiredIp);
				}
			} catch (Exception ex) {
				//no biggie no rethrow.
				log.Error("Exception dynamically assigning an ip.", ex);
			}
		}
		
		/**
		 * Sets up the ip scheme for the interface. Call this method to set things up.
		 * 
		 * Never faults
		 */
		public static bool SetupIPScheme()
		{
			try {
				string virtualGuid = HotspotManager.GetCurrentApGuid();
				if ( string.IsNullOrEmpty(virtualGuid) ) {
					log.Error("Could not find the virtual interface to setup the ip scheme.");
					ErrorReporter.TrackAndPublishEvent(3472904196u);
					ErrorReporter.TrackAndPublishErrorMessage("Could not find the virtual interface to setup the ip scheme.");
					return false;
				}
				
				// With recheck set, this rescans the adapters and stores the new choice in
				// IpChooser's cache, which setHotspotStaticIp then reads; the value itself isn't
				// kept here.
				if ( string.IsNullOrEmpty(IpChooser.GetUseableIp(true)) ) {
					log.Error("ERROR: Can't set the Hotspot Ip because we could not find an unused subnet.");
					ErrorReporter.TrackAndPublishEvent(3472904195u);
					ErrorReporter.TrackAndPublishErrorMessage("Could not find a valid Hotspot IP");
					return false;
				}
				
				// setHotspotStaticIp reports its own failures to ErrorReporter, so only a log line
				// is added here.
				bool result = setHotspotStaticIp();
				if ( !result ) {
					log.Error("Could not set a static ip for the interface.");
					return false;
				}
				
			} catch (Exception ex) {
				log.Error("Exception during IP Scheme setup.", ex);
				ErrorReporter.TrackAndPublishEvent(3472904192u);
				ErrorReporter.TrackAndPublishErrorMessage("Exception during IP Scheme setup.");
				return false;
			}
			return true;
		}
		
		/**
		 * Tears down the ips and restores the interface to a dynamic state.
		 * 
		 * Never faults
		 */
		public static bool TeardownIPScheme()
		{
			try {
				
				// setHotspotDynamicIp catches and reports its own errors, so this method returns
				// true even when the adapter change failed.
				setHotspotDynamicIp();
				
			} catch (Exception e) {
				log.Error("Exception during ip release. No big deal, we are on our way out.", e);
				return false;
			}
			return true;
		}
	}
}
