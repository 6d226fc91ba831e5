/*
 * Tracks, for each cleaning feature, whether its trial limit is not yet reached, by asking the
 * activation framework for a number and comparing it with a fixed limit. One shared instance is
 * built on first access to Current. Its constructor loads every limit from TrialConstants, then
 * runs each internal updater with 0, so the flags get values before anything reads them. Public
 * *UpdateValue methods drop negative amounts and forward the rest. Each updater invokes one
 * looked-up delegate with a feature key and the amount, then sets the matching IsCan flag from the
 * result. The Can* methods only return those flags.
 */
namespace CleanMyPC.Common
{
    using System;
    using DevMateKit.DMActivation.API;
    using Converters;
    using TrialConstants = Alvario.Common.ApplicationConstants.TrialConstants;

    public class UnlockWindowsHelper
    {
        /// <summary>
        /// Holds the only instance. It is set once by the Current getter and returned on every
        /// later read.
        /// </summary>
        private static UnlockWindowsHelper _current;
        private int temp = 0;
        #region constructor
        Converters.SizeToStringConverter _converter = new Converters.SizeToStringConverter();
        /// <summary>
        /// Private, so instances come only from Current. The limits must be assigned before the
        /// updater calls, because each updater compares against its Size property. If the updaters
        /// ran first, they would compare against 0, and any non-negative result would mark that
        /// feature as over its limit.
        /// </summary>
        private UnlockWindowsHelper()
        {
            this.SizeCleanMyComputer = TrialConstants.CleanMyComputer;
            this.SizeCleanRegistry = TrialConstants.CleanRegistry;
            this.SizeCleanCompleteUninstall = TrialConstants.CleanCompleteUninstall;
            this.SizeCleanPrivacyGuard = TrialConstants.CleanPrivacyGuard;
            this.SizeCleanShredder = TrialConstants.CleanShredder;
            this.SizeCleanExtension = TrialConstants.CleanExtension;
            this.SizeCleanAutorun = TrialConstants.CleanAutorun;
            this.SizeChangeAutorun = TrialConstants.ChangeAutorun;

            // Each call sends an amount of 0. A feature whose delegate is missing, whose call
            // throws, or whose result is -1 keeps its flag at the default false.
            this.MyComputerUpdateDevMateValue();
            this.RegistryUpdateDevMateValue();
            this.CompleteUninstallUpdateDevMateValue();
            this.PrivacyGuardUpdateDevMateValue();
            this.ShredderUpdateDevMateValue();
            this.ExtensionUpdateDevMateValue();
            this.AutorunUpdateChangeDevMateValue();
            this.AutorunUpdateCleanDevMateValue();
        }

        public static UnlockWindowsHelper Current
        {
            get
            {
                // Creates the instance on first read, so the constructor's framework calls happen
                // at that moment rather than when the type loads.
                if (_current == null)
                {
                    _current = new UnlockWindowsHelper();
                }

                return _current;
            }
        }

        /// <summary>
        /// The Can* methods return the flag as last set by an updater and do not query the
        /// framework themselves. A caller wanting a current answer has to run the matching update
        /// method first.
        /// </summary>
        public bool CanCleanMyComputer()
        {
            return this.IsCanCleanMyComputer;
        }

        public bool CanCleanRegistry()
        {
            return this.IsCanCleanRegistry;
        }

        public bool CanCleanCompleteUninstall()
        {
            return this.IsCanCleanCompleteUninstall;
        }

        public bool CanCleanPrivacyGuard()
        {
            return this.IsCanCleanPrivacyGuard;
        }



        public bool CanCleanShredder()
        {
            return this.IsCanCleanShredder;
        }

        public bool CanCleanAutorun()
        {
            return this.IsCanCleanAutorun;
        }

        public bool CanCleanExtension()
        {
            return this.IsCanCleanExtension;
        }

        public bool CanChangeAutorun()
        {
            return this.IsCanChangeAutorun;
        }

