-- The smallest seed a start needs (after schema.sql): sites TR and EN, the user groups, a menu 'main' with
-- three pages in each site, and read rights for Everyone on those pages. Guids lower-case text with dashes,
-- dates 'YYYY-MM-DD HH:MM:SS', bools and bytes 0/1.

INSERT INTO Sites (SiteID, SiteName, SiteFolderName, Meta_Title, Meta_URL, Meta_Description, Meta_Keywords, Meta_Distribution, Meta_Rating, Meta_Robots, Meta_Revisit, Meta_NoCache, XData, IsActive, IsSiteLog) VALUES
  ('a0000000-0000-0000-0000-000000000001', 'Türkçe', 'TR', 'Norvovex CMS', NULL, 'Norvovex CMS Türkçe site', 'norvovex, cms', 'Global', 'General', 'index, follow', '7 days', 0, NULL, 1, 0),
  ('a0000000-0000-0000-0000-000000000002', 'English', 'EN', 'Norvovex CMS English', NULL, 'Norvovex CMS English site', 'norvovex, cms', 'Global', 'General', 'index, follow', '7 days', 0, NULL, 1, 0);

INSERT INTO UsersGroups (GroupID, GroupFullname, GroupLevel, IsVisible, Description, IsManager, IsEditable) VALUES
  ('00000000-0000-0000-0000-000000000000', 'Everyone', 0, 1, 'Every visitor, signed in or not', 0, 0),
  ('10000000-0000-0000-0000-000000000000', 'System Administrators', 1, 0, 'Administrators of the system', 1, 0),
  ('20000000-0000-0000-0000-000000000000', 'Administrators', 2, 1, 'Site administrators', 1, 0),
  ('30000000-0000-0000-0000-000000000000', 'Members', 3, 1, 'Signed-in members', 0, 0);

INSERT INTO Menus (MenuID, MenuName, Description, TemplatePath, SiteID) VALUES
  ('main', 'Ana Menü', 'Sitenin ana menüsü', NULL, 'a0000000-0000-0000-0000-000000000001'),
  ('main', 'Main Menu', 'The main menu of the site', NULL, 'a0000000-0000-0000-0000-000000000002');

INSERT INTO Pages (PageID, SiteID, Sorting, FileName, Title, ShortDescription, StaticPage, PageTarget, ShowPager, ShowDescription, CategoryListingTemplate, CategorySortOrder, Category_PageSize, PublishStartDate, PublishEndDate, EventStartDate, EventEndDate, EventLocation, Image02, IsPage, IsActive, IsPrintable, IsCategoryDefaultPage, IsChange, ShowTitle, ShowInPageMenu, ShowInMobileSite, MobileSorting, VisitCount, PrintCount, RateCount, RateTotal, Tags, ParentCategoryID, AuthorName, AuthorTitle, Xdata, PageContent, OldUrl, CreatedOn, CreatedBy, ModifiedOn, ModifiedBy) VALUES
  ('b0000000-0000-0000-0000-000000000011', 'a0000000-0000-0000-0000-000000000001', '1000', 'hakkimizda', 'Hakkımızda', 'Norvovex hakkında', NULL, NULL, 0, 0, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, 1, 1, 1, 0, 0, 1, 1, 1, 0, 0, 0, 0, 0, '["kurumsal","hakkımızda"]', NULL, NULL, NULL, NULL, '<h2>Hakkımızda</h2><p>Norvovex, içerik yönetimi için kurulmuş bir sitedir.</p>', NULL, '2024-01-01 09:00:00', '00000000-0000-0000-0000-000000000000', '2024-01-01 09:00:00', '00000000-0000-0000-0000-000000000000'),
  ('b0000000-0000-0000-0000-000000000012', 'a0000000-0000-0000-0000-000000000001', '1001', 'hizmetlerimiz', 'Hizmetlerimiz', 'Sunduğumuz hizmetler', NULL, NULL, 0, 0, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, 1, 1, 1, 0, 0, 1, 1, 1, 0, 0, 0, 0, 0, '["kurumsal","hizmetler"]', NULL, NULL, NULL, NULL, '<h2>Hizmetlerimiz</h2><ul><li>Danışmanlık</li><li>Eğitim</li></ul>', NULL, '2024-01-01 09:00:00', '00000000-0000-0000-0000-000000000000', '2024-01-01 09:00:00', '00000000-0000-0000-0000-000000000000'),
  ('b0000000-0000-0000-0000-000000000013', 'a0000000-0000-0000-0000-000000000001', '1002', 'iletisim', 'İletişim', 'Bize ulaşın', NULL, NULL, 0, 0, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, 1, 1, 1, 0, 0, 1, 1, 1, 0, 0, 0, 0, 0, '["iletişim"]', NULL, NULL, NULL, NULL, '<h2>İletişim</h2><p>E-posta: info@example.com</p>', NULL, '2024-01-01 09:00:00', '00000000-0000-0000-0000-000000000000', '2024-01-01 09:00:00', '00000000-0000-0000-0000-000000000000'),
  ('b0000000-0000-0000-0000-000000000021', 'a0000000-0000-0000-0000-000000000002', '1000', 'about-us', 'About Us', 'About Norvovex', NULL, NULL, 0, 0, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, 1, 1, 1, 0, 0, 1, 1, 1, 0, 0, 0, 0, 0, '["corporate","about"]', NULL, NULL, NULL, NULL, '<h2>About Us</h2><p>Norvovex is a site built for content management.</p>', NULL, '2024-01-01 09:00:00', '00000000-0000-0000-0000-000000000000', '2024-01-01 09:00:00', '00000000-0000-0000-0000-000000000000'),
  ('b0000000-0000-0000-0000-000000000022', 'a0000000-0000-0000-0000-000000000002', '1001', 'services', 'Services', 'What we offer', NULL, NULL, 0, 0, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, 1, 1, 1, 0, 0, 1, 1, 1, 0, 0, 0, 0, 0, '["corporate","services"]', NULL, NULL, NULL, NULL, '<h2>Services</h2><ul><li>Consulting</li><li>Training</li></ul>', NULL, '2024-01-01 09:00:00', '00000000-0000-0000-0000-000000000000', '2024-01-01 09:00:00', '00000000-0000-0000-0000-000000000000'),
  ('b0000000-0000-0000-0000-000000000023', 'a0000000-0000-0000-0000-000000000002', '1002', 'contact', 'Contact', 'Get in touch', NULL, NULL, 0, 0, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, 1, 1, 1, 0, 0, 1, 1, 1, 0, 0, 0, 0, 0, '["contact"]', NULL, NULL, NULL, NULL, '<h2>Contact</h2><p>E-mail: info@example.com</p>', NULL, '2024-01-01 09:00:00', '00000000-0000-0000-0000-000000000000', '2024-01-01 09:00:00', '00000000-0000-0000-0000-000000000000');

