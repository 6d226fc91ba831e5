/*
 * Builds the list of folders a cleaner scans, and tracks the per-category scanners that run over
 * them. The program database is read once from an XML file into a static cache, and its icons are
 * copied into a shared dictionary. Each section's path templates are then expanded into existing
 * directories by combining candidate names per path segment. Duplicates are dropped, and paths
 * nested inside other paths are excluded from the outer path. Pause, resume and stop are pushed to
 * every scanner in Scanners, and ScaningEnded raises ScaningEndEvent once none of them is alive.
 */
using System;
using System.Threading;
using System.Security;
using System.Windows;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using global::Common;
using SearchHelper;
using Alvario.Data.Utilities;

namespace CleanMyPC.Common
{
    public class ScannerMasterClass
    {
        /* ********************** */
        /* **************************************** Переменные класса */
        private App _mw;

        /// <summary> Список всех возможных поисков</summary>
        public List<SpecificScanner> Scanners = new List<SpecificScanner>();

        /// <summary> Приостанавливает все потоки сканирования ( в отдельном потоке )</summary>
        private Thread ScaningThread;
        /// <summary> Список имен сканеров, которые будут запущены ( в идеале, должен быть пуст ) </summary>
        public List<string> ScannersNamesThatWillBeStarted = new List<string>();
        /// <summary> Приостановлено ли сканирование </summary>
        private bool Pause = true;

        /* ********************** */
        /* **************************************** Конструктор класса */
        public ScannerMasterClass()
        {
            // The cast throws InvalidCastException if the running WPF application is of another
            // type.
            _mw = (App)Application.Current;
        }

        /* ********************** */
        /* **************************************** Логика Событий */
        /// <summary> Завершение сканирования всех объектов </summary>
        public event ScaningEnd ScaningEndEvent;

