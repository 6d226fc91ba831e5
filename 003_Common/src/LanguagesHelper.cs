using System.ServiceModel;
using System.Windows;
using Common.Bases;
using Common.Interfaces;
using Common.Exceptions;

namespace Common
{
    public partial class LanguagesHelper
    {
        /// <summary>
        /// Explicit public parameterless constructor, so callers can create the helper with new.
        /// </summary>
        public LanguagesHelper()
        {
        }
    }
}
