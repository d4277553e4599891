/// <summary>
/// Shows a dialog with one button row per item in sorted order and closes with OK once a row is
/// clicked. The constructor sizes the window from the row count, OnCellClick records the clicked
/// cell's text, and the caller reads it back with GetSelected after the dialog returns.
/// </summary>
internal sealed class ItemPickerForm : global::System.Windows.Forms.Form
{
    private string selected = string.Empty;

    private global::System.ComponentModel.IContainer components;

    private global::System.Windows.Forms.DataGridView grid;

    private global::System.Windows.Forms.DataGridViewButtonColumn buttonColumn;

    public ItemPickerForm(global::System.Collections.Generic.List<string> items)
    {
        InitializeComponent();
        grid.ColumnHeadersHeight = 46;
        grid.RowTemplate.Height = 46;
        // Sort works on the caller's list in place, so the caller's order changes too.
        items.Sort();
        foreach (string item in items)
        {
            grid.Rows.Add(new object[1] { item });
        }

        // The rows and the header slot each take 46 pixels, and past five items the height is
        // capped at 276; for example, three items give 184 and eight give 276.
        int height = (items.Count + 1) * 46;
        if (items.Count > 5)
        {
            height = 276;
        }

        Size = new global::System.Drawing.Size(grid.Width, height);
        StartPosition = global::System.Windows.Forms.FormStartPosition.CenterParent;
    }

    public string GetSelected()
    {
        return selected;
    }

    private void OnCellClick(object sender, global::System.Windows.Forms.DataGridViewCellEventArgs e)
    {
        try
        {
            if (base.Visible && e.RowIndex >= 0)
            {
                selected = ((global::System.Windows.Forms.DataGridView)sender)[e.ColumnIndex, e.RowIndex].Value.ToString();
            }

            if (!string.IsNullOrEmpty(selected))
            {
                base.DialogResult = global::System.Windows.Forms.DialogResult.OK;
            }
        }
        catch
        {
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }

        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        global::System.Windows.Forms.DataGridViewCellStyle headerStyle = new global::System.Windows.Forms.DataGridViewCellStyle();
        global::System.Windows.Forms.DataGridViewCellStyle rowsStyle = new global::System.Windows.Forms.DataGridViewCellStyle();
        global::System.Windows.Forms.DataGridViewCellStyle buttonStyle = new global::System.Windows.Forms.DataGridViewCellStyle();
        global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(ItemPickerForm));
        grid = new global::System.Windows.Forms.DataGridView();
        buttonColumn = new global::System.Windows.Forms.DataGridViewButtonColumn();
        ((global::System.ComponentModel.ISupportInitialize)grid).BeginInit();
        SuspendLayout();
        grid.AllowUserToAddRows = false;
        grid.AllowUserToDeleteRows = false;
        grid.AllowUserToResizeColumns = false;
        grid.AllowUserToResizeRows = false;
        grid.AutoSizeColumnsMode = global::System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
        grid.BackgroundColor = global::System.Drawing.Color.White;
        headerStyle.Alignment = global::System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
        headerStyle.BackColor = global::System.Drawing.SystemColors.Control;
        headerStyle.Font = new global::System.Drawing.Font(StringLookup.GetString(-1377276823), 12f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, 0);
        headerStyle.ForeColor = global::System.Drawing.SystemColors.WindowText;
        headerStyle.SelectionBackColor = global::System.Drawing.SystemColors.Highlight;
        headerStyle.SelectionForeColor = global::System.Drawing.SystemColors.HighlightText;
        headerStyle.WrapMode = global::System.Windows.Forms.DataGridViewTriState.True;
        grid.ColumnHeadersDefaultCellStyle = headerStyle;
        grid.ColumnHeadersVisible = false;
        grid.Columns.AddRange(buttonColumn);
        resources.ApplyResources(grid, StringLookup.GetString(-1377276774));
        grid.MultiSelect = false;
        grid.Name = StringLookup.GetString(-1377276774);
        grid.ReadOnly = true;
        grid.RowHeadersVisible = false;
        rowsStyle.Alignment = global::System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
        grid.RowsDefaultCellStyle = rowsStyle;
        grid.RowTemplate.Resizable = global::System.Windows.Forms.DataGridViewTriState.False;
        grid.CellClick += OnCellClick;
        buttonColumn.AutoSizeMode = global::System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
        buttonStyle.Alignment = global::System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
        buttonStyle.BackColor = global::System.Drawing.Color.White;
        buttonStyle.Font = new global::System.Drawing.Font(StringLookup.GetString(-1377276823), 14.25f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, 0);
        buttonStyle.ForeColor = global::System.Drawing.Color.DodgerBlue;
        buttonStyle.SelectionBackColor = global::System.Drawing.Color.DodgerBlue;
        buttonStyle.SelectionForeColor = global::System.Drawing.Color.White;
        buttonColumn.DefaultCellStyle = buttonStyle;
        buttonColumn.FlatStyle = global::System.Windows.Forms.FlatStyle.Flat;
        resources.ApplyResources(buttonColumn, StringLookup.GetString(-1377276748));
        buttonColumn.Name = StringLookup.GetString(-1377276748);
        buttonColumn.ReadOnly = true;
        buttonColumn.Resizable = global::System.Windows.Forms.DataGridViewTriState.False;
        buttonColumn.Text = string.Empty;
        resources.ApplyResources(this, StringLookup.GetString(-1377276878));
        base.ControlBox = false;
        Controls.Add(grid);
        FormBorderStyle = global::System.Windows.Forms.FormBorderStyle.FixedToolWindow;
        MaximizeBox = false;
        MinimizeBox = false;
        base.Name = StringLookup.GetString(-1377276763);
        ShowInTaskbar = false;
        ((global::System.ComponentModel.ISupportInitialize)grid).EndInit();
        ResumeLayout(false);
    }
}
