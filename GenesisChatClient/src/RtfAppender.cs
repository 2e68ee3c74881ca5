/*
 * Appends text to the end of a RichTextBox and styles only the new run: each overload selects all
 * to read the current length, appends, reselects the new range and sets its color, and most
 * overloads also set its font.
 */
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

namespace GenesisChatClient
{
    public static class RtfAppender
    {
        public static void AddRTF(RichTextBox rtb, string value)
        {
            Font f = new Font(rtb.Font.FontFamily, 9, FontStyle.Regular);
            rtb.SelectAll();
            // With everything selected, SelectionLength is the current text length, which is where
            // the appended text starts; e.g. 10 existing characters plus "hi" selects positions 10
            // and 11.
            int sel = rtb.SelectionLength;
            rtb.AppendText(value);
            rtb.Select(sel, value.Length);
            rtb.SelectionColor = Color.FromArgb(0, 0, 0);
            // The box receives its own clone, so the local font can be disposed right after.
            rtb.SelectionFont = (Font)f.Clone();
            f.Dispose();
        }

        public static void AddRTF(RichTextBox rtb, string value, int R, int G, int B)
        {
            rtb.SelectAll();
            int sel = rtb.SelectionLength;
            rtb.AppendText(value);
            rtb.Select(sel, value.Length);
            rtb.SelectionColor = Color.FromArgb(R, G, B);
        }

        public static void AddRTF(RichTextBox rtb, string value, int R, int G, int B, Font f)
        {
            rtb.SelectAll();
            int sel = rtb.SelectionLength;
            rtb.AppendText(value);
            rtb.Select(sel, value.Length);
            rtb.SelectionColor = Color.FromArgb(R, G, B);
            // Clones the caller's font and leaves the original undisposed, still owned by the
            // caller.
            rtb.SelectionFont = (Font)f.Clone();
        }

        public static void AddRTF(RichTextBox rtb, string value, int R, int G, int B, int size, FontStyle style)
        {
            Font f = new Font(rtb.Font.FontFamily, size, style);
            rtb.SelectAll();
            int sel = rtb.SelectionLength;
            rtb.AppendText(value);
            rtb.Select(sel, value.Length);
            rtb.SelectionColor = Color.FromArgb(R, G, B);
            rtb.SelectionFont = (Font)f.Clone();
            f.Dispose();
        }
    }
}
