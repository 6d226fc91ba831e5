using Common;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using RegistryCleaner.Scanners;
namespace RegistryCleaner
{
    /// <summary>
    /// Класс отвечающий за процесс сканирования, провидит инициализацию и запуск всех остальных классов в отдельных потоках
    /// </summary>
    public class RegistryScannerMasterClass : IRegistryScannerMasterClass
    {
        #region Делегаты и события
        /// <summary>
        /// Делегат описывающий метод обрабатывающий смену пути сканирования
        /// </summary>
        /// <param name="path">Новый путь сканирования</param>
        public delegate void ScaningPathChangedDelegate(String path);

        /// <summary>
        /// Событие возникающее при смене пути сканирования.
        /// </summary>
        public event ScaningPathChangedDelegate ScaningPathChanged;//событие смены пути сканирования

        /// <summary>
        /// Делегат описывающий метод обрабатывающий смену состояния сканирования(запуск приостановка, остановка)
        /// </summary>
        public delegate void ScaningStateChangedDelegate(Boolean isScaning);

        /// <summary>
        /// Событие возникающее при смене состояния сканирования(запуск, приостановка, остановка)
        /// </summary>
        public event ScaningStateChangedDelegate ScaningStateChanged;//событие смены состояния сканирования(запуск, приостановка, остановка)

        /// <summary>
        /// Делегат описывающий метод обрабатывающий смену текущего сканера
        /// </summary>
        public delegate void ScaningScanerChangedDelegate(ScanersEnum scaner);

        /// <summary>
        /// Событие возникающее при смене текущего сканера
        /// </summary>
        public event ScaningScanerChangedDelegate ScaningScanerChanged;//событие смены текущего сканера

        #region Вызывается когда сканирование закончило работу

        /// <summary>
        /// Делегат описывающий метод обрабатывающий окончание сканирования
        /// </summary>
        public delegate void ScaningComplitedDelegate();

        /// <summary>
        /// Событие возникающее по окончании сканирования
        /// </summary>
        public event ScaningComplitedDelegate ScaningCompited;//событие окончания сканирования

        #endregion Вызывается когда сканирование закончило работу

        #region Вызывается когда исправление ошибок закончило работу

        /// <summary>
        /// Делегат описывающий метод обрабатывающий окончание исправления ошибок
        /// </summary>
        public delegate void CleaningComplitedDelegate();

        /// <summary>
        /// Событие возникающее по окончании исправления ошибок
        /// </summary>
        public event CleaningComplitedDelegate CleaningComplited;//вызывается когда очистка закончит работу
        #endregion Вызывается когда исправление ошибок закончило работу


        #region Вызывается при смене состояния исправления ошибок

        /// <summary>
        /// Делегат описывающий метод обрабатывающий смену состояния очистки ошибок(запуск приостановка, остановка)
        /// </summary>
        public delegate void CleaningStateChangedDelegate(Boolean isСleaning);
        /// <summary>
        /// Событие возникающее при смене состояния очистки ошибок(запуск, приостановка, остановка)
        /// </summary>
        public event CleaningStateChangedDelegate CleaningStateChanged;//событие смены состояния очистки ошибок(запуск, приостановка, остановка)
        #endregion Вызывается при смене состояния исправления ошибок
        /// <summary>
        /// Делегат описывающий метод обрабатывающий смену ключа кторый очищается
        /// </summary>
        public delegate void CleaningRegKeyChangedDelegate(String key);

        /// <summary>
        /// Событие возникающее при смене ключа кторый очищался
        /// </summary>
        public event CleaningRegKeyChangedDelegate CleaningRegKeyChanged;

        /// <summary>
        /// Делегат описывающий метод вызывающийся при завершении восстановления из резервной копии.
        /// </summary>
        public delegate void RestoringComplitedDelegate();
        /// <summary>
        /// Событие возникающее по окончании восстановления из резервной копии.
        /// </summary>
        public event RestoringComplitedDelegate RestoringComplited;//вызывается когда восстановление закончит работу

