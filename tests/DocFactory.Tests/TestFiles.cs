/*
 * Helpers the tests share. They find the repository root and the sample template, make a fresh
 * temp folder per test, and write a minimal WordprocessingML 2003 template. They also read back
 * every w:t text, pick a free local port and wait until a started server accepts on it.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Xml;

namespace DocFactory.Tests
{
    static class TestFiles
    {
        public static string Root
        {
            get
            {
                string strPath = AppDomain.CurrentDomain.BaseDirectory;
                // Trimming '/' makes GetDirectoryName step up one folder; on a path ending in a
                // slash it would only drop the slash.
                while (!File.Exists(Path.Combine(strPath, "DocFactory.slnx")))
                    strPath = Path.GetDirectoryName(strPath.TrimEnd('/'));
                return strPath;
            }
        }

        public static string SampleTemplate
        {
            get { return Path.Combine(Root, "WebClientExample", "SampleTemplates", "Template1.xml"); }
        }

        public static string NewFolder()
        {
            // A random name under the temp folder gives each test its own empty folder, so file
            // counts and names don't clash.
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
        }

        /// <summary>Writes a WordprocessingML 2003 document whose body is the given w:p elements.</summary>
        public static string WriteTemplate(string strFolder, string strParagraphs)
        {
            string strPath = Path.Combine(strFolder, "template.xml");
            File.WriteAllText(strPath, "<?xml version=\"1.0\"?><w:wordDocument xmlns:w=\"http://schemas.microsoft.com/office/word/2003/wordml\"><w:body>"
                + strParagraphs + "</w:body></w:wordDocument>");
            return strPath;
        }

        /// <summary>The text of each w:t, in document order.</summary>
        public static string[] Texts(string strPath)
        {
            XmlDocument objDoc = new XmlDocument();
            objDoc.Load(strPath);
            // GetElementsByTagName matches the qualified name, so only elements written with the
            // prefix w are found.
            return objDoc.GetElementsByTagName("w:t").Cast<XmlNode>().Select(n => n.InnerText).ToArray();
        }

        public static int FreePort()
        {
            // Port 0 lets the system pick a free port; the listener is stopped so a server process
            // can bind that port.
            TcpListener objListener = new TcpListener(IPAddress.Loopback, 0);
            objListener.Start();
            int intPort = ((IPEndPoint)objListener.LocalEndpoint).Port;
            objListener.Stop();
            return intPort;
        }

        public static void WaitForPort(int intPort)
        {
            // A refused connection is retried every 100 ms for i = 0 to 99; the 101st
            // SocketException fails the filter and propagates, after about 10 seconds.
            for (int i = 0; ; i++)
                try
                {
                    new TcpClient("127.0.0.1", intPort).Close();
                    return;
                }
                catch (SocketException) when (i < 100)
                {
                    Thread.Sleep(100);
                }
        }
    }
}
