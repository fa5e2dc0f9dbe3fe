/*
 * Holds one network node's address, round-trip time, reverse-DNS host name and location, all
 * gathered in the constructor. Construction blocks on a DNS query and then on a lookup through one
 * provider shared by every instance, which is created lazily as the HostIP service unless
 * something is assigned first. Latitude and longitude start as NaN, so a caller can tell when no
 * provider set them.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Diagnostics;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;

namespace TracertMap
{
    [ComVisible(true)]
    public sealed class NodeInfo
    {
        /// <summary>
        /// NaN means unknown, and it stays that way if the provider fails or finds nothing.
        /// </summary>
        private double _latitude = double.NaN;
        private double _longitude = double.NaN;
        private string _hostName;
        private IPAddress _ipAddress;
        private string _city;
        private string _region;
        private string _country;
        /// <summary>
        /// Set to -1 when the reply status was not Success.
        /// </summary>
        private int _roundTripTime;

        /// <summary>
        /// Static, so replacing it changes the provider for every NodeInfo built afterwards.
        /// </summary>
        private static INodeInfoLocationService _locationService;

        public NodeInfo(IPAddress ipAddress, int roundTripTime, IPStatus status)
        {
            _ipAddress = ipAddress;
            // For example, status TimedOut with 30 gives -1, and Success with 30 keeps 30.
            _roundTripTime = status == IPStatus.Success ? roundTripTime : -1;

            // For IPAddress.Any, no DNS or location lookup runs, so HostName stays null and the
            // coordinates stay NaN.
            if (!_ipAddress.Equals(IPAddress.Any))
            {
                try
                {
                    // Only SocketException is caught here, and it leaves HostName null while the
                    // location lookup still runs.
                    _hostName = Dns.GetHostEntry(ipAddress).HostName;
                }
                catch(SocketException error)
                {
                    Trace.WriteLine(error.ToString());
                }
                // The provider's bool result is ignored, so a failed lookup leaves whatever fields
                // it managed to set.
                LoadLocation(ipAddress);
            }
        }

        private static INodeInfoLocationService LocationService
        {
            get
            {
                if (NodeInfo._locationService == null)
                {
                    // The second null check inside the lock stops two threads that both passed the
                    // first check from each creating a provider.
                    lock (typeof(NodeInfo))
                    {
                        if (NodeInfo._locationService == null)
                        {
                            NodeInfo._locationService = new HostIP.NodeInfoLookupService();
                        }
                    }
                }
                return NodeInfo._locationService;
            }
            set
            {
                NodeInfo._locationService = value;
            }
        }

        private void LoadLocation(IPAddress ipAddress)
        {
            // The provider writes results straight into this instance through its public setters.
            NodeInfo.LocationService.Lookup(ipAddress,this);
        }

        public double Latitude
        {
            get
            {
                return _latitude;
            }
            set
            {
                _latitude = value;
            }
        }

        public double Longitude
        {
            get
            {
                return _longitude;
            }
            set
            {
                _longitude = value;
            }
        }

        public string HostName
        {
            get
            {
                return _hostName;
            }
        }

        public string Address
        {
            get
            {
                return _ipAddress.ToString();
            }
        }

        public string City
        {
            get
            {
                return _city;
            }
            set
            {
                _city = value;
            }
        }

        public string Region
        {
            get
            {
                return _region;
            }
            set
            {
                _region = value;
            }
        }

        public string Country
        {
            get
            {
                return _country;
            }
            set
            {
                _country = value;
            }
        }

        /// <summary>
        /// A value of -1 means the reply did not report success.
        /// </summary>
        public int RoundTripTime
        {
            get
            {
                return _roundTripTime;
            }
        }
    }
}
