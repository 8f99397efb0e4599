/*
 * Tests the static XMLParser. The table filled by PopulateData replaces whole tags and tags split
 * over several runs, and MergeData makes a caller's table take effect. A table merged on another
 * thread must not change this thread's output.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;
using DocFactoryWebLibrary;
using Xunit;

namespace DocFactory.Tests
{
    // XMLParser keeps one static table a thread, so its tests stay in this one class and run in turn.
    public class XMLParserTests
    {
        [Fact]
        public void PopulateDataFillsWholeAndSplitTags()
        {
            string strFolder = TestFiles.NewFolder();
            // An empty table is merged first; PopulateData must then return true and put its own
            // entries in use.
            XMLParser.MergeData(new Dictionary<string, string>());

            Assert.True(XMLParser.PopulateData());
            string strFileName = XMLParser.ReadXmlDocument(TestFiles.WriteTemplate(strFolder,
                "<w:p><w:r><w:t>Title: &lt;&lt;TITLE&gt;&gt;</w:t></w:r><w:r><w:t>&lt;&lt;</w:t></w:r><w:r><w:t>REF</w:t></w:r><w:r><w:t>&gt;&gt;</w:t></w:r></w:p>"),
                strFolder + "\\");

            // <<TITLE>> becomes TITLE_TAG inside its run. <<REF>> is split over three runs, so the
            // runs holding the brackets end empty and the middle one gets TITLE_TAG_GIMP.
            Assert.Equal(new[] { "Title: TITLE_TAG", "", "TITLE_TAG_GIMP", "" }, TestFiles.Texts(Path.Combine(strFolder, strFileName)));
        }

        [Fact]
        public void MergeDataUsesTheCallersTable()
        {
            string strFolder = TestFiles.NewFolder();
            XMLParser.MergeData(new Dictionary<string, string> { { "<<TESTDATA0>>", "Ann" }, { "<<TESTDATA1>>", "Hello" }, { "<<TESTDATA2>>", "x" } });

            string strFileName = XMLParser.ReadXmlDocument(TestFiles.SampleTemplate, strFolder + "\\");

            // TESTDATA3 has no entry here, so both of its places read TagButNoMatch, while
            // TESTDATA2 gives "x".
            Assert.Equal(new[] { "To: Ann", "Subject: ", "", "Hello", "", "x", "Yours, TagButNoMatch (TagButNoMatch)" },
                TestFiles.Texts(Path.Combine(strFolder, strFileName)));
        }

        [Fact]
        public void AnotherThreadsMergeDataDoesNotReachThisThread()
        {
            string strFolder = TestFiles.NewFolder();
            string strTemplate = TestFiles.WriteTemplate(strFolder, "<w:p><w:r><w:t>&lt;&lt;TITLE&gt;&gt;</w:t></w:r></w:p>");
            XMLParser.MergeData(new Dictionary<string, string> { { "<<TITLE>>", "Mine" } });
            // The other thread merges "Theirs" and writes into the same folder; Join lets it
            // finish before this thread writes.
            Thread objOther = new Thread(() => {
                XMLParser.MergeData(new Dictionary<string, string> { { "<<TITLE>>", "Theirs" } });
                XMLParser.ReadXmlDocument(strTemplate, strFolder + "\\");
            });
            objOther.Start();
            objOther.Join();

            // "Mine" is expected even though "Theirs" was merged later on the other thread.
            Assert.Equal(new[] { "Mine" }, TestFiles.Texts(Path.Combine(strFolder, XMLParser.ReadXmlDocument(strTemplate, strFolder + "\\"))));
        }
    }
}