INSERT INTO MenuItems (RecordID, MenuID, PageID) VALUES
  ('c0000000-0000-0000-0000-000000000011', 'main', 'b0000000-0000-0000-0000-000000000011'),
  ('c0000000-0000-0000-0000-000000000012', 'main', 'b0000000-0000-0000-0000-000000000012'),
  ('c0000000-0000-0000-0000-000000000013', 'main', 'b0000000-0000-0000-0000-000000000013'),
  ('c0000000-0000-0000-0000-000000000021', 'main', 'b0000000-0000-0000-0000-000000000021'),
  ('c0000000-0000-0000-0000-000000000022', 'main', 'b0000000-0000-0000-0000-000000000022'),
  ('c0000000-0000-0000-0000-000000000023', 'main', 'b0000000-0000-0000-0000-000000000023');

INSERT INTO PageSecurties (PageSecurityID, PageID, Reads, Writes, Deletes, Modify, Administrator, Deny, GroupID, UserID) VALUES
  ('d0000000-0000-0000-0000-000000000011', 'b0000000-0000-0000-0000-000000000011', 1, 0, 0, 0, 0, 0, '00000000-0000-0000-0000-000000000000', NULL),
  ('d0000000-0000-0000-0000-000000000012', 'b0000000-0000-0000-0000-000000000012', 1, 0, 0, 0, 0, 0, '00000000-0000-0000-0000-000000000000', NULL),
  ('d0000000-0000-0000-0000-000000000013', 'b0000000-0000-0000-0000-000000000013', 1, 0, 0, 0, 0, 0, '00000000-0000-0000-0000-000000000000', NULL),
  ('d0000000-0000-0000-0000-000000000021', 'b0000000-0000-0000-0000-000000000021', 1, 0, 0, 0, 0, 0, '00000000-0000-0000-0000-000000000000', NULL),
  ('d0000000-0000-0000-0000-000000000022', 'b0000000-0000-0000-0000-000000000022', 1, 0, 0, 0, 0, 0, '00000000-0000-0000-0000-000000000000', NULL),
  ('d0000000-0000-0000-0000-000000000023', 'b0000000-0000-0000-0000-000000000023', 1, 0, 0, 0, 0, 0, '00000000-0000-0000-0000-000000000000', NULL);
