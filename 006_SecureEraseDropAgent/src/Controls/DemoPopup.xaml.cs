/*
 * Popup with three content panels from its markup, DescriptionState, FileDroppedState and
 * FileErasedState. SetState shows exactly one of them and records the choice, which CurrentState
 * returns.
 */
using System.Windows;
using System.Windows.Controls.Primitives;

namespace SecureEraseDropAgent.Controls
{
    /// <summary>
    /// Interaction logic for DemoPopup.xaml
    /// </summary>
    public partial class DemoPopup : Popup
    {
        public enum DemoPopupState
        {
            Description,
            FileDropped,
            FileErased,
        }

        public DemoPopup()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Holds Description, the enum's first value, until SetState runs. The constructor only
        /// loads the markup, so which panels show before the first SetState call depends on the
        /// XAML alone.
        /// </summary>
        private DemoPopupState currentState;
        public DemoPopupState CurrentState
        {
            get { return currentState; }
        }

        public void SetState(DemoPopupState state)
        {
            // Each case sets one panel Visible and collapses the other two. A value outside the
            // enum matches no case, so the panels stay as they were, but that value is still
            // stored below.
            switch (state)
            {
                case DemoPopupState.Description:
                    DescriptionState.Visibility = Visibility.Visible;
                    FileDroppedState.Visibility = Visibility.Collapsed;
                    FileErasedState.Visibility = Visibility.Collapsed;
                    break;
                case DemoPopupState.FileDropped:
                    DescriptionState.Visibility = Visibility.Collapsed;
                    FileDroppedState.Visibility = Visibility.Visible;
                    FileErasedState.Visibility = Visibility.Collapsed;
                    break;
                case DemoPopupState.FileErased:
                    DescriptionState.Visibility = Visibility.Collapsed;
                    FileDroppedState.Visibility = Visibility.Collapsed;
                    FileErasedState.Visibility = Visibility.Visible;
                    break;
            }
            currentState = state;
        }
    }
}
