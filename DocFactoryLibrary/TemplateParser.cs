/*
 * Fills a WordprocessingML 2003 XML template with values and saves the result as a new XML file.
 * The tag values are loaded first, with MergeData or PopulateTags; a Template method then loads
 * the template and visits every w:t text node. Each <<NAME>> pattern is replaced with its value
 * from the shared Values dictionary, and a value that contains newlines is split into new
 * paragraphs. The filled document is written to the save directory under the given name, or under
 * a name made from the current time.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Text.RegularExpressions;

namespace DocFactoryLibrary
{
    public class TemplateParser
    {
        #region Private Vars 

        /// <summary>
        /// Filled by MergeData or PopulateTags and read by HashTableReplace. A key is only found if
        /// it is the upper-cased "&lt;&lt;NAME&gt;&gt;" form, because the lookup upper-cases the
        /// matched text.
        /// </summary>
        private Dictionary<string, string> Values = new Dictionary<string, string>();
        
        #endregion

        #region Public Interface 
        
        /// <summary>
        /// The generated name is the current time as a Windows file time, returned with ".xml"
        /// appended.
        /// </summary>
        public virtual void TemplateToRandomDocument(string TemplateFilePath, string SaveDirectoryPath, out string FileName)
        {
            FileName = this.ProcessXMLDocument(TemplateFilePath, ToSafeDirectoryPath(SaveDirectoryPath), "");
        }

        public virtual void TemplateToDocument(string TemplateFilePath, string SaveDirectoryPath, string FileName)
        {
	        // Only an empty string is rejected here.
	        if(FileName != "")
                this.ProcessXMLDocument(TemplateFilePath, ToSafeDirectoryPath(SaveDirectoryPath), FileName);
            else
                throw new Exception("You must provide a valid filename.");
        }

        #endregion

        #region Private Utility Methods 
        
        /// <summary>
        /// Takes the index of a tag's middle node and returns "&lt;&lt;", that node's text and
        /// "&gt;&gt;" joined together, or "" when there is no tag. Both neighbours must exist: with
        /// Count 3 and StartTag 1, 3 &lt; 3 is false, so index 2 is in range.
        /// </summary>
        private string MakeFullTag(XmlNodeList nodes, int StartTag)
        {
            string Result = "";
            if ((StartTag - 1) >= 0 && !(nodes.Count < StartTag + 2))
                if ((nodes[StartTag - 1].InnerText == "<<") && (nodes[StartTag + 1].InnerText == ">>"))
                {
                    Result = String.Format("{0}{1}{2}", nodes[StartTag - 1].InnerText, nodes[StartTag].InnerText, nodes[StartTag + 1].InnerText);
                }

            return Result;
        }

        private void UpdateNode(XmlNode node, int NodeIndex, string InnerText, XmlDocument doc)
        {

            // Text without a newline replaces the node's text directly. For "A\nB" the node is
            // emptied, a paragraph for A is inserted after the enclosing paragraph, and a
            // paragraph for B follows A.
            if (InnerText.Contains("\n"))
            {
                node.InnerText = ""; //Clear out Old Data!!!! d'Oh!
                string[] arr = InnerText.Split('\n');
                XmlNode lastaddednode = null;
                XmlNode enclosingNode = null;
                foreach (string SubText in arr)
                {
                    // Empty lines, such as the one between two adjacent newlines, produce no
                    // paragraph.
                    if (SubText != "" && SubText != "\n")
                    {
                        if (lastaddednode == null)
                            lastaddednode = node;
                        if (enclosingNode == null)
                        {
                            enclosingNode = node;
                            // Climbs past the enclosing w:t and w:r to the first ancestor that is
                            // neither, usually the original w:p; new paragraphs follow it in order.
                            do{
                                if (node.ParentNode != null)
                                    enclosingNode = enclosingNode.ParentNode;
                                else
                                {
                                    enclosingNode = null;
                                    break;
                                }
                            }while(enclosingNode.Name == "w:t" || enclosingNode.Name == "w:r");
                            lastaddednode = enclosingNode;

                        }
                        
                        // Uses the same namespace URI that ProcessXMLDocument registers for the
                        // "w" prefix, so the new elements match the template's own.
                        XmlElement paragraph = doc.CreateElement("w:p","http://schemas.microsoft.com/office/word/2003/wordml");
                        paragraph.Prefix = "w";
                        XmlElement run = doc.CreateElement("w:r","http://schemas.microsoft.com/office/word/2003/wordml");
                        run.Prefix = "w";
                        XmlElement text = doc.CreateElement("w:t","http://schemas.microsoft.com/office/word/2003/wordml");
                        text.Prefix = "w";

                        paragraph.AppendChild(run);
                        run.AppendChild(text);
                        text.InnerText = SubText;

                        // When no enclosing ancestor was found, the paragraph is nested inside the
                        // original node instead.
                        if(enclosingNode != null)
                            enclosingNode.ParentNode.InsertAfter(paragraph, lastaddednode);
                            else node.AppendChild(paragraph);
                        lastaddednode = paragraph;
                    }
                }
            }
            else
            {
                node.InnerText = InnerText;
            }
        }

        #endregion

        #region Method Links 
        
        /// <summary>
        /// Walks the w:t nodes in document order. The counter i keeps allnodes[i] aligned with the
        /// foreach node, so a split tag's neighbours can be reached by index.
        /// </summary>
        private string ProcessXMLDocument(string TemplateFilePath, string SaveDirectoryPath, string FileName)
        {

            XmlDocument docOut = new XmlDocument();
            docOut.Load(TemplateFilePath);
            XmlNamespaceManager nsmgr = new XmlNamespaceManager(docOut.NameTable);
            nsmgr.AddNamespace("w", "http://schemas.microsoft.com/office/word/2003/wordml");
            
            XmlNodeList allnodes = docOut.SelectNodes("//w:t",nsmgr);
            int i = 0;
            



            // A tag split across three text nodes ("<<", name, ">>") is rebuilt and handled as a
            // unit. Any other node has the tags inside its own text replaced, and text without
            // tags comes back unchanged.
            foreach (XmlNode node in allnodes)
            {
                //Explicit Tag match...XML deals in //w:t//
                if (node.InnerText == "<<")
                {
                    // i + 1 is the node just after "<<", which should hold the tag name.
                    string TagMatch = MakeFullTag(allnodes,i+1);
                    if (TagMatch != "")
                    {
                        this.UpdateNode(allnodes[i + 1],i + 1, InnerMatches(TagMatch),docOut);
                        // The delimiters are blanked so that only the substituted value remains
                        // visible.
                        allnodes[i].InnerText = "";
                        allnodes[i + 2].InnerText = "";
                    }
                }
                else
                {
                    UpdateNode(allnodes[i], i, InnerMatches(node.InnerText),docOut);
                }
                i++;
            }

//Write!           
            if(FileName == "")
                FileName = DateTime.Now.ToFileTime().ToString();

            // Concatenation relies on ToSafeDirectoryPath having added the trailing backslash.
            XmlTextWriter w = new XmlTextWriter(SaveDirectoryPath+FileName+ ".xml", null);
            docOut.WriteTo(w);
            w.Flush();
            w.Close();
            return (FileName + ".xml");
        }

        
        #endregion

        #region Public - Limited Use 

        /// <summary>
        /// Replaces the dictionary reference rather than merging. Later PopulateTags calls
        /// therefore write into the caller's dictionary.
        /// </summary>
        public virtual void MergeData(Dictionary<string, string> objInput)
        {

            Values = objInput;

        }

        /// <summary>
        /// Reads every row of the current result set, then moves on to the next result set, so the
        /// last value read for a column name wins.
        /// </summary>
        public virtual void PopulateTags(SqlDataReader ValuesData)
        {

                while (ValuesData.Read())
                {
                    for (int i = 0; i < ValuesData.FieldCount; i++)
                    {
                        // A database null arrives as DBNull, whose ToString gives an empty string.
                        Object Value = ValuesData[i];
                        if (Value == null)
                            Value = "";

                        if (Value is DateTime)
                        {
                            // Dates are stored in the current culture's short date format.
                            DateTime DateValue = (DateTime)Value;
                            // Keys are "<<" + the upper-cased column name + ">>", matching the
                            // upper-cased lookup in HashTableReplace. A later row or a repeated
                            // column name in any result set overwrites the earlier value.
                            Values[String.Format("<<{0}>>", ValuesData.GetName(i).ToUpper())] = DateValue.ToShortDateString();
                        }
                        else
                        {
                            Values[String.Format("<<{0}>>", ValuesData.GetName(i).ToUpper())] = Value.ToString();
                        }
                    }
                }

            // Recurses once for each additional result set.
            if (ValuesData.NextResult())
                PopulateTags(ValuesData);
        }

        #endregion
        #region private - helpers for Reg Ex 
        
        /// <summary>
        /// The pattern is non-greedy, so "&lt;&lt;A&gt;&gt; and &lt;&lt;B&gt;&gt;" yields two
        /// separate matches rather than a single match spanning both tags.
        /// </summary>
        private string InnerMatches(string Input)
        {
            MatchEvaluator me = new MatchEvaluator(HashTableReplace);
            Regex matchReg = new Regex("<<(.*?)>>");

            Input = matchReg.Replace(Input, me);
            return (Input);
        }

        private string HashTableReplace(Match m)
        {
            // A tag with no value is replaced by the literal text "TagButNoMatch" rather than
            // being left in place.
            string output = "TagButNoMatch";
            if (Values.ContainsKey(m.Value.ToUpper()))
                output = Values[m.Value.ToUpper()];

            return output;
        }

        /// <summary>
        /// Appends a backslash when it is missing; for example, "C:\out" becomes "C:\out\".
        /// </summary>
        private string ToSafeDirectoryPath(string DirectoryPath)
        {
            string Result = "";

            if (!DirectoryPath.EndsWith("\\"))
                Result = DirectoryPath + "\\";
            else
                Result = DirectoryPath;

            return Result;
        }

        #endregion
    }
}
