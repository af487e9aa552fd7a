/*
 * A user control that shows a category, a description and a score. Its properties read and write
 * the named controls directly. IsSelected stores a flag and switches the background between a
 * highlight and transparent.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;

namespace HWPSCORING
{
    public partial class TableItem : UserControl
    {
        private bool m_isSelected = false;

        public TableItem()
        {
            InitializeComponent(); 
        }

        public string Category
        {
            get
            {
                // A Content value that is not a string throws InvalidCastException here.
                return (string)lblCategory.Content;
            }
            set
            {
                lblCategory.Content = value;
            }
        }

        public string Description
        {
            get
            {
                return txtDescript.Text;
            }
            set
            {
                txtDescript.Text = value;
            }
        }

        public string Score
        {
            get
            {
                return txtScore.Text;
            }
            set
            {
                txtScore.Text = value;
            }
        }

        public bool IsSelected
        {
            get
            {
                return m_isSelected;
            }
            set
            {
                m_isSelected = value;

                if (m_isSelected)
                {
                    // Each time selection is set, a new vertical gradient brush is created from
                    // LightBlue to AliceBlue.
                    this.Background = new LinearGradientBrush(Colors.LightBlue, Colors.AliceBlue, -90);
                }
                else
                {
                    this.Background = Brushes.Transparent;
                }
            }
        }
    }
}
