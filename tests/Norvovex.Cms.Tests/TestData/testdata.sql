-- the tests' own data, on top of schema.sql and seed.sql; each page is the seed page "hakkimizda" with its own values
CREATE TEMP TABLE p AS SELECT * FROM Pages WHERE PageID = 'b0000000-0000-0000-0000-000000000011';
UPDATE p SET PageID = 'f0000000-0000-0000-0000-000000000001', Sorting = '2000', FileName = 'kategori', Title = 'Kategori', IsPage = 0, Category_PageSize = 2, CategorySortOrder = 'Title DESC', Tags = NULL; INSERT INTO Pages SELECT * FROM p;
UPDATE p SET PageID = 'f0000000-0000-0000-0000-000000000002', Sorting = '2000,2001', FileName = 'alt-a', Title = 'Alt A', IsPage = 1, Tags = '["alt","ortak"]'; INSERT INTO Pages SELECT * FROM p;
UPDATE p SET PageID = 'f0000000-0000-0000-0000-000000000003', Sorting = '2000,2002', FileName = 'alt-b', Title = 'Alt B', Tags = '["ortak"]'; INSERT INTO Pages SELECT * FROM p;
UPDATE p SET PageID = 'f0000000-0000-0000-0000-000000000004', Sorting = '2000,2003', FileName = 'alt-c', Title = 'Alt C', Tags = NULL; INSERT INTO Pages SELECT * FROM p;
UPDATE p SET PageID = 'f0000000-0000-0000-0000-000000000005', Sorting = '2000,2001,2001', FileName = 'torun', Title = 'Torun', ShowInPageMenu = 0; INSERT INTO Pages SELECT * FROM p;
UPDATE p SET PageID = 'f0000000-0000-0000-0000-000000000006', Sorting = '3000', FileName = 'varsayilanli', Title = 'Varsayılanlı', IsPage = 0, ShowInPageMenu = 1; INSERT INTO Pages SELECT * FROM p;
UPDATE p SET PageID = 'f0000000-0000-0000-0000-000000000007', Sorting = '3000,3001', FileName = 'varsayilan', Title = 'Varsayılan', IsPage = 1, IsCategoryDefaultPage = 1; INSERT INTO Pages SELECT * FROM p;
UPDATE p SET PageID = 'f0000000-0000-0000-0000-000000000008', Sorting = '4000', FileName = 'uyelere-ozel', Title = 'Üyelere özel', IsCategoryDefaultPage = 0; INSERT INTO Pages SELECT * FROM p;
UPDATE p SET PageID = 'f0000000-0000-0000-0000-000000000009', Sorting = '4001', FileName = 'pasif', Title = 'Pasif', IsActive = 0; INSERT INTO Pages SELECT * FROM p;
UPDATE p SET PageID = 'f0000000-0000-0000-0000-000000000010', Sorting = '4002', FileName = 'gelecek', Title = 'Gelecek', IsActive = 1, PublishStartDate = '2099-01-01 00:00:00'; INSERT INTO Pages SELECT * FROM p;
UPDATE p SET PageID = 'f0000000-0000-0000-0000-000000000011', Sorting = '4003', FileName = 'dis-baglanti', Title = 'Dış bağlantı', PublishStartDate = NULL, StaticPage = 'https://example.org/'; INSERT INTO Pages SELECT * FROM p;
UPDATE p SET StaticPage = NULL, OldUrl = 'http://127.0.0.1/eski/sayfa.asp?id=7,https://127.0.0.1/eski/sayfa.asp?id=7';
UPDATE p SET PageID = 'f0000000-0000-0000-0000-000000000021', Sorting = '5001', FileName = 'etkinlik-gun', Title = 'Bir gün', Tags = '["etkinlik"]', EventStartDate = '2026-03-05 10:00:00', EventEndDate = '2026-03-05 12:00:00'; INSERT INTO Pages SELECT * FROM p;
UPDATE p SET OldUrl = NULL;
UPDATE p SET PageID = 'f0000000-0000-0000-0000-000000000022', Sorting = '5002', FileName = 'etkinlik-ay', Title = 'Aynı ay', Tags = '["etkinlik","seminer"]', EventStartDate = '2026-03-10 10:00:00', EventEndDate = '2026-03-12 12:00:00'; INSERT INTO Pages SELECT * FROM p;
UPDATE p SET PageID = 'f0000000-0000-0000-0000-000000000023', Sorting = '5003', FileName = 'etkinlik-yil', Title = 'Aynı yıl', Tags = '["etkinlik"]', EventStartDate = '2026-03-28 10:00:00', EventEndDate = '2026-04-02 12:00:00'; INSERT INTO Pages SELECT * FROM p;
UPDATE p SET PageID = 'f0000000-0000-0000-0000-000000000024', Sorting = '5004', FileName = 'etkinlik-yillar', Title = 'Yıllar', Tags = '["etkinlik"]', EventStartDate = '2026-12-30 10:00:00', EventEndDate = '2027-01-02 12:00:00'; INSERT INTO Pages SELECT * FROM p;
DROP TABLE p;

