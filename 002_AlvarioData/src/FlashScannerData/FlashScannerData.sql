-- The junk definitions the My Computer scan reads: categories, what their paths belong to, and
-- the folders themselves. Paths may hold environment variables; ActionKey is DeleteFiles (the
-- folder's own files that match SearchPattern) or DeleteFilesRecursive (those of its subfolders too).
CREATE TABLE TrashGroup (
    Id INTEGER PRIMARY KEY,
    Name TEXT NOT NULL,
    ParentId INTEGER REFERENCES TrashGroup (Id),
    TrashKey TEXT NOT NULL,
    NameLocalizationKey TEXT,
    Description TEXT,
    DescriptionLocalizationKey TEXT,
    IconData TEXT
);
CREATE TABLE TrashDataSource (
    Id INTEGER PRIMARY KEY,
    Name TEXT NOT NULL,
    TrashGroupId INTEGER NOT NULL REFERENCES TrashGroup (Id),
    NameLocalizationKey TEXT
);
CREATE TABLE TrashPath (
    Id INTEGER PRIMARY KEY,
    Name TEXT,
    TrashDataSourceId INTEGER NOT NULL REFERENCES TrashDataSource (Id),
    DirectoryPath TEXT NOT NULL,
    SearchPattern TEXT NOT NULL DEFAULT '*',
    ActionKey TEXT NOT NULL
);

INSERT INTO TrashGroup (Id, Name, TrashKey, NameLocalizationKey, Description, DescriptionLocalizationKey) VALUES
    (1, 'Temporary Files', 'TemporaryFiles', 'TemporaryFiles', 'Files programs left in the temporary folder', 'TemporaryFilesDescription'),
    (2, 'Caches', 'Caches', 'Caches', 'Copies kept to load things faster; they are made again when needed', 'CachesDescription'),
    (3, 'Logs', 'Logs', 'Logs', 'Error reports and crash dumps', 'LogsDescription');
INSERT INTO TrashDataSource (Id, Name, TrashGroupId, NameLocalizationKey) VALUES
    (1, 'Current User', 1, 'CurrentUser'),
    (2, 'Current User', 2, 'CurrentUser'),
    (3, 'Current User', 3, 'CurrentUser');
INSERT INTO TrashPath (Name, TrashDataSourceId, DirectoryPath, SearchPattern, ActionKey) VALUES
    ('Temporary folder', 1, '%TEMP%', '*', 'DeleteFilesRecursive'),
    ('Internet cache', 2, '%LOCALAPPDATA%\Microsoft\Windows\INetCache', '*', 'DeleteFilesRecursive'),
    ('Thumbnail cache', 2, '%LOCALAPPDATA%\Microsoft\Windows\Explorer', 'thumbcache_*.db', 'DeleteFiles'),
    ('Error reports', 3, '%LOCALAPPDATA%\Microsoft\Windows\WER\ReportArchive', '*', 'DeleteFilesRecursive'),
    ('Crash dumps', 3, '%LOCALAPPDATA%\CrashDumps', '*.dmp', 'DeleteFiles');
