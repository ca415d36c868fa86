// Stand-in for the MahApps.Metro controls the program uses: a plain window and a content control
// that can show its content again. No styling or animation.
using System.Windows;
using System.Windows.Controls;

namespace MahApps.Metro.Controls
{
    /// <summary>
    /// The program's window type.
    /// </summary>
    public class MetroWindow : Window
    {
    }

    /// <summary>
    /// A content control whose Reload shows its content again.
    /// </summary>
    public class MetroContentControl : ContentControl
    {
        public void Reload()
        {
            object content = this.Content;
            this.Content = null;
            this.Content = content;
        }
    }
}
