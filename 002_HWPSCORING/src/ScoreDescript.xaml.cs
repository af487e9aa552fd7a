/*
 * A user control holding a list view. ClearDescription empties it, and AddItem appends a blank
 * ListViewItem.
 */
using System.Windows;
using System.Windows.Controls;

namespace HWPSCORING
{
    public partial class ScoreDescript : UserControl
    {
        public ScoreDescript()
        {
            InitializeComponent();
        }

        public void ClearDescription()
        {
            listView.Items.Clear();
        }

        public void AddItem(string _item, string _user, string _answer)
        {
            ListViewItem item = new ListViewItem();
            listView.Items.Add(item);
        }
    }
}
