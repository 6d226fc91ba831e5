/*
 * Keeps a single shared LanguageManager, created on first access. ChangeLanguage passes the locale
 * name to the running App to load. RaiseLanguageEvent notifies ChangeLanguageEvent subscribers
 * only while a WPF Application exists.
 */
using System;

namespace CleanMyPC.Common
{
    public class LanguageManager
    {
        private static LanguageManager _current;

        public static LanguageManager Current
        {
            get
            {
                if (_current == null)
                {
                    _current = new LanguageManager();
                }
                return _current;
            }
        }

        /// <summary>
        /// The empty delegate means the event always has at least one handler, so invoking it needs
        /// no null check.
        /// </summary>
        public event EventHandler<EventArgs> ChangeLanguageEvent = delegate { };

        public void ChangeLanguage(string lang)
        {
            if (App.CurrentApp != null)
                App.CurrentApp.LoadLocaleFromFile(lang);
        } 

        public void RaiseLanguageEvent()
        {
            if (System.Windows.Application.Current != null)
                OnChangeLanguageEvent();
        }

        protected virtual void OnChangeLanguageEvent()
        {
            ChangeLanguageEvent(this, EventArgs.Empty);
        }
    }
}