-- everyone reads every test page but the members' page, which group 3000… reads
INSERT INTO PageSecurties (PageSecurityID, PageID, Reads, Writes, Deletes, Modify, Administrator, Deny, GroupID, UserID)
  SELECT lower(hex(randomblob(4)) || '-0000-0000-0000-' || hex(randomblob(6))), PageID, 1, 0, 0, 0, 0, 0,
    CASE FileName WHEN 'uyelere-ozel' THEN '30000000-0000-0000-0000-000000000000' ELSE '00000000-0000-0000-0000-000000000000' END, NULL
  FROM Pages WHERE PageID LIKE 'f0000000-%';
INSERT INTO MenuItems (RecordID, MenuID, PageID) VALUES
  ('c0000000-0000-0000-0000-000000000101', 'main', 'f0000000-0000-0000-0000-000000000001'),
  ('c0000000-0000-0000-0000-000000000102', 'main', 'f0000000-0000-0000-0000-000000000002'),
  ('c0000000-0000-0000-0000-000000000105', 'main', 'f0000000-0000-0000-0000-000000000005');

-- members (password "Parola123") and the property values that tickets, circulars and the knowledge base read
INSERT INTO Users (UserID, UserName, UserPassword, NameSurname, Email, Status, Departman, GroupID, Sorting, CreatedBy, CreatedOn, ModifiedBy, ModifiedOn, RecordType, IsRegistered) VALUES
  ('e0000000-0000-0000-0000-000000000001', 'uye', '$NVX$V1$10000$tkrLquaAmstvEPPkrPvZTa0Sg9S4KkeHWimGfQWSYmuRpUji', 'Üye Bir', 'uye@norvovex.local', 1, 7001, '30000000-0000-0000-0000-000000000000', 0, '00000000-0000-0000-0000-000000000000', '2024-01-01 09:00:00', '00000000-0000-0000-0000-000000000000', '2024-01-01 09:00:00', 1, 1),
  ('e0000000-0000-0000-0000-000000000002', 'uye2', '$NVX$V1$10000$tYC9gT/eA5iWau3AC73b4c1coePF6OOekHxaAtpzoIRKRAsS', 'Üye İki', 'uye2@norvovex.local', 1, 7001, '20000000-0000-0000-0000-000000000000', 0, '00000000-0000-0000-0000-000000000000', '2024-01-01 09:00:00', '00000000-0000-0000-0000-000000000000', '2024-01-01 09:00:00', 1, 1);
INSERT INTO PropertyValues (ID, GroupName, "Text", "Value", Description, ParentProperty, Sorting) VALUES
  (7001, 'Department', 'Bilgi İşlem', NULL, NULL, NULL, 1),
  (8000, 'TicketStatus', 'Yeni', NULL, NULL, NULL, 1),
  (8001, 'TicketStatus', 'Yanıtlandı', NULL, NULL, NULL, 2),
  (9001, 'TicketSubjects', 'Üyelik', NULL, NULL, NULL, 1),
  (9002, 'TicketSubjects', 'Kütüphane', NULL, NULL, NULL, 2),
  (6001, 'Sube', 'Merkez', 'merkez@norvovex.local', NULL, NULL, 1),
  (6101, 'SirkulerType', 'Genelge', NULL, NULL, NULL, 1),
  (4001, 'KbCategory', 'Mevzuat', 'mevzuat', NULL, 104, 0);
