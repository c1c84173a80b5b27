-- Norvovex CMS database (SQLite) for the entity sets in Models/SiteData.edmx: sqlite3 site.db < schema.sql
-- Types follow the SSDL (System.Data.SQLite.EF6, BinaryGUID=False): Guids as lower-case text, dates as
-- ISO text 'yyyy-MM-dd HH:mm:ss', bit/tinyint as 0/1 integers.

CREATE TABLE IF NOT EXISTS Sites (
  SiteID uniqueidentifier NOT NULL,
  SiteName nvarchar(100) NULL,
  SiteFolderName nvarchar(50) NOT NULL,
  Meta_Title nvarchar(255) NULL,
  Meta_URL nvarchar(255) NULL,
  Meta_Description nvarchar NULL,
  Meta_Keywords nvarchar NULL,
  Meta_Distribution nvarchar(50) NULL,
  Meta_Rating nvarchar(50) NULL,
  Meta_Robots nvarchar(50) NULL,
  Meta_Revisit nvarchar(50) NULL,
  Meta_NoCache bit NULL,
  XData nvarchar NULL,
  IsActive tinyint NULL,
  IsSiteLog tinyint NULL,
  PRIMARY KEY (SiteID)
);

CREATE TABLE IF NOT EXISTS Pages (
  PageID uniqueidentifier NOT NULL,
  SiteID uniqueidentifier NOT NULL,
  Sorting nvarchar(255) NOT NULL,
  FileName nvarchar(255) NOT NULL,
  Title nvarchar(255) NOT NULL,
  ShortDescription nvarchar NULL,
  StaticPage nvarchar(255) NULL,
  PageTarget nvarchar(50) NULL,
  ShowPager bit NULL,
  ShowDescription bit NULL,
  CategoryListingTemplate nvarchar(255) NULL,
  CategorySortOrder nvarchar(100) NULL,
  Category_PageSize int NULL,
  PublishStartDate datetime NULL,
  PublishEndDate datetime NULL,
  EventStartDate datetime NULL,
  EventEndDate datetime NULL,
  EventLocation nvarchar(255) NULL,
  Image02 nvarchar(255) NULL,
  IsPage bit NOT NULL,
  IsActive tinyint NOT NULL,
  IsPrintable bit NOT NULL,
  IsCategoryDefaultPage bit NULL,
  IsChange bit NOT NULL,
  ShowTitle bit NOT NULL,
  ShowInPageMenu bit NOT NULL,
  ShowInMobileSite bit NOT NULL,
  MobileSorting int NOT NULL,
  VisitCount int NOT NULL,
  PrintCount int NOT NULL,
  RateCount int NOT NULL,
  RateTotal int NOT NULL,
  Tags nvarchar NULL,
  ParentCategoryID uniqueidentifier NULL,
  AuthorName nvarchar(255) NULL,
  AuthorTitle nvarchar(255) NULL,
  Xdata nvarchar NULL,
  PageContent nvarchar NULL,
  OldUrl nvarchar NULL,
  CreatedOn datetime NOT NULL,
  CreatedBy nvarchar(50) NULL,
  ModifiedOn datetime NOT NULL,
  ModifiedBy nvarchar(50) NULL,
  PRIMARY KEY (PageID)
);

CREATE TABLE IF NOT EXISTS Menus (
  MenuID nvarchar(50) NOT NULL,
  MenuName nvarchar(100) NULL,
  Description nvarchar(255) NULL,
  TemplatePath nvarchar(255) NULL,
  SiteID uniqueidentifier NOT NULL,
  PRIMARY KEY (MenuID, SiteID)
);

CREATE TABLE IF NOT EXISTS MenuItems (
  RecordID uniqueidentifier NOT NULL,
  MenuID nvarchar(50) NOT NULL,
  PageID uniqueidentifier NOT NULL,
  PRIMARY KEY (RecordID)
);

CREATE TABLE IF NOT EXISTS PageSecurties (
  PageSecurityID uniqueidentifier NOT NULL,
  PageID uniqueidentifier NOT NULL,
  Reads tinyint NULL,
  Writes tinyint NULL,
  Deletes tinyint NULL,
  Modify tinyint NULL,
  Administrator tinyint NULL,
  Deny tinyint NULL,
  GroupID uniqueidentifier NOT NULL,
  UserID uniqueidentifier NULL,
  PRIMARY KEY (PageSecurityID)
);

CREATE TABLE IF NOT EXISTS UsersGroups (
  GroupID uniqueidentifier NOT NULL,
  GroupFullname nvarchar(100) NULL,
  GroupLevel tinyint NULL,
  IsVisible tinyint NULL,
  Description nvarchar(255) NULL,
  IsManager tinyint NULL,
  IsEditable bit NOT NULL,
  PRIMARY KEY (GroupID)
);

