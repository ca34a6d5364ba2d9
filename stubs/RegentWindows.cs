// Stand-in for the maker's Regent.Windows controls: each one on the Windows Forms control it looks
// like, with only the members that the module's forms use.
using System.Collections.Generic;
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Base;

namespace Regent.Windows
{
    public class FormDialogRegent : Form
    {
        public FormDialogRegent()
        {
            LookAndFeel = new UserLookAndFeel();
        }

        public UserLookAndFeel LookAndFeel { get; private set; }
    }

    public class PanelRegent : Panel, ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class ButtonRegent : Button
    {
        public ButtonRegent()
        {
            Appearance = new AppearanceObject(this);
        }

        public AppearanceObject Appearance { get; private set; }
        public string ButtonName { get; set; }
    }

    public class LabelRegent : Label
    {
    }

    /// <summary>
    /// A text field: Enter moves to the next field where EnterMoveNextControl is set, and a RegEx
    /// mask refuses a key that would make the text stop matching it.
    /// </summary>
    public class TextBoxRegent : TextBox
    {
        public TextBoxRegent()
        {
            Properties = new RepositoryItemTextEdit(this);
        }

        public RepositoryItemTextEdit Properties { get; private set; }
        public bool EnterMoveNextControl { get; set; }

        public object EditValue
        {
            get { return Text; }
            set { Text = value == null ? "" : value.ToString(); }
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (EnterMoveNextControl && keyData == Keys.Enter)
            {
                Parent.SelectNextControl(this, true, true, true, true);
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if (Properties.Mask.MaskType == MaskType.RegEx && !char.IsControl(e.KeyChar))
            {
                string text = Text.Remove(SelectionStart, SelectionLength).Insert(SelectionStart, e.KeyChar.ToString());
                e.Handled = !Regex.IsMatch(text, "^(?:" + Properties.Mask.EditMask + ")$");
            }
            base.OnKeyPress(e);
        }
    }

    public class DataGridViewRegent : DataGridView
    {
        public DataGridViewRegent()
        {
            EmbeddedNavigator = new Control();
            ViewCollection = new List<BaseView>();
            AllowUserToAddRows = false;
            SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            MultiSelect = false;
        }

        public Control EmbeddedNavigator { get; private set; }
        public BaseView MainView { get; set; }
        public List<BaseView> ViewCollection { get; private set; }
    }
}
