/*
 * Loads an XML manifest from the URI on a worker thread, reads the version attribute of its asm.v1
 * assemblyIdentity element and parses it into a Version.
 */
using System;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Linq;

namespace RaldeZo
{
    public static class Utils
    {
        public static async Task<Version> GetClickOnceVersionAsync(string uri)
        {
            string remoteVersionString = null;
            await Task.Run(() =>
            {
                // Prohibiting DTDs makes a document with a DOCTYPE throw instead of being
                // processed.
                XmlReaderSettings settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit };
                using (XmlReader reader = XmlReader.Create(uri, settings))
                {
                    XElement xml = XElement.Load(reader);
                    XNamespace aw = "urn:schemas-microsoft-com:asm.v1";
                    // A missing element or attribute makes this throw NullReferenceException.
                    remoteVersionString = xml.Element(aw + "assemblyIdentity").Attribute("version").Value;
                }
                return;

            }).ConfigureAwait(false);

            return new Version(remoteVersionString);
        }
    }
}
