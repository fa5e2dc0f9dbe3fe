// Each argument is one hop: ADDRESS, or ADDRESS=MS for a hop that replied in MS milliseconds. Each hop is
// located through HostIP (App.config points HostIPUrl at the stand-in server), then again through Maxmind.
using System;
using System.Globalization;
using System.Net;
using System.Net.NetworkInformation;
using TracertMap;

public static class Program
{
    public static void Main(string[] args)
    {
        foreach (string arg in args)
        {
            string[] parts = arg.Split('=');
            IPAddress address = IPAddress.Parse(parts[0]);
            NodeInfo hop = parts.Length > 1
                ? new NodeInfo(address, int.Parse(parts[1]), IPStatus.Success)
                : new NodeInfo(address, 0, IPStatus.TimedOut);
            Console.WriteLine("HostIP:  " + Describe(hop));
            bool result = new Maxmind.NodeInfoLookupService().Lookup(address, hop);
            Console.WriteLine("Maxmind: " + Describe(hop) + " (Lookup returned " + result + ")");
        }
    }

    private static string Describe(NodeInfo hop)
    {
        return string.Format(CultureInfo.InvariantCulture, "{0} host={1} time={2} city={3} region={4} country={5} lat={6} lon={7}",
            hop.Address, hop.HostName, hop.RoundTripTime, hop.City, hop.Region, hop.Country, hop.Latitude, hop.Longitude);
    }
}
