// Stand-in for the DevExpress WinForms grid (XtraGrid), on System.Windows.Forms' DataGridView. No
// registry serves DevExpress. The grid shows its DataSource in the view's columns and edits it in
// place; a column with a ColumnEdit gets that editor over the cell, writing its text into the row.
// What is typed in a cell goes into its row at once, and the new-item row adds one row to the table.
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid.Columns
{
    /// <summary>
    /// Grid types built on a DataGridView; unlike XtraGrid, where a column created in code starts
    /// at VisibleIndex -1 and stays hidden, a GridColumn here starts at 0 and is shown.
    /// </summary>
    public class GridColumn
    {
        public string Name { get; set; }
        public string FieldName { get; set; }
        public string Caption { get; set; }
        public int Width { get; set; } = 75;
        public int VisibleIndex { get; set; }
        public RepositoryItem ColumnEdit { get; set; }
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    /// <summary>
    /// This stub has no Top position, which DevExpress also offers.
    /// </summary>
    public enum NewItemRowPosition { None, Bottom }

    public class GridColumnCollection : Collection<GridColumn>
    {
        public GridColumn this[string fieldName] => this.FirstOrDefault(c => c.FieldName == fieldName);
    }

    public class GridOptionsView
    {
        internal Action Changed = () => { };
        private bool _columnAutoWidth = true;
        private NewItemRowPosition _newItemRowPosition;

        /// <summary>
        /// Stored but has no effect in this stub; in DevExpress it shows or hides the group panel
        /// above the grid and defaults to true.
        /// </summary>
        public bool ShowGroupPanel { get; set; }

        public bool ColumnAutoWidth
        {
            get { return _columnAutoWidth; }
            set { _columnAutoWidth = value; Changed(); }
        }

        public NewItemRowPosition NewItemRowPosition
        {
            get { return _newItemRowPosition; }
            set { _newItemRowPosition = value; Changed(); }
        }
    }

    public class GridOptionsBehavior
    {
        internal Action Changed = () => { };
        private bool _readOnly;
        private bool _editable = true;

        public bool ReadOnly
        {
            get { return _readOnly; }
            set { _readOnly = value; Changed(); }
        }

        public bool Editable
        {
            get { return _editable; }
            set { _editable = value; Changed(); }
        }
    }

    public class GridView
    {
        public GridColumnCollection Columns { get; } = new GridColumnCollection();
        public GridOptionsView OptionsView { get; } = new GridOptionsView();
        public GridOptionsBehavior OptionsBehavior { get; } = new GridOptionsBehavior();
    }
}

namespace DevExpress.XtraGrid
{
    public class GridControl : Control
    {
        private readonly DataGridView _grid = new NewItemRowGrid { Dock = DockStyle.Fill, AutoGenerateColumns = false, EditMode = DataGridViewEditMode.EditOnEnter };
        private GridView _view = new GridView();
        private object _dataSource;
        private TextEdit _editor;

        public GridControl()
        {
            Controls.Add(_grid);
            _grid.CellBeginEdit += (s, e) =>
            {
                if (ColumnEdit(e.ColumnIndex) == null)
                    return;
                e.Cancel = true;
                ShowEditor(e.RowIndex, e.ColumnIndex);
            };
            _grid.Scroll += (s, e) => CloseEditor();
            _grid.EditingControlShowing += (s, e) =>
            {
                e.Control.TextChanged -= CommitCell;
                e.Control.TextChanged += CommitCell;
            };
        }

        /// <summary>
        /// Has no effect in this stub, unlike DevExpress, which shows a record navigator under the
        /// grid when this is true.
        /// </summary>
        public bool UseEmbeddedNavigator { get; set; }

        public GridView MainView
        {
            get { return _view; }
            set
            {
                _view = value;
                value.OptionsView.Changed = value.OptionsBehavior.Changed = ApplyOptions;
                Bind();
            }
        }

        public object DataSource
        {
            get { return _dataSource; }
            set
            {
                _dataSource = value;
                Bind();
            }
        }

        private void Bind()
        {
            CloseEditor();
            _grid.DataSource = null;
            _grid.Columns.Clear();
            foreach (var column in _view.Columns.Where(c => c.VisibleIndex >= 0).OrderBy(c => c.VisibleIndex))
                _grid.Columns.Add(new DataGridViewTextBoxColumn { Name = column.FieldName, DataPropertyName = column.FieldName, HeaderText = column.Caption, Width = column.Width, Tag = column });
            _grid.DataSource = _dataSource;
            ApplyOptions();
        }

        private void ApplyOptions()
        {
            _grid.ReadOnly = _view.OptionsBehavior.ReadOnly || !_view.OptionsBehavior.Editable;
            _grid.AllowUserToAddRows = !_grid.ReadOnly && _view.OptionsView.NewItemRowPosition == NewItemRowPosition.Bottom;
            _grid.AutoSizeColumnsMode = _view.OptionsView.ColumnAutoWidth ? DataGridViewAutoSizeColumnsMode.Fill : DataGridViewAutoSizeColumnsMode.None;
        }

        private RepositoryItem ColumnEdit(int column) => column < 0 ? null : ((GridColumn)_grid.Columns[column].Tag).ColumnEdit;

        /// <summary>Puts the column's editor over the cell; what is typed or chosen there goes into the row.</summary>
        private void ShowEditor(int row, int column)
        {
            if (_grid.ReadOnly || _grid.Rows[row].IsNewRow)
                return;
            CloseEditor();
            // Only a DataTable or DataView source works here, since the bound item is cast to
            // DataRowView; DevExpress also edits lists of objects.
            DataRow dataRow = ((DataRowView)_grid.Rows[row].DataBoundItem).Row;
            string field = _grid.Columns[column].DataPropertyName;
            var editor = ColumnEdit(column).CreateEditor();
            editor.Text = dataRow[field].ToString();
            editor.TextChanged += (s, e) => dataRow[field] = editor.Text;
            editor.Bounds = _grid.GetCellDisplayRectangle(column, row, false);
            editor.Leave += (s, e) => BeginInvoke((Action)(() =>
            {
                if (_editor == editor)
                    CloseEditor();
            }));
            _grid.Controls.Add(editor);
            _editor = editor;
            editor.Focus();
        }

        private void CommitCell(object sender, EventArgs e)
        {
            if (_grid.IsCurrentCellInEditMode)
                _grid.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }

        private void CloseEditor()
        {
            if (_editor != null)
                _grid.Controls.Remove(_editor);
            _editor = null;
        }

        /// <summary>
        /// Entering the new-item row adds one empty row to the table and moves the current cell into it.
        /// Mono's own handling starts a pending row twice, storing the first one empty and keeping what
        /// is typed in the second one outside the table.
        /// </summary>
        private class NewItemRowGrid : DataGridView
        {
            protected override void OnUserAddedRow(DataGridViewRowEventArgs e)
            {
                int column = CurrentCellAddress.X;
                DataTable table = (DataTable)DataSource;
                AllowUserToAddRows = false;
                table.Rows.Add(table.NewRow());
                AllowUserToAddRows = true;
                CurrentCell = this[column, NewRowIndex - 1];
            }
        }
    }
}
