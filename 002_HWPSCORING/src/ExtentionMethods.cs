/*
 * Adds ListView.AutoResize, which refits auto-width GridView columns to their current content.
 * Other views and fixed-width columns are left unchanged.
 */
using System;
using System.Windows.Controls;

namespace HWPSCORING
{
    static class ExtentionMethods
    {
        public static void AutoResize(this ListView _list)
        {
            GridView view = _list.View as GridView;

            if (view == null) return;

            foreach (GridViewColumn column in view.Columns)
            {
                if (Double.IsNaN(column.Width))
                {
                    // Setting a concrete width and then NaN again makes WPF measure the column
                    // afresh.
                    column.Width = column.ActualWidth;
                    column.Width = Double.NaN;
                }
            }
        }
    }
}
