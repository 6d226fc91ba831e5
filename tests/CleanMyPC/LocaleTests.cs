using System;
using System.IO;
using System.Linq;
using System.Reflection;
using CleanMyPC.Common;
using Common;
using Xunit;

namespace Tests.CleanMyPC
{
    public class LocaleTests
    {
        /// <summary>
        /// A language file shipped with the program, read as App reads it.
        /// </summary>
        private static Locale Read(string file = "en-US.xml")
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Languages", file);
            using (FileStream stream = File.OpenRead(path))
            {
                return (Locale)new CleanMyPCXmlSerializer(typeof(Locale)).Deserialize(stream);
            }
        }

        [Fact]
        public void LanguageFile_GivesEveryTextThePrograms()
        {
            Locale locale = Read();

            string[] missing = typeof(Locale).GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(property => property.PropertyType == typeof(string) && string.IsNullOrEmpty((string)property.GetValue(locale)))
                .Select(property => property.Name)
                .ToArray();
            Assert.Empty(missing);

            // The lists are read by index: months 2 to 12, weeks 2 to 4, days 3 to 6, three plural
            // forms, and error numbers from 1.
            Assert.Equal(11, locale.MoreThenNumberMonthsAgo.Count);
            Assert.Equal(3, locale.NumberWeeksAgo.Count);
            Assert.Equal(4, locale.NumberDaysAgo.Count);
            Assert.Equal(3, locale.ItemsRemoved.Count);
            Assert.NotEmpty(locale.ActivationErrors);
            Assert.Equal("2 weeks ago", locale.NumberWeeksAgo[0]);
        }

        /// <summary>
        /// Both Apps read the file CleanMyPCPaths.LanguageFile names: a settings or install language
        /// without a file (only en-US ships) ends in the English texts.
        /// </summary>
        [Fact]
        public void LanguageWithoutFile_FallsBackToEnglish()
        {
            Assert.Equal("2 weeks ago", Read(CleanMyPCPaths.LanguageFile("fr-FR")).NumberWeeksAgo[0]);
        }

        /// <summary>
        /// A language file may write an empty list as one empty element; the texts after it are
        /// still read.
        /// </summary>
        [Fact]
        public void EmptyListElement_LeavesTheListEmptyAndReadsTheNextText()
        {
            string xml = "<Locale><ActivationErrors /><Activate>Go</Activate></Locale>";
            using (var stream = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(xml)))
            {
                var locale = (Locale)new CleanMyPCXmlSerializer(typeof(Locale)).Deserialize(stream);

                Assert.Empty(locale.ActivationErrors);
                Assert.Equal("Go", locale.Activate);
            }
        }

        public class Counted
        {
            public int Count { get; set; }
        }

        /// <summary>
        /// The serializer fills any type's simple properties from their text, numbers as well.
        /// </summary>
        [Fact]
        public void NumberElement_IsReadIntoANumberProperty()
        {
            using (var stream = new MemoryStream(System.Text.Encoding.UTF8.GetBytes("<Counted><Count>3</Count></Counted>")))
            {
                Assert.Equal(3, ((Counted)new CleanMyPCXmlSerializer(typeof(Counted)).Deserialize(stream)).Count);
            }
        }
    }
}
