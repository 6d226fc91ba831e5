/*
 * Has the same modal-window shape as IBlockMultipleUninstallerView: a DataContext and a ShowDialog
 * that returns bool?.
 */
using System;

namespace Alvario.Infrastructure.Interfaces
{
    public interface IFailedToDeleteFilesView
    {
        object DataContext { get; set; }
        Nullable<Boolean> ShowDialog();
    }
}
