/*
 * Starts the web client through start.sh on a free port and waits until Default.aspx answers. It
 * then posts the page as a browser would: once with Template1 and field values, fetching the
 * linked generated document and checking its texts, and twice with uploads to check both error
 * messages. Post builds every form from a fresh GET so the page's hidden fields go back with it.
 */
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;

namespace DocFactory.Tests
{
    public class WebSiteTests
    {
        [Fact]
        public async Task DefaultPageMakesADocumentFromTheSampleAndRefusesAMissingOrLargeUpload()
        {
            int intPort = TestFiles.FreePort();
            Process objSite = Process.Start("bash", string.Format("\"{0}\" {1}", Path.Combine(TestFiles.Root, "WebClientExample", "start.sh"), intPort));
            try
            {
                HttpClient objClient = new HttpClient { BaseAddress = new System.Uri("http://127.0.0.1:" + intPort + "/") };
                TestFiles.WaitForPort(intPort);
                // An open port doesn't yet mean the page is served, so Default.aspx is polled up
                // to 100 more times, 200 ms apart.
                for (int i = 0; !(await objClient.GetAsync("Default.aspx")).IsSuccessStatusCode && i < 100; i++)
                    await Task.Delay(200);

                // Fields txtField0 to txtField4 get Ann, Hello, an empty string, Bob and Cy; the
                // empty third field is expected to come out as TestData2.
                string strPage = await Post(objClient, "Template1", new byte[0], "Ann", "Hello", "", "Bob", "Cy");
                // The generated document is fetched through the first href into TempDocs on the
                // result page.
                string strDocument = await objClient.GetStringAsync(Regex.Match(strPage, "href=\"(TempDocs/[^\"]+)\"").Groups[1].Value);
                Assert.Contains("<w:t>To: Ann</w:t>", strDocument);
                Assert.Contains("<w:t>Hello</w:t>", strDocument);
                Assert.Contains("<w:t>TestData2</w:t>", strDocument);
                Assert.Contains("<w:t>Yours, Bob (Cy)</w:t>", strDocument);

                Assert.Contains("You must either select one of the existing templates or upload your own.",
                    await Post(objClient, "Upload File", new byte[0]));
                // 51200 bytes is 50 × 1024, exactly 50 kb, and must already be refused.
                Assert.Contains("The maximum size of a template is 50kb.", await Post(objClient, "Upload File", new byte[51200]));
            }
            finally
            {
                // The kill command is sent the id of the bash process started above.
                Process.Start("kill", objSite.Id.ToString()).WaitForExit();
            }
        }

        /// <summary>Posts Default.aspx as a browser does; an empty file stands for no file chosen.</summary>
        private static async Task<string> Post(HttpClient objClient, string strTemplate, byte[] bytFile, params string[] strFields)
        {
            MultipartFormDataContent objForm = new MultipartFormDataContent();
            // Hidden inputs such as the page state are copied back. The pattern only matches
            // inputs whose attributes come in the order type, name, id, value.
            foreach (Match m in Regex.Matches(await objClient.GetStringAsync("Default.aspx"), "type=\"hidden\" name=\"(\\w+)\" id=\"\\w+\" value=\"([^\"]*)\""))
                objForm.Add(new StringContent(m.Groups[2].Value), m.Groups[1].Value);
            objForm.Add(new StringContent(strTemplate), "ddlTemplate");
            ByteArrayContent objFile = new ByteArrayContent(bytFile);
            // Quotes are written into Name and FileName by hand; the header value uses them as
            // given.
            objFile.Headers.ContentDisposition = new ContentDispositionHeaderValue("form-data")
                { Name = "\"fluUserTemplate\"", FileName = bytFile.Length == 0 ? "\"\"" : "\"template.xml\"" };
            objForm.Add(objFile);
            for (int i = 0; i < strFields.Length; i++)
                objForm.Add(new StringContent(strFields[i]), "txtField" + i);
            // Sending butGenerate with a value makes the page treat the post as a click of that
            // button.
            objForm.Add(new StringContent("Generate"), "butGenerate");
            return await (await objClient.PostAsync("Default.aspx", objForm)).Content.ReadAsStringAsync();
        }
    }
}
