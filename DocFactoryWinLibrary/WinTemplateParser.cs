/*
 * Two OpenFromTemplate overloads pass their arguments straight to inherited TemplateParser
 * methods; one takes the output file name from the caller, the other gets it back from the base
 * method.
 */
using DocFactoryLibrary;

namespace DocFactoryWinLibrary
{
    public class WinTemplateParser : TemplateParser
    {
        public void OpenFromTemplate(string TemplatePath, string SaveDirectoryPath, string FileName)
        {
            TemplateToDocument(TemplatePath, SaveDirectoryPath, FileName);
        }

        /// <summary>
        /// FileName is only an output here, filled in by TemplateToRandomDocument.
        /// </summary>
        public void OpenFromTemplate(string TemplatePath, string SaveDirectoryPath, out string FileName)
        {
            TemplateToRandomDocument(TemplatePath, SaveDirectoryPath, out FileName);
        }
    }
}
