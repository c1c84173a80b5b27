-- SiteTests/ApiTests data (runs before testdata.sql): copies of the seed page "hakkimizda"
CREATE TEMP TABLE q AS SELECT * FROM Pages WHERE PageID = 'b0000000-0000-0000-0000-000000000011';
UPDATE q SET PageID = 'f1000000-0000-0000-0000-000000000001', Sorting = '6001', FileName = 'ozel-gorunum', Title = 'Özel görünüm', Tags = NULL, Xdata = '{"customView":"~/Views/Home/Index-en.cshtml"}'; INSERT INTO Pages SELECT * FROM q;
UPDATE q SET PageID = 'f1000000-0000-0000-0000-000000000002', Sorting = '6002', FileName = 'yasakli', Title = 'Yasaklı', Xdata = NULL; INSERT INTO Pages SELECT * FROM q;
UPDATE q SET PageID = 'f1000000-0000-0000-0000-000000000004', SiteID = 'a0000000-0000-0000-0000-000000000002', FileName = 'event', Title = 'Event', Tags = '["event"]', EventStartDate = '2026-12-30 10:00:00', EventEndDate = '2027-01-02 12:00:00'; INSERT INTO Pages SELECT * FROM q;
UPDATE q SET PageID = 'f1000000-0000-0000-0000-000000000005', SiteID = 'a0000000-0000-0000-0000-000000000001', Sorting = '6005', FileName = 'etkinlik-ay-yillar', Title = 'Ay yıllar', EventStartDate = '2027-06-10 10:00:00', EventEndDate = '2028-06-12 10:00:00'; INSERT INTO Pages SELECT * FROM q;
DROP TABLE q;
-- Everyone reads them; "yasakli" also denies Everyone
INSERT INTO PageSecurties (PageSecurityID, PageID, Reads, Writes, Deletes, Modify, Administrator, Deny, GroupID, UserID)
  SELECT 'd1' || substr(PageID, 3), PageID, 1, 0, 0, 0, 0, FileName = 'yasakli', '00000000-0000-0000-0000-000000000000', NULL FROM Pages WHERE PageID LIKE 'f1000000-%';
