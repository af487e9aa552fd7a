// Stand-in: BrirovelLib's updater (Update.DoUpdate), which downloads new answer packages from the
// update server into a folder. There is no update server here: it says so and downloads nothing.
using System.Windows.Forms;

namespace BrirovelLib
{
    public static class Update
    {
        public static void DoUpdate(string title, string url, string folder)
        {
            MessageBox.Show("업데이트 서버에 연결할 수 없습니다.", title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
    }
}
