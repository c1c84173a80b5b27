using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using Xunit;

namespace Norvovex.Cms.Tests
{
    public static class Paths
    {
        public static readonly string Repo = Find(AppDomain.CurrentDomain.BaseDirectory);
        public static readonly string Src = Path.Combine(Repo, "src");

        private static string Find(string dir) => File.Exists(Path.Combine(dir, "start.sh")) ? dir : Find(Path.GetDirectoryName(dir.TrimEnd('/')));

        // a fresh database from the shipped schema and seed, then the tests' own data
        public static void CreateDatabase(string file)
        {
            if (File.Exists(file))
                File.Delete(file);
            var testData = Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TestData"), "*.sql").OrderBy(x => x);
            foreach (var sql in new[] { Path.Combine(Src, "App_Data", "schema.sql"), Path.Combine(Src, "App_Data", "seed.sql") }.Concat(testData))
                Run("sqlite3", $"\"{file}\" \".read '{sql}'\"");
        }

        public static void Run(string file, string args)
        {
            using (var p = Process.Start(new ProcessStartInfo(file, args) { UseShellExecute = false }))
            {
                p.WaitForExit();
                if (p.ExitCode != 0)
                    throw new InvalidOperationException($"{file} {args}: exit {p.ExitCode}");
            }
        }
    }

    // the database of the tests that call the program's classes directly
    public class DbFixture : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "nvx-db-" + Guid.NewGuid().ToString("N"));

        public DbFixture()
        {
            Directory.CreateDirectory(_dir);
            Paths.CreateDatabase(Path.Combine(_dir, "test.db"));
            AppDomain.CurrentDomain.SetData("DataDirectory", _dir);
        }

        public void Dispose() => Directory.Delete(_dir, true);
    }

    [CollectionDefinition("db")]
    public class DbCollection : ICollectionFixture<DbFixture> { }

    // the site started as the README starts it, on a copy of the web root with a fresh database
    public class SiteFixture : IDisposable
    {
        private readonly Process _process;

        public string Root { get; }
        public string BaseUrl { get; }
        public HttpClient Client { get; }

        public SiteFixture()
        {
            Root = Path.Combine(Path.GetTempPath(), "nvx-site-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Root);
            foreach (var dir in new[] { "bin", "Views", "files" })
                Paths.Run("cp", $"-r \"{Path.Combine(Paths.Src, dir)}\" \"{Path.Combine(Root, dir)}\"");
            foreach (var file in new[] { "Global.asax", "Web.config" })
                File.Copy(Path.Combine(Paths.Src, file), Path.Combine(Root, file));
            var config = Path.Combine(Root, "Web.config"); // GetUrl may fetch from the site itself
            File.WriteAllText(config, File.ReadAllText(config).Replace("key=\"app:geturl:hosts\" value=\"\"", "key=\"app:geturl:hosts\" value=\"127.0.0.1\""));
            Directory.CreateDirectory(Path.Combine(Root, "App_Data"));
            Paths.CreateDatabase(Path.Combine(Root, "App_Data", "site.db"));

            var port = FreePort();
            BaseUrl = $"http://127.0.0.1:{port}";
            var start = new ProcessStartInfo("setsid", $"bash \"{Path.Combine(Paths.Repo, "start.sh")}\" \"{Root}\"") { UseShellExecute = false };
            start.EnvironmentVariables["PORT"] = port.ToString();
            _process = Process.Start(start);
            Client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false }) { BaseAddress = new Uri(BaseUrl), Timeout = TimeSpan.FromSeconds(120) };
            var until = DateTime.Now.AddMinutes(3);
            while (true)
            {
                try
                {
                    if (Client.GetAsync("/robots.txt").Result.StatusCode == HttpStatusCode.OK)
                        break;
                }
                catch (AggregateException) { }
                if (DateTime.Now > until)
                    throw new TimeoutException("the site did not start");
                Thread.Sleep(500);
            }
        }

        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public void Dispose()
        {
            Client.Dispose();
            Paths.Run("kill", $"-TERM -- -{_process.Id}");
            _process.WaitForExit(10000);
            Directory.Delete(Root, true);
        }
    }

    [CollectionDefinition("site")]
    public class SiteCollection : ICollectionFixture<SiteFixture> { }
}
