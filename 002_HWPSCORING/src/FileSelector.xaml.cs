/*
 * A selection dialog that lists file names. It maps each shown name back to the index the caller
 * supplied. Select closes the dialog with DialogResult true and exposes the mapped index through
 * SelectedIndex; Cancel closes it with false.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace HWPSCORING
{
    public partial class FileSelector : Window
    {
        /// <summary>
        /// The keys are the displayed names, so each name may appear only once.
        /// </summary>
        Dictionary<string, int> m_lstFilemap = new Dictionary<string, int>();
        /// <summary>
        /// Stays -1 when the dialog is cancelled or closed without a selection.
        /// </summary>
        int m_nSelectedIndex = -1;

        public FileSelector()
        {
            InitializeComponent();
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

        public int SelectedIndex
        {
            get
            {
                return m_nSelectedIndex;
            }
        }

        /// <summary>
        /// The dictionary add runs first, so a duplicate or null name throws before the list
        /// changes, and the method returns false with nothing shown.
        /// </summary>
        public bool AddFile(int idx, string filename)
        {
            try
            {
                m_lstFilemap.Add(filename, idx);
                listView.Items.Add(filename);

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private void Select(object sender, RoutedEventArgs e)
        {
            if (listView.SelectedItems.Count == 0)
            {
                return;
            }

            // Items are the strings added in AddFile, so ToString returns the exact dictionary
            // key.
            this.m_nSelectedIndex = m_lstFilemap[listView.SelectedItem.ToString()];
            DialogResult = true;

            Close();
        }

        private void Cancel(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

    }
}