        /// <summary>
        /// Делегат описывающий метод обрабатывающий смену состояния восстановления из резервной копии(запуск приостановка, остановка)
        /// </summary>
        public delegate void RestoringStateChangedDelegate(Boolean isRestoring);
        /// <summary>
        /// Событие возникающее при смене состояния восстановления из резервной копии(запуск, приостановка, остановка)
        /// </summary>
        public event RestoringStateChangedDelegate RestoringStateChanged;//событие смены состояния восстановления(запуск, приостановка, остановка)

        /// <summary>
        /// Делегат описывающий метод обрабатывающий смену ключа в который сейчас производится запись
        /// </summary>
        public delegate void RestoringRegKeyChangedDelegate(String key);

        /// <summary>
        /// Событие возникающее при смене ключа в который сейчас производится запись
        /// </summary>
        public event RestoringRegKeyChangedDelegate RestoringRegKeyChanged;

        #endregion Делегаты и события

        #region Поля

        /// <summary>
        /// Время отклика классов на запросы об остановке сканирования, мс
        /// </summary>
        public int TimeOfReaction = 500;

        private RegistryCleanerSettings _settings;

        /// <summary>
        /// Поток в котором производится сканирование
        /// </summary>
        public Thread ScaningThread;

        /// <summary>
        /// Сканеры которые предстоит запустить
        /// </summary>
        private ScanersEnum ScanersNeedToBeRun;

        /// <summary>
        /// Находится ли в данный момент утилита в режиме сканирования
        /// </summary>
        private bool _scanerIsOnWorkingState = false; //Находится ли в данный момент утилита в режиме сканирования

        /// <summary>
        /// Поток в котором производится вычистка ошибок
        /// </summary>
        private Thread CleaningThread;

        private bool _cleanerIsOnWorkingState;
        private List<RegistryError> _errors;

        /// <summary>
        /// Поток в котором производится восстановление из резервной копии
        /// </summary>
        private Thread RestoringThread;

        bool _restorerIsOnWorkingState = false;

        #endregion Поля

        #region Конструкторы

        /// <summary>
        /// Создает новый экземпляр класса RegistryScannerMasterClass
        /// </summary>
        /// <param name="deleter">Экземпляр класса Deleter, осуществляющий очистку</param>
        /// <param name="restorer">Экземпляр класса Restorer, осуществляющий восстановление</param>
        public RegistryScannerMasterClass(Deleter deleter, Restorer restorer)
        {
            Deleter = deleter;
            Restorer = restorer;
        }

        /// <summary>
        /// Создает новый экземпляр класса RegistryScannerMasterClass
        /// </summary>
        public RegistryScannerMasterClass()
        {
            // The parameterless constructor gives Deleter and Restorer a reference back to this
            // object, through which they reach its events and pause methods.
            Deleter = new Deleter(this);
            Restorer = new Restorer(this);
        }

        #endregion Конструкторы

        #region Свойства

        /// <summary>
        /// Возвращает настройки. Если настроек еще не существует, то создает новый объект настроек используемый в этом модуле программы, и возвращает его. Если настройки загружены - возвращает загруженные настройки.
        /// </summary>
        public RegistryCleanerSettings Settings
        {
            // Created on first read. The getter has no lock, so two threads reading it for the
            // first time can each create an instance.
            get { return _settings ?? (_settings = new RegistryCleanerSettings()); }
        }

        /// <summary>
        /// Получение или установка найденных ошибок
        /// </summary>
        public ICollection<RegistryError> Errors
        {
            get
            {
                // The list is created on first read, so Errors never returns null.
                return _errors ?? (_errors = new List<RegistryError>());
            }
            private set
            {
                // The setter replaces the contents of the existing list instead of swapping in a
                // new one, so references already handed out keep seeing the current errors.
                ClearAllRegistryErrors();
                foreach (RegistryError Error in value)
                {
                    Errors.Add(Error);
                }
            }
        }

