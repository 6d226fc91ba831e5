namespace CleanMyPC.Properties {
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и пр.
    /// </summary>
    // Этот класс создан автоматически классом StronglyTypedResourceBuilder
    // с помощью такого средства, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл .ResX и снова запустите ResGen
    // с параметром /str или перестройте свой проект VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }

        /// <summary>
        ///   Возвращает кэшированный экземпляр ResourceManager, использованный этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("CleanMyPC.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   Перезаписывает свойство CurrentUICulture текущего потока для всех
        ///   обращений к ресурсу с помощью этого класса ресурса со строгой типизацией.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        public static global::System.Drawing.Icon icon {
            get {
                object obj = ResourceManager.GetObject("icon", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }

        public static global::System.Drawing.Bitmap splash_back {
            get {
                object obj = ResourceManager.GetObject("splash_back", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        public static global::System.Drawing.Bitmap splash_close {
            get {
                object obj = ResourceManager.GetObject("splash_close", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        public static global::System.Drawing.Bitmap splash_minimize {
            get {
                object obj = ResourceManager.GetObject("splash_minimize", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        public static string DM_Label {
            get {
                return ResourceManager.GetString("DM_Label", resourceCulture);
            }
        }

        public static string DisplayLocale {
            get {
                return ResourceManager.GetString("DisplayLocale", resourceCulture);
            }
        }

        public static string DisplayLocale_de_de {
            get {
                return ResourceManager.GetString("DisplayLocale_de_de", resourceCulture);
            }
        }

        public static string DisplayLocale_es_es {
            get {
                return ResourceManager.GetString("DisplayLocale_es_es", resourceCulture);
            }
        }

        public static string DisplayLocale_fr_fr {
            get {
                return ResourceManager.GetString("DisplayLocale_fr_fr", resourceCulture);
            }
        }

        public static string DisplayLocale_it_it {
            get {
                return ResourceManager.GetString("DisplayLocale_it_it", resourceCulture);
            }
        }

        public static string DisplayLocale_nl_nl {
            get {
                return ResourceManager.GetString("DisplayLocale_nl_nl", resourceCulture);
            }
        }

        public static string DisplayLocale_pl_pl {
            get {
                return ResourceManager.GetString("DisplayLocale_pl_pl", resourceCulture);
            }
        }

        public static string DisplayLocale_pt_pt {
            get {
                return ResourceManager.GetString("DisplayLocale_pt_pt", resourceCulture);
            }
        }

        public static string DisplayLocale_ru_ru {
            get {
                return ResourceManager.GetString("DisplayLocale_ru_ru", resourceCulture);
            }
        }

        public static string DisplayLocale_uk_ua {
            get {
                return ResourceManager.GetString("DisplayLocale_uk_ua", resourceCulture);
            }
        }

        public static string DisplayLocale_zh_cn {
            get {
                return ResourceManager.GetString("DisplayLocale_zh_cn", resourceCulture);
            }
        }

        public static string DisplayLocale_zh_tw {
            get {
                return ResourceManager.GetString("DisplayLocale_zh_tw", resourceCulture);
            }
        }

        public static string ReminderSettingsFileName {
            get {
                return ResourceManager.GetString("ReminderSettingsFileName", resourceCulture);
            }
        }

        public static string subKey {
            get {
                return ResourceManager.GetString("subKey", resourceCulture);
            }
        }

        public static string subKeyValue {
            get {
                return ResourceManager.GetString("subKeyValue", resourceCulture);
            }
        }

        public static string updateArgs {
            get {
                return ResourceManager.GetString("updateArgs", resourceCulture);
            }
        }
    }
}
