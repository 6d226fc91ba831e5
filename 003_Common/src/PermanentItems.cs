/*
 * Holds a fixed, process-wide lookup table from item name strings to display and handling options,
 * filled once by the static constructor before NameList is first read. Keys come from three
 * sources: the literal prefix "nulldrv:" joined to predefined root names, literal "Class:" names,
 * and strings read from StringTable by index. Each value is either a PermanentItemParameters
 * instance, whose unset properties keep the class defaults, or null, which lists the name without
 * any options. Code reading NameList has to allow for both a missing key and a present key with a
 * null value.
 */
namespace Common
{
    using System.Collections.Generic;
    using Singletons;

    public static class PermanentItems
    {
        /// <summary>
        /// Options for one table entry. The static constructor creates these only through object
        /// initializers, so any property not named there keeps its default: Delete true,
        /// IsPermanent true, ShowPath false, IconFile null.
        /// </summary>
        public class PermanentItemParameters
        {
            private string iconFile;
            /// <summary>
            /// Starts true, so an entry turns deletion off only by setting Delete = false
            /// explicitly, as the later StringTable entries do.
            /// </summary>
            private bool delete = true;
            /// <summary>
            /// Starts true; the three entries that set IsPermanent = false are the only ones in the
            /// table that differ from it.
            /// </summary>
            private bool _isPermanent = true;

            public bool Delete {
                get {
                    return this.delete;
                }
                set {
                    this.delete = value;
                }
            }

            /// <summary>
            /// Stays null for entries that set only Delete or ShowPath, so IconFile can return null
            /// even when the entry itself is not null.
            /// </summary>
            public string IconFile {
                get {
                    return this.iconFile;
                }
                set {
                    this.iconFile = value;
                }
            }
            
            /// <summary>
            /// Auto-property defaulting to false; in this table it is set true only together with
            /// Delete = false.
            /// </summary>
            public bool ShowPath { get; set; }


            public bool IsPermanent {
                get {
                    return _isPermanent;
                }
                set {
                    _isPermanent = value;
                }
            }
        }

        /// <summary>
        /// Public and writable, so other code can replace or edit it. The dictionary uses the
        /// default string comparer, so lookups are ordinal and case-sensitive and must match a key
        /// exactly.
        /// </summary>
        public static Dictionary<string, PermanentItemParameters> NameList;
        