        /// <summary>
        /// Класс исправляющий ошибки пользовательских настроек
        /// </summary>
        public Deleter Deleter { get; private set; }

        /// <summary>
        /// Класс восстанавливающий резервную копию.
        /// </summary>
        public Restorer Restorer { get; private set; }

        /// <summary>
        /// Возвращает или задает находится ли в данный момент утилита в режиме сканирования
        /// </summary>
        public bool ScanerIsOnWorkingState
        {
            get { return _scanerIsOnWorkingState; }
            private set
            {
                // Setting the same value again raises no event, so repeated pause or resume calls
                // do not flood subscribers.
                if (_scanerIsOnWorkingState == value) return;
                _scanerIsOnWorkingState = value;

                // Only one job may be marked as working at a time: turning scanning on clears the
                // cleaning and restoring flags, each of which raises its own state event before
                // this one does.
                if (value)
                {
                    CleanerIsOnWorkingState = false;
                    RestorerIsOnWorkingState = false;
                }

                if (ScaningStateChanged != null)
                    ScaningStateChanged(_scanerIsOnWorkingState);
            }
        }

        #endregion Свойства

        #region Методы для доступа к событиям

        /// <summary>
        /// Метод, позволяющий вызывать событие смены пути сканирования
        /// </summary>
        /// <param name="path">Новый путь сканирования</param>
        public void InvokeScaningPathChanged(String path)
        {
            if (ScaningPathChanged != null)
                ScaningPathChanged(path);
        }

        #endregion Методы для доступа к событиям

        #region Методы управления сканированием

        /// <summary>
        /// Ожидает завершения сканирования
        /// </summary>
        public void WaitForScaning()
        {
            if (ScaningThread != null)
                ScaningThread.Join();
        }

        /// <summary>
        /// Приостанавливает выполнение, если не указан вызов паузы
        /// </summary>
        public void SleepScaning()
        {
            // Waits only while scanning is paused. Joining the scanning thread from the scanning
            // thread itself just sleeps for TimeOfReaction ms; from another thread it waits at
            // most that long for the scan to end.
            if (!ScanerIsOnWorkingState)
            {
                if (ScaningThread != null)
                    ScaningThread.Join(TimeOfReaction);
            }
        }

        /// <summary>
        /// Приостанавливает процесс сканирования
        /// </summary>
        public void PauseScaning()
        {
            ScanerIsOnWorkingState = false;
        }

        /// <summary>
        /// Продолжает сканирование после паузы
        /// </summary>
        public void ResumeScaning()
        {
            ScanerIsOnWorkingState = true;
        }

        /// <summary>
        /// Останавливает процесс сканирования.
        /// </summary>
        public void StopScaning()
        {
            if (ScaningThread == null) return;
            try
            {
                // Abort raises ThreadAbortException inside the scanning thread, not here, so
                // ScaningCompited is not raised for the aborted run. The working flag is left as
                // it was, so after a stop ScanerIsOnWorkingState may still read true.
                ScaningThread.Abort();
            }
            catch (ThreadAbortException) { }
        }

        #endregion Методы управления сканированием

        #region BeginScaning

        /// <summary>
        /// Начинает сканирование, запускает отдельные классы в отдельных потоках
        /// </summary>
        /// <param name="scanersToRun">Перечень сканеров для запуска</param>
        public void BeginScaning(ScanersEnum scanersToRun)
        {
            if (scanersToRun == ScanersEnum.None) return;

            // Any scan still running is aborted before the field is overwritten, so only one
            // scanning thread is tracked at a time. This thread is not a background thread, so an
            // unfinished scan keeps the process alive.
            StopScaning();
            ScaningThread = new Thread(ScaningThreadMethod);
            // A new thread does not take the caller's culture on .NET Framework 4.0, so it is
            // copied to keep text produced by the scanners in the user's language and format.
            ScaningThread.CurrentCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            ScaningThread.CurrentUICulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
            ScanersNeedToBeRun = scanersToRun;
            // The flag is set before Start so a scanner that checks the pause state straight away
            // sees the job as running.
            ScanerIsOnWorkingState = true;
            ScaningThread.Start();
        }


