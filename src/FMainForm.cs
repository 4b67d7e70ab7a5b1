using System.Drawing;
using System.Windows.Forms;

namespace KingshopAutoSync
{
    /// <summary>
    /// 主窗体: shows the option sheet, each option under its group in the order of GetToolOptions.
    /// </summary>
    public class FMainForm : Form
    {
        public FMainForm()
        {
            Text = "KingshopAutoSync";
            ClientSize = new Size(640, 720);
            Controls.Add(new PropertyGrid
            {
                Dock = DockStyle.Fill,
                PropertySort = PropertySort.Categorized,
                SelectedObject = new OptionsSettings().GetToolOptions()
            });
        }
    }
}
