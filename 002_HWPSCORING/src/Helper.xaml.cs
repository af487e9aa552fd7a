/*
 * A modal help slideshow that fades in, pages through bitmaps with captions, and fades out before
 * closing. Page 0 is the intro image, page i shows image i-1, and each page has one indicator dot.
 * DoPrev and DoNext move CurrentIndex, and SelectItem redraws the page; stepping past the last
 * page closes the window. Each close request is first cancelled to run a fade, and the window then
 * closes for real.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.IO;
using PelmeDex;

namespace HWPSCORING
{
    public partial class Helper : Window
    {
        private System.Drawing.Bitmap[] HelpImages;
        /// <summary>
        /// Cache parallel to HelpImages, filled lazily by SelectItem so each bitmap is converted at
        /// most once; stays null when no images were given.
        /// </summary>
        private System.Windows.Media.ImageSource[] HelpImageSources;
        private string[] HelpComments;
        /// <summary>
        /// One dot per page, intro included; its length is the page count that SelectItem and
        /// DoNext check against.
        /// </summary>
        private Ellipse[] Indicators;
        private Ellipse SelectedIndicator;
        private int CurrentIndex;
        /// <summary>
        /// Becomes true only when the fade-out ends, letting FormClosing pass the second Close
        /// through.
        /// </summary>
        private bool IsEndClosing;

        public static void ShowHelp(System.Drawing.Bitmap[] _helps, string[] _comments)
        {
            var window = new Helper(_helps, _comments);
            window.ShowDialog();
        }

        /// <summary>
        /// Without images only the intro page exists, so one dot is made.
        /// </summary>
        public Helper()
        {
            InitializeComponent();

            CreateIndicators(1);
            SelectItem(0);
        }

        public Helper(System.Drawing.Bitmap[] _images, string[] _comments)
        {
            // The XOR rejects exactly one of the two being null; both null is allowed and gives an
            // intro-only window.
            if (_images == null ^ _comments == null)
            {
                throw new ArgumentException();
            }
            
            // Images and captions are parallel arrays, so caption i belongs to image i and the
            // lengths must match.
            if (_images != null && _comments != null
                && _images.Length != _comments.Length)
            {
                throw new ArgumentException();
            }

            InitializeComponent();

            this.HelpImages = _images;
            if (this.HelpImages != null)
            {
                this.HelpImageSources = new System.Windows.Media.ImageSource[this.HelpImages.Length];
            }
            this.HelpComments = _comments;
            
            // One extra page for the intro, e.g. nine images give ten pages and ten dots.
            int count =  1 + (this.HelpImages == null ? 0 : this.HelpImages.Length);

            this.CreateIndicators(count);
            this.SelectItem(0);
        }

        private void FormLoaded(object sender, RoutedEventArgs e)
        {
            DoubleAnimation animation = new DoubleAnimation(0, 1, TimeSpan.FromMilliseconds(500));
            this.BeginAnimation(OpacityProperty, animation);
            this.imgHelp.Source = ConvertBitmapToImageSource(HWPSCORING.Properties.Resources.intro);
        }

        private void FormClosing(object sender, CancelEventArgs e)
        {
            // The first Close is cancelled and replaced by the fade; without the flag,
            // ClosingCompleted's own Close would be cancelled again.
            if (!this.IsEndClosing)
            {
                e.Cancel = true;

                this.ClosingAnimation();
            }
        }

        private void DoShortKeys(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Left:
                    DoPrev();
                    break;
                case Key.Right:
                    DoNext();
                    break;
                case Key.Escape:
                    this.Close();
                    break;
            }
        }

        private void DragStart(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
            {
                this.DragMove();
            }
        }

        void CreateIndicators(int _count)
        {
            int count = _count;

            // Dots are 8 wide and 24 apart, and x is the left margin of the first centred dot.
            // E.g. ten pages: -(240 - 2) / 2 = -119, so margins run -119, -95, ..., 97. A single
            // dot keeps margin 0.
            int x = (count > 1 ? (-(24 * count - 2) / 2) : 0);

            this.Indicators = new Ellipse[count];
            for (int i = 0; i < count; ++i)
            {
                this.Indicators[i] = new Ellipse()
                {
                    Width = 8,
                    Height = 8,
                    Margin = new Thickness(x, 0, 0, 24),
                    HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
                    VerticalAlignment = System.Windows.VerticalAlignment.Bottom,
                    Fill = System.Windows.Media.Brushes.LightGray
                };

                this.Grid.Children.Add(this.Indicators[i]);

                x += 24;
            }
        }

        void SelectItem(int _index)
        {
            // An index past the last page closes the window instead of selecting.
            if (_index >= this.Indicators.Length)
            {
                this.Close();
                return;
            }

            if (this.SelectedIndicator != null)
            {
                this.SelectedIndicator.Fill = System.Windows.Media.Brushes.LightGray;
            }

            this.SelectedIndicator = this.Indicators[_index];
            this.SelectedIndicator.Fill = System.Windows.Media.Brushes.Plum;

            if (_index > 0)
            {
                // Page i shows image i-1; the converted source is cached in HelpImageSources on
                // first view.
                int imageIndex = _index - 1;
                if (this.HelpImageSources[imageIndex] == null)
                {
                    this.HelpImageSources[imageIndex] = ConvertBitmapToImageSource(this.HelpImages[imageIndex]);
                }
                this.imgHelp.Source = this.HelpImageSources[imageIndex];
                // A null or empty caption hides the label rather than showing an empty one.
                if (!string.IsNullOrEmpty(this.HelpComments[imageIndex]))
                {
                    this.lblComment.Text = this.HelpComments[imageIndex];
                    this.lblComment.Visibility = Visibility.Visible;
                }
                else
                {
                    this.lblComment.Visibility = Visibility.Hidden;
                }
            }
            else
            {
                this.imgHelp.Source = this.DefaultImageSource;
                this.lblComment.Visibility = Visibility.Hidden;
            }

            if (_index > 0)
            {
                this.btnPrev.Visibility = Visibility.Visible;
            }
            else
            {
                this.btnPrev.Visibility = Visibility.Hidden;
            }

            // Before the last page, Next gets text 2609 and Close stays visible; on the last page,
            // Next gets text 2614 and closes the window through SelectItem's bound check.
            if (_index + 1 < this.Indicators.Length)
            {
                this.btnNext.Content = PageDesigner.UncheckConnection(2609);
                this.btnNext.Visibility = System.Windows.Visibility.Visible;
                this.btnClose.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                this.btnNext.Content = PageDesigner.UncheckConnection(2614);
                this.btnClose.Visibility = System.Windows.Visibility.Hidden;
            }
        }

        void DoPrev()
        {
            if (this.CurrentIndex < 1)
            {
                return;
            }

            --this.CurrentIndex;

            this.SelectItem(this.CurrentIndex);
        }

        void DoNext()
        {
            // Closes once the index is already past the last page; otherwise SelectItem decides.
            if (this.CurrentIndex >= this.Indicators.Length)
            {
                this.Close();
                return;
            }

            ++this.CurrentIndex;

            this.SelectItem(this.CurrentIndex);
        }

        /// <summary>
        /// Built from the intro resource as each window is created, before the constructor body,
        /// which SelectItem(0) relies on.
        /// </summary>
        private System.Windows.Media.ImageSource DefaultImageSource = ConvertBitmapToImageSource(HWPSCORING.Properties.Resources.intro);

        private void ClickNext(object sender, RoutedEventArgs e)
        {
            DoNext();
        }

        private void ClickPrev(object sender, RoutedEventArgs e)
        {
            DoPrev();
        }

        private void CloseHelp(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void ClosingAnimation()
        {
            // Animates opacity from its current value down to 0 over 500 ms, then ClosingCompleted
            // closes the window.
            DoubleAnimation animation = new DoubleAnimation(0, TimeSpan.FromMilliseconds(500));
            animation.Completed += new EventHandler(ClosingCompleted);

            this.BeginAnimation(OpacityProperty, animation);
        }

        private void ClosingCompleted(object sender, EventArgs e)
        {
            this.IsEndClosing = true;
            this.Close();
        }

        private static System.Windows.Media.ImageSource ConvertBitmapToImageSource(System.Drawing.Bitmap _bitmap)
        {
            // The bitmap is written as BMP into a memory stream, rewound because Save leaves the
            // position at the end, and handed to a BitmapImage; the stream is not disposed, since
            // the image reads from it.
            MemoryStream ms = new MemoryStream();
            _bitmap.Save(ms, System.Drawing.Imaging.ImageFormat.Bmp);

            BitmapImage bi = new BitmapImage();
            bi.BeginInit();
            ms.Seek(0, SeekOrigin.Begin);
            bi.StreamSource = ms;
            bi.EndInit();

            return bi;
        }
    }
}
