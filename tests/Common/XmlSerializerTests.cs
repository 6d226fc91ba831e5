using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using Common;
using Xunit;

namespace Tests.Common
{
    public class XmlSerializerTests
    {
        public class Sample
        {
            public string Name { get; set; }

            [XmlArray("Items")]
            public List<string> Items { get; set; }
        }

        [Fact]
        public void Deserialize_FillsValuesAndArrays()
        {
            var xml = "<Sample><Name>abc</Name><Items><string>a</string><string>b</string></Items></Sample>";
            var result = (Sample)new CleanMyPCXmlSerializer(typeof(Sample)).Deserialize(new MemoryStream(Encoding.UTF8.GetBytes(xml)));

            Assert.Equal("abc", result.Name);
            Assert.Equal(new[] { "a", "b" }, result.Items);
        }
    }
}
