using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Microsoft.Deployment.WindowsInstaller;
using Xunit;

namespace CustomAction1
{
    public class CustomActionsTests
    {
        readonly string tasksDir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        readonly string folder = Environment.Is64BitOperatingSystem
            ? @"C:\Program Files (x86)\Vellalor Technologies\MobileToMobile"
            : @"C:\Program Files\Vellalor Technologies\MobileToMobile";

        public CustomActionsTests()
        {
            Environment.SetEnvironmentVariable("TASKS_DIR", tasksDir);
            Directory.CreateDirectory(tasksDir);
        }

        [Fact]
        public void CustomAction1RegistersTheListenerTask()
        {
            Assert.Equal(ActionResult.Success, CustomActions.CustomAction1(new Session()));
            string[] task = File.ReadAllLines(Path.Combine(tasksDir, "Mobile-To-Mobile"));
            Assert.Contains(@"User: Builtin\Users (Group)", task);
            Assert.Contains("ExecutionTimeLimit: 00:00:00", task);
            Assert.Contains("Trigger: LogonTrigger", task);
            Assert.Contains("Action: " + Path.Combine(folder, "MobileToMobile.exe"), task);
        }

        [Fact]
        public void CustomAction2RegistersTheUpdatesTask()
        {
            Assert.Equal(ActionResult.Success, CustomActions.CustomAction2(new Session()));
            string[] task = File.ReadAllLines(Path.Combine(tasksDir, "Mobile-To-Mobile Updates"));
            Assert.Contains(task, line => line.StartsWith("Trigger: TimeTrigger") && line.EndsWith("repeat every 00:02:00"));
            Assert.Contains("Action: " + Path.Combine(folder, "AutoUpdater.exe") + " mobiletomobileupdater.ini", task);
        }

        [Fact]
        public void AnExistingTaskIsKept()
        {
            File.WriteAllText(Path.Combine(tasksDir, "Mobile-To-Mobile"), "kept");
            CustomActions.CustomAction1(new Session());
            Assert.Equal("kept", File.ReadAllText(Path.Combine(tasksDir, "Mobile-To-Mobile")));
        }

        static TcpListener Proxy()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
            return listener;
        }

        [Fact]
        public async Task InstalledReportsTheSessionValues()
        {
            var proxy = Proxy();
            var received = Task.Run(() =>
            {
                using (var stream = proxy.AcceptTcpClient().GetStream())
                {
                    string requestLine = new StreamReader(stream).ReadLine();
                    var answer = System.Text.Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 0\r\n\r\n");
                    stream.Write(answer, 0, answer.Length);
                    return requestLine;
                }
            });
            var session = new Session();
            session["Version"] = "1.2";
            session["Action"] = "INSTALL";
            session["Source"] = "web";
            session["Product"] = "m2m";

            Assert.Equal(ActionResult.Success, CustomActions.Installed(session));
            Assert.Equal("POST http://api.installreport.example/install/?version=1.2&action=INSTALL&source=web&product=m2m HTTP/1.1", await received);
            proxy.Stop();
        }

        [Fact]
        public void InstalledSucceedsWhenTheServerCannotBeReached()
        {
            Proxy().Stop();
            Assert.Equal(ActionResult.Success, CustomActions.Installed(new Session()));
        }
    }
}
