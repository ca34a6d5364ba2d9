// Stand-in for the maker's on-screen keyboard: a small window with the keys 0 to 9, "." and a
// backspace key, each typing into (or taking the last character from) the field it was handed.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ScreenKeyboard
{
    public class ScreenKeyboard : Form
    {
        private const string Backspace = "←";
        private readonly Control _Target;

        public ScreenKeyboard(Form owner, Control target)
        {
            Owner = owner;
            _Target = target;
            Text = "屏幕键盘";
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            StartPosition = FormStartPosition.Manual;
            Location = new Point(owner.Left, owner.Bottom);
            ClientSize = new Size(3 * 48, 4 * 40);

            string[] keys = { "7", "8", "9", "4", "5", "6", "1", "2", "3", "0", ".", Backspace };
            for (int i = 0; i < keys.Length; i++)
            {
                Button key = new Button();
                key.Text = keys[i];
                key.TabStop = false;
                key.Bounds = new Rectangle(i % 3 * 48, i / 3 * 40, 48, 40);
                key.Click += Key_Click;
                Controls.Add(key);
            }
        }

        private void Key_Click(object sender, EventArgs e)
        {
            if (_Target == null)
            {
                return;
            }
            string key = ((Button)sender).Text;
            if (key != Backspace)
            {
                _Target.Text += key;
            }
            else if (_Target.Text.Length > 0)
            {
                _Target.Text = _Target.Text.Substring(0, _Target.Text.Length - 1);
            }
        }
    }
}
