/*
 * Exercises the data services directly on the shared test database. Each test creates rows through
 * a service's CreateUpdate, reads them back through new service instances, then updates and often
 * deletes them. ServiceData supplies the seeded user's id and lists of typed properties.
 * MessageService's mail is caught by a one-message SMTP server on loopback that returns the
 * decoded body. The last class checks helpers that need no database.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using System.Web.Hosting;
using Norvovex.Cms.Abstraction;
using Norvovex.Cms.Models;
using Norvovex.Cms.Models.ViewModels;
using Norvovex.Cms.Services;
using Xunit;

namespace Norvovex.Cms.Tests
{
    // the data services on the test database, with the rows of TestData/testdata-services.sql
    public static class ServiceData
    {
        /// <summary>
        /// Must match the user row in the test data; the services resolve creator and owner names
        /// from it.
        /// </summary>
        public static readonly Guid Uye = new Guid("e0000000-0000-0000-0000-000000000001");
        /// <summary>
        /// Only Id is set; it serves as CurrentUser for services that stamp the creating user.
        /// </summary>
        public static AuthenticatedUser User => new AuthenticatedUser { Id = Uye };
        /// <summary>
        /// Makes one EntityProperty per value, all with the same PropertyType.
        /// </summary>
        public static List<EntityProperty> Properties(int type, params string[] values) => values.Select(x => new EntityProperty { PropertyType = type, Value = x }).ToList();
    }

    /// <summary>
    /// Shares the "db" collection with the handler tests, so no two classes write the database at
    /// once.
    /// </summary>
    [Collection("db")]
    public class CityCompanyFounderServiceTests
    {
        [Fact]
        public void CityService_CreatesUpdatesAndDeletes()
        {
            var city = new CityService().CreateUpdate(new CityViewModel { Name = "İzmir", Latitude = 38.42, Longitude = 27.14 });
            Assert.Equal(38.42, new CityService().Get(city.Id).Latitude);
            city.Name = "Ankara";
            new CityService().CreateUpdate(city);
            Assert.Equal("Ankara", new CityService().GetAll().Single(x => x.Id == city.Id).Name);
            new CityService().Delete(city);
            // After Delete, Get returns null rather than throwing.
            Assert.Null(new CityService().Get(city.Id));
        }

        [Fact]
        public void CompanyService_CreatesUpdatesAndDeletes()
        {
            var company = new CompanyService().CreateUpdate(new CompanyViewModel { Company = "Acme", EstablishedOn = 2001, Visible = 1 });
            Assert.Equal(2001, new CompanyService().Get(company.Id).EstablishedOn);
            company.Company = "Acme Teknoloji";
            new CompanyService().CreateUpdate(company);
            Assert.Equal("Acme Teknoloji", new CompanyService().Get(company.Id).Company);
            new CompanyService().Delete(company);
            Assert.Null(new CompanyService().Get(company.Id));
        }

        [Fact]
        public void FounderService_CreatesUpdatesAndDeletes()
        {
            var founder = new FounderService().CreateUpdate(new FounderViewModel { EnterpreneurId = Guid.NewGuid(), Name = "Ayşe", ListOrder = 2 });
            Assert.Equal("Ayşe", new FounderService().Get(founder.Id).Name);
            founder.ListOrder = 1;
            new FounderService().CreateUpdate(founder);
            Assert.Equal(1, new FounderService().Get(founder.Id).ListOrder);
            new FounderService().Delete(founder);
            Assert.Null(new FounderService().Get(founder.Id));
        }
    }

    [Collection("db")]
    public class ProductServiceTests
    {
        [Fact]
        public void CreateUpdate_StoresTheProductWithUrlsFromItsNames()
        {
            new ProductService().CreateUpdate(new ProductViewModel { Code = "PR-1", Name = "Işıklı Çelik Kapı", NameEn = "Steel Door (XL)" });
            var product = new ProductService().GetAll().Single(x => x.Code == "PR-1");
            // URLs are built from the names: Turkish letters folded to ASCII, lowercased, spaces
            // turned to hyphens and parentheses dropped, e.g. "Steel Door (XL)" gives
            // "steel-door-xl".
            Assert.Equal(("isikli-celik-kapi", "steel-door-xl"), (product.Url, product.UrlEn));
            product.Name = "Gürültü Önleyici Şerit";
            new ProductService().CreateUpdate(product);
            Assert.Equal("gurultu-onleyici-serit", new ProductService().Get(product.Id).Url);
            new ProductService().Delete(product);
            Assert.Null(new ProductService().Get(product.Id));
        }

        [Fact]
        public void ExcelVariants_AreKeyedByCode()
        {
            new ProductService().CreateUpdateExcel(new ProductViewModel { Code = "XL-1", Name = "Birinci", NameEn = "First" });
            var id = new ProductService().GetExcel("XL-1").Id;
            // The Excel path matches on Code, so a second call with the same code updates the
            // existing row under its first Id instead of adding one.
            new ProductService().CreateUpdateExcel(new ProductViewModel { Code = "XL-1", Name = "Yeni Ad", NameEn = "New Name" });
            var updated = Assert.Single(new ProductService().GetAll().Where(x => x.Code == "XL-1"));
            Assert.Equal((id, "yeni-ad"), (updated.Id, updated.Url));
            new ProductService().DeleteExcel(new ProductViewModel { Code = "XL-1" });
            Assert.Null(new ProductService().GetExcel("XL-1"));
        }
    }

    [Collection("db")]
    public class SirkulerServiceTests
    {
        /// <summary>
        /// Year comes from the date, so a date in the past files the circular under an earlier
        /// year. All stamps use the seeded user.
        /// </summary>
        private static Sirkuler Circular(Guid id, int no, int recordType, DateTime date, bool active = true, string title = null) => new Sirkuler
        {
            ID = id, Lang = "tr", Year = date.Year, No = no, Sube = 6001, RecordType = recordType, Title = title, Date = date, IsActive = active,
            Owner = ServiceData.Uye, CreatedBy = ServiceData.Uye, CreatedOn = date, ModifiedBy = ServiceData.Uye, ModifiedOn = date
        };

        [Fact]
        public void CreateUpdate_StoresTheCircularAndItsProperties_AsAViewModelWithItsTexts()
        {
            var now = DateTime.Now;
            // ID Guid.Empty makes a new row, and the returned entity carries its generated ID.
            var id = new SirkulerService().CreateUpdate(Circular(Guid.Empty, 501, 6101, now), ServiceData.Properties(1, "a", "b")).ID;
            new SirkulerService().CreateUpdate(Circular(Guid.NewGuid(), 502, 6101, now, active: false), null);

            var vm = Assert.Single(new SirkulerService().GetAllAsVm(x => x.Id == id));
            // The view model resolves the branch, record type and owner into display texts and
            // includes both stored properties.
            Assert.Equal(new object[] { "Merkez", "merkez@norvovex.local", "Genelge", "Üye Bir", "Bilgi İşlem", 2 },
                new object[] { vm.SubeName, vm.SubeEmail, vm.RecordTypeText, vm.OwningUserNameSurname, vm.OwningUserDepartmentName, vm.SirkulerProperties.Count() });
            // The range 500 to 510 keeps seeded circulars out; the inactive number 502 is left out
            // of GetAllActive.
            Assert.Equal(new[] { 501 }, new SirkulerService().GetAllActive().Where(x => x.No > 500 && x.No < 510).Select(x => x.No).ToList());

            // Updating with the single property "c" replaces the earlier "a" and "b", as checked
            // below.
            new SirkulerService().CreateUpdate(Circular(id, 501, 6101, now, title: "Değişti"), ServiceData.Properties(1, "c"));
            var service = new SirkulerService();
            Assert.Equal("Değişti", service.Get(501, now.Year).Title);
            // Get is keyed by number and year, so the same number a year earlier finds nothing.
            Assert.Null(service.Get(501, now.Year - 1));
            Assert.Equal(new[] { "c" }, service.Db.EntityProperties.Where(x => x.EntityId == id).Select(x => x.Value).ToArray());
        }

        [Fact]
        public void GetNextAvailableSirkulerNo_IsThisYearsHighestOfTheRecordTypePlusOne_AtLeastMin()
        {
            const int type = 6190;
            // With no row of this record type the next number is 1.
            Assert.Equal(1, new SirkulerService().GetNextAvailableSirkulerNo(type));

            foreach (var (no, recordType, date) in new[] { (7, type, DateTime.Now), (40, type, DateTime.Now.AddYears(-1)), (30, type + 1, DateTime.Now) })
                new SirkulerService().CreateUpdate(Circular(Guid.Empty, no, recordType, date), null);

            var service = new SirkulerService();
            // Only this year's rows of this type count: 7 gives 8, while 40 from last year and 30
            // of another type are ignored.
            Assert.Equal(8, service.GetNextAvailableSirkulerNo(type));
            // The minimum wins when larger: 8 is below 10, so 10.
            Assert.Equal(10, service.GetNextAvailableSirkulerNo(type, 10));
        }

        [Fact]
        public void CreateUpdate_OfAViewModel_KeepsTheCreationStampWhenItUpdates()
        {
            var created = new SirkulerService { CurrentUser = ServiceData.User }.CreateUpdate(new SirkulerViewModel { Title = "Taslak", No = 601, Sube = 6001, RecordType = 6101 });
            // The second call sets no CurrentUser and no creation data, yet the stored creator and
            // creation time stay as first written.
            var updated = new SirkulerService().CreateUpdate(new SirkulerViewModel { Id = created.Id, Title = "Son", No = 601, Sube = 6001, RecordType = 6101 });
            Assert.Equal(("Son", ServiceData.Uye, created.CreatedOn), (updated.Title, updated.CreatedBy, updated.CreatedOn));
        }
    }

    [Collection("db")]
    public class KnowledgeBaseServiceTests
    {
        /// <summary>
        /// Joins result names with commas, so order is part of each assertion.
        /// </summary>
        private static string Names(DataResult<IEnumerable<KbFileViewModel>> result) => string.Join(",", result.Data.Select(x => x.Name));

        [Fact]
        public void Search_ListsActiveFilesWithAFile_NewestFirst_WithTheirCategories()
        {
            var result = new KnowledgeBaseService().Search(null, null);
            Assert.Equal("Gümrük Rehberi,Annual Report,Vergi Usul Rehberi", Names(result));
            // The middle hit's categories are given as text.
            Assert.Equal("Mevzuat", result.Data.ElementAt(1).CategoriesText);
        }

        [Theory]
        [InlineData("en", null, null, null, "Annual Report")]
        [InlineData(null, "Rehberi", null, null, "Gümrük Rehberi,Vergi Usul Rehberi")]
        [InlineData(null, "tebliğ", null, null, "Vergi Usul Rehberi")]
        [InlineData(null, null, "vergi|MEVZUAT", null, "Vergi Usul Rehberi")]
        [InlineData(null, null, null, "2024-03-05", "Vergi Usul Rehberi")]
        [InlineData(null, null, null, "2024-03-06_2024-04-01", "Gümrük Rehberi,Annual Report")]
        public void Search_Filters(string lang, string text, string tags, string dates, string expected)
        {
            Assert.Equal(expected, Names(new KnowledgeBaseService().Search(lang, text, tags, dates)));
        }

        [Fact]
        public void Search_Pages()
        {
            var second = new KnowledgeBaseService().Search(null, null, page: 1, pageSize: 2);
            // Page 1 with size 2 skips two of the three hits, leaving one; Count stays the total
            // of 3, and PageNo reports 2.
            Assert.Equal(("Vergi Usul Rehberi", 3, 2), (Names(second), second.Count, second.PageNo));
            // A requested page size of 500 is cut to 20.
            Assert.Equal(20, new KnowledgeBaseService().Search(null, null, pageSize: 500).PageSize);
        }

        [Fact]
        public void CreateUpdate_SetsPermalinkSecurityPropertiesAndNewCategories()
        {
            // The new category is expected to take the next free id.
            var nextCategory = new KnowledgeBaseService().GetPropertyValues("KbCategory").Max(x => x.ID) + 1;
            // passive (Status 0): the searches above do not see it
            var file = new KnowledgeBaseService { CurrentUser = ServiceData.User }.CreateUpdate(new KbFileViewModel
                { Name = "Şirket Kuruluş Yönetmeliği", PublishDate = new DateTime(2024, 7, 1), EntityProperties = ServiceData.Properties(104, "Mevzuat", "Yönetmelik") });
            // The permalink is a slug of the name, and the language defaults to "tr".
            Assert.Equal(("sirket-kurulus-yonetmeligi", "tr"), (file.Permalink, file.Language));

            file.Name = "Kuruluş Yönetmeliği";
            file.EntityProperties = ServiceData.Properties(104, "Yönetmelik");
            new KnowledgeBaseService { CurrentUser = ServiceData.User }.CreateUpdate(file);

            var db = new KnowledgeBaseService();
            Assert.Equal("kurulus-yonetmeligi", Assert.Single(db.GetAllAsVm(x => x.Id == file.Id)).Permalink);
            // The update replaced the properties: only the remaining category is left.
            Assert.Equal(new[] { "Yönetmelik" }, db.Db.EntityProperties.Where(x => x.EntityId == file.Id).Select(x => x.Value).ToArray());
            // A new file is open to the everyone group.
            Assert.Equal(Defaults.Groups.Everyone, db.Db.KbSecurities.Single(x => x.FileId == file.Id).UserGroupId);
            var category = db.GetPropertyValues("KbCategory").Single(x => x.Text == "Yönetmelik");
            // A category text with no existing value is added with the next id, its slug as value
            // and the property type as parent.
            Assert.Equal((nextCategory, "yonetmelik", 104), (category.ID, category.Value, category.ParentProperty));
            // An existing category text is not added a second time.
            Assert.Single(db.GetPropertyValues("KbCategory").Where(x => x.Text == "Mevzuat"));
        }
    }

    [Collection("db")]
    public class AnswerServiceTests
    {
        [Fact]
        public void CreateUpdate_AnswersATicket_AndUpdatesTheAnswer()
        {
            var ticket = new Guid("c5300000-0000-0000-0000-000000000001"); // testdata-services.sql
            // Passing the returned view model back to CreateUpdate updates the same answer rather
            // than adding one, so a single answer is expected.
            var answer = new AnswerService { CurrentUser = ServiceData.User }.CreateUpdate(new TicketResponseViewModel { TicketId = ticket, Answer = "09:00-17:00" });
            answer.Answer = "09:00-18:00";
            new AnswerService { CurrentUser = ServiceData.User }.CreateUpdate(answer);

            var stored = Assert.Single(new AnswerService().GetAllAsVm(x => x.TicketId == ticket));
            Assert.Equal((answer.Id, "09:00-18:00", "Üye Bir"), (stored.Id, stored.Answer, new AnswerService().GetAsVm(answer.Id).CreatedByName));
        }
    }

    [Collection("db")]
    public class MessageServiceTests
    {
        // a one-message SMTP server on 127.0.0.1 that gives back the decoded body
        private static string Send(string message, object model)
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var settings = ConfigurationManager.AppSettings;
            var (server, port) = (settings["app:smtp:server"], settings["app:smtp:port"]);
            settings["app:smtp:server"] = "127.0.0.1";
            settings["app:smtp:port"] = ((IPEndPoint)listener.LocalEndpoint).Port.ToString();
            var body = Task.Run(() =>
            {
                using (var stream = listener.AcceptTcpClient().GetStream())
                {
                    var (reader, writer, data) = (new StreamReader(stream), new StreamWriter(stream) { AutoFlush = true, NewLine = "\r\n" }, new List<string>());
                    writer.WriteLine("220 test");
                    for (var line = reader.ReadLine(); !line.StartsWith("QUIT"); line = reader.ReadLine())
                    {
                        if (line.StartsWith("DATA"))
                            for (writer.WriteLine("354 go"); data.LastOrDefault() != "."; data.Add(reader.ReadLine())) { }
                        writer.WriteLine("250 ok");
                    }
                    writer.WriteLine("221 bye");
                    // The body is the lines after the first empty line (the header separator) up
                    // to the ".". They are joined without line breaks, which rejoins wrapped
                    // base64 lines before decoding.
                    var text = string.Concat(data.SkipWhile(x => x != "").TakeWhile(x => x != "."));
                    return data.Contains("Content-Transfer-Encoding: base64") ? Encoding.UTF8.GetString(Convert.FromBase64String(text)) : text;
                }
            });
            try
            {
                // Sent as HTML with the model whose values fill the template's placeholders.
                Assert.True(new MessageService().SendEmail("uye@norvovex.local", "destek@norvovex.local", message, "Konu", true, model).Success);
                Assert.True(body.Wait(10000));
                return body.Result;
            }
            finally
            {
                listener.Stop();
                settings["app:smtp:server"] = server;
                settings["app:smtp:port"] = port;
            }
        }

        [Fact]
        public void SendEmail_WrapsTheMessageInTheDefaultTemplate_WhenItExists()
        {
            // an application root of its own; HttpRuntime, once started, reads the settings from the root's Web.config
            var (domain, root) = (AppDomain.CurrentDomain, Path.Combine(Path.GetTempPath(), "nvx-mail-" + Guid.NewGuid().ToString("N")));
            var template = Path.Combine(root, "files", "html", "DefaultMailTemplate.html");
            Directory.CreateDirectory(Path.GetDirectoryName(template));
            File.Copy(domain.SetupInformation.ConfigurationFile, Path.Combine(root, "Web.config"));
            // The previous application path and current context are saved and put back in finally.
            var (appPath, context) = (domain.GetData(".appPath"), HttpContext.Current);
            domain.SetData(".appPath", root + "/");
            domain.SetData(".appVPath", "/");
            domain.SetData(".:!MonoAspNetHostedApp!:.", "yes");
            // A bare context is enough for MessageService to find the application root through
            // HttpRuntime.
            HttpContext.Current = new HttpContext(new SimpleWorkerRequest("", "", TextWriter.Null));
            try
            {
                File.WriteAllText(template, "<p>Sayın {Name},</p>{Content}");
                // {Name} is filled from the model and {Content} from the message, and the base64
                // body decodes back to the non-ASCII text.
                Assert.Equal("<p>Sayın Ayşe,</p>Yeni soru: ğüş", Send("Yeni soru: ğüş", new { Name = "Ayşe" }));
            }
            finally
            {
                File.Delete(template);
                HttpContext.Current = context;
                // When no path was set before, the domain keeps this root rather than none.
                domain.SetData(".appPath", appPath ?? root + "/");
            }
        }
    }

    /// <summary>
    /// Not in the "db" collection: these tests touch no database and may run alongside others.
    /// </summary>
    public class FunctionsAndCacheTests
    {
        [Fact]
        public void GeneratePassword_HasTheLengthAndEachRequiredKindOfCharacter()
        {
            // Fifty tries, because the password is random and one try could pass by chance.
            for (var i = 0; i < 50; i++)
            {
                var password = Functions.GeneratePassword(12, requireNonLetterOrDigit: true);
                Assert.True(password.Length == 12, password);
                Assert.True(password.Any(char.IsLower) && password.Any(char.IsUpper) && password.Any(char.IsDigit) && !password.All(char.IsLetterOrDigit), password);
            }
        }

        [Fact]
        public void InMemoryCache_CallsBackOncePerKey()
        {
            var calls = 0;
            string Get(object key) => InMemoryCache.Get(key, () => "value " + ++calls);

            // A new Guid keeps this key from meeting entries left by other tests.
            var key = new { cache = Guid.NewGuid() };
            Assert.Equal("value 1", Get(key));
            // A second anonymous object with the same value is an equal key, so the cached value
            // comes back without a new call.
            Assert.Equal("value 1", Get(new { cache = key.cache }));
            // The Guid's string is a different key, so the callback runs again and the counter
            // reaches 2.
            Assert.Equal("value 2", Get(key.cache.ToString()));
        }
    }
}
