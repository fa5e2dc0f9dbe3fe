/*
 * Fills a NodeInfo with coordinates, country, city and region by downloading an XML document from
 * the HostIPUrl setting's URL template, with the address put in, and querying it with
 * namespace-aware XPath. Each field is set only when its element is found, so a missing element
 * leaves the NodeInfo's earlier value untouched. Any network or parse exception is traced and
 * makes Lookup return false, and fields assigned before the failure stay assigned.
 */
using System;
using System.Globalization;
using System.Net;
using System.Xml;

namespace HostIP
{
    public class NodeInfoLookupService:TracertMap.INodeInfoLocationService
    {
        #region INodeInfoLocationService Members

        public NodeInfoLookupService()
        {
        }

        public bool Lookup(IPAddress address, TracertMap.NodeInfo nodeInfo)
        {
            bool result = false;
            try
            {
                XmlDocument doc = new XmlDocument();
                XmlReaderSettings settings = new XmlReaderSettings();
                // The default DtdProcessing.Prohibit would throw on a DOCTYPE in the response, and
                // Ignore skips it instead.
                settings.DtdProcessing = DtdProcessing.Ignore;
                using (XmlReader reader = XmlReader.Create(String.Format(TracertMap.Properties.Settings.Default.HostIPUrl,address), settings))
                {
                    doc.Load(reader);
                }
                
                // XPath matches on these registered namespace URIs, so the prefixes in the queries
                // below need not match those in the response.
                XmlNamespaceManager nsmgr = new XmlNamespaceManager(doc.NameTable);
                nsmgr.AddNamespace("gml", "http://www.opengis.net/gml");
                nsmgr.AddNamespace("hostip", "http://www.hostip.info/api");

                XmlNode coordinates = doc.SelectSingleNode("//gml:coordinates", nsmgr);
                if (coordinates != null)
                {
                    // The text holds longitude first, then latitude: "-122.4,37.7" sets Latitude
                    // 37.7 and Longitude -122.4. Invariant culture keeps the dot as the decimal
                    // separator on any machine locale, and a value with no comma throws, which is
                    // caught below.
                    string[] parts = coordinates.InnerText.Split(',');
                    nodeInfo.Latitude = double.Parse(parts[1].Trim(), CultureInfo.InvariantCulture);
                    nodeInfo.Longitude = double.Parse(parts[0].Trim(), CultureInfo.InvariantCulture);
                }

                XmlNode country = doc.SelectSingleNode("//hostip:countryName", nsmgr);
                if (country != null)
                {
                    nodeInfo.Country = country.InnerText;
                }

                XmlNode city = doc.SelectSingleNode("//hostip:Hostip/gml:name", nsmgr);
                if (city != null)
                {
                    // A name such as "Springfield, IL" gives City "Springfield" and Region "IL",
                    // and a name with no comma sets only City.
                    string[] parts = city.InnerText.Split(',');
                    if (parts.Length > 0)
                    {
                        nodeInfo.City = parts[0].Trim();
                    }
                    if (parts.Length > 1)
                    {
                        nodeInfo.Region = parts[1].Trim();
                    }
                }
                // Reached once parsing finishes, even if none of the three elements was present.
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
