/*
 * Fills <<NAME>> placeholders in a WordprocessingML 2003 document and saves the result under a
 * random name. Each w:t node passes through InnerMatches, whose evaluator reads the calling
 * thread's table, so MergeData or PopulateData must run first on that thread.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;

namespace DocFactoryWebLibrary
{
    /// <summary>
    /// Replaces placeholder tags in WordprocessingML 2003 templates using a static lookup table
    /// kept for each thread, so concurrent requests do not share values.
    /// </summary>
    public class XMLParser
    {
        /// <summary>
        /// Each thread starts with an empty table; keys include the angle brackets and must be
        /// uppercase.
        /// </summary>
        private static ThreadLocal<Dictionary<string, string>> Values = new ThreadLocal<Dictionary<string, string>>(() => new Dictionary<string, string>());
        public static string ReadXmlDocument(string TemplateFilePath, string TempPath)
        {
            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver, Load fetches no external DTDs or entities.
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(TemplateFilePath); 

            XmlNamespaceManager nsmgr = new XmlNamespaceManager(xmlDoc.NameTable);
            nsmgr.AddNamespace("w", "http://schemas.microsoft.com/office/word/2003/wordml");
            
            XmlNodeList objNodes = xmlDoc.SelectNodes("//w:t", nsmgr);

            // True after an opening << whose closing >> lies in a later node.
            bool blnFlag = false;
            
            foreach (XmlNode node in objNodes) {

                // text replacement ! place here
                node.InnerText = InnerMatches(node.InnerText);

                int iEndTag = node.InnerText.IndexOf(">>");
                if (iEndTag != -1) {
                    blnFlag = false;
                    node.InnerText= node.InnerText.Remove(iEndTag,2);
                }
                if (blnFlag)
                {
                    // A node lying wholly inside a split tag is looked up as if it were a complete
                    // tag.
                    node.InnerText = InnerMatches("<<" + node.InnerText + ">>");
                }

                int iStartTag = node.InnerText.IndexOf("<<");
                if (iStartTag != -1)
                {
                    node.InnerText = node.InnerText.Remove(iStartTag,2);
                    blnFlag = true;
                }
               
                // Clears the flag when >> follows the opening marker in the same node; iStartTag
                // may still be -1 here.
                if (node.InnerText.Length >= iStartTag + 2)
                {
                    if (node.InnerText.IndexOf(">>",iStartTag+2) != -1)
                        blnFlag = false;
                }
            }

            string strFilename = Path.GetRandomFileName();
            // TempPath needs a trailing separator; a null encoding writes UTF-8.
            XmlTextWriter writer = new XmlTextWriter(TempPath + strFilename + ".xml" , null);
            xmlDoc.WriteTo(writer);
            writer.Flush();
            writer.Close();
            return (strFilename + ".xml");
        }
        private static string InnerMatches ( string Input)
        {
            MatchEvaluator myEvaluator = new MatchEvaluator(HashTableReplace);
            // Lazy match, so "<<A>> <<B>>" gives two matches.
            Regex r = new Regex("<<(.*?)>>");
            Input = r.Replace(Input,myEvaluator);
            return Input; 
        }

        private static string HashTableReplace(Match m)
        {
            // Unknown tags become this marker rather than staying in the text.
            string strReplaceValue = "TagButNoMatch";
            if (Values.Value.ContainsKey(m.Value.ToUpper()))
                strReplaceValue = Values.Value[m.Value.ToUpper()];
            return strReplaceValue;
        }

        public static void MergeData (Dictionary<string, string> objInput)
        {
            // Replaces the current thread's table rather than merging into it.
            Values.Value = objInput;
        }

        public static bool PopulateData()
        {
            bool blnFlag = false;
            // Add throws on duplicate keys, so a second call on one thread fails.
            Values.Value.Add("<<ROBIN>>" , "GIMPY gimp gimp boy");
            Values.Value.Add("<<TITLE>>" , "TITLE_TAG");
            Values.Value.Add("<<REF>>" , "TITLE_TAG_GIMP");

            blnFlag = true;
            return blnFlag;
        }
    }
}
