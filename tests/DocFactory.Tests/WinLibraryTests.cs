/*
 * Checks the Windows library against the Word stub. WinTemplateParser writes an XML file from the
 * sample, and XmlDocumentConverter saves it as a .doc beside it and opens that. Missing inputs are
 * each expected to throw. A second test drives frmMain by setting its private fields and calling
 * its private handlers through reflection.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using DocFactoryWinLibrary;
using WinClientExample;
using Xunit;

namespace DocFactory.Tests
{
    public class WinLibraryTests
    {
        [Fact]
        public void GeneratedXmlConvertsToDocBesideItAndOpens()
        {
            string strFolder = TestFiles.NewFolder();
            string strXmlFile;

            new WinTemplateParser().OpenFromTemplate(TestFiles.SampleTemplate, strFolder, out strXmlFile);
            // Replace swaps every "xml" in the name, not only the extension.
            XmlDocumentConverter.ConvertXMLToDoc(strFolder, strXmlFile, strXmlFile.Replace("xml", "doc"), false);
            XmlDocumentConverter.OpenDocument(strFolder + "\\", strXmlFile.Replace("xml", "doc"));

            // The Word stub saves exactly the bytes it opened, so the .doc must equal the XML
            // text.
            Assert.Equal(File.ReadAllText(Path.Combine(strFolder, strXmlFile)),
                File.ReadAllText(Path.Combine(strFolder, strXmlFile.Replace("xml", "doc"))));
            // ThrowsAny accepts any IOException subtype, such as FileNotFoundException, for a
            // missing template, XML or .doc.
            Assert.ThrowsAny<IOException>(() => new WinTemplateParser().OpenFromTemplate(Path.Combine(strFolder, "none.xml"), strFolder, out strXmlFile));
            Assert.ThrowsAny<IOException>(() => XmlDocumentConverter.ConvertXMLToDoc(strFolder, "none.xml", "none.doc", false));
            Assert.ThrowsAny<IOException>(() => XmlDocumentConverter.OpenDocument(strFolder + "\\", "none.doc"));
        }

        [Fact]
        public void GenerateOnTheFormUsesTheTypedFileNameElseATimeBasedOneAndAlwaysWritesTheDoc()
        {
            string strFolder = TestFiles.NewFolder();
            frmMain objForm = new frmMain();
            // Setting the private paths directly stands in for the choices the form would
            // otherwise collect.
            SetField(objForm, "mstrTemplateFilePath", TestFiles.SampleTemplate);
            SetField(objForm, "mstrSavePath", strFolder);
            TextBox txtFileName = (TextBox)typeof(frmMain).GetField("txtFileName", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(objForm);

            txtFileName.Text = "report.doc";
            // The typed "report.doc" must yield both report.xml and report.doc.
            Invoke(objForm, "txtFileName_Leave");
            Invoke(objForm, "butGenerate_Click");
            Assert.True(File.Exists(Path.Combine(strFolder, "report.xml")));
            Assert.True(File.Exists(Path.Combine(strFolder, "report.doc")));

            txtFileName.Text = "";
            ((CheckBox)typeof(frmMain).GetField("chkOpenWord", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(objForm)).Checked = false;
            Invoke(objForm, "butGenerate_Click");
            // Four files: report.xml and report.doc from the first run, plus an .xml and a .doc
            // with the time-based name from the empty box.
            Assert.Equal(4, Directory.GetFiles(strFolder).Length);
        }

        private static void SetField(frmMain objForm, string strName, object objValue)
        {
            typeof(frmMain).GetField(strName, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(objForm, objValue);
        }

        private static void Invoke(frmMain objForm, string strHandler)
        {
            // Handlers are found as private instance methods and get the form as sender and
            // EventArgs.Empty.
            typeof(frmMain).GetMethod(strHandler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(objForm, new object[] { objForm, EventArgs.Empty });
        }
    }
}