        /// <summary>
        /// Сканируется ли что-либо в данный момент
        /// </summary>
        public bool IsAlive
        {
            get
            {
                // A pending start counts as activity even before any scanner is alive, so callers
                // do not treat that gap as finished.
                if (IsStartingNewSearch)
                    return true;
                foreach (var scanner in Scanners)
                {
                    if (scanner.IsAlive)
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Выполняется ли в данный момент
        /// запуск новых сканирований,
        /// сохранение результата 
        /// </summary>
        public bool IsStartingNewSearch
        {
            get; private set;
        }

        /// <summary>
        /// Когда сканирование закончено
        /// убирает завершенные сканеры из очереди, и если
        /// ни один из них больше не работает,
        /// вызывается событие ScaningEnd..
        /// </summary>
        public void ScaningEnded()
        {
            // Scanners still alive keep their names in the queue. Finished ones have their name
            // removed; Remove simply returns false when the name is absent.
            var hasAlive = false;
            foreach (var specificScanner in Scanners)
            {
                if (specificScanner.IsAlive)
                    hasAlive = true;
                else
                {
                    var result = ScannersNamesThatWillBeStarted.Remove(specificScanner.Name);
                }
            }
            // Fires only when no scanner in Scanners is alive, which includes the case where
            // Scanners is empty.
            if (!hasAlive)
                ScaningEndEvent?.Invoke();
        }
        public void PauseScaning()
        {
            Pause = true;
            MakePauseState();
        }
        public void ResumeScaning()
        {
            Pause = false;
            MakePauseState();
        }
        /// <summary>
        /// Полностью очищает очередь сканирований и
        /// завершает текущее выполняемое
        /// </summary>
        public void StopScaning()
        {
            // Sets Pause to true and pushes it to all scanners before each one is stopped; the
            // name queue is then emptied.
            PauseScaning();
            // полная очистка
            foreach (var specificScanner in Scanners)
            {
                specificScanner.StopScaning();
            }
            ScannersNamesThatWillBeStarted.Clear();
        }
        private void MakePauseState()
        {
            foreach (var specificScanner in Scanners)
            {
                specificScanner.Pause = Pause;
            }
        }


        /* ********************** */
        /* **************************************** Методы */
        /// <summary>
        /// Список всех программ для сканирования
        /// Изменения в этой коллекции не влияют на базу
        /// Для изменения базы есть функции для этого
        /// </summary>
        public List<XmlSection> ListForSearch
        {
            get
            {
                #region refres all programs
                // Every read regenerates the list and re-enumerates folders on disk. Repeated
                // reads are therefore costly, and they can differ as folders appear or vanish.
                // Read it once into a local, as GetScanner does.
                RefreshListForSearch();
                #endregion refres all programs
                return _listForSearch;
            }
        }
        /// <summary>
        /// Основной ScannerMasterClass для всего мастер класса
        /// </summary>
        public static ScannerMasterClass Instance
        {
            get
            {
                // Created on first access and shared from then on.
                if (_instance == null)
                {
                    _instance = new ScannerMasterClass();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Возвращает конкретный сканер
        /// </summary>
        /// <param name="resultInfoName"> Название результата, записывается в enumResultInfoType</param>
        /// <returns></returns>
        public SpecificScanner GetScanner(string resultInfoName)
        {
            // Reads ListForSearch once, so the list is regenerated a single time, and hands the
            // whole expanded list to the new scanner.
            var listForSearch = ListForSearch;
            if (listForSearch != null)
                return new SpecificScanner(App.CurrentApp, listForSearch);
            return null;
        }
        /// <summary>
        /// Возвращает кол-во программ данного типа,
        /// используется для поиска ресурсов 
        /// </summary>
        /// <param name="resultInfoName">имя ( выствляется в классе ScannerMasterClass)</param>
        /// <returns></returns>
        public int GetProgramCount(string resultInfoName)
        {
            // Counts programs in the cached raw base, not in the expanded list. It expects
            // LoadBase to have filled _base. Find takes the first section whose type matches, and
            // the method returns 0 when none matches.
            var section = _base.Sections.Find(s => s.MySpecificType == resultInfoName);
            if (section != null)
            {
                return section.Programs.Count;
            }
            return 0;
        }
        /// <summary>
        /// Обновляет список программ для поиска путем установки ListForSearch = GenerateListForSearch();
        /// </summary>
        public void RefreshListForSearch()
        {
            _listForSearch = GenerateListForSearch();
        }
        /// <summary>
        /// Генерация списка программ для поиска в соотвествии с операционной системой пользователя
        /// метод возвращает копию всех программ которые будут проиндексированы и
        /// могут быть найдены данной версией клинера не зависимо от предыдущих поисков 
        /// т.е. если поиск уже производился, и генерировался список индексированных файлов, этот метод генерирует его заново
        /// </summary>
        /// <returns></returns>
        private List<XmlSection> GenerateListForSearch()
        {
            // LoadBase returns the cached base when present, so usually only the path expansion is
            // redone.
            var data = LoadBase();
            // Uses the returned value. A missing base gives an empty list.
            return CreateSectionsForSearch2(data?.Sections);
        }
        /// <summary>
        /// Загружает базу, если в memore есть скомпилированная база, возвращает ее.
        /// </summary>
        /// <param name="checkForNull"></param>
        /// <returns></returns>
        internal static ProgramBase LoadBase(bool checkForNull = false)
        {
            try
            {
                Program.InternalLog("73674");
                // With checkForNull true the cache is bypassed and the XML file is read again; the
                // default false returns the cached base when there is one.
                if (!checkForNull)
                    if (_base != null)
                        return _base;

                Program.InternalLog("73705");
                _base = XmlParser<ProgramBase>.GetObject(UserSettings.PathToXmlBase);
                Program.InternalLog("73740");
                // Icons are loaded after each successful parse; failing entries are skipped one by
                // one inside the called method.
                InicializeLoadIconForDictionary(_base.Pictures);
                Program.InternalLog("73775");
                return _base;
            }
            catch (Exception e)
            {
                // On failure this returns whatever _base holds. That is the earlier cache or null,
                // or the newly parsed base if only icon loading threw.
                Program.InternalLog("73802" + e.ToString());
                return _base;
            }
        }
        /// <summary>
        /// Расшифровываем спецсимволы в XmlSection ( XmlPrograms() ( XmlPath() ( XmlIncludeFile() Программы)))
        /// Все спецсимволы указываются в XmlSection 
        /// </summary>
        /// <param name="xmlSections"></param>
        /// <returns></returns>
        private List<XmlSection> _considerSpecialSymbols(ref IEnumerable<XmlSection> xmlSections)
        {
            List<XmlSection> list = new List<XmlSection>();
            foreach (var s in xmlSections)
            {
                // New section and program objects are built, so the expanded paths never touch the
                // cached base's collections.
                var section = XmlSection.Create(s.MySpecificType, new List<XmlProgram>());
                foreach (var p in s.Programs)
                {
                    var program = XmlProgram.Create(
                        p.Name, p.Type, p.Description, null, p.ByDefaultEnabled, p.ExePath, p.CloseProgramBeforeClean
                    );
                    foreach (var P in p.Paths)
                    {
                        // One template path can expand to zero, one or many real directories.
                        var possPaths = GeneratePathsForSearch(P.Path);
                        List<XmlNotIcludeFile> noPaths = new List<XmlNotIcludeFile>();
                        foreach (var n in P.NotIncludeList)
                        {
                            // Directory exclusions are expanded the same way and marked as
                            // directories; file exclusions are kept as written.
                            if (n.IsDirectory)
                            {
                                foreach (var pa in GeneratePathsForSearch(n.Path))
                                {
                                    noPaths.Add(XmlNotIcludeFile.Create(pa, n.IsFullPath, true));
                                }
                            }
                            else
                            {
                                noPaths.Add(XmlNotIcludeFile.Create(n.Path, n.IsFullPath, false));
                            }
                        }
                        var xml_paths = new List<XmlPath>();
                        foreach (var pa in possPaths)
                        {
                            // Every expanded path gets the same extension, flags and exclusion
                            // entries. Each path gets its own list, so exclusions added later by
                            // _considerOtherSections affect only that path.
                            var xmlPath = XmlPath.Create(pa, P.Extension, P.SearchInSubDirectories,
                                new List<XmlNotIcludeFile>(), P.ToShow, P.RegExp);
                            xmlPath.NotIncludeList.AddRange(noPaths);
                            xml_paths.Add(xmlPath);
                        }
                        program.Paths.AddRange(xml_paths);
                    }
                    var listUniqueXmlPath = new List<XmlPath>();
                    foreach (var xml in program.Paths)
                    {
                        // Deduplicates case-insensitively on path plus extension and keeps the
                        // first occurrence. For example, "C:\Temp" with ".TMP" and "c:\temp" with
                        // ".tmp" collapse to one entry.
                        if (!listUniqueXmlPath.Exists(xmlpPredObj =>
                                xmlpPredObj.Path.ToLower() == xml.Path.ToLower() && xmlpPredObj.Extension.ToLower() == xml.Extension.ToLower()))
                            listUniqueXmlPath.Add(xml);
                    }
                    program.Paths = listUniqueXmlPath;
                    section.Programs.Add(program);
                }
                list.Add(section);
            }
            return list;
        }
        /// <summary>
        /// Если путь одной программы вложен в путь другой программы,
        /// вложенный путь добавляется в список исключений внешнего пути,
        /// чтобы он не сканировался дважды.
        /// </summary>
        /// <param name="xmlSections"></param>
        private void _considerOtherSections(ref List<XmlSection> xmlSections)
        {
            // Compares each program's paths with every path of every section, its own section and
            // program included.
            foreach (var section in xmlSections)
            {
                foreach (var section2 in xmlSections)
                {
                    foreach (var program in section.Programs)
                    {
                        foreach (var xmlPath in section2.Programs.SelectMany(p => p.Paths))
                        {
                            int i = -1;
                            while (++i < program.Paths.Count)
                            {
                                // Reference inequality skips the path itself, StartsWith is a
                                // case-sensitive prefix test, and the length check excludes equal
                                // strings. Example: for an outer path "C:\Users\A\AppData" and
                                // another path "C:\Users\A\AppData\Local\Temp", the latter is
                                // added to the outer path's exclusions as a directory.
                                if (xmlPath != program.Paths[i] && xmlPath.Path.StartsWith(program.Paths[i].Path))
                                    if (xmlPath.Path.Length > program.Paths[i].Path.Length)
                                    {
                                        XmlNotIcludeFile x = new XmlNotIcludeFile { IsDirectory = true, IsFullPath = false, Path = xmlPath.Path };
                                        program.Paths[i].NotIncludeList.Add(x);
                                    }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Keys are lowercased program names. Add throws on a duplicate key, and each failure is
        /// caught per entry, so the first icon for a name stays and the loop continues.
        /// </summary>
        private static void InicializeLoadIconForDictionary(IEnumerable<Picture> pictures)
        {
            if (pictures == null)
                return;
            foreach (var p in pictures)
            {
                foreach (var pic in p.Programs)
                {
                    try
                    {
                        global::Common.ResultInfo.FoundIconFileDictionary.Add(pic.Name.ToLower(), pic.PictureByteArray);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }
        private List<XmlSection> CreateSectionsForSearch2(IEnumerable<XmlSection> xmlSections)
        {
            // A null section list, as after a failed load, yields an empty list.
            if (xmlSections == null) return new List<XmlSection>();
            // Expansion must come first, because the nesting check compares the real, expanded
            // paths.
            List<XmlSection> list = _considerSpecialSymbols(ref xmlSections);
            _considerOtherSections(ref list);
            return list;
        }
        /// <summary>
        /// Формирует путь для поиска, учитывает "пути\*\..."
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        private List<string> GeneratePathsForSearch(string path)
        {
            // Splits on the directory separator and drops empty parts, e.g. "C:\Program
            // Files\App\Cache" gives four segments: "C:", "Program Files", "App", "Cache".
            string[] subDirs = path.Split(new[] { Path.DirectorySeparatorChar }, StringSplitOptions.RemoveEmptyEntries);
            if (subDirs.Length == 0)
                return new List<string>();

            return _quickGeneratePathsForSearch(subDirs);
        }
        /// <summary>
        /// Recursively matches currentDirectory's name against the segment at currentDirIndex, then
        /// descends into subfolders for the next segment.
        /// </summary>
        private List<string> _generatePathsForSearch(int currentDirIndex, string[] subDirs, DirectoryInfo currentDirectory)
        {
            // An index past the last segment yields an empty list.
            if (currentDirIndex > subDirs.Length - 1)
                return new List<string>();
            string name = currentDirectory.Name;
            // Root names such as "C:\" lose the trailing separator so they can be compared with a
            // segment like "C:".
            while (name.EndsWith(Path.DirectorySeparatorChar.ToString()))
                name = name.Remove(name.Length - 1);
            // A name that fails the check rejects this branch, unless the name is empty.
            if (!SpecificPaths.CheckFormat(name, subDirs[currentDirIndex]))
                if (name != "")
                    return new List<string>();
            List<string> list = null;
            // The last segment matched, so this directory is a full result.
            if (currentDirIndex == subDirs.Length - 1)
                return new List<string> { currentDirectory.FullName };

            foreach (var subDir in currentDirectory.GetDirectories())
            {
                var result = _generatePathsForSearch(currentDirIndex + 1, subDirs, subDir);
                if (result != null)
                {
                    if (list == null)
                        list = new List<string>();
                    foreach (string r in result)
                    {
                        if (!string.IsNullOrEmpty(r))
                            list.Add(r);
                    }
                }
            }
            // Returns null when the directory has no subfolders, which is why the caller above
            // tests for null.
            return list;
        }
        private List<string> _quickGeneratePathsForSearch(string[] subDirs)
        {
            // One candidate-name list per segment; the final paths are every combination of these
            // lists that exists on disk.
            List<string>[] possibleDirs = new List<string>[subDirs.Length];
            for (int i = 0; i < subDirs.Length; i++)
            {
                possibleDirs[i] = new List<string>();
                var currentSubdir = subDirs[i];
                // Known placeholder segments are compared case-insensitively and replaced with
                // candidate names from SpecificPaths or from system queries.
                if (currentSubdir.ToLower() == "Програмные Файлы".ToLower() || currentSubdir.ToLower() == "Program Files".ToLower())
                {
                    possibleDirs[i].AddRange(SpecificPaths.PossibleNamesProgramFiles);
                    continue;
                }
                if (currentSubdir.ToLower() == "Все Пользователи".ToLower())
                {
                    possibleDirs[i].Add(Environment.UserName);
                    continue;
                }
                if (currentSubdir.ToLower() == "Все Документы и Настройки".ToLower())
                {
                    possibleDirs[i].AddRange(SpecificPaths.PossibleNamesAllUsers);
                    continue;
                }
                if (currentSubdir.ToLower() == "Все Recycle Bins".ToLower())
                {
                    possibleDirs[i].AddRange(GetAllRecycles());
                    continue;
                }
                if (currentSubdir.ToLower() == "Все Volumes".ToLower())
                {
                    possibleDirs[i].AddRange(GetVolumeFound());
                    continue;
                }
                // A segment without special symbols is taken literally as its only candidate.
                if (!SpecificPaths.hasSpecificSimbols(currentSubdir))
                {
                    possibleDirs[i].Add(currentSubdir);
                    continue;
                }
                // For a pattern segment, the candidates of the earlier segments are combined into
                // existing prefixes. Each prefix is listed, and the subfolder names that fit the
                // pattern are kept. At index 0 there is no prefix, so no candidates are found.
                List<string>[] tempArray = new List<string>[i];
                Array.Copy(possibleDirs, tempArray, i);
                List<string> combinePossibleDirs = CombinePossibleDirsArray(tempArray);
                for (int j = 0; j < combinePossibleDirs.Count; j++)
                {
                    try
                    {
                        foreach (var subDir in Directory.GetDirectories(combinePossibleDirs[j]))
                        {
                            var name = Path.GetFileName(subDir);
                            if (SpecificPaths.CheckFormat(name, subDirs[i]))
                                possibleDirs[i].Add(name);
                        }
                    }
                    catch
                    {
                        // A prefix that cannot be listed is skipped and the others are still
                        // tried.
                        continue;
                    }
                }
                // If a segment has no candidate, no full path can exist, so the method stops early
                // with an empty list.
                if (possibleDirs[i].Count == 0)
                    return new List<string>();
            }
            // The full combination is built and filtered to existing directories.
            return CombinePossibleDirsArray(possibleDirs);
        }

        /// <summary>
        /// Возвращает все найденые имена папкок с корзинами
        /// </summary>
        /// <returns></returns>
        public List<string> GetAllRecycles()
        {
            return RecycleCleaner.GetAllRecyclers();
        }
        /// <summary>
        /// Возвращает имена папок с volume
        /// Путь: {Диск}:\\System Volume Information\\_restore(blah)
        /// </summary>
        public List<string> GetVolumeFound()
        {
            var drives = DriveInfo.GetDrives();
            List<string> volumes = new List<string>();
            // A single try covers all drives. An exception on any drive ends the scan and returns
            // the volumes found so far.
            try
            {
                foreach (var myDrive in drives)
                {
                    // Only fixed drives are searched.
                    if (myDrive.DriveType != DriveType.Fixed)
                        continue;
                    // Drive names include the trailing separator, such as "C:\", so plain
                    // concatenation forms the folder path.
                    var dirs = Directory.GetDirectories(myDrive.Name + "System Volume Information", "_restore*", SearchOption.TopDirectoryOnly);
                    foreach (var dir in dirs)
                    {
                        // Keeps only folder names exactly 9 characters long.
                        if (Path.GetFileName(dir).Length == 9)
                            volumes.Add(dir);
                    }
                }
            }
            catch
            { }
            return volumes;
        }


        /// <summary>
        /// Builds the Cartesian product of the per-segment name lists as separator-joined paths,
        /// then keeps only those that exist.
        /// </summary>
        private List<string> CombinePossibleDirsArray(List<string>[] alreadyFindedPosibleDirs)
        {
            if (alreadyFindedPosibleDirs == null || alreadyFindedPosibleDirs.Length == 0)
                return new List<string>();
            // countNodes becomes the product of all list sizes; any empty list means no
            // combination, so the result is empty.
            int countNodes = 1;
            for (int i = 0; i < alreadyFindedPosibleDirs.Length; i++)
            {
                if (alreadyFindedPosibleDirs[i].Count == 0)
                    return new List<string>();
                countNodes *= alreadyFindedPosibleDirs[i].Count;
            }
            List<string> result = new List<string>(countNodes);
            for (int i = 0; i < countNodes; i++)
            {
                result.Add(string.Empty);
            }
            // Mixed-radix layout: entries of list i are each repeated repeateCount times, and that
            // block is repeated S_LENGTH times. Example: ["C:"], ["A","B"], ["x","y"] gives total
            // 4. Segment 0 fills all four with "C:\", segment 1 gives A,A,B,B, and segment 2 gives
            // x,y,x,y. The results are "C:\A\x\", "C:\A\y\", "C:\B\x\" and "C:\B\y\".
            int S_LENGTH = 1;
            for (int i = 0; i < alreadyFindedPosibleDirs.Length; i++)
            {
                int repeateCount = countNodes / alreadyFindedPosibleDirs[i].Count;
                int c2 = 0;
                for (int j = 0; j < S_LENGTH; j++)
                {
                    for (int h = 0; h < alreadyFindedPosibleDirs[i].Count; h++)
                    {
                        for (int g = 0; g < repeateCount; g++)
                        {
                            result[c2] = result[c2] + alreadyFindedPosibleDirs[i][h] + Path.DirectorySeparatorChar;
                            c2++;
                        }
                    }
                }
                // countNodes shrinks as S_LENGTH grows, so their product stays equal to the total;
                // at the end S_LENGTH equals the number of entries.
                countNodes /= alreadyFindedPosibleDirs[i].Count;
                S_LENGTH *= alreadyFindedPosibleDirs[i].Count;
            }
            // Goes backwards so RemoveAt does not shift entries that are still to be checked. The
            // trailing separator added while building is trimmed first, except after a bare drive.
            for (int i = S_LENGTH - 1; i >= 0; i--)
            {
                result[i] = result[i].TrimEnd(Path.DirectorySeparatorChar);
                // "C:\" trimmed to "C:" gets its separator back, because "C:" alone refers to the
                // drive's current directory rather than its root.
                if (result[i].EndsWith(Path.VolumeSeparatorChar.ToString()))
                    result[i] += Path.DirectorySeparatorChar;
                if (!Directory.Exists(result[i]))
                {
                    result.RemoveAt(i);
                }
            }
            return result;
        }

        /* ********************** */
        /* **************************************** Переменные */
        /// <summary> Список спец. пути, только для сканирования </summary>
        private SpecificPaths SpecificPaths = new SpecificPaths();
        /// <summary>
        /// Cache replaced on every read of ListForSearch.
        /// </summary>
        private List<SearchHelper.XmlSection> _listForSearch;
        private static ScannerMasterClass _instance;
        /// <summary>
        /// Static, so the parsed database is shared by all instances and survives until LoadBase
        /// reloads it.
        /// </summary>
        private static SearchHelper.ProgramBase _base;

        /// <summary>
        /// Handler for ScaningEndEvent; it takes no arguments.
        /// </summary>
        public delegate void ScaningEnd();
    }
}