CREATE TABLE IF NOT EXISTS Users (
  UserID uniqueidentifier NOT NULL,
  UserName nvarchar(50) NOT NULL,
  UserPassword nvarchar(255) NULL,
  NameSurname nvarchar(100) NULL,
  Company nvarchar(255) NULL,
  Title_TR nvarchar(255) NULL,
  Title_EN nvarchar(255) NULL,
  Email nvarchar(255) NULL,
  Tel nvarchar(100) NULL,
  Extension nvarchar(50) NULL,
  Faks nvarchar(100) NULL,
  Gsm nvarchar(100) NULL,
  City nvarchar(100) NULL,
  Address nvarchar(255) NULL,
  Zipcode nvarchar(10) NULL,
  Status int NOT NULL,
  Country nvarchar(50) NULL,
  Departman int NOT NULL,
  GroupID uniqueidentifier NOT NULL,
  Groups nvarchar NULL,
  Sorting float NOT NULL,
  CreatedBy uniqueidentifier NOT NULL,
  CreatedOn datetime NOT NULL,
  ModifiedBy uniqueidentifier NOT NULL,
  ModifiedOn datetime NOT NULL,
  RecordType int NOT NULL,
  IsRegistered bit NOT NULL,
  Xdata nvarchar NULL,
  PRIMARY KEY (UserID)
);

CREATE TABLE IF NOT EXISTS NewsletterSubscribers (
  ID uniqueidentifier NOT NULL,
  Email nvarchar(255) NULL,
  FullName nvarchar(255) NULL,
  CreatedOn datetime NOT NULL,
  IpAddress nvarchar(50) NULL,
  PRIMARY KEY (ID)
);

CREATE TABLE IF NOT EXISTS PropertyValues (
  ID int NOT NULL,
  GroupName nvarchar(100) NULL,
  "Text" nvarchar(255) NULL,
  "Value" nvarchar(255) NULL,
  Description nvarchar NULL,
  ParentProperty int NULL,
  Sorting int NULL,
  PRIMARY KEY (ID)
);

CREATE TABLE IF NOT EXISTS Sirkulers (
  ID uniqueidentifier NOT NULL,
  Lang nvarchar(5) NULL,
  "Year" int NOT NULL,
  "No" int NOT NULL,
  Sube int NOT NULL,
  Title nvarchar(500) NULL,
  Content nvarchar NULL,
  "Date" datetime NOT NULL,
  IsActive bit NOT NULL,
  Owner uniqueidentifier NULL,
  CreatedOn datetime NOT NULL,
  CreatedBy uniqueidentifier NOT NULL,
  ModifiedOn datetime NOT NULL,
  ModifiedBy uniqueidentifier NOT NULL,
  ShortDescription nvarchar NULL,
  Keywords nvarchar NULL,
  FileName nvarchar(255) NULL,
  FileSize float NOT NULL,
  RecordType int NOT NULL,
  ContentType int NULL,
  OwnerName nvarchar(100) NULL,
  OwnerEmail nvarchar(255) NULL,
  OwnerPhone nvarchar(100) NULL,
  OwnerExt nvarchar(50) NULL,
  OwnerDepartment nvarchar(255) NULL,
  PRIMARY KEY (ID)
);

CREATE TABLE IF NOT EXISTS EntityProperties (
  Id uniqueidentifier NOT NULL,
  EntityId uniqueidentifier NOT NULL,
  PropertyType int NOT NULL,
  "Value" nvarchar NULL COLLATE NOCASE, -- compared without case, as SQL Server's default collation does (KnowledgeBaseService.Search's tags)
  PRIMARY KEY (Id)
);

CREATE TABLE IF NOT EXISTS KbFiles (
  Id uniqueidentifier NOT NULL,
  Permalink nvarchar(500) NULL,
  Name nvarchar(500) NULL,
  Description nvarchar NULL,
  FileName nvarchar(500) NULL,
  FilePath nvarchar(1000) NULL,
  FileSize float NOT NULL,
  FileImage nvarchar(1000) NULL,
  FileContent nvarchar NULL,
  Language nvarchar(5) NULL,
  Status int NOT NULL,
  PublishDate datetime NOT NULL,
  CreatedOn datetime NOT NULL,
  CreatedBy uniqueidentifier NOT NULL,
  ModifiedOn datetime NOT NULL,
  ModifiedBy uniqueidentifier NOT NULL,
  PRIMARY KEY (Id)
);

CREATE TABLE IF NOT EXISTS KbSecurities (
  Id uniqueidentifier NOT NULL,
  FileId uniqueidentifier NOT NULL,
  UserGroupId uniqueidentifier NOT NULL,
  PRIMARY KEY (Id)
);

CREATE TABLE IF NOT EXISTS KbStats (
  Id uniqueidentifier NOT NULL,
  FileId uniqueidentifier NOT NULL,
  UserId uniqueidentifier NOT NULL,
  RequestIP nvarchar(50) NULL,
  CreatedOn datetime NOT NULL,
  PRIMARY KEY (Id)
);

