/*
 * Stand-in for the Keyboard library: a modal on-screen keyboard for touch screens. It shows the
 * text being edited and one large button per key, in an alphabetical or a numeric layout. A key
 * edits the text, OK closes with the typed text, and Cancel, Escape or closing the window closes
 * it canceled. KeyBoardClosed is raised once on every close.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Keyboard
{
    /// <summary>
    /// The key layouts: Alphabetical for names and text, Numeric for numbers and times.
    /// </summary>
    public enum enumKeyboardType
    {
        Alphabetical, Numeric
    }

    public class PopupKeyboard : Form
    {
        /// <summary>
        /// Tells how the keyboard was closed and what text it held then.
        /// </summary>
        public class KeyboardClosedEventArgs : EventArgs
        {
            public bool Canceled;
            public string Text;
        }

        /// <summary>
        /// Raised once on every close, after OK, Cancel, Escape or the window's close box.
        /// </summary>
        public event EventHandler<KeyboardClosedEventArgs> KeyBoardClosed;

        const string AlphabeticalKeys = "1234567890QWERTYUIOPASDFGHJKL_-ZXCVBNM.,:/ ";
        const string NumericKeys = "789456123-0.:";
        const int KeySize = 50;

        TextBox txtEdit = new TextBox();
        FlowLayoutPanel panelKeys = new FlowLayoutPanel();

        public PopupKeyboard()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MinimizeBox = false;
            MaximizeBox = false;
            txtEdit.Dock = DockStyle.Top;
            txtEdit.Font = new Font(FontFamily.GenericSansSerif, 18F);
            panelKeys.Dock = DockStyle.Fill;
            Controls.Add(panelKeys);
            Controls.Add(txtEdit);
            FormClosed += (sender, e) => KeyBoardClosed?.Invoke(this, new KeyboardClosedEventArgs()
            {
                Canceled = DialogResult != DialogResult.OK, Text = Text
            });
        }

        /// <summary>
        /// The text being edited: set it before ShowDialog, read it after the close.
        /// </summary>
        public override string Text
        {
            get
            {
                return txtEdit.Text;
            }
            set
            {
                txtEdit.Text = value;
            }
        }

        /// <summary>
        /// Lays out the keys of the given type and shows the keyboard modally.
        /// </summary>
        public DialogResult ShowDialog(enumKeyboardType type)
        {
            string keys = type == enumKeyboardType.Numeric ? NumericKeys : AlphabeticalKeys;
            int columns = type == enumKeyboardType.Numeric ? 3 : 10;
            panelKeys.Controls.Clear();
            foreach (char key in keys)
            {
                AddKey(key == ' ' ? "Space" : key.ToString(), () => txtEdit.AppendText(key.ToString()));
            }
            AddKey("<-", () =>
            {
                if (txtEdit.Text.Length > 0) txtEdit.Text = txtEdit.Text.Substring(0, txtEdit.Text.Length - 1);
            });
            Button ok = AddKey("OK", null);
            ok.DialogResult = DialogResult.OK;
            AcceptButton = ok;
            Button cancel = AddKey("Cancel", null);
            cancel.DialogResult = DialogResult.Cancel;
            CancelButton = cancel;
            ClientSize = new Size(columns * (KeySize + 6) + 6, txtEdit.Height + (keys.Length + 3 + columns - 1) / columns * (KeySize + 6) + 6);
            return ShowDialog();
        }

        /// <summary>
        /// Adds one key button; press runs on each click, where it is given.
        /// </summary>
        Button AddKey(string caption, Action press)
        {
            Button key = new Button() { Text = caption, Size = new Size(KeySize, KeySize) };
            if (press != null) key.Click += (sender, e) => press();
            panelKeys.Controls.Add(key);
            return key;
        }
    }
}
