/*
 * A reusable header control that shows a badge image, a title, a description and a help button.
 * Title, description and the description brush are dependency properties, so XAML can set or bind
 * them. The help click is passed on to MainWindow.OpenHelp.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace ActivationClientLibrary
{
    public partial class PageHeader : UserControl
    {
        public PageHeader()
        {
            InitializeComponent();
            // The badge has to be assigned after InitializeComponent, because BadgeImage is
            // created from the XAML there; the pack URI points to an image embedded in the
            // ActivationClientLibrary assembly.
            BadgeImage.Source = new BitmapImage(new Uri("pack://application:,,,/ActivationClientLibrary;component/Images/badge.png"));
        }

        public static readonly DependencyProperty PageTitleProperty = DependencyProperty.Register("PageTitle", typeof(string), typeof(PageHeader));
        public string PageTitle
        {
            get { return this.GetValue(PageTitleProperty) as string; }
            set { this.SetValue(PageTitleProperty, value); }
        }

        public static readonly DependencyProperty PageDescriptionProperty = DependencyProperty.Register("PageDescription", typeof(string), typeof(PageHeader));
        public string PageDescription
        {
            get { return this.GetValue(PageDescriptionProperty) as string; }
            set { this.SetValue(PageDescriptionProperty, value); }
        }

        /// <summary>
        /// Unlike the title and description, which stay null until set, the description brush
        /// defaults to black.
        /// </summary>
        public static readonly DependencyProperty DescriptionColorProperty = DependencyProperty.Register("DescriptionColor", typeof(Brush), typeof(PageHeader), new PropertyMetadata(Brushes.Black));
        public Brush DescriptionColor
        {
            get { return this.GetValue(DescriptionColorProperty) as Brush; }
            set { this.SetValue(DescriptionColorProperty, value); }
        }

        private void HelpButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            MainWindow.OpenHelp();
        }
    }
}
