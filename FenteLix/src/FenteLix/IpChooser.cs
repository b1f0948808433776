/*
 * Picks a private IPv4 address for the hotspot adapter that avoids subnets already used by other
 * adapters, and keeps its state in one static IpInformation shared by every call. GetUseableIp
 * scans the other adapters and records each private subnet it finds through AvoidIp. It then tests
 * the remembered address and fresh candidates with ConfirmIpIsOk against the blacklisted and
 * avoided ranges. If none fits, it drops the oldest stale avoided range and searches again.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using log4net;
using Ixledor.Library;
using System.Net.Mail;

namespace FenteLix
{
	public class IpChooser
	{
		protected static readonly ILog log = LogManager.GetLogger(typeof(IpChooser));
		
		/// <summary>
		/// SetIpInformation replaces this wholesale, so a supplied instance brings its own cached
		/// address, blacklist and avoided ranges.
		/// </summary>
		static IpInformation ipInformation_ = new IpInformation();
		
		public static void SetIpInformation(IpInformation newipInformation) {
			ipInformation_ = newipInformation;
		}
		
		public static IpInformation GetIpInformation() {
			return ipInformation_;
		}
		
		
		public class AvoidedIPRange {
			public UInt32 ip;
			public UInt32 mask;
			public DateTime lastSeen;
			
			/// <summary>
			/// lastSeen is the creation time, which GetUseableIp compares to decide whether a range
			/// is stale.
			/// </summary>
			public AvoidedIPRange(UInt32 ip, UInt32 mask)
			{
				this.ip = ip;
				this.mask = mask;
				this.lastSeen = DateTime.Now;
			}
			
			public AvoidedIPRange(string ip, string mask) : this(IpFunctions.IpStringToUlong(ip), IpFunctions.IpStringToUlong(mask))
			{
				
			}
			
			public AvoidedIPRange() : this(0,0)
			{
				
			}
		}
		
		public class IpInformation {
			public string lastUsedIp;
			
			public List<AvoidedIPRange> avoidedIps;
			
			public List<AvoidedIPRange> blackListedIps;
			
			public IpInformation() {
				this.lastUsedIp = string.Empty;
				this.avoidedIps = new List<AvoidedIPRange>();
				this.blackListedIps = new List<AvoidedIPRange>();
				//never use anything in these spaces.
				this.blackListedIps.Add(new AvoidedIPRange("8.0.0.0", "255.0.0.0"));
				this.blackListedIps.Add(new AvoidedIPRange("1.0.0.0", "255.0.0.0"));
			}
		}
		
		
		
		public static string GetUseableIp()
		{
			return GetUseableIp(false);
		}
		
		public static string GetUseableIp(bool recheck)
		{
			// A remembered address is returned without any scan unless recheck is set.
			if ( !recheck && !string.IsNullOrEmpty(ipInformation_.lastUsedIp) ) {
				return ipInformation_.lastUsedIp;
			}
			
			// Taken before scanning, so ranges added by this scan are never older than it and
			// survive the stale check below.
			DateTime now = DateTime.Now;
			
			try {
				string connectionGuid = HotspotManager.GetCurrentApGuid();
				foreach ( System.Net.NetworkInformation.NetworkInterface network in System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces() )
				{
					if ( Comparators.CompareGuidStrings(connectionGuid, network.Id) ) {
						//don't map onto an existing NIC.
						continue;
					}
					foreach ( System.Net.NetworkInformation.UnicastIPAddressInformation addrInfo in network.GetIPProperties().UnicastAddresses ) {
						// This catch is per address, so one bad entry doesn't stop the rest of the
						// scan.
						try {
							if ( addrInfo.Address.AddressFamily != System.Net.Sockets.AddressFamily.InterNetwork ) {
								//only v4 interfaces.
								continue;
							}
							// An adapter with no IPv4 mask is treated as a /8.
							IPAddress mask = addrInfo.IPv4Mask;
							if ( mask == null ) {
								mask = IPAddress.Parse("255.0.0.0");
							}
							
							UInt32 ip = IpFunctions.IpStringToUlong(addrInfo.Address.ToString());
							
							UInt32 ipMask = IpFunctions.IpStringToUlong(mask.ToString());
							
							
							
							//If this is a colision with a 'real' interface sieze the oppotunity to avoid it.
							if ( ( ( ip & 0xF0FF) == 0x10AC ) || //172.16.x.x
							     ( ( ip & 0xFFFF) == 0xA8C0 ) || //192.168.x.x
							     ( ( ip & 0xFF) == 0x0A ) ) //10.x.x.x
							{
								AvoidIp(ip & ipMask, ipMask);
							}
						} catch (Exception ickyException) {
							log.Error("Error enumerating interfaces looking for candidate internal ip.", ickyException);
						}
					}
				}
			} catch (Exception ickyException) {
				log.Error("Error enumerating interfaces looking for candidate internal ip.", ickyException);
			}
			
			if ( !string.IsNullOrEmpty(ipInformation_.lastUsedIp) && ConfirmIpIsOk(IpFunctions.IpStringToUlong(ipInformation_.lastUsedIp)) )
			{
				return ipInformation_.lastUsedIp;
			}
			
			// Random offsets vary the starting point, and the modulo wraps so each loop still
			// tries every value once; with randomInitOne 250, i = 10 gives 10.0.5.1.
			Random rand = new Random();
			int randomInitOne = rand.Next(0, 254);
			int randomInitTwo = rand.Next(0, 15);
			int randomInitThree = rand.Next(0, 254);
			
			for ( int i = 0; i <= 254; ++i) {
				string candidateOne = "10.0.";
				candidateOne += (i + randomInitOne) % 255;
				candidateOne += ".1";
				if ( ConfirmIpIsOk(IpFunctions.IpStringToUlong(candidateOne)) ) {
					ipInformation_.lastUsedIp = candidateOne;
					return ipInformation_.lastUsedIp;
				}
			}
			
			for ( int i = 0; i <= 15; ++i) {
				string candidateTwo = "10.";
				candidateTwo += 16 + ((i + randomInitTwo) % 16);
				candidateTwo += ".0.1";
				if ( ConfirmIpIsOk(IpFunctions.IpStringToUlong(candidateTwo)) ) {
					ipInformation_.lastUsedIp = candidateTwo;
					return ipInformation_.lastUsedIp;
				}
			}
			
			for ( int i = 0; i <= 254; ++i) {
				string candidateThree = "192.168.";
				candidateThree += (i + randomInitThree) % 255;
				candidateThree += ".1";
				if ( ConfirmIpIsOk(IpFunctions.IpStringToUlong(candidateThree)) ) {
					ipInformation_.lastUsedIp = candidateThree;
					return ipInformation_.lastUsedIp;
				}
			}
			
			//If we found colisions in the past try to reaquire one of them.
			if ( ( ipInformation_.avoidedIps.Count > 0 ) && (ipInformation_.avoidedIps[ipInformation_.avoidedIps.Count - 1].lastSeen.CompareTo(now) < 0) ) {
				// AvoidIp inserts at the front, so the last element is the oldest, and it is
				// dropped only if it predates this call. The rescan brings back ranges still in
				// use with fresh times, so the recursion stops once the list empties or its oldest
				// entry comes from the current scan.
				ipInformation_.avoidedIps.RemoveAt(ipInformation_.avoidedIps.Count - 1);
				return GetUseableIp(true);
			}
			
			ErrorReporter.TrackAndPublishEvent(3472904195u);
			ErrorReporter.TrackAndPublishErrorMessage("Could not find a valid Hotspot IP");
			
			// An empty string signals failure to callers and makes the next call search again.
			ipInformation_.lastUsedIp = string.Empty;
			return ipInformation_.lastUsedIp;
		}
		
		private static bool ConfirmIpIsOk(UInt32 ip)
		{
			try {
				log.Debug("Checking ip " + IpFunctions.UlongToIpString(ip));
				bool found = false;
				//first we search for a match in the blacklist.
				foreach ( AvoidedIPRange range in ipInformation_.blackListedIps ) {
					if ( (ip & range.mask) == (range.ip & range.mask) ) {
						log.Debug("Colided with blacklist entry " + IpFunctions.UlongToIpString(range.ip));
						found = true;
						break;
					}
				}
				
				//next we search for a match in the avoided candidates.
				if ( !found ) {
					foreach ( AvoidedIPRange range in ipInformation_.avoidedIps ) {
						if ( (ip & range.mask) == (range.ip & range.mask) ) {
							log.Debug("Colided with avoided entry " + IpFunctions.UlongToIpString(range.ip));
							found = true;
							break;
						}
					}
				}
				
				return !found;
			} catch (Exception ex) {
				log.Error("Error when confirming ip: " + ip, ex);
			}
			return false;
		}
		
		private static void AvoidIp(UInt32 ip, UInt32 mask)
		{
			AvoidedIPRange nw = new AvoidedIPRange();
			nw.ip = ip;
			nw.mask = mask;
			// Removing the identical range first keeps one entry per network and mask, moved to
			// the front with a fresh lastSeen.
			ipInformation_.avoidedIps.RemoveAll((range) => ((range.ip == nw.ip) && (range.mask == nw.mask)) );

			ipInformation_.avoidedIps.Insert(0, nw);
		}
	}
}
