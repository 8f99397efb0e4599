/*
 * Tests TemplateParser with the shared sample template. One test merges a caller's table and
 * writes a randomly named document, checking its texts and paragraph nesting. The other writes a
 * named document and checks the error for an empty name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using DocFactoryLibrary;
using Xunit;

namespace DocFactory.Tests
{
    public class TemplateParserTests
    {
        [Fact]
        public void RandomDocumentFillsWholeSplitLowerCaseMultiLineAndUnknownTags()
        {
            string strFolder = TestFiles.NewFolder();
            TemplateParser objParser = new TemplateParser();
            // Keys carry their angle brackets, and the TESTDATA2 value holds a newline.
            objParser.MergeData(new Dictionary<string, string> {
                { "<<TESTDATA0>>", "Ann" }, { "<<TESTDATA1>>", "Hello" },
                { "<<TESTDATA2>>", "line one\nline two" }, { "<<TESTDATA3>>", "Bob" } });

            string strFileName;
            objParser.TemplateToRandomDocument(TestFiles.SampleTemplate, strFolder, out strFileName);

            Assert.EndsWith(".xml", strFileName);
            // The newline value is expected as two w:t texts, "line one" and "line two". The
            // sample's tag that has no entry comes out as "TagButNoMatch".
            Assert.Equal(new[] { "To: Ann", "Subject: ", "", "Hello", "", "", "line one", "line two", "Yours, Bob (TagButNoMatch)" },
                TestFiles.Texts(Path.Combine(strFolder, strFileName)));
            XmlDocument objDoc = new XmlDocument();
            objDoc.Load(Path.Combine(strFolder, strFileName));
            // Each w:p must stay a direct child of w:body, so the multi-line value may not produce
            // a paragraph nested inside another.
            Assert.All(objDoc.GetElementsByTagName("w:p").Cast<XmlNode>(), n => Assert.Equal("w:body", n.ParentNode.Name));
        }

        [Fact]
        public void NamedDocumentLandsInTheFolderAndNeedsAName()
        {
            string strFolder = TestFiles.NewFolder();
            TemplateParser objParser = new TemplateParser();

            objParser.TemplateToDocument(TestFiles.SampleTemplate, strFolder, "letter");

            // Only letter.xml may appear: ".xml" is added to the given name and nothing else is
            // written.
            Assert.Equal(new[] { "letter.xml" }, Array.ConvertAll(Directory.GetFiles(strFolder), Path.GetFileName));
            // An empty name must raise a plain Exception with exactly this message.
            Exception ex = Assert.Throws<Exception>(() => objParser.TemplateToDocument(TestFiles.SampleTemplate, strFolder, ""));
            Assert.Equal("You must provide a valid filename.", ex.Message);
        }
    }
}