        /// <summary>
        /// Начинает сканирование, запускает отдельные классы в отдельных потоках
        /// </summary>
        public void BeginScaningAll()
        {
            StopScaning();
            // Unlike BeginScaning, this thread is a background thread and does not keep the
            // process alive after the last foreground thread exits.
            ScaningThread = new Thread(ScaningThreadMethod) { IsBackground = true };
            ScaningThread.CurrentCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            ScaningThread.CurrentUICulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
            ScanerIsOnWorkingState = true;
            ScaningThread.Start();
        }
        #endregion BeginScaning
        #region ScaningThreadMethod

        /// <summary>
        /// Метод для сканирования всех записей
        /// </summary>
        private void ScaningThreadMethod()
        {
            //Запуск сканеров
            bool res;
            // Every scanner runs in this fixed order whatever ScanersNeedToBeRun holds, and each
            // result is overwritten unchecked, so a scanner returning false does not stop the ones
            // after it. They share one HelpfulClass, which puts what they find in
            // HelpfulClass.RegistryCleaner, where Deleter and Backuper read it.
            HelpfulClass helpfulClass = new HelpfulClass();
            res = new ActivexComObjects(this, helpfulClass).StartScaning();
            res = new ApplicationInfo(this, helpfulClass).StartScaning();
            res = new ApplicationPaths(this, helpfulClass).StartScaning();
            res = new ApplicationSettings(this, helpfulClass).StartScaning();
            res = new SharedDlLs(this, helpfulClass).StartScaning();
            res = new StartupFiles(this, helpfulClass).StartScaning();
            res = new SystemDrivers(this, helpfulClass).StartScaning();
            res = new UserMruLists(this, helpfulClass).StartScaning();
            res = new WindowsFonts(this, helpfulClass).StartScaning();
            res = new WindowsHelpFiles(this, helpfulClass).StartScaning();
            res = new WindowsSounds(this, helpfulClass).StartScaning();

            // завершение, информирование о том, что сканирование закончено
            if (ScaningCompited != null)
                ScaningCompited();
        }
        #endregion ScaningThreadMethod

        #region Методы для исправления ошибок

        /// <summary>
        /// Находится ли в данный момент утилита в режиме вычистки ошибок
        /// </summary>
        public bool CleanerIsOnWorkingState
        {
            get
            {
                return _cleanerIsOnWorkingState;
            }
            private set
            {
                // Repeated assignments of the same value are ignored and raise no
                // CleaningStateChanged.
                if (_cleanerIsOnWorkingState == value) return;
                _cleanerIsOnWorkingState = value;

                // Same exclusion rule as for scanning: starting or resuming cleaning marks
                // scanning and restoring as not working, and their state events fire first.
                if (value)
                {
                    ScanerIsOnWorkingState = false;
                    RestorerIsOnWorkingState = false;
                }

                if (CleaningStateChanged != null)
                    CleaningStateChanged(_cleanerIsOnWorkingState);
            }
        }

        /// <summary>
        /// Метод, позволяющий вызывать событие смены ключа который вычищается
        /// </summary>
        /// <param name="KeyPath">Текущий ключ который вычищается</param>
        public void InvokeCleaningPathChanged(String KeyPath)
        {
            if (CleaningRegKeyChanged != null)
                CleaningRegKeyChanged(KeyPath);
        }

        /// <summary>
        /// Ожидает завершения процесса вычистки ключей
        /// </summary>
        public void WaitForCleaning()
        {
            if (CleaningThread != null)
                CleaningThread.Join();
        }

