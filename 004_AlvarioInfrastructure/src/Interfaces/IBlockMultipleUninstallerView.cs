/*
 * Exposes the DataContext and ShowDialog of a modal window, as a WPF Window has.
 */
using System;

namespace Alvario.Infrastructure.Interfaces
{
    public interface IBlockMultipleUninstallerView
    {
        object DataContext { get; set; }
        Nullable<Boolean> ShowDialog();
    }
}