        /// <summary>
        /// The public entry points share one rule: a negative amount is dropped without any
        /// framework call, and 0 or more is forwarded unchanged. This one goes to
        /// AutorunUpdateChangeDevMateValue, the next one to AutorunUpdateCleanDevMateValue.
        /// </summary>
        public void AutorunCanChangeUpdateValue(long value)
        {
            if (value >= 0)
            {
                this.AutorunUpdateChangeDevMateValue(value);
            }
        }

        public void AutorunCanCleanUpdateValue(long value)
        {
            if (value >= 0)
            {
                this.AutorunUpdateCleanDevMateValue(value);
            }
        }
        #endregion

        #region props
        /// <summary>
        /// Флаг очистки компьютера: лимит ещё не достигнут.
        /// Подробнее смотреть настройки SizeCleanMyComputer
        /// </summary>
        public bool IsCanCleanMyComputer { get; internal set; }

        /// <summary>
        /// Флаг очистки реестра: лимит ещё не достигнут.
        /// Подробнее смотреть настройки SizeCleanRegistry
        /// </summary>
        public bool IsCanCleanRegistry { get; internal set; }

        /// <summary>
        /// Флаг полного удаления программ: лимит ещё не достигнут.
        /// Подробнее смотреть настройки SizeCleanCompleteUninstall
        /// </summary>
        public bool IsCanCleanCompleteUninstall { get; internal set; }

        /// <summary>
        /// Флаг защиты приватности: лимит ещё не достигнут.
        /// Подробнее смотреть настройки SizeCleanPrivacyGuard
        /// </summary>
        public bool IsCanCleanPrivacyGuard { get; internal set; }

        /// <summary>
        /// Флаг шредера: лимит ещё не достигнут.
        /// Подробнее смотреть настройки SizeCleanShredder
        /// </summary>
        public bool IsCanCleanShredder { get; internal set; }

        /// <summary>
        /// Флаг очистки расширений: лимит ещё не достигнут.
        /// Подробнее смотреть настройки SizeCleanExtension
        /// </summary>
        public bool IsCanCleanExtension { get; internal set; }

        /// <summary>
        /// Флаг изменения Autorun: лимит ещё не достигнут.
        /// Подробнее смотреть настройки SizeChangeAutorun
        /// </summary>
        public bool IsCanChangeAutorun { get; internal set; }

        /// <summary>
        /// Флаг очистки Autorun, означает, что мы уже не достигли лимита.
        /// </summary>
        public bool IsCanCleanAutorun { get; internal set; }

        /// <summary>
        /// Лимит очистки компьютера
        /// </summary>
        public long SizeCleanMyComputer { get; private set; }

        /// <summary>
        /// Has no setter, so only the constructor can assign it. The other limits have private
        /// setters instead.
        /// </summary>
        public long SizeChangeAutorun { get; }

        /// <summary>
        /// Лимит очистки компьютера, умноженный на 1024
        /// </summary>
        public long SizeCleanMyComputerB { get { return (this.SizeCleanMyComputer * 1024); } }

        /// <summary>
        /// Лимит очистки реестра
        /// </summary>
        public long SizeCleanRegistry { get; private set; }

        public long SizeCleanCompleteUninstall { get; private set; }
        public long SizeCleanPrivacyGuard { get; private set; }

        public long SizeCleanShredder { get; private set; }
        public long SizeCleanExtension { get; private set; }

        /// <summary>
        /// Лимит очистки Autorun пунктов.
        /// </summary>
        public long SizeCleanAutorun { get; private set; }
        #endregion

