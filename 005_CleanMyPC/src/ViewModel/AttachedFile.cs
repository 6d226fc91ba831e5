/*
 * Carries an attached file's id, name and path as plain strings.
 */
namespace CleanMyPC.ViewModel
{
    public class AttachedFile
    {
        /// <summary>
        /// All three properties stay null until a caller sets them.
        /// </summary>
        public AttachedFile() { }
        public string FileId { set; get; }

        public string FileName { set; get; }

        public string FilePath { set; get; }


    }
}