        /// <summary>
        /// Главный метод исправления ошибок
        /// </summary>
        /// <param name="controllerObj">Контроллер-обработчик исправлений ошибок</param>
        /// <param name="isFake">Убирать ошибки из списка, не трогая реестр</param>
        private void CleaningThreadMethod(object controllerObj, bool isFake)
        {
            // A controller of another type arrives here as null and is passed on as null.
            IRegFixController controller = controllerObj as IRegFixController;

            // Deleter is called only when the shared error list has entries, after they are written
            // to a backup that Restorer can put back. CleaningComplited is raised in both cases,
            // also when there was nothing to fix.
            if (HelpfulClass.RegistryCleaner.Error.Count > 0)
            {
                CreateBackup();
                Deleter.DeleteErrors(controller, isFake);
            }

            if (CleaningComplited != null)
                CleaningComplited();
        }

        /// <summary>
        /// Начинает процесс вычистки найденных ошибок в отдельном потоке
        /// </summary>
        public void BeginCleaning(IRegFixController controller, bool isFake = false)
        {
            StopCleaning();
            // No culture is copied to this thread, unlike the scanning and restoring threads, so
            // it runs under the default culture.
            CleaningThread = new Thread(c => CleaningThreadMethod(c, isFake));
            CleaningThread.IsBackground = true;
            CleaningThread.Priority = ThreadPriority.Normal;
            // Set before Start for the same reason as in BeginScaning; this also clears the
            // scanning and restoring flags.
            CleanerIsOnWorkingState = true;
            CleaningThread.Start(controller);
        }

        /// <summary>
        /// Приостанавливает выполнение процесса вычистки ошибок
        /// </summary>
        public void PauseCleaning()
        {
            CleanerIsOnWorkingState = false;
        }

        /// <summary>
        /// Продолжает выполнение процесса вычистки ошибок
        /// </summary>
        public void ResumeCleaning()
        {
            CleanerIsOnWorkingState = true;
        }

        /// <summary>
        /// Останавливает выполнение процесса вычистки ошибок.
        /// </summary>
        public void StopCleaning()
        {
            if (CleaningThread == null) return;
            try
            {
                // Abort ends the cleaning thread without raising CleaningComplited and leaves
                // CleanerIsOnWorkingState unchanged.
                CleaningThread.Abort();
            }
            catch (ThreadAbortException) { }
        }

        #endregion Методы для исправления ошибок
        #region Методы для восстановления из резервной копии

        /// <summary>
        /// Находится ли в данный момент установки из резервной копии
        /// </summary>
        public bool RestorerIsOnWorkingState
        {
            get
            {
                return _restorerIsOnWorkingState;
            }
            private set
            {
                // Repeated assignments of the same value are ignored and raise no
                // RestoringStateChanged.
                if (_restorerIsOnWorkingState == value) return;
                _restorerIsOnWorkingState = value;

                // Same exclusion rule: marking restore as working clears the scanning and cleaning
                // flags before RestoringStateChanged is raised.
                if (value)
                {
                    CleanerIsOnWorkingState = false;
                    ScanerIsOnWorkingState = false;
                }

                if (RestoringStateChanged != null)
                    RestoringStateChanged(_restorerIsOnWorkingState);
            }
        }

        /// <summary>
        /// Ожидает завершения процесса восстановления из резервной копии
        /// </summary>
        public void WaitForRestoring()
        {
            if (RestoringThread != null)
                RestoringThread.Join();
        }

        /// <summary>
        /// Приостанавливает выполнение, если не указано обратное
        /// </summary>
        public void SleepRestoring()
        {
            // Unlike SleepScaning, this waits whether or not restoring is paused.
            if (RestoringThread != null)
                RestoringThread.Join(TimeOfReaction);
        }

        /// <summary>
        /// Метод, позволяющий вызывать событие смены ключа в который сейчас производится запись
        /// </summary>
        /// <param name="KeyPath">Текущий ключ в который сейчас производится запись</param>
        public void InvokeRestoringRegKeyChangedDelegate(String KeyPath)
        {
            if (RestoringRegKeyChanged != null)
                RestoringRegKeyChanged(KeyPath);
        }

        /// <summary>
        /// Приостанавливает процесс восстановления из резервной копии
        /// </summary>
        public void PauseRestoring()
        {
            RestorerIsOnWorkingState = false;
        }

