// Stand-in for the DevExpress controls that the maker's framework builds on (no registry here serves
// them): only the members that the module's files name, on the Windows Forms controls that Mono runs.
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public static class XtraMessageBox
    {
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(text, caption, buttons, icon);
        }
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public enum EditValueChangedFiringMode { Default, Buffered }
}

namespace DevExpress.XtraEditors.Mask
{
    public enum MaskType { None, RegEx }

    public class MaskProperties
    {
        /// <summary>
        /// The mask is only stored and nothing limits what is typed, unlike DevExpress, where a
        /// RegEx mask keeps the editor's text matching the expression.
        /// </summary>
        public string EditMask { get; set; }
        public MaskType MaskType { get; set; }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>
    /// The Properties of a text field; ReadOnly and CharacterCasing go straight to its text box.
    /// </summary>
    public class RepositoryItemTextEdit : ISupportInitialize
    {
        private readonly TextBox _Owner;

        public RepositoryItemTextEdit(TextBox owner)
        {
            _Owner = owner;
            Mask = new Mask.MaskProperties();
        }

        public Mask.MaskProperties Mask { get; private set; }
        public Controls.EditValueChangedFiringMode EditValueChangedFiringMode { get; set; }

        public CharacterCasing CharacterCasing
        {
            get { return _Owner.CharacterCasing; }
            set { _Owner.CharacterCasing = value; }
        }

        public bool ReadOnly
        {
            get { return _Owner.ReadOnly; }
            set { _Owner.ReadOnly = value; }
        }

        public void BeginInit() { }
        public void EndInit() { }
    }
}

namespace DevExpress.LookAndFeel
{
    public class UserLookAndFeel
    {
        public bool UseDefaultLookAndFeel { get; set; }
    }
}

namespace DevExpress.Utils
{
    public class AppearanceOptions
    {
        public bool UseForeColor { get; set; }
    }

    /// <summary>
    /// Colours of a control; a fore colour set here colours the control it belongs to.
    /// </summary>
    public class AppearanceObject
    {
        private readonly Control _Owner;
        private Color _ForeColor;

        public AppearanceObject(Control owner)
        {
            _Owner = owner;
            Options = new AppearanceOptions();
        }

        public AppearanceOptions Options { get; private set; }

        public Color ForeColor
        {
            get { return _ForeColor; }
            set
            {
                _ForeColor = value;
                if (_Owner != null)
                {
                    _Owner.ForeColor = value;
                }
            }
        }
    }

    /// <summary>
    /// A small window that shows its caption from the moment it is made until it is closed.
    /// </summary>
    public class WaitDialogForm : Form
    {
        private readonly Label _Label = new Label();

        public WaitDialogForm()
        {
            _Label.Dock = DockStyle.Fill;
            _Label.TextAlign = ContentAlignment.MiddleCenter;
            Controls.Add(_Label);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(280, 60);
            Show();
        }

        public string Caption
        {
            get { return _Label.Text; }
            set
            {
                _Label.Text = value;
                Refresh();
            }
        }
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    public class BaseView
    {
        public string Name { get; set; }
    }
}

namespace DevExpress.XtraGrid.Columns
{
    public class FormatInfo
    {
        private readonly GridColumn _Column;
        private string _FormatString;

        internal FormatInfo(GridColumn column)
        {
            _Column = column;
        }

        public string FormatString
        {
            get { return _FormatString; }
            set
            {
                _FormatString = value;
                _Column.Apply();
            }
        }
    }

    /// <summary>
    /// A field's caption, visibility and display format; they stay when the grid's data source is
    /// replaced by a table with the same fields.
    /// </summary>
    public class GridColumn
    {
        private readonly DataGridView _Grid;
        private readonly string _FieldName;
        private string _Caption;
        private bool _Visible = true;