        #region methods for updated value's DevMate
        #region auto_run
        /// <summary>
        /// Обновляем текущее значения размера (для изменения Autorun)
        /// </summary>
        /// <param name="value">Количество пунктов, которые должны быть обработаны</param>
        internal void AutorunUpdateChangeDevMateValue(long value = 0)
        {
            // Every step sits inside this try. Convert.ToInt32 throws OverflowException for a
            // value beyond int range, and that exception or any exception from the framework is
            // swallowed. IsCanChangeAutorun then stays as it was.
            try
            {
                int convertValue = 0;
                // The amount counts items and is sent unchanged, not scaled.
                convertValue = Convert.ToInt32(value);
                // The delegate is looked up by a fixed id on every call. The as-cast gives null
                // when nothing is found or the type differs, and the method then ends without
                // touching the flag.
                var newFunc = ActivationFramework.Current.FindDelegate(7790994) as Func<string, int, Tuple<string, int>>;
                if (newFunc != null)
                {
                    var func = newFunc.Invoke(TrialConstants.KeyChangeAutorun, convertValue);
                    if (func != null)
                    {
                        // A result of -1 leaves the flag untouched. Otherwise the flag is true
                        // only for a result strictly below the limit. For example, with
                        // SizeChangeAutorun at 10, a result of 9 allows the action and 10 blocks
                        // it.
                        if (func.Item2 != -1)
                        {
                            if (func.Item2 < this.SizeChangeAutorun)
                            {
                                this.IsCanChangeAutorun = true;
                            }
                            else
                            {
                                this.IsCanChangeAutorun = false;
                            }
                        }
                    }
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Обновляем текущее значения размера (для очистки Autorun)
        /// </summary>
        /// <param name="value">Количество пунктов, которые должны быть обработаны</param>
        internal void AutorunUpdateCleanDevMateValue(long value = 0)
        {
            // Same steps as the change variant above, but it sends KeyCleanAutorun, compares
            // against SizeCleanAutorun and stores the outcome in IsCanCleanAutorun.
            try
            {
                int convertValue = 0;
                convertValue = Convert.ToInt32(value);
                var newFunc = ActivationFramework.Current.FindDelegate(7790994) as Func<string, int, Tuple<string, int>>;
                if (newFunc != null)
                {
                    var func = newFunc.Invoke(TrialConstants.KeyCleanAutorun, convertValue);
                    if (func != null)
                    {
                        if (func.Item2 != -1)
                        {
                            if (func.Item2 < this.SizeCleanAutorun)
                            {
                                this.IsCanCleanAutorun = true;
                            }
                            else
                            {
                                this.IsCanCleanAutorun = false;
                            }
                        }
                    }
                }
            }
            catch
            {
                // ignored
            }
        }
        #endregion

        /// <summary>
        /// Takes the amount in bytes. MyComputerUpdateDevMateValue divides it by 1024 before
        /// sending, unlike every other updater.
        /// </summary>
        public void MyComputerUpdateValue(long value)
        {
            if (value >= 0)
            {
                this.MyComputerUpdateDevMateValue(value);
            }
        }

        public void RegistryUpdateValue(long value)
        {
            if (value >= 0)
            {
                this.RegistryUpdateDevMateValue(value);
            }
        }

        public void CompleteUninstallUpdateValue(long value)
        {
            if (value >= 0)
            {
                this.CompleteUninstallUpdateDevMateValue(value);
            }
        }

        public void PrivacyGuardUpdateValue(long value)
        {
            if (value >= 0)
            {
                this.PrivacyGuardUpdateDevMateValue(value);
            }
        }

        public void ShredderUpdateValue(long value)
        {
            if (value >= 0)
            {
                this.ShredderUpdateDevMateValue(value);
            }
        }

        public void ExtensionUpdateValue(long value)
        {
            if (value >= 0)
            {
                this.ExtensionUpdateDevMateValue(value);
            }
        }

        /// <summary>
        /// Forwards to AutorunUpdateDevMateValue, not to either method of the auto_run region.
        /// </summary>
        public void AutorunUpdateValue(long value)
        {
            if (value >= 0)
            {
                this.AutorunUpdateDevMateValue(value);
            }
        }

        /// <summary>
        /// Обновляем текущее значения размера (для TempFiles)
        /// </summary>
        /// <param name="value">Размер в байтах, которые должны быть обработаны</param>
        internal void MyComputerUpdateDevMateValue(long value = 0)
        {
            try
            {
                int convertValue = 0;
                // Integer division scales the bytes down before conversion: 5000 becomes 4, and
                // anything under 1024 becomes 0. The int range check applies to the divided value,
                // so inputs up to roughly 1024 times int.MaxValue still convert.
                convertValue = Convert.ToInt32(value / 1024);
                var newFunc = ActivationFramework.Current.FindDelegate(7790994) as Func<string, int, Tuple<string, int>>;
                if (newFunc != null)
                {
                    // Sends the divided amount with KeyCleanMyComputer.
                    var func = newFunc.Invoke(TrialConstants.KeyCleanMyComputer, convertValue);
                    temp = func.Item2;
                    if (func != null && func != null)
                    {
                        if (func.Item2 != -1)
                        {
                            // The result is compared with SizeCleanMyComputer in the same divided
                            // units, and SizeCleanMyComputerB gives that limit multiplied back by
                            // 1024. With a limit of 500, a result of 499 keeps cleaning allowed
                            // and 500 stops it. A result of -1 leaves the flag as it was.
                            if (func.Item2 < this.SizeCleanMyComputer)
                            {
                                this.IsCanCleanMyComputer = true;
                            }
                            else
                            {
                                this.IsCanCleanMyComputer = false;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                //ignore
            }
        }

        /// <summary>
        /// Обновляем текущее значения размера (для реестра)
        /// </summary>
        /// <param name="value">Значение, которое должно быть обработано</param>
        internal void RegistryUpdateDevMateValue(long value = 0)
        {
            // Same pattern with no scaling: the amount goes out as is with KeyCleanRegistry.
            // IsCanCleanRegistry becomes true only for a result below SizeCleanRegistry. A result
            // of -1, a missing delegate or any exception leaves it unchanged.
            try
            {
                int convertValue = 0;
                convertValue = Convert.ToInt32(value);
                var newFunc = ActivationFramework.Current.FindDelegate(7790994) as Func<string, int, Tuple<string, int>>;
                if (newFunc != null)
                {
                    var func = newFunc.Invoke(TrialConstants.KeyCleanRegistry, convertValue);
                    temp = func.Item2;
                    if (func != null && func != null)
                    {
                        if (func.Item2 != -1)
                        {
                            if (func.Item2 < this.SizeCleanRegistry)
                            {
                                this.IsCanCleanRegistry = true;
                            }
                            else
                            {
                                this.IsCanCleanRegistry = false;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                //ignore
            }
        }

        /// <summary>
        /// Обновляем текущее значения размера (для полного удаления программ)
        /// </summary>
        /// <param name="value">Значение, которое должно быть обработано</param>
        internal void CompleteUninstallUpdateDevMateValue(long value = 0)
        {
            // Uninstall variant: it sends the unscaled amount with KeyCleanCompleteUninstall and
            // sets IsCanCleanCompleteUninstall from a strict comparison with
            // SizeCleanCompleteUninstall. A result of -1 and failures change nothing.
            try
            {
                int convertValue = 0;
                convertValue = Convert.ToInt32(value);
                var newFunc = ActivationFramework.Current.FindDelegate(7790994) as Func<string, int, Tuple<string, int>>;
                if (newFunc != null)
                {
                    var func = newFunc.Invoke(TrialConstants.KeyCleanCompleteUninstall, convertValue);
                    temp = func.Item2;
                    if (func != null && func != null)
                    {
                        if (func.Item2 != -1)
                        {
                            if (func.Item2 < this.SizeCleanCompleteUninstall)
                            {
                                this.IsCanCleanCompleteUninstall = true;
                            }
                            else
                            {
                                this.IsCanCleanCompleteUninstall = false;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                //ignore
            }
        }

        /// <summary>
        /// Обновляем текущее значения размера (для защиты приватности)
        /// </summary>
        /// <param name="value">Значение, которое должно быть обработано</param>
        internal void PrivacyGuardUpdateDevMateValue(long value = 0)
        {
            // Privacy variant: it sends KeyCleanPrivacyGuard with the amount as given. The flag is
            // true only when the result is below SizeCleanPrivacyGuard, so a result equal to the
            // limit blocks the feature.
            try
            {
                int convertValue = 0;
                convertValue = Convert.ToInt32(value);
                var newFunc = ActivationFramework.Current.FindDelegate(7790994) as Func<string, int, Tuple<string, int>>;
                if (newFunc != null)
                {
                    var func = newFunc.Invoke(TrialConstants.KeyCleanPrivacyGuard, convertValue);
                    temp = func.Item2;
                    if (func != null && func != null)
                    {
                        if (func.Item2 != -1)
                        {
                            if (func.Item2 < this.SizeCleanPrivacyGuard)
                            {
                                this.IsCanCleanPrivacyGuard = true;
                            }
                            else
                            {
                                this.IsCanCleanPrivacyGuard = false;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                //ignore
            }
        }

        /// <summary>
        /// Обновляем текущее значения размера (для шредера)
        /// </summary>
        /// <param name="value">Значение, которое должно быть обработано</param>
        internal void ShredderUpdateDevMateValue(long value = 0)
        {
            // Shredder variant: same flow with KeyCleanShredder and SizeCleanShredder. An amount
            // above int.MaxValue throws during conversion and is swallowed, leaving
            // IsCanCleanShredder unchanged.
            try
            {
                int convertValue = 0;
                convertValue = Convert.ToInt32(value);
                var newFunc = ActivationFramework.Current.FindDelegate(7790994) as Func<string, int, Tuple<string, int>>;
                if (newFunc != null)
                {
                    var func = newFunc.Invoke(TrialConstants.KeyCleanShredder, convertValue);
                    temp = func.Item2;
                    if (func != null && func != null)
                    {
                        if (func.Item2 != -1)
                        {
                            if (func.Item2 < this.SizeCleanShredder)
                            {
                                this.IsCanCleanShredder = true;
                            }
                            else
                            {
                                this.IsCanCleanShredder = false;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                //ignore
            }
        }

        /// <summary>
        /// Обновляем текущее значения размера (для расширений)
        /// </summary>
        /// <param name="value">Значение, которое должно быть обработано</param>
        internal void ExtensionUpdateDevMateValue(long value = 0)
        {
            // Extension variant: same flow with KeyCleanExtension, comparing strictly against
            // SizeCleanExtension and writing IsCanCleanExtension. A result of -1 keeps the
            // previous value.
            try
            {
                int convertValue = 0;
                convertValue = Convert.ToInt32(value);
                var newFunc = ActivationFramework.Current.FindDelegate(7790994) as Func<string, int, Tuple<string, int>>;
                if (newFunc != null)
                {
                    var func = newFunc.Invoke(TrialConstants.KeyCleanExtension, convertValue);
                    temp = func.Item2;
                    if (func != null && func != null)
                    {
                        if (func.Item2 != -1)
                        {
                            if (func.Item2 < this.SizeCleanExtension)
                            {
                                this.IsCanCleanExtension = true;
                            }
                            else
                            {
                                this.IsCanCleanExtension = false;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                //ignore
            }
        }


        /// <summary>
        /// Обновляем текущее значения размера (для Autorun)
        /// </summary>
        /// <param name="value">Количество пунктов, которые должны быть обработаны</param>
        internal void AutorunUpdateDevMateValue(long value = 0)
        {
            // Sends the amount with KeyChangeAutorun but compares the result with SizeCleanAutorun
            // and writes IsCanCleanAutorun. The constructor does not call this method; it is
            // reached only through AutorunUpdateValue.
            try
            {
                int convertValue = 0;
                convertValue = Convert.ToInt32(value);
                var newFunc = ActivationFramework.Current.FindDelegate(7790994) as Func<string, int, Tuple<string, int>>;
                if (newFunc != null)
                {
                    var func = newFunc.Invoke(TrialConstants.KeyChangeAutorun, convertValue);
                    temp = func.Item2;
                    if (func != null && func != null)
                    {
                        if (func.Item2 != -1)
                        {
                            if (func.Item2 < this.SizeCleanAutorun)
                            {
                                this.IsCanCleanAutorun = true;
                            }
                            else
                            {
                                this.IsCanCleanAutorun = false;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                //ignore
            }
        }
        #endregion
    }
}