CREATE TABLE IF NOT EXISTS SupportTickets (
  Id uniqueidentifier NOT NULL,
  SubjectId int NOT NULL,
  Message nvarchar NULL,
  StatusId int NOT NULL,
  CreatedOn datetime NOT NULL,
  CreatedBy uniqueidentifier NOT NULL,
  ModifiedOn datetime NOT NULL,
  ModifiedBy uniqueidentifier NOT NULL,
  PRIMARY KEY (Id)
);

CREATE TABLE IF NOT EXISTS SupportTicketResponses (
  Id uniqueidentifier NOT NULL,
  TicketId uniqueidentifier NOT NULL,
  Answer nvarchar NULL,
  CreatedOn datetime NOT NULL,
  CreatedBy uniqueidentifier NOT NULL,
  ModifiedBy uniqueidentifier NOT NULL,
  ModifiedOn datetime NOT NULL,
  PRIMARY KEY (Id)
);

CREATE TABLE IF NOT EXISTS SupportFiles (
  Id uniqueidentifier NOT NULL,
  FileName nvarchar(255) NULL,
  FileOriginalName nvarchar(255) NULL,
  MimeType nvarchar(255) NULL,
  ModifiedBy uniqueidentifier NOT NULL,
  ModifiedOn datetime NOT NULL,
  CreatedBy uniqueidentifier NOT NULL,
  CreatedOn datetime NOT NULL,
  FileSize nvarchar(50) NULL,
  PRIMARY KEY (Id)
);

CREATE TABLE IF NOT EXISTS SupportTicketFiles (
  Id uniqueidentifier NOT NULL,
  FileId uniqueidentifier NOT NULL,
  TicketResponseId uniqueidentifier NOT NULL,
  PRIMARY KEY (Id)
);

CREATE TABLE IF NOT EXISTS Cities (
  Id uniqueidentifier NOT NULL,
  Name nvarchar(100) NULL,
  Latitude float NOT NULL,
  Longitude float NOT NULL,
  Bounds nvarchar NULL,
  Responsible nvarchar(255) NULL,
  Address nvarchar(500) NULL,
  Email nvarchar(255) NULL,
  Phone nvarchar(100) NULL,
  CompanyCount int NOT NULL,
  PRIMARY KEY (Id)
);

CREATE TABLE IF NOT EXISTS Enterpreneurs (
  Id uniqueidentifier NOT NULL,
  Company nvarchar(255) NULL,
  PageName nvarchar(255) NULL,
  EstablishedOn int NULL,
  Founders nvarchar NULL,
  City nvarchar(100) NULL,
  Slogan nvarchar(500) NULL,
  Description nvarchar NULL,
  Website nvarchar(255) NULL,
  Program nvarchar(255) NULL,
  ProgramDetails nvarchar NULL,
  Phone nvarchar(100) NULL,
  Email nvarchar(255) NULL,
  Sector nvarchar(255) NULL,
  FiledOfActivity nvarchar(500) NULL,
  Logo nvarchar(500) NULL,
  CreatedOn datetime NOT NULL,
  ModifiedOn datetime NOT NULL,
  KvkkPermissionDate datetime NULL,
  Visible int NOT NULL,
  Video nvarchar(500) NULL,
  PRIMARY KEY (Id)
);

CREATE TABLE IF NOT EXISTS Founders (
  Id uniqueidentifier NOT NULL,
  EnterpreneurId uniqueidentifier NOT NULL,
  Name nvarchar(255) NULL,
  Picture nvarchar(500) NULL,
  HistoryTxt nvarchar NULL,
  ListOrder int NOT NULL,
  Status int NOT NULL,
  CreatedOn datetime NOT NULL,
  PRIMARY KEY (Id)
);

CREATE TABLE IF NOT EXISTS Products (
  Id uniqueidentifier NOT NULL,
  Code nvarchar(50) NULL,
  Name nvarchar(255) NULL,
  NameEn nvarchar(255) NULL,
  Description nvarchar NULL,
  DescriptionEn nvarchar NULL,
  ProductGroup nvarchar(255) NULL,
  ProductGroupEn nvarchar(255) NULL,
  Weight nvarchar(50) NULL,
  Dimension nvarchar(100) NULL,
  MaterialType nvarchar(255) NULL,
  MaterialTypeEn nvarchar(255) NULL,
  Thickness nvarchar(50) NULL,
  IsNew bit NOT NULL,
  HasPatent bit NOT NULL,
  Url nvarchar(500) NULL,
  UrlEn nvarchar(500) NULL,
  PageId uniqueidentifier NULL,
  CreatedOn datetime NOT NULL,
  CreatedBy uniqueidentifier NOT NULL,
  ModifiedOn datetime NOT NULL,
  ModifiedBy uniqueidentifier NOT NULL,
  PRIMARY KEY (Id)
);

-- distinct tags of all pages (Pages.Tags holds a JSON array of strings)
CREATE VIEW IF NOT EXISTS PageTags AS SELECT DISTINCT j.value AS TagName FROM Pages p, json_each(p.Tags) j WHERE json_valid(p.Tags);
