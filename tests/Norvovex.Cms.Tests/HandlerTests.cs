/*
 * Runs the site's MVC controllers end to end inside the test process, with no web server.
 * FakeRequest feeds ASP.NET a verb, path, query, cookie header and form body. Mvc builds an
 * HttpContext from it, runs a controller through its own action invoker, and carries response
 * cookies into the next request the way a browser would. Run keeps the ActionResult instead of
 * executing it, and a test's callback reads the model while the request is still live.
 * HandlerTests signs users in through the Login action, then checks authorization, tickets, mail,
 * redirects, downloads and image handlers against the shared test database and a temporary web
 * root.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Web.Hosting;
using System.Web.Mvc;
using System.Web.Mvc.Async;
using System.Web.Routing;
using System.Web.Security;
using Newtonsoft.Json;
using Norvovex.Cms.Abstraction;
using Norvovex.Cms.Auth;
using Norvovex.Cms.Controllers;
using Norvovex.Cms.Models;
using Norvovex.Cms.Models.ViewModels;
using Norvovex.Cms.Services;
using Xunit;

namespace Norvovex.Cms.Tests
{
    // a request as the web server hands it to ASP.NET
    public class FakeRequest : SimpleWorkerRequest
    {
        /// <summary>
        /// _verb is returned as the HTTP method and _cookies as the raw Cookie header. _body holds
        /// the UTF-8 form bytes that ASP.NET reads as the request body.
        /// </summary>
        private readonly string _verb, _cookies;
        private readonly byte[] _body;

        /// <summary>
        /// The base class gets application path "/", the physical root Mvc.Root and the page path
        /// without its leading slash. A null query becomes empty, and a null form becomes an empty
        /// body, so Content-Length reads "0".
        /// </summary>
        public FakeRequest(string verb, string path, string query, string cookies, string form)
            : base("/", Mvc.Root, path.TrimStart('/'), query ?? "", TextWriter.Null) =>
            (_verb, _cookies, _body) = (verb, cookies, Encoding.UTF8.GetBytes(form ?? ""));

        /// <summary>
        /// Switches both IsSecure and the local port (443 instead of 80), so any code that checks
        /// the scheme or builds absolute URLs sees HTTPS.
        /// </summary>
        public bool Https { get; set; }

        public override string GetHttpVerbName() => _verb;
        public override bool IsSecure() => Https;
        public override int GetLocalPort() => Https ? 443 : 80;
        /// <summary>
        /// Only three headers are answered and every other index gets null. The content type is
        /// always form-urlencoded, so ASP.NET parses the body into Request.Form on any verb; an
        /// empty body yields an empty form.
        /// </summary>
        public override string GetKnownRequestHeader(int index) =>
            index == HeaderCookie ? _cookies : index == HeaderContentLength ? _body.Length.ToString() :
            index == HeaderContentType ? "application/x-www-form-urlencoded" : null;
        /// <summary>
        /// The whole body is handed over as preloaded, so ASP.NET never tries to read further bytes
        /// from a connection.
        /// </summary>
        public override byte[] GetPreloadedEntityBody() => _body;
        public override bool IsEntireEntityBodyIsPreloaded() => true;
        /// <summary>
        /// Virtual paths resolve under the test web root, e.g. "/files/resim.png" becomes
        /// Root/files/resim.png.
        /// </summary>
        public override string MapPath(string virtualPath) => Path.Combine(Mvc.Root, virtualPath.TrimStart('/'));
    }

    // a visitor (a cookie jar) whose requests MVC runs; the result is kept, not executed, and what its view
    // reads is read where MVC renders it, before the result filters dispose the services
    public class Mvc : AsyncControllerActionInvoker
    {
        // a web root: the site's files, and the tests' App.config as its Web.config
        public static readonly string Root = Path.Combine(Path.GetTempPath(), "nvx-web-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The cookie jar is sent as the Cookie header of every Request and updated from each
        /// response afterwards, so a sign-in persists across Run calls on the same Mvc.
        /// </summary>
        public readonly HttpCookieCollection Cookies = new HttpCookieCollection();
        /// <summary>
        /// Keeps the last request's context after the request ends, so a test can read response
        /// headers such as Content-Disposition.
        /// </summary>
        public HttpContext Context;
        public bool Https;
        /// <summary>
        /// Null until InvokeActionResult stores a result, so if an action produces none, Run's
        /// final assertion fails.
        /// </summary>
        private ActionResult _result;
        /// <summary>
        /// Reset by every Run to wrap that call's typed view callback.
        /// </summary>
        private Action<ActionResult> _view;

        static Mvc()
        {
            // Runs once per test domain; the Root field initializer has already run. The site's
            // files directory is copied with cp -r through Paths.Run, and the test config becomes
            // Web.config so HttpRuntime reads the same settings as the tests.
            Directory.CreateDirectory(Root);
            Paths.Run("cp", $"-r \"{Paths.Src}/files\" \"{Root}/files\"");
            File.Copy(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile, Path.Combine(Root, "Web.config"));
        }

        protected override void InvokeActionResult(ControllerContext context, ActionResult result)
        {
            // Checking here catches a request whose context was dropped on the way, before any
            // view callback could misread it.
            if (HttpContext.Current == null) // Mono's view engine finds the request only there
                throw new InvalidOperationException("HttpContext.Current is lost");
            // Replaces executing the result: nothing is rendered or written to the response. The
            // callback still runs inside the action pipeline, while the controller's services
            // exist.
            _result = result;
            _view(result);
        }

        // as Mono's ASP.NET host runs it: the application in the domain's data, no SynchronizationContext
        public void Request(string verb, string path, string query, string form, Action action)
        {
            var domain = AppDomain.CurrentDomain;
            // Together with the hosted-app flag below, these entries tell HttpRuntime where the
            // application root and virtual root are, before the first HttpContext is built.
            domain.SetData(".appPath", Root + "/");
            domain.SetData(".appVPath", "/");
            domain.SetData(".:!MonoAspNetHostedApp!:.", "yes");
            // The jar is flattened to "name=value; name=value"; an empty jar sends an empty
            // header.
            Context = new HttpContext(new FakeRequest(verb, path, query, string.Join("; ", Cookies.AllKeys.Select(k => k + "=" + Cookies[k].Value)), form) { Https = Https });
            var sync = SynchronizationContext.Current;
            // Clears any context the test runner installed, so continuations inside the action are
            // not posted back to the thread that Run blocks in done.Wait.
            SynchronizationContext.SetSynchronizationContext(null);
            HttpContext.Current = Context;
            try { action(); }
            finally { HttpContext.Current = null; SynchronizationContext.SetSynchronizationContext(sync); }
            // A cookie whose expiry is in the past is a deletion (as sign-out sends) and is
            // dropped from the jar. Any other cookie, including a session cookie with Expires at
            // MinValue, replaces the jar's entry of that name.
            foreach (var cookie in Context.Response.Cookies.AllKeys.Select(k => Context.Response.Cookies[k]))
                if (cookie.Expires != DateTime.MinValue && cookie.Expires < DateTime.Now) Cookies.Remove(cookie.Name); else Cookies.Set(cookie);
        }

        /// <summary>
        /// Defaults to a GET of "/tr/x" with route language "tr". It returns the captured result
        /// asserted to be T, so one call both runs the action and checks the result type. The view
        /// callback runs only when the result is a T.
        /// </summary>
        public T Run<T>(Controller controller, string action, string verb = "GET", string path = "/tr/x", string query = null, string form = null, Action<T> view = null) where T : ActionResult
        {
            (_result, _view) = (null, r => { if (r is T t) view?.Invoke(t); });
            // EndExecute runs in a callback, possibly on another thread, so its exception is
            // captured there and rethrown after the request with its original stack.
            ExceptionDispatchInfo error = null;
            Request(verb, path, query, form, () =>
            {
                var route = new RouteData();
                (route.Values["controller"], route.Values["action"], route.Values["lang"]) = (controller.GetType().Name.Replace("Controller", ""), action, "tr");
                // Making this invoker the controller's own is what routes its result through
                // InvokeActionResult above.
                controller.ActionInvoker = this;
                IAsyncController async = controller;
                using (var done = new ManualResetEventSlim()) // as the host: EndExecute in the callback, where the action ended
                {
                    async.BeginExecute(new RequestContext(new HttpContextWrapper(HttpContext.Current), route), r =>
                    {
                        try { async.EndExecute(r); } catch (Exception e) { error = ExceptionDispatchInfo.Capture(e); } finally { done.Set(); }
                    }, null);
                    // Blocks until the callback has called EndExecute, so the request and its
                    // cleanup finish before Run reads _result or error.
                    done.Wait();
                }
            });
            // Rethrown only after Request has restored HttpContext.Current and merged the cookies.
            error?.Throw();
            return Assert.IsAssignableFrom<T>(_result);
        }

        public static Mvc SignedIn(string user)
        {
            var mvc = new Mvc();
            // Every test user signs in with the same password. A RedirectResult means the login
            // succeeded and the forms cookie is now in the jar.
            mvc.Run<RedirectResult>(new HomeController(), "Login", "POST", form: $"Username={user}&Password=Parola123");
            return mvc;
        }

        // signed in, then stored with the user's own group, as the CMS may store it
        public static Mvc StoredByTheCms(string user)
        {
            var mvc = SignedIn(user);
            // A separate request is made because the CmsService calls run with HttpContext.Current
            // set to a context carrying the new sign-in cookie.
            mvc.Request("GET", "/tr/x", null, null, () =>
            {
                using (var cms = new CmsService("tr"))
                    cms.SetUser(new AuthenticatedUser(cms.Db.Users.Single(x => x.UserName == user)), false);
            });
            return mvc;
        }

        /// <summary>
        /// Decrypts the jar's forms cookie so tests can check the ticket's user data and expiry; it
        /// fails when no such cookie is in the jar.
        /// </summary>
        public FormsAuthenticationTicket FormsTicket => FormsAuthentication.Decrypt(Cookies[FormsAuthentication.FormsCookieName].Value);
    }

    /// <summary>
    /// xUnit runs classes in the same collection one after another, so tests that write the shared
    /// database do not overlap.
    /// </summary>
    [Collection("db")]
    public class HandlerTests
    {
        /// <summary>
        /// These identifiers must match rows in the test data: the member, one of that member's
        /// tickets, and a support file on that ticket.
        /// </summary>
        private static readonly Guid Uye = new Guid("e0000000-0000-0000-0000-000000000001"), Ticket1 = new Guid("d5000000-0000-0000-0000-000000000001"),
            File1 = new Guid("d5200000-0000-0000-0000-000000000001");

        private static List<TicketViewModel> Tickets(Mvc mvc)
        {
            List<TicketViewModel> list = null;
            // The list is copied out of the model inside the callback, while the request that
            // produced it is still running.
            mvc.Run<ViewResult>(new TicketController(), "Index", view: v => list = ((DataResult<IEnumerable<TicketViewModel>>)v.Model).Data.ToList());
            return list;
        }

        private static Size JpegSize(byte[] bytes)
        {
            using (var image = Image.FromStream(new MemoryStream(bytes)))
                return image.RawFormat.Equals(ImageFormat.Jpeg) ? image.Size : Size.Empty;
        }

        [Fact]
        public void Login_SignsInWithTheRightPasswordOnly()
        {
            var mvc = new Mvc();
            // A GET of the login page echoes the query's returnUrl into the view model.
            Assert.Equal("/tr/destek", ((LoginViewModel)mvc.Run<ViewResult>(new HomeController(), "Login", query: "returnUrl=/tr/destek").Model).ReturnUrl);

            var wrong = mvc.Run<ViewResult>(new HomeController(), "Login", "POST", form: "Username=uye&Password=Parola12");
            Assert.Equal("Invalid login credentials", wrong.ViewData.ModelState["Login"].Errors.Single().ErrorMessage);
            Assert.Empty(mvc.Cookies);

            // A return URL to another host is replaced by the site root "/tr", while a local path
            // is kept.
            Assert.Equal("/tr", mvc.Run<RedirectResult>(new HomeController(), "Login", "POST", form: "Username=uye&Password=Parola123&ReturnUrl=https://example.org/").Url);
            Assert.Equal("/tr/destek", mvc.Run<RedirectResult>(new HomeController(), "Login", "POST", form: "Username=uye&Password=Parola123&ReturnUrl=/tr/destek").Url);
            var user = JsonConvert.DeserializeObject<AppUser>(mvc.FormsTicket.UserData);
            Assert.Equal(("uye", "User", false), (user.Name, user.Roles.Single(), mvc.FormsTicket.Expired));
            mvc.Request("GET", "/tr/x", null, null, () => Assert.Equal(Uye, CmsService.GetUser().Id));
            // The user data of each sign-in carries that user's roles, so the two users are told
            // apart by role.
            Assert.Equal("Administrator", JsonConvert.DeserializeObject<AppUser>(Mvc.SignedIn("uye2").FormsTicket.UserData).Roles.Single());
        }

        [Fact]
        public void Logout_SignsOut()
        {
            var mvc = Mvc.SignedIn("uye");
            // Sign-out expires the forms cookie, which Request then removes from the jar, so the
            // ticket list that follows is refused.
            Assert.Equal("/tr/login", mvc.Run<RedirectResult>(new HomeController(), "Logout").Url);
            Assert.Empty(mvc.Cookies);
            mvc.Run<HttpUnauthorizedResult>(new TicketController(), "Index");
        }

        [Fact]
        public void AuthorizeUser_RefusesAVisitorAndAMemberOfAnotherGroup()
        {
            new Mvc().Run<HttpUnauthorizedResult>(new TicketController(), "Index");

            Mvc.StoredByTheCms("uye2").Run<HttpUnauthorizedResult>(new TicketController(), "Index"); // group 2000…
        }

        [Fact]
        public void Index_ListsTheMembersOwnTicketsOnly()
        {
            var own = Tickets(Mvc.SignedIn("uye"));
            // Checks that subject and status ids come back as their display texts for the seeded
            // ticket.
            Assert.Contains(own, x => x.Id == Ticket1 && x.SubjectText == "Üyelik" && x.StatusText == "Kapandı");
            Assert.All(own, x => Assert.Equal(Uye, x.CreatedBy));
            // The other member's list must not contain this member's ticket.
            Assert.DoesNotContain(Tickets(Mvc.SignedIn("uye2")), x => x.Id == Ticket1);
        }

        [Fact]
        public void CreateUpdate_StoresTheTicketAndMailsTheNotice()
        {
            var mvc = Mvc.SignedIn("uye");
            string token = null, subjects = null;
            mvc.Run<ViewResult>(new TicketController(), "CreateUpdate", view: v =>
            {
                subjects = string.Join(",", ((IEnumerable<PropertyValue>)v.ViewBag.TicketSubjects).Select(x => x.ID));
                // Generated inside the GET request, so the anti-forgery cookie goes into the
                // response and the jar, matching the form token posted later.
                token = new HtmlHelper(new ViewContext(), new ViewPage()).AntiForgeryToken().ToString();
            });
            Assert.Equal("9001,9002", subjects);

            var listener = new TcpListener(IPAddress.Loopback, 0); // a one-message SMTP server
            listener.Start();
            var mail = Task.Run(() =>
            {
                using (var stream = listener.AcceptTcpClient().GetStream())
                {
                    // The server greets with 220 and answers every command with 250. After DATA it
                    // answers 354 and reads body lines up to the lone "." that ends the message,
                    // then stops at QUIT.
                    var (reader, writer, lines) = (new StreamReader(stream), new StreamWriter(stream) { AutoFlush = true, NewLine = "\r\n" }, new List<string>());
                    writer.WriteLine("220 test");
                    for (var line = reader.ReadLine(); !line.StartsWith("QUIT"); line = reader.ReadLine())
                    {
                        lines.Add(line);
                        if (line.StartsWith("DATA"))
                            for (writer.WriteLine("354 go"); lines.Last() != "."; lines.Add(reader.ReadLine())) { }
                        writer.WriteLine("250 ok");
                    }
                    writer.WriteLine("221 bye");
                    return lines;
                }
            });
            // saved receives the previous values of these two settings, matched to keys by index,
            // so the finally block can put them back.
            string[] keys = { "app:smtp:server", "app:smtp:port" }, saved = null;
            void Smtp(params string[] values) => mvc.Request("GET", "/tr/x", null, null, () => saved = keys.Select((k, i) =>
            {
                var old = ConfigurationManager.AppSettings[k];
                ConfigurationManager.AppSettings[k] = values[i];
                return old;
            }).ToArray());
            // Port 0 let the listener take a free port; mail is sent there instead of to the
            // configured server.
            Smtp("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port.ToString());
            try
            {
                // The token is cut from the hidden input's value attribute. Id Guid.Empty asks for
                // a new ticket, and the message is URL-escaped because it has non-ASCII letters.
                var form = $"__RequestVerificationToken={Regex.Match(token, "value=\"([^\"]+)\"").Groups[1].Value}&Id={Guid.Empty}&SubjectId=9002&Message=" + Uri.EscapeDataString("İade süresi?");
                mvc.Run<RedirectToRouteResult>(new TicketController(), "CreateUpdate", "POST", form: form);
                // Waits at most ten seconds for the SMTP exchange to reach QUIT.
                Assert.True(mail.Wait(10000));
            }
            finally
            {
                listener.Stop();
                // Restores the saved settings even when the post or the mail fails.
                Smtp(saved);
            }
            Assert.Contains("RCPT TO:<bilgi@norvovex.local>", mail.Result);
            Assert.Contains("From: destek@norvovex.local", mail.Result);
            using (var db = new SiteDataEntities())
            {
                var ticket = db.SupportTickets.Single(x => x.Message == "İade süresi?");
                // The new row carries the chosen subject, the status shown here and the signed-in
                // member as creator.
                Assert.Equal((9002, 8000, Uye), (ticket.SubjectId, ticket.StatusId, ticket.CreatedBy));
            }
        }

        [Fact]
        public void Detail_ShowsTheTicketWithItsAnswersAndTheirFiles()
        {
            string shown = null;
            Mvc.SignedIn("uye").Run<ViewResult>(new TicketController(), "Detail", query: "id=" + Ticket1, view: v =>
            {
                var t = (TicketViewModel)v.Model;
                // Flattens the subject, status, message and each answer (text, author name, file
                // names) into one string, so a single equality covers the whole page.
                shown = string.Join("|", new[] { t.SubjectText, t.StatusText, t.Message }.Concat(t.Answers.Select(a => a.Answer + " " + a.CreatedByName + " " + string.Join(",", a.Files.Select(f => f.FileOriginalName)))));
            });
            Assert.Equal("Üyelik|Kapandı|Aidat ne zaman?|<p>Ocak ayında.</p> Üye İki aidat.pdf", shown);
        }

        [Fact]
        public void Detail_CreateUpdate_AndDownload_RefuseAnotherMembersTicket()
        {
            var other = Mvc.SignedIn("uye2");
            foreach (var action in new[] { "Detail", "CreateUpdate" })
                Assert.Equal("Index", other.Run<RedirectToRouteResult>(new TicketController(), action, query: "id=" + Ticket1).RouteValues["action"]);
            string token = null;
            other.Run<ViewResult>(new TicketController(), "CreateUpdate", view: v => token = new HtmlHelper(new ViewContext(), new ViewPage()).AntiForgeryToken().ToString());
            // The post is answered with a redirect, and the stored message below shows the ticket
            // was left unchanged.
            other.Run<RedirectToRouteResult>(new TicketController(), "CreateUpdate", "POST", form: $"__RequestVerificationToken={Regex.Match(token, "value=\"([^\"]+)\"").Groups[1].Value}&Id={Ticket1}&SubjectId=9002&Message=Değişti");
            using (var db = new SiteDataEntities())
                Assert.Equal("Aidat ne zaman?", db.SupportTickets.Find(Ticket1).Message);
            // The file of another member's ticket is not served; the download throws instead.
            Assert.Throws<FileNotFoundException>(() => other.Run<FilePathResult>(new TicketController(), "Download", query: "id=" + File1));
        }

        [Fact]
        public void GetCount_CountsTheTicketsOfAStatusForAVisitorToo()
        {
            // No sign-in is made: the count is given to an anonymous visitor.
            Assert.Equal("2", new Mvc().Run<ContentResult>(new TicketController(), "GetCount", query: "status=8009").Content);
        }

        [Fact]
        public void Download_SendsTheSupportFileUnderItsOriginalName()
        {
            // Support files live under files/supportfiles, named by their id and extension; the
            // action maps that path back to the stored original name.
            var path = Path.Combine(Mvc.Root, "files", "supportfiles", File1 + ".pdf");
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, "%PDF");
            var file = Mvc.SignedIn("uye").Run<FilePathResult>(new TicketController(), "Download", query: "id=" + File1);
            Assert.Equal((path, "application/pdf", "aidat.pdf"), (file.FileName, file.ContentType, file.FileDownloadName));
        }

        [Fact]
        public void Detail_AndDownload_TakeAMissingIdAsTheCodeSays()
        {
            var mvc = Mvc.SignedIn("uye");
            // Covers both an absent id and an id with no row.
            foreach (var query in new[] { null, "id=" + Guid.NewGuid() })
            {
                Assert.Equal("Index", mvc.Run<RedirectToRouteResult>(new TicketController(), "Detail", query: query).RouteValues["action"]);
                Assert.Throws<FileNotFoundException>(() => mvc.Run<FilePathResult>(new TicketController(), "Download", query: query));
            }
        }

        [Fact]
        public void OldUrlRedirect_MovesPermanentlyToThePageOrTheHomePage()
        {
            var mvc = new Mvc();
            var found = mvc.Run<RedirectResult>(new HomeController(), "OldUrlRedirect", path: "/eski/sayfa.asp", query: "id=7");
            // A known id is sent permanently to the matching page, keeping its query.
            Assert.Equal((true, "~/tr/etkinlik-gun?id=7"), (found.Permanent, found.Url));
            // An id with no match falls back to the home page.
            Assert.Equal("~/tr/", mvc.Run<RedirectResult>(new HomeController(), "OldUrlRedirect", path: "/eski/sayfa.asp", query: "id=8").Url);
            // Over HTTPS the redirect is the same app-relative URL.
            Assert.Equal("~/tr/etkinlik-gun?id=7", new Mvc { Https = true }.Run<RedirectResult>(new HomeController(), "OldUrlRedirect", path: "/eski/sayfa.asp", query: "id=7").Url);
        }

        [Fact]
        public void Ccfas_CopiesASitesPagesForAnAdministratorOnly()
        {
            const string query = "sourceSiteId=a0000000-0000-0000-0000-000000000001&destSiteId=a0000000-0000-0000-0000-000000000002&sorting=3000";
            // A signed-in member without the administrator role is refused.
            Mvc.SignedIn("uye").Run<HttpUnauthorizedResult>(new HomeController(), "CopyContentFromAnotherSite", query: query);
            // An anonymous POST is refused too.
            new Mvc().Run<HttpUnauthorizedResult>(new HomeController(), "CopyContentFromAnotherSite", "POST"); // the remote copy
            // Only a user stored with its own group by the CMS gets the copy. The JSON reports two
            // content items, and both pages then exist in the destination site.
            var copied = Mvc.StoredByTheCms("uye2").Run<JsonResult>(new HomeController(), "CopyContentFromAnotherSite", query: query);
            Assert.Contains("\"Content\":2", JsonConvert.SerializeObject(copied.Data));
            using (var db = new SiteDataEntities())
                Assert.Equal(new[] { "varsayilan", "varsayilanli" }, db.Pages.Where(x => x.SiteID == new Guid("a0000000-0000-0000-0000-000000000002") && x.FileName.StartsWith("varsayilan")).Select(x => x.FileName).OrderBy(x => x).ToArray());
        }

        [Fact]
        public void Captcha_IsAJpeg()
        {
            var image = new Mvc().Run<FileContentResult>(new FileController(), "Captcha");
            // The captcha is a JPEG of exactly 120 by 25 pixels.
            Assert.Equal(("image/jpeg", new Size(120, 25)), (image.ContentType, JpegSize(image.FileContents)));
        }

        [Fact]
        public void ResizeImage_CachesAResizedCopyCroppedWhenAsked()
        {
            using (var bitmap = new Bitmap(200, 100))
                bitmap.Save(Path.Combine(Mvc.Root, "files", "resim.png"), ImageFormat.Png);
            // Each call uses a new visitor with the same 50 by 50 request; only the crop flag
            // changes.
            FilePathResult Resize(int crop) => new Mvc().Run<FilePathResult>(new FileController(), "ResizeImage", query: $"image=files/resim.png&width=50&height=50&crop={crop}&deleteOriginal=0");

            var cropped = Resize(1);
            // The resized copy is cached under App_Data/Temp but is sent under the source file's
            // name.
            Assert.Equal((Path.Combine(Mvc.Root, "App_Data", "Temp"), "image/jpeg", "resim.png"), (Path.GetDirectoryName(cropped.FileName), cropped.ContentType, cropped.FileDownloadName));
            Assert.Equal(new Size(50, 50), JpegSize(File.ReadAllBytes(cropped.FileName)));
            // Without crop the 200 by 100 source keeps its aspect: width 50 gives height 25.
            Assert.Equal(new Size(50, 25), JpegSize(File.ReadAllBytes(Resize(0).FileName)));

            // With its timestamp set to an old time, the cached file is expected to be served
            // again, not made again.
            File.SetLastWriteTime(cropped.FileName, new DateTime(2000, 1, 1)); // sent again, not made again
            Assert.Equal(cropped.FileName, Resize(1).FileName);
            // An unchanged timestamp proves the second cropped request reused the cached file.
            Assert.Equal(new DateTime(2000, 1, 1), File.GetLastWriteTime(cropped.FileName));
        }

        [Fact]
        public void FileDownload_SendsAFileUnderFilesDownloadsAsAnAttachment()
        {
            var (mvc, path) = (new Mvc(), Path.Combine(Mvc.Root, "files", "downloads", "belge.txt"));
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, "belge");
            // A path outside files/downloads, such as the site's Web.config, gets 404.
            mvc.Run<HttpNotFoundResult>(new FileController(), "Download", query: "path=Web.config");
            var file = mvc.Run<FilePathResult>(new FileController(), "Download", query: "path=files/downloads/belge.txt");
            Assert.Equal((path, "text/plain"), (file.FileName, file.ContentType));
            // The attachment header is set on the response directly, so it is read from the kept
            // context, not from the result.
            Assert.Equal("attachment; filename=belge.txt", mvc.Context.Response.Headers["Content-Disposition"]);
        }

        [Fact]
        public void FileHandlers_Answer404ForAMissingFile()
        {
            var mvc = new Mvc();
            // Both handlers answer a missing file with 404 instead of throwing.
            mvc.Run<HttpNotFoundResult>(new FileController(), "ResizeImage", query: "image=files/yok.png&width=50&height=50&crop=0&deleteOriginal=0");
            mvc.Run<HttpNotFoundResult>(new FileController(), "Download", query: "path=files/yok.txt");
        }
    }
}
