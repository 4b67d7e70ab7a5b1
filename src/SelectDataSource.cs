/*
 * Provides a property-grid editor for choosing a SQL Server connection string in a modal
 * connection dialog. GetEditStyle makes the designer open a modal editor. EditValue then shows the
 * dialog with the current value and returns the edited string only when the user confirms.
 */
using Microsoft.Data.ConnectionUI;
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace KingshopAutoSync
{
    /// <summary>
    /// 通过对话框选择数据库连接
    /// </summary>
    internal class SelectDataSource : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            try
            {
                // Without an editor service no dialog is shown, and the original value is
                // returned.
                IWindowsFormsEditorService wfes = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                if (wfes != null)
                {
                    using (DataConnectionDialog dialog = new DataConnectionDialog())
                    {
                        //添加SqlServer数据源
                        dialog.DataSources.Add(DataSource.SqlDataSource);

                        //设置需要显示的数据源
                        dialog.SelectedDataSource = DataSource.SqlDataSource;
                        dialog.SelectedDataProvider = DataProvider.SqlDataProvider;

                        // Seeds the dialog with the current connection string so the user edits it
                        // rather than retyping it.
                        if (value != null) dialog.ConnectionString = value.ToString();

                        if (DataConnectionDialog.Show(dialog, null) == DialogResult.OK)
                        {
                            return dialog.ConnectionString;
                        }

                        // Cancelling returns the previous value, leaving the property unchanged.
                        return value;
                    }
                }

                return value;
            }
            catch { }

            // Any exception raised while showing the dialog is swallowed, so the property keeps
            // its old value.
            return value;
        }
    }
}
