/*
 * Icon control whose StoryboardCompleted handler, shaped like a storyboard Completed handler,
 * starts the control's FinishSpeedometer storyboard resource. The storyboard is started through
 * DispatcherHelper.Invoke at Send, the highest dispatcher priority.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;

using Alvario.Common.DispatherUtilities;


namespace CleanMyPC.Controls.Icons
{
    public partial class SpeedometerMagnifierControl
    {
        public SpeedometerMagnifierControl()
        {
            InitializeComponent();
        }


        #region Methods

        private void StoryboardCompleted(object sender, EventArgs e)
        {
            DispatcherHelper.Invoke(DispatcherPriority.Send,
                                    () =>
                                    {
                                        try
                                        {
                                            // FindResource throws when the key is missing, and the
                                            // catch swallows that; the as-cast yields null for a
                                            // non-storyboard, which the null-conditional Begin
                                            // then skips.
                                            Storyboard storyboard = FindResource("FinishSpeedometer") as Storyboard;

                                            storyboard?.Begin(this);
                                        }
                                        catch
                                        {
                                        }
                                    }, true);
        }

        #endregion
    }
}
