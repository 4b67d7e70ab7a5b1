namespace KingshopAutoSync
{
    /// <summary>
    /// The new main window, opened when IsNewFMainForm is true; it shows the same option sheet.
    /// </summary>
    public class NewFMainForm : FMainForm
    {
    }
}
