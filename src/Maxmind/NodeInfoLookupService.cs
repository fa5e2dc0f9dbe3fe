/*
 * Same lookup contract as the HostIP provider, but it reads the location from a database file
 * beside this assembly instead of calling out over the network. A new LookupService is opened on
 * every call, and any exception is traced and returns false.
 */
using System;
using System.Net;

namespace Maxmind
{
    public class NodeInfoLookupService : TracertMap.INodeInfoLocationService
    {
        #region INodeInfoLocationService Members

        public bool Lookup(IPAddress address, TracertMap.NodeInfo nodeInfo)
        {
            bool result = false;
            try
            {
                // The path is built from this assembly's folder, so the result does not depend on
                // the process working directory.
                LookupService ls = new LookupService(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(this.GetType().Assembly.Location), "GeoLiteCity.dat"));
                Location location = ls.getLocation(address);
                // No location found still counts as success, and the NodeInfo fields stay as they
                // were.
                if (location != null)
                {
                    nodeInfo.Region = location.region;
                    nodeInfo.Longitude = location.longitude;
                    nodeInfo.Latitude = location.latitude;
                    nodeInfo.City = location.city;
                    nodeInfo.Country = location.countryName;
                }
                result = true;
            }
            catch (Exception error)
            {
                System.Diagnostics.Trace.WriteLine(error.ToString());
            }
            return result;
        }

        #endregion
    }
}
