-- ServiceTests: knowledge-base files (Search returns k1-k3; k4 is passive, k5 has no file) and a ticket to answer
INSERT INTO KbFiles (Id, Name, Language, Status, FilePath, PublishDate, FileSize, CreatedOn, CreatedBy, ModifiedOn, ModifiedBy)
  SELECT 'c5000000-0000-0000-0000-00000000000' || column1, column2, column3, column4, column5, column6 || ' 10:00:00', 1,
    column6 || ' 09:00:00', 'e0000000-0000-0000-0000-000000000001', column6 || ' 09:00:00', 'e0000000-0000-0000-0000-000000000001'
  FROM (VALUES (1, 'Vergi Usul Rehberi', 'tr', 1, '/files/kb/1.pdf', '2024-03-05'), (2, 'Annual Report', 'en', 1, '/files/kb/2.pdf', '2024-03-10'),
    (3, 'Gümrük Rehberi', 'tr', 1, '/files/kb/3.pdf', '2024-04-01'), (4, 'Pasif Rehberi', 'tr', 0, '/files/kb/4.pdf', '2024-03-05'),
    (5, 'Dosyasız Rehberi', 'tr', 1, ' ', '2024-03-05'));
UPDATE KbFiles SET FileContent = 'Vergi usul kanunu ve tebliğler' WHERE Id = 'c5000000-0000-0000-0000-000000000001';
INSERT INTO EntityProperties (Id, EntityId, PropertyType, "Value")
  SELECT 'c5100000-0000-0000-0000-0000000000' || column1, 'c5000000-0000-0000-0000-00000000000' || substr(column1, 1, 1), column2, column3
  FROM (VALUES ('11', 104, 'Mevzuat'), ('12', 104, 'Vergi'), ('21', 104, 'Mevzuat'), ('31', 104, 'Vergi'), ('32', 104, 'Gümrük'), ('33', 1, 'Mevzuat'),
    ('41', 104, 'Vergi'), ('51', 104, 'Vergi'));
INSERT INTO KbSecurities (Id, FileId, UserGroupId) SELECT 'c52' || substr(Id, 4), Id, '00000000-0000-0000-0000-000000000000' FROM KbFiles WHERE Id LIKE 'c5000000-%';
INSERT INTO SupportTickets (Id, SubjectId, Message, StatusId, CreatedOn, CreatedBy, ModifiedOn, ModifiedBy) VALUES ('c5300000-0000-0000-0000-000000000001', 9002,
  'Kütüphane saatleri?', 8000, '2024-05-01 10:00:00', 'e0000000-0000-0000-0000-000000000002', '2024-05-01 10:00:00', 'e0000000-0000-0000-0000-000000000002');
