// Stand-in for Microsoft.Data.ConnectionUI, the SQL Server connection dialog library, which no
// registry serves: only the members that SelectDataSource calls. The dialog shows the parts of
// the connection string (server, database, login, password and the rest) one per row, lets
// the user change and add them, and OK gives back the composed string.
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;

namespace Microsoft.Data.ConnectionUI
{
    public class DataSource
    {
        public static readonly DataSource SqlDataSource = new DataSource();
    }

    public class DataProvider
    {
        public static readonly DataProvider SqlDataProvider = new DataProvider();
    }

    public class DataConnectionDialog : Form
    {
        private static readonly string[] MainKeys = { "Data Source", "Initial Catalog", "User ID", "Password" };

        private readonly DataGridView parts = new DataGridView { Dock = DockStyle.Fill, ColumnCount = 2, RowHeadersVisible = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill };

        public DataConnectionDialog()
        {
            Text = "连接属性";
            ClientSize = new System.Drawing.Size(480, 320);
            parts.Columns[0].HeaderText = "名称";
            parts.Columns[1].HeaderText = "值";
            Button ok = new Button { Text = "确定", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
            Button cancel = new Button { Text = "取消", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
            Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 30 };
            buttons.Controls.AddRange(new Control[] { ok, cancel });
            Controls.Add(parts);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
            ConnectionString = "";
        }

        public ICollection<DataSource> DataSources { get; } = new List<DataSource>();

        public DataSource SelectedDataSource { get; set; }

        public DataProvider SelectedDataProvider { get; set; }

        /// <summary>
        /// Set: one row per part, server, database, login and password first, then each other
        /// part given. Get: the string composed of the rows that hold a value.
        /// </summary>
        public string ConnectionString
        {
            get
            {
                SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder();
                foreach (DataGridViewRow row in parts.Rows)
                {
                    if (!row.IsNewRow && !string.IsNullOrEmpty(row.Cells[1].Value as string)) builder[(string)row.Cells[0].Value] = row.Cells[1].Value;
                }
                return builder.ConnectionString;
            }
            set
            {
                SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(value);
                parts.Rows.Clear();
                foreach (string key in MainKeys.Union(builder.Keys.Cast<string>().Where(builder.ShouldSerialize)))
                {
                    parts.Rows.Add(key, builder.ShouldSerialize(key) ? builder[key].ToString() : "");
                }
            }
        }

        public static DialogResult Show(DataConnectionDialog dialog, IWin32Window owner)
        {
            return dialog.ShowDialog(owner);
        }
    }
}
