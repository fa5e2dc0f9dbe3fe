using System.Net;
using System.Net.NetworkInformation;
using TracertMap;
using Xunit;

public class MaxmindTests
{
    [Fact]
    public void LookupFillsTheHopFromGeoLiteCity()
    {
        // GeoLiteCity.dat is read directly, so no HostIP server or shared collection is needed.
        NodeInfo hop = new NodeInfo(IPAddress.Any, 0, IPStatus.TimedOut);

        Assert.True(new Maxmind.NodeInfoLookupService().Lookup(IPAddress.Parse("198.51.100.7"), hop));

        Assert.Equal("Paris", hop.City);
        Assert.Equal("Ile-de-France", hop.Region);
        Assert.Equal("France", hop.Country);
        Assert.Equal(48.8566, hop.Latitude);
        Assert.Equal(2.3522, hop.Longitude);
    }

    [Fact]
    public void AnAddressInNoRangeIsFoundWithNoLocation()
    {
        NodeInfo hop = new NodeInfo(IPAddress.Any, 0, IPStatus.TimedOut);

        // This is still found, yet both coordinates stay NaN.
        Assert.True(new Maxmind.NodeInfoLookupService().Lookup(IPAddress.Parse("203.0.113.200"), hop));

        Assert.Null(hop.City);
        Assert.True(double.IsNaN(hop.Latitude));
        Assert.True(double.IsNaN(hop.Longitude));
    }
}
