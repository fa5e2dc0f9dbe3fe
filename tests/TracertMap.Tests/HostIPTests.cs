using System.Net;
using System.Net.NetworkInformation;
using TracertMap;
using Xunit;

// A test that needs the stand-in HostIP server starts it at the port that App.config's HostIPUrl names;
// the collection keeps these tests from running at once.
[Collection("HostIP server")]
public class NodeInfoTests
{
    [Fact]
    public void AHopIsLocatedThroughHostIP()
    {
        // Disposing the listener stops its thread, so the port is free again for the next test in
        // the collection.
        using (HostIPServer.Program.Start(HostIPServer.Program.DefaultPort))
        {
            NodeInfo hop = new NodeInfo(IPAddress.Parse("192.0.2.9"), 42, IPStatus.Success);

            Assert.Equal("192.0.2.9", hop.Address);
            Assert.Equal(42, hop.RoundTripTime);
            Assert.Equal("Austin", hop.City);
            Assert.Equal("TX", hop.Region);
            Assert.Equal("United States", hop.Country);
            Assert.Equal(30.2672, hop.Latitude);
            Assert.Equal(-97.7431, hop.Longitude);
        }
    }

    [Fact]
    public void AHopThatDidNotReplyHasNoTime()
    {
        // A hop that did not reply gets -1 whatever time it was given.
        Assert.Equal(-1, new NodeInfo(IPAddress.Parse("192.0.2.9"), 42, IPStatus.TimedOut).RoundTripTime);
    }

    [Fact]
    public void AHopWithNoAddressIsNotLookedUp()
    {
        // Looking 0.0.0.0 up in reverse DNS would throw out of the constructor.
        NodeInfo hop = new NodeInfo(IPAddress.Any, 42, IPStatus.Success);

        Assert.Null(hop.HostName);
        Assert.True(double.IsNaN(hop.Latitude));
    }
}

[Collection("HostIP server")]
public class HostIPTests
{
    [Fact]
    public void ANameWithNoRegionSetsCityOnly()
    {
        using (HostIPServer.Program.Start(HostIPServer.Program.DefaultPort))
        {
            // A hop at IPAddress.Any is not looked up on construction, so only the Lookup below
            // fills it.
            NodeInfo hop = new NodeInfo(IPAddress.Any, 0, IPStatus.TimedOut);

            Assert.True(new HostIP.NodeInfoLookupService().Lookup(IPAddress.Parse("198.51.100.200"), hop));

            Assert.Equal("Singapore", hop.City);
            // With no region, the server sends the city alone, and Region stays null rather than
            // empty.
            Assert.Null(hop.Region);
            Assert.Equal(1.2897, hop.Latitude);
        }
    }

    [Fact]
    public void AnAddressInNoRangeIsFoundWithNoLocation()
    {
        using (HostIPServer.Program.Start(HostIPServer.Program.DefaultPort))
        {
            NodeInfo hop = new NodeInfo(IPAddress.Any, 0, IPStatus.TimedOut);

            // An empty result set still counts as found, but it sets no location.
            Assert.True(new HostIP.NodeInfoLookupService().Lookup(IPAddress.Parse("203.0.113.200"), hop));

            Assert.Null(hop.City);
            Assert.True(double.IsNaN(hop.Latitude));
        }
    }

    [Fact]
    public void LookupFailsWithNoServer()
    {
        NodeInfo hop = new NodeInfo(IPAddress.Any, 0, IPStatus.TimedOut);

        // With no server running, Lookup reports false instead of throwing.
        Assert.False(new HostIP.NodeInfoLookupService().Lookup(IPAddress.Parse("192.0.2.9"), hop));
    }
}