        /// <summary>
        /// Runs once, before PermanentItems is first used, so every StringTable.ReadString call
        /// below happens at that moment. Dictionary.Add throws on a duplicate key, so if any two
        /// names here resolve to the same string, the constructor fails and the type cannot be
        /// used.
        /// </summary>
        static PermanentItems()
        {
            var dict = new Dictionary<string, PermanentItemParameters>();
            // Keys for the predefined roots combine the literal prefix with the root name, so a
            // lookup must build the same combined string.
            dict.Add("nulldrv:" + Path.PredefinedNames.PermanentRoot,
                new PermanentItemParameters { IconFile = "PermanentExplorer.ico" });
            dict.Add("nulldrv:" + Path.PredefinedNames.IPEmulRoot,
                new PermanentItemParameters { IconFile = "IPEmulLeft.ico" });
            dict.Add("nulldrv:" + Path.PredefinedNames.PermanentIPEmulRoot,
                new PermanentItemParameters { IconFile = "PermanentIPEmulLeft.ico" });
            dict.Add("nulldrv:" + Path.PredefinedNames.BridgeRoot,
                new PermanentItemParameters { IconFile = "ChannelLeft.ico" });
            
            // These class names map to null: only the key's presence carries meaning, and reading
            // a property from the value would throw a NullReferenceException.
            dict.Add(@"Class:KeyFile", null);
            dict.Add(@"Class:AliasesHostFile", null);
            dict.Add(@"Class:AliasesAppletFile", null);
            dict.Add(@"Class:RtdbHostFile", null);
            dict.Add(@"Class:RtdbAppletFile", null);
            dict.Add(@"Class:InachHostFile", null);
            dict.Add(@"Class:InachAppletFile", null);
            
            dict.Add("nulldrv:" + Path.PredefinedNames.PermanentBridgeRoot,
                new PermanentItemParameters { IconFile = "PermanentChannelLeft.ico" });
            dict.Add("nulldrv:" + Path.PredefinedNames.TagsRoot,
                new PermanentItemParameters { IconFile = "Tags.ico" });
            
            // The three entries from here keep Delete at true but set IsPermanent to false. Each
            // takes both its key and its icon file name from StringTable.
            dict.Add(StringTable.ReadString(3405),
                new PermanentItemParameters
                    { IsPermanent = false, IconFile = StringTable.ReadString(3420) });
            dict.Add(StringTable.ReadString(3523),
                new PermanentItemParameters
                    { IsPermanent = false, IconFile = StringTable.ReadString(3538) });
            dict.Add(StringTable.ReadString(3641),
                new PermanentItemParameters
                    { IsPermanent = false, IconFile = StringTable.ReadString(3670) });
            // From here, every entry that has parameters sets Delete = false, so the Delete
            // default of true applies only to the earlier entries.
            dict.Add(StringTable.ReadString(3785),
                new PermanentItemParameters { IconFile = StringTable.ReadString(3802), Delete = false });

            // A run of names stored with null values, like the Class: entries above.
            dict.Add(StringTable.ReadString(3903), null);
            dict.Add(StringTable.ReadString(3938), null);
            dict.Add(StringTable.ReadString(3969), null);
            dict.Add(StringTable.ReadString(4002), null);
            dict.Add(StringTable.ReadString(4041), null);
            dict.Add(StringTable.ReadString(4062), null);
            dict.Add(StringTable.ReadString(4087), null);
            dict.Add(StringTable.ReadString(4114), null);
            dict.Add(StringTable.ReadString(4139), null);
            dict.Add(StringTable.ReadString(4164), null);
            dict.Add(StringTable.ReadString(4197), null);

            dict.Add(StringTable.ReadString(4224),
                new PermanentItemParameters { IconFile = StringTable.ReadString(4247), Delete = false });
            // No IconFile is given, so this entry's IconFile stays null while Delete is still
            // turned off.
            dict.Add(StringTable.ReadString(4340), new PermanentItemParameters { Delete = false });
            dict.Add(StringTable.ReadString(4371),
                new PermanentItemParameters { IconFile = StringTable.ReadString(4402), Delete = false });
            dict.Add(StringTable.ReadString(4515),
                new PermanentItemParameters { IconFile = StringTable.ReadString(4568), Delete = false });
            // Sets IconFile, ShowPath and Delete; IsPermanent keeps its default of true.
            dict.Add(StringTable.ReadString(4683), new PermanentItemParameters
            {
                IconFile = StringTable.ReadString(4710),
                ShowPath = true,
                Delete = false
            });
            dict.Add(StringTable.ReadString(4817),
                new PermanentItemParameters { IconFile = StringTable.ReadString(4836), Delete = false });
            dict.Add(StringTable.ReadString(4937), new PermanentItemParameters { Delete = false });
            dict.Add(StringTable.ReadString(4964), new PermanentItemParameters { ShowPath = true, Delete = false });
            dict.Add(StringTable.ReadString(4999), new PermanentItemParameters { Delete = false });
            dict.Add(StringTable.ReadString(5022), new PermanentItemParameters { ShowPath = true, Delete = false });
            dict.Add(StringTable.ReadString(5055), new PermanentItemParameters
            {
                IconFile = StringTable.ReadString(5082),
                ShowPath = true,
                Delete = false
            });
            dict.Add(StringTable.ReadString(5203), new PermanentItemParameters
            {
                IconFile = StringTable.ReadString(5214),
                ShowPath = true,
                Delete = false
            });
            dict.Add(StringTable.ReadString(5323), new PermanentItemParameters
            {
                IconFile = StringTable.ReadString(5354),
                ShowPath = true,
                Delete = false
            });
            dict.Add(StringTable.ReadString(5469), new PermanentItemParameters
            {
                IconFile = StringTable.ReadString(5482),
                ShowPath = true,
                Delete = false
            });
            dict.Add(StringTable.ReadString(5593), new PermanentItemParameters
            {
                IconFile = StringTable.ReadString(5620),
                ShowPath = true,
                Delete = false
            });
            dict.Add(StringTable.ReadString(5731), new PermanentItemParameters
            {
                IconFile = StringTable.ReadString(5766),
                ShowPath = true,
                Delete = false
            });
            dict.Add(StringTable.ReadString(5869), new PermanentItemParameters
            {
                IconFile = StringTable.ReadString(5884),
                ShowPath = true,
                Delete = false
            });

            // A final run of null-valued names; like the others, they only mark membership in the
            // table.
            dict.Add(StringTable.ReadString(5997), null);
            dict.Add(StringTable.ReadString(6016), null);
            dict.Add(StringTable.ReadString(6031), null);
            dict.Add(StringTable.ReadString(6078), null);
            dict.Add(StringTable.ReadString(6105), null);
            dict.Add(StringTable.ReadString(6162), null);
            dict.Add(StringTable.ReadString(6195), null);
            dict.Add(StringTable.ReadString(6232), null);
            dict.Add(StringTable.ReadString(6275), null);
            dict.Add(StringTable.ReadString(6312), null);
            dict.Add(StringTable.ReadString(6351), null);
            dict.Add(StringTable.ReadString(6390), null);
            dict.Add(StringTable.ReadString(6443), null);
            dict.Add(StringTable.ReadString(6486), null);
            dict.Add(StringTable.ReadString(6517), null);
            dict.Add(StringTable.ReadString(6568), null);
            dict.Add(StringTable.ReadString(6629), null);
            dict.Add(StringTable.ReadString(6696), null);

            // Assigned only after every Add has succeeded, so NameList is never seen holding part
            // of the table.
            NameList = dict;
        }
    }
}
