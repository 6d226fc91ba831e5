/*
 * Holds two shared string constants: a path delimiter and a suffix.
 */
namespace ReminderSystem.Constants
{
   public class WcfUriConstants
   {
      public const string Delimiter = "/";
      public const string NullSuffix = "static";
   }
}
