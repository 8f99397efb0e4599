// Stand-in for Microsoft Word's interop assembly (Microsoft.Office.Interop.Word). Word is a host
// program that can't be had here and there is no COM: this holds only the members that
// DocFactoryWinLibrary.XmlDocumentConverter calls. Open reads the named file, SaveAs writes what
// was opened to the named file; nothing is shown and nothing is converted.
using System.IO;

namespace Microsoft.Office.Interop.Word
{
    public enum WdSaveFormat
    {
        wdFormatDocument = 0
    }

    public class Application
    {
        private readonly Documents mobjDocuments = new Documents();

        public Documents Documents { get { return mobjDocuments; } }

        public bool Visible { get; set; }

        public void Quit(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument)
        {
        }
    }

    public class Documents
    {
        public Document Open(ref object FileName, ref object ConfirmConversions, ref object ReadOnly,
            ref object AddToRecentFiles, ref object PasswordDocument, ref object PasswordTemplate,
            ref object Revert, ref object WritePasswordDocument, ref object WritePasswordTemplate,
            ref object Format, ref object Encoding, ref object Visible, ref object OpenAndRepair,
            ref object DocumentDirection, ref object NoEncodingDialog, ref object XMLTransform)
        {
            return new Document(File.ReadAllBytes((string)FileName));
        }
    }

    public class Document
    {
        private readonly byte[] mbytContent;

        public Document(byte[] Content)
        {
            mbytContent = Content;
        }

        public void Activate()
        {
        }

        public void SaveAs(ref object FileName, ref object FileFormat, ref object LockComments,
            ref object Password, ref object AddToRecentFiles, ref object WritePassword,
            ref object ReadOnlyRecommended, ref object EmbedTrueTypeFonts, ref object SaveNativePictureFormat,
            ref object SaveFormsData, ref object SaveAsAOCELetter, ref object Encoding,
            ref object InsertLineBreaks, ref object AllowSubstitutions, ref object LineEnding,
            ref object AddBiDiMarks)
        {
            File.WriteAllBytes((string)FileName, mbytContent);
        }
    }
}
