/*
 * Location providers fill the given NodeInfo and report whether the lookup completed without an
 * exception.
 */
namespace TracertMap
{
    using System.Net;

    internal interface INodeInfoLocationService
    {
        bool Lookup(IPAddress address,NodeInfo nodeInfo);
    }
}