        internal GridColumn(DataGridView grid, string fieldName)
        {
            _Grid = grid;
            _FieldName = fieldName;
            DisplayFormat = new FormatInfo(this);
        }

        public FormatInfo DisplayFormat { get; private set; }

        public string Caption
        {
            get { return _Caption; }
            set
            {
                _Caption = value;
                Apply();
            }
        }

        public bool Visible
        {
            get { return _Visible; }
            set
            {
                _Visible = value;
                Apply();
            }
        }

        internal void Apply()
        {
            DataGridViewColumn column = _Grid.Columns[_FieldName];
            if (column == null)
            {
                return;
            }
            if (_Caption != null)
            {
                column.HeaderText = _Caption;
            }
            column.Visible = _Visible;
            column.DefaultCellStyle.Format = DisplayFormat.FormatString;
        }
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    using DevExpress.XtraGrid.Columns;

    public class GridViewAppearances
    {
        public GridViewAppearances()
        {
            // With no owner, a colour set on FooterPanel reaches no control in this stub, unlike
            // DevExpress, where it colours the grid footer.
            FooterPanel = new Utils.AppearanceObject(null);
        }

        public Utils.AppearanceObject FooterPanel { get; private set; }
    }

    public class GridOptionsBehavior
    {
        public bool Editable { get; set; }
    }

    public class GridOptionsView
    {
        /// <summary>
        /// Both options are only stored and change nothing on screen, unlike DevExpress, where they
        /// show or hide the footer and the group panel.
        /// </summary>
        public bool ShowFooter { get; set; }
        public bool ShowGroupPanel { get; set; }
    }

    /// <summary>
    /// The columns of a view by field name, each made when it is first asked for.
    /// </summary>
    public class GridColumnCollection
    {
        private readonly Dictionary<string, GridColumn> _Columns = new Dictionary<string, GridColumn>();
        private readonly GridView _View;

        internal GridColumnCollection(GridView view)
        {
            _View = view;
        }

        public GridColumn this[string fieldName]
        {
            get
            {
                GridColumn column;
                if (!_Columns.TryGetValue(fieldName, out column))
                {
                    column = new GridColumn(_View.GridControl, fieldName);
                    _Columns.Add(fieldName, column);
                }
                return column;
            }
        }
    }

    /// <summary>
    /// The view of a grid: its columns by field name, and the row that has the focus.
    /// </summary>
    public class GridView : Base.BaseView, ISupportInitialize
    {
        private DataGridView _Grid;

        public GridView()
        {
            Appearance = new GridViewAppearances();
            OptionsBehavior = new GridOptionsBehavior { Editable = true };
            OptionsView = new GridOptionsView();
            Columns = new GridColumnCollection(this);
        }

        public GridViewAppearances Appearance { get; private set; }
        public GridOptionsBehavior OptionsBehavior { get; private set; }
        public GridOptionsView OptionsView { get; private set; }
        public GridColumnCollection Columns { get; private set; }

        public DataGridView GridControl
        {
            get { return _Grid; }
            set
            {
                _Grid = value;
                _Grid.ColumnAdded += (sender, e) => Columns[e.Column.Name].Apply();
            }
        }

        public int RowCount
        {
            get { return _Grid.Rows.Count; }
        }

        public object GetFocusedRowCellValue(string fieldName)
        {
            DataRow row = GetFocusedDataRow();
            return row == null ? null : row[fieldName];
        }

        public DataRow GetFocusedDataRow()
        {
            DataGridViewRow row = _Grid.CurrentRow;
            return row == null ? null : ((DataRowView)row.DataBoundItem).Row;
        }

        public void BeginInit() { }

        /// <summary>
        /// Editable reaches the grid only here, so changing OptionsBehavior.Editable later has no
        /// effect in this stub, unlike DevExpress, where the option applies whenever it is set.
        /// </summary>
        public void EndInit()
        {
            _Grid.ReadOnly = !OptionsBehavior.Editable;
        }
    }
}