        /// <summary>
        /// Продолжает процесс восстановления из резервной копии
        /// </summary>
        public void ResumeRestoring()
        {
            RestorerIsOnWorkingState = true;
        }

        /// <summary>
        /// Останавливает процесс восстановления из резервной копии.
        /// </summary>
        public void StopRestoring()
        {
            if (RestoringThread == null) return;
            try
            {
                // Abort ends the restoring thread without raising RestoringComplited and leaves
                // RestorerIsOnWorkingState unchanged.
                RestoringThread.Abort();
            }
            catch (ThreadAbortException) { }
        }

        /// <summary>
        /// Начинает процесс восстановления из резервной копии в отдельном потоке
        /// </summary>
        public void BeginRestoring(String backupFileName)
        {
            // A null or empty file name starts nothing, and a restore already running is not
            // stopped.
            if (String.IsNullOrEmpty(backupFileName)) return;

            StopRestoring();
            RestoringThread = new Thread(RestoringThreadMethod);
            RestoringThread.CurrentCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            RestoringThread.CurrentUICulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
            RestorerIsOnWorkingState = true;
            RestoringThread.Start(backupFileName);
        }

        /// <summary>
        /// Метод потока с восстановлением из резервной копии
        /// </summary>
        private void RestoringThreadMethod(object BackupFileName)
        {
            String backupFileName = BackupFileName as string;
            // Second check because the thread argument is an object; a non-string argument ends
            // the thread without raising RestoringComplited.
            if (String.IsNullOrEmpty(backupFileName)) return;
            Restorer.Restore(backupFileName);
            if (RestoringComplited != null)
                RestoringComplited();
        }
        #endregion Методы для восстановления из резервной копии
        /// <summary>
        /// Очищает статистику предыдущего проведенного анализа реестра
        /// </summary>
        public void ClearAllRegistryErrors()
        {
            Errors.Clear();
        }

        /// <summary>
        /// Метод для создания резервной копии
        /// </summary>
        public void CreateBackup()
        {
            // The time goes into the name with dashes instead of colons, which Windows file names
            // do not allow; for example 5 March 2024 at 14:07:09 gives "Backup_2024.03.05
            // 14-07-09.xml". Two backups in the same second get the same name.
            String BackupFileName = String.Format("Backup_{0:yyyy.MM.dd HH-mm-ss}.xml", System.DateTime.Now);
            // The directory comes from the static default settings, not the Settings property of
            // this instance.
            Backuper.CreateBackup(String.Format(@"{0}/{1}", RegistryCleanerSettings.Default.BackupDirectory, BackupFileName), this);
        }

        /// <summary>
        /// Приостанавливает поток вызвавший метод, пока не будет получен сигнал о запуске, если не указано обратное
        /// </summary>
        public void WaitWhilePause()
        {
            // Blocks only while all three flags are false, so a worker paused in one job resumes
            // as soon as any job is set running. Joining the current thread with a timeout simply
            // sleeps for TimeOfReaction ms per check, 500 ms by default, which bounds how late a
            // resume is noticed.
            while (!ScanerIsOnWorkingState && !CleanerIsOnWorkingState && !RestorerIsOnWorkingState)
            {
                Thread.CurrentThread.Join(TimeOfReaction);
            }
        }

        /// <summary>
        /// Приостанавливает поток вызвавший метод, пока не будет завершена текущая работа (сканирование, исправление ошибок или восстановление из резервной копии)
        /// </summary>
        public void WaitWhileMasterClassWarking()
        {
            // Each join waits only for a job whose flag is set, so a paused job is not waited for.
            // Called from that job's own thread, Join without a timeout never returns.
            if (ScanerIsOnWorkingState)
            {
                if (ScaningThread != null)
                    ScaningThread.Join();
            }

            if (CleanerIsOnWorkingState)
            {
                if (CleaningThread != null)
                    CleaningThread.Join();
            }

            if (RestorerIsOnWorkingState)
            {
                if (RestoringThread != null)
                    RestoringThread.Join();
            }
        }
    }
}
