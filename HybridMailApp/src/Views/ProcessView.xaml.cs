/*
 * A window that loads its XAML layout when built and, once its content has rendered, attaches a
 * handler to its SlideIn storyboard, whose completion looks up the SlideOut storyboard.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using System.Windows.Threading;
using System.Windows.Forms.Integration;
using System.Windows.Media.Animation;
using HybridMailApp.Helpers;
using Airhack;
using HybridMailApp.DAL;
using HybridMailApp.Views.Process;

namespace HybridMailApp.Views
{
    /// <summary>
    /// Interaction logic for ProcessView.xaml
    /// </summary>
    public partial class ProcessView : Window
    {
        public ProcessView()
        {
            InitializeComponent();
        }

        public ProcessView( string file )
        {
        }

        private void NavigationFrame_ContentRendered(object sender, EventArgs e)
        {
            // SlideIn must exist in this window's resources as a Storyboard; otherwise "as" yields
            // null and the subscription below throws.
            Storyboard sb = this.Resources["SlideIn"] as Storyboard;

            sb.Completed += new EventHandler( sb_Completed );
        }

        void sb_Completed( object sender, EventArgs e )
        {
            Storyboard sb = this.Resources[ "SlideOut" ] as Storyboard;
        }
    }
}
