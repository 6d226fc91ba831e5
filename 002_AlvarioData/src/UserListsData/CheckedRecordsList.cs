using System.Collections.Generic;

namespace Alvario.Data.UserListsData
{
    /// <summary>
    /// Records kept by the name of the entity they belong to and their own name.
    /// </summary>
    public class CheckedRecordsList
    {
        public List<string> Records { get; set; } = new List<string>();

        public void AddRecord(string entityName, string recordName)
        {
            if (!Contains(entityName, recordName))
            {
                Records.Add(GetKey(entityName, recordName));
            }
        }

        public void Remove(string entityName, string recordName)
        {
            Records.Remove(GetKey(entityName, recordName));
        }

        public bool Contains(string entityName, string recordName)
        {
            return Records.Contains(GetKey(entityName, recordName));
        }

        private static string GetKey(string entityName, string recordName)
        {
            return entityName + "|" + recordName;
        }
    }
}
