/*
 * Starts the built LorleRen.exe under mono-service in a fresh temporary folder, waits for port
 * 8001, posts a hand-built SOAP GetInfo request with WebClient and checks the rows in the returned
 * str0. The finally block kills the process and deletes the folder, so a failed assertion still
 * cleans up.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Xml.Linq;
using Xunit;

public class ServiceTests
{
    [Fact]
    public void GetInfoOverSoapReturnsTheRowsOfANamedParameter()
    {
        // Three rows across two departments, so the :DEPT filter must drop SCOTT.
        Database.Execute("drop table if exists emp; create table emp(name text, dept integer);"
                         + " insert into emp values ('KING', 10), ('CLARK', 10), ('SCOTT', 20);");
        string folder = Path.Combine(Path.GetTempPath(), "lorleren-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LorleRen.exe");
        // --no-daemon keeps the host in the foreground so this Process tracks it; -l puts the lock
        // file in the temporary folder.
        var service = Process.Start(new ProcessStartInfo("mono-service", $"--no-daemon -l:{folder}/lorleren.lock {exe}")
        {
            WorkingDirectory = folder,
            UseShellExecute = false
        });
        try
        {
            WaitForPort(8001);
            // DEPT binds the string 10 to :DEPT, and DataTable names both the root and each row
            // element, as the assertions check.
            string para = "<root><ConnectionString>localhost/obvezo</ConnectionString>"
                          + "<CommandText>select name, dept from emp where dept = :DEPT order by name</CommandText>"
                          + "<DEPT>10</DEPT><DataTable>EMP</DataTable></root>";
            // para is added as text content, so XElement escapes its markup and the server
            // receives one string.
            var envelope = new XElement(XName.Get("Envelope", "http://schemas.xmlsoap.org/soap/envelope/"),
                new XElement(XName.Get("Body", "http://schemas.xmlsoap.org/soap/envelope/"),
                    new XElement(XName.Get("GetInfo", "http://tempuri.org/"),
                        new XElement(XName.Get("para", "http://tempuri.org/"), para))));
            string response;
            using (var client = new WebClient())
            {
                client.Headers["Content-Type"] = "text/xml; charset=utf-8";
                client.Headers["SOAPAction"] = "\"http://tempuri.org/ILorleRenBL/GetInfo\"";
                response = client.UploadString("http://localhost:8001/", envelope.ToString());
            }

            // str0 holds XML as text, so it is found by local name, ignoring namespaces, and
            // parsed a second time.
            string str0 = XDocument.Parse(response).Descendants().Single(e => e.Name.LocalName == "str0").Value;
            var table = XDocument.Parse(str0).Root;
            Assert.Equal("EMP", table.Name.LocalName);
            Assert.Equal(new[] { "CLARK", "KING" }, table.Elements("EMP").Select(row => (string)row.Element("name")));
        }
        finally
        {
            // kill sends SIGTERM so the host can stop the service; the test then waits up to ten
            // seconds before deleting the folder.
            Process.Start("kill", service.Id.ToString()).WaitForExit();
            service.WaitForExit(10000);
            Directory.Delete(folder, true);
        }
    }

    /// <summary>
    /// Tries up to 100 times, sleeping 200 ms after each refused connect, about 20 seconds in all,
    /// and returns on the first success.
    /// </summary>
    static void WaitForPort(int port)
    {
        for (int i = 0; i < 100; i++)
        {
            try
            {
                using (new TcpClient("localhost", port))
                    return;
            }
            catch (SocketException)
            {
                Thread.Sleep(200);
            }
        }
        throw new TimeoutException("nothing listens on port " + port);
    }
}
