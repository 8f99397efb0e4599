/*
 * Merges five text fields into an XML template and offers the resulting document for download. On
 * each request, Page_Load checks for an uploaded template. It reports one of 50kb or more in the
 * error panel, and otherwise saves it under a random name in the application root, storing the
 * path in mstrFileName. Page_Load runs before the button's click event in the same postback, so
 * butGenerate_Click can then use that saved file or the sample template, show the download link,
 * and delete the upload.
 */
using System;
using System.Collections.Generic;

namespace WebClientExample
{
    public partial class _Default : System.Web.UI.Page
    {
        /// <summary>
        /// Holds the path of the template saved during this request. It stays null when no
        /// acceptable upload arrived, which the click handler uses to detect a missing upload and
        /// to decide whether to delete a file.
        /// </summary>
        private string mstrFileName = null;
        protected void Page_Load(object sender, EventArgs e)
        {
            //Visual Studio does not properly determine what 'PostedFile == null'
            // means.  
            bool blnIsTemplate_Posted = fluUserTemplate.PostedFile != null;
            // Both flags stay false when nothing was posted, so the later checks also test the
            // posted flag.
            bool blnIsTemplate_Okay = false;
            bool blnIsTemplate_OfValidSize = false;
            if (blnIsTemplate_Posted)
            {
                blnIsTemplate_Okay =
                    fluUserTemplate.PostedFile.FileName != "";

                // The limit is strict: 51199 bytes pass, and 51200 bytes are rejected.
                blnIsTemplate_OfValidSize =
                    fluUserTemplate.PostedFile.ContentLength < /* 51200 = 50 kb */ 51200;

            }

            // An oversized upload only sets the message here, but the visible panel later also
            // stops the click handler from showing a download link.
            if (blnIsTemplate_Posted && !blnIsTemplate_OfValidSize)
            {
                pnlError.Visible = true;
                lblErrorMessage.Text = "The maximum size of a template is 50kb.";
            }

            if (blnIsTemplate_Posted && blnIsTemplate_Okay && blnIsTemplate_OfValidSize)
            {
                System.Web.HttpPostedFile postedFile = fluUserTemplate.PostedFile;

                int intFileLength = postedFile.ContentLength;
                byte[] buffer = new byte[intFileLength];

                postedFile.InputStream.Read(buffer, 0, intFileLength);
                // The random name keeps separate uploads from sharing a path, and the file stays
                // in the application root until the click handler deletes it.
                string strPath = Request.PhysicalApplicationPath + "\\" +
                    System.IO.Path.GetRandomFileName();
                WriteToFile(strPath, ref buffer);
                mstrFileName = strPath;
            }
        }
        /// <summary>
        /// FileMode.Create replaces any existing file at strPath.
        /// </summary>
        private void WriteToFile( string strPath, ref byte[] Buffer )
        {
            // Create a file
            System.IO.FileStream newFile = new System.IO.FileStream(strPath, System.IO.FileMode.Create);

            // Write data to the file
            newFile.Write(Buffer, 0, Buffer.Length);

            // Close file
            newFile.Close();
        }

        protected void butGenerate_Click(object sender, EventArgs e)
        {
            //Presume that the user has entered their own test data
            Dictionary<string, string> d = new Dictionary<string,string>();
            // An empty box falls back to a default, so each of the five keys has a value; for
            // example, an empty txtField0 maps <<TESTDATA0>> to TestData0.
            d.Add("<<TESTDATA0>>",
                txtField0.Text == "" ? "TestData0" : txtField0.Text);
            d.Add("<<TESTDATA1>>",
                txtField1.Text == "" ? "TestData1" : txtField1.Text);
            d.Add("<<TESTDATA2>>",
                txtField2.Text == "" ? "TestData2" : txtField2.Text);
            d.Add("<<TESTDATA3>>",
                txtField3.Text == "" ? "TestData3" : txtField3.Text);
            d.Add("<<TESTDATA4>>",
                txtField4.Text == "" ? "TestData4" : txtField4.Text);

            DocFactoryWebLibrary.WebTemplateParser oParser = new DocFactoryWebLibrary.WebTemplateParser();
            oParser.MergeData(d);
            try
            {

                string strNewDocFileName = null;


                //... now convert the template into a random name document in the TempDocs dir.
                if (ddlTemplate.SelectedValue != "Upload File")
                    //If it is an example template
                    oParser.TemplateToRandomDocument(
                        Request.PhysicalApplicationPath +
                        "\\SampleTemplates\\Template1.xml",
                        Request.PhysicalApplicationPath + "TempDocs\\", out strNewDocFileName);
                else
                {
                    // Depends on Page_Load in this same postback having already saved the upload
                    // and set the path.
                    if (mstrFileName != null)
                    {
                        //Template is one of the user's own
                        oParser.TemplateToRandomDocument(mstrFileName,
                            Request.PhysicalApplicationPath + "TempDocs\\", out strNewDocFileName);
                    }
                    else if (!pnlError.Visible)
                    {
                        //else the user has not uploaded a template (a too large one keeps its
                        // own message from Page_Load)
                        pnlError.Visible = true;
                        lblErrorMessage.Text = "You must either select one of the existing " +
                            "templates or upload your own.";
                    }
                }
                // Any error shown so far, including a size error from Page_Load when a sample
                // template was chosen, keeps the generate panel in place and the link hidden.
                if (!pnlError.Visible)
                {
                    hlDownloadFile.NavigateUrl = "TempDocs/" + strNewDocFileName;
                    pnlDownload.Visible = true;
                    pnlGenerate.Visible = false;
                }
            }
            catch (Exception ex)
            {
                pnlError.Visible = true;
                lblErrorMessage.Text = ex.Message;

            }
            finally
            {
                //Clean up, also when a sample template was chosen or the parser threw
                if (mstrFileName != null)
                    System.IO.File.Delete(mstrFileName);
                oParser = null;
            }


        }
    }
}
