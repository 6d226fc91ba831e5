/*
 * Dashboard grid that loads its XAML and publishes itself through the static Current; its click
 * and mouse-up handlers have empty bodies.
 */
using System.Windows;

namespace CleanMyPC.Controls.DashboardParts
{
    /// <summary>
    /// Interaction logic for StatisticsGrid.xaml
    /// </summary>
    public partial class StatisticsGrid
    {
        public static StatisticsGrid Current { get; set; }

        private void TweetButton_Click(object sender, RoutedEventArgs e)
        {

        }

        private void FaceBookButton_Click(object sender, RoutedEventArgs e)
        {

        }

        public StatisticsGrid()
        {
            InitializeComponent();

            // Each new instance overwrites Current, so it always refers to the most recently
            // created grid.
            Current = this;
        }

        private void regLabel2_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {

        }
    }
}
