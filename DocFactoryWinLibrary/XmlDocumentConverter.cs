using System;
using Microsoft.Office.Interop.Word;
using Word = Microsoft.Office.Interop.Word;

namespace DocFactoryWinLibrary
{
    public class XmlDocumentConverter
    {
        public static void OpenDocument(string BaseDIRPath, string XmlDocFileName)
        {
            //Open docx for viewing

            object missing = System.Reflection.Missing.Value;
            object wdDoNotSaveChanges = true;
            Word.Application app = new Word.Application();
            try
            {
                object oVisible = true;
                object oArg2 = 0;
                // No separator is inserted here, so BaseDIRPath must already end with a backslash.
                object OSourcePath = BaseDIRPath + XmlDocFileName;
                // Positionally the third argument is ReadOnly (0, so the document is editable) and
                // the twelfth is Visible.
                Word.Document doc = app.Documents.Open(ref OSourcePath, ref missing, ref oArg2,
                        ref missing, ref missing, ref missing, ref missing, ref missing, ref missing,
                        ref missing, ref missing, ref oVisible, ref missing, ref missing, ref missing,
                        ref missing);

                // Word is never quit in this method; the application stays open for the user to
                // view and close.
                app.Visible = true;
                doc.Activate();
            }

            catch (Exception)
            {
                // Word is still hidden when opening fails, so it is quit before rethrowing.
                app.Quit(ref wdDoNotSaveChanges, ref missing, ref missing);
                throw;
            }
        }

        public static void ConvertXMLToDoc(string BaseDIRPath, string XmlDocFilename, string DocFileName, bool LeaveWordOpen)
        {
            //Load XML to doc
            if (!BaseDIRPath.EndsWith(@"\"))
                BaseDIRPath = BaseDIRPath + @"\";

            object missing = System.Reflection.Missing.Value;
            object wdDoNotSaveChanges = true;
            Word.Application app = new Word.Application();
            try
            {
                object oVisible = true;
                object oArg2 = 0;
                object oFormat = WdSaveFormat.wdFormatDocument;
                object OSourcePath = BaseDIRPath + XmlDocFilename;
                object OTargetPath = BaseDIRPath + DocFileName;

                // Same argument layout as OpenDocument, which keeps the document editable and
                // visible.
                Word.Document doc = app.Documents.Open(ref OSourcePath, ref missing,
                        ref oArg2,
                        ref missing, ref missing, ref missing, ref missing, ref missing,
                        ref missing, ref missing, ref missing, ref oVisible, ref missing,
                        ref missing, ref missing, ref missing);

                // Showing Word before saving lets the user keep working on the saved copy
                // afterwards.
                if (LeaveWordOpen)
                {
                    app.Visible = true;
                    doc.Activate();
                }

                // The target is in the same directory as the source file, saved in Word's .doc
                // format.
                doc.SaveAs(ref OTargetPath, ref oFormat, ref oArg2,
                        ref missing, ref missing, ref missing, ref missing, ref missing,
                        ref missing, ref missing, ref missing, ref missing, ref missing,
                        ref missing, ref missing, ref missing);
            }

            catch (Exception ex)
            {
                throw ex;
            }

            finally
            {
                // This runs even when opening or saving throws, so no hidden Word process is left
                // behind; Word stays only when the caller asked to keep it open and it was shown.
                if (!LeaveWordOpen || !app.Visible)
                    app.Quit(ref wdDoNotSaveChanges, ref missing, ref missing);
            }
        }
    }
}
