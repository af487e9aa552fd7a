/*
 * Backs the about window by exposing Program's title and version as read-only instance properties,
 * read fresh from Program on each access.
 */
using System.Windows;

namespace HWPSCORING
{
    public partial class AboutWindow : Window
    {
        public AboutWindow()
        {
            InitializeComponent();
        }

        public string ProgramTitle
        {
            get
            {
                return Program.Title;
            }
        }

        public string ProgramVersion
        {
            get
            {
                return Program.Version;
            }
        }
    }
}
