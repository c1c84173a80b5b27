/*
 * Entity Framework 6 context for the site database, with one virtual DbSet per table or view that
 * the rest of the application queries. The constructor takes its connection from the application
 * configuration. OnModelCreating refuses to build a model by convention. So the context works only
 * when that connection string also carries a designer-generated model, and it fails on first use
 * against a plain database connection string.
 */
using System.Web;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;

namespace Norvovex.Cms.Models
{
    public class SiteDataEntities : DbContext
    {
        public SiteDataEntities()
            : base("name=SiteDataEntities")
        {
        }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // EF calls this only when it has to infer the model itself. Throwing here blocks that
            // path, so a mapping change must go into the designer model, not into code.
            throw new UnintentionalCodeFirstException();
        }
    
        /// <summary>
        /// The sets are virtual, so a derived context or a mocking library can replace any of them.
        /// </summary>
        public virtual DbSet<AdminPage> AdminPages { get; set; }
        public virtual DbSet<AdminPageUser> AdminPageUsers { get; set; }
        public virtual DbSet<MenuItem> MenuItems { get; set; }
        public virtual DbSet<Menu> Menus { get; set; }
        public virtual DbSet<Modul> Moduls { get; set; }
        public virtual DbSet<NewsletterSubscriber> NewsletterSubscribers { get; set; }
        public virtual DbSet<Page> Pages { get; set; }
        public virtual DbSet<PageSecurty> PageSecurties { get; set; }
        public virtual DbSet<PageTag> PageTags { get; set; }
        public virtual DbSet<PropertyValue> PropertyValues { get; set; }
        public virtual DbSet<Sirkuler> Sirkulers { get; set; }
        public virtual DbSet<Site> Sites { get; set; }
        public virtual DbSet<SiteSecurity> SiteSecurities { get; set; }
        public virtual DbSet<User> Users { get; set; }
        public virtual DbSet<UsersGroup> UsersGroups { get; set; }
        public virtual DbSet<Newsletter> Newsletters { get; set; }
        public virtual DbSet<vwPage> vwPages { get; set; }
        public virtual DbSet<Member> Members { get; set; }
        public virtual DbSet<EntityProperty> EntityProperties { get; set; }
        public virtual DbSet<KbFile> KbFiles { get; set; }
        public virtual DbSet<KbSecurity> KbSecurities { get; set; }
        public virtual DbSet<KbStat> KbStats { get; set; }
        public virtual DbSet<EventRegistration> EventRegistrations { get; set; }
        public virtual DbSet<SupportTicketResponse> SupportTicketResponses { get; set; }
        public virtual DbSet<SupportTicket> SupportTickets { get; set; }
        public virtual DbSet<SupportFile> SupportFiles { get; set; }
        public virtual DbSet<SupportTicketFile> SupportTicketFiles { get; set; }
        public virtual DbSet<ProductGroup> ProductGroups { get; set; }
        public virtual DbSet<ProductProperty> ProductProperties { get; set; }
        public virtual DbSet<City> Cities { get; set; }
        public virtual DbSet<DictionaryTerm> DictionaryTerms { get; set; }
        public virtual DbSet<Enterpreneur> Enterpreneurs { get; set; }
        public virtual DbSet<Founder> Founders { get; set; }
        public virtual DbSet<Product> Products { get; set; }
    }
}
