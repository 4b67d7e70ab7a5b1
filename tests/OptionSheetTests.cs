/*
 * Runs the option sheet end to end through the same PropertyDescriptor calls a PropertyGrid makes.
 * Each test builds a fresh sheet from OptionsSettings.GetToolOptions, sets or reads options, and
 * then checks the KingshopAutoSync.ini profile and the configuration files directly. The
 * constructor and Dispose delete the profile, so every test starts with each profile key reading
 * as empty. Tests that open modal windows go through Answer, which polls the open forms from a
 * timer and acts on the window once its modal loop is running.
 */
using CommonExtend;
using Kingshop.Entity;
using KingshopAutoSync;
using System;
using System.ComponentModel;
using System.Configuration;
using System.Drawing.Design;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Torvoza.Kingshop.Commons;
using Xunit;

// The tests share the profile and the configuration files.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace KingshopAutoSync.Tests
{
    public class OptionSheetTests : IDisposable
    {
        /// <summary>
        /// The same path ProfilePath builds for the profile name KingshopAutoSync, so deleting it
        /// resets every value the sheet keeps in the profile.
        /// </summary>
        private static readonly string Profile = GlobalStaticVariable.RootPath + "KingshopAutoSync.ini";

        public OptionSheetTests()
        {
            // File.Delete does not throw when the file is absent, so this also works for the first
            // test.
            File.Delete(Profile);
        }

        public void Dispose()
        {
            File.Delete(Profile);
        }

        private static PropertyDescriptorCollection Sheet()
        {
            // A new option set is built on each call, so gated options match the profile as it is
            // now; a descriptor taken earlier still reads and writes the profile live through its
            // get and set.
            return TypeDescriptor.GetProperties(new OptionsSettings().GetToolOptions());
        }

        private static string Read(string section, string key)
        {
            return Utils.ReadFromPrivateProfile("KingshopAutoSync", section, key);
        }

        private static void Write(string section, string key, string value)
        {
            Utils.WriteToPrivateProfile("KingshopAutoSync", section, key, value);
        }

        /// <summary>
        /// Runs show, which opens a modal window, and hands that window to answer once it is open.
        /// </summary>
        private static void Answer<T>(Action show, Action<T> answer) where T : Form
        {
            // A Windows Forms timer ticks through the message loop, so Tick can only run once show
            // has entered the modal window's loop; it polls every 200 ms.
            Timer timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                // LastOrDefault takes the most recently opened form of type T; while none is open
                // the tick returns and polling goes on.
                T form = Application.OpenForms.OfType<T>().LastOrDefault();
                if (form == null) return;
                // Stopped before answer, so a later tick cannot answer the same window a second
                // time while it closes.
                timer.Stop();
                answer(form);
            };
            timer.Start();
            show();
            // show returns only after the modal window has closed, so the timer can be released
            // here.
            timer.Dispose();
        }

        [Fact]
        public void MainWindowsShowTheOptionSheet()
        {
            // Both windows must carry the same sheet, whose first property is the version.
            foreach (Form window in new Form[] { new FMainForm(), new NewFMainForm() })
            {
                PropertyGrid grid = window.Controls.OfType<PropertyGrid>().Single();
                LSPropOptions options = Assert.IsType<LSPropOptions>(grid.SelectedObject);
                Assert.Equal("版本", TypeDescriptor.GetProperties(options)[0].Name);
                window.Dispose();
            }
        }

        [Fact]
        public void StartHoldsTheSingleInstanceNameWhileTheWindowIsOpen()
        {
            bool createNew = true;
            // The mutex is probed from inside answer, while the entry point is still blocked in
            // its window's message loop.
            Answer<FMainForm>(() => typeof(FMainForm).Assembly.EntryPoint.Invoke(null, null), window =>
            {
                // Collecting first makes the check fail if the name is held only by an object that
                // a collection could finalize.
                GC.Collect();
                GC.WaitForPendingFinalizers();
                // createNew comes back false when a mutex of that name already exists, which is
                // what the assertion expects.
                new System.Threading.Mutex(false, GlobalStaticVariable.ProcessName, out createNew).Dispose();
                window.Close();
            });

            Assert.False(createNew);
        }

        [Fact]
        public void SheetHoldsGroupsInCallOrderWithReadOnlyVersion()
        {
            PropertyDescriptorCollection sheet = Sheet();
            string[] names = sheet.Cast<PropertyDescriptor>().Select(p => p.Name).ToArray();

            // Options keep the order they were added in: version first, then the two intervals,
            // with 自动下载线上货品 last.
            Assert.Equal(new[] { "版本", "自动配货执行间隔(分)", "自动退货执行间隔(小时)" }, names.Take(3));
            Assert.Equal("自动下载线上货品", names.Last());
            // Distinct keeps first-seen order, so this also checks the order of the groups.
            Assert.Equal(new[] { "通用", "通用URL", "功能", "唯品会" }, sheet.Cast<PropertyDescriptor>().Select(p => p.Category).Distinct());
            Assert.Equal("工具版本", sheet["版本"].Description);
            Assert.True(sheet["版本"].IsReadOnly);
            Assert.False(sheet["自动退货"].IsReadOnly);
            Assert.Equal(typeof(bool), sheet["自动退货"].PropertyType);
            // The execution-mode option offers six standard values through its converter.
            Assert.Equal(6, sheet["执行方式"].Converter.GetStandardValues().Count);
            Assert.Equal("SelectDataSource", sheet["丽晶数据库"].GetEditor(typeof(UITypeEditor)).GetType().Name);
        }

        [Fact]
        public void EditedOptionsLandInTheProfileAndReadBack()
        {
            // The write goes straight to the profile through set, so nothing has to be saved
            // afterwards.
            Sheet()["服务名称"].SetValue(null, "KsSync");
            Sheet()["自动配货执行间隔(分)"].SetValue(null, 30);

            string text = File.ReadAllText(Profile);
            Assert.Contains("[KingshopAutoSyncService]", text);
            // These assertions check the key = value layout the INI writer produces.
            Assert.Contains("ServiceName = KsSync", text);
            Assert.Contains("[Time]", text);
            Assert.Contains("AutoPostApartMinute = 30", text);
            PropertyDescriptorCollection sheet = Sheet();
            Assert.Equal("KsSync", sheet["服务名称"].GetValue(null));
            // The interval reads back as an int, not as the stored text.
            Assert.Equal(30, sheet["自动配货执行间隔(分)"].GetValue(null));
        }

        [Fact]
        public void ValueOutOfRangeIsDropped()
        {
            PropertyDescriptor interval = Sheet()["自动配货执行间隔(分)"];
            // 1439 is accepted and 1440 is not; the rejected value leaves 1439 in place.
            interval.SetValue(null, 1439);
            interval.SetValue(null, 1440);

            Assert.Equal(1439, interval.GetValue(null));
        }

        [Fact]
        public void CleanupHourIsClampedAndDefaultsToTwo()
        {
            PropertyDescriptor hour = Sheet()["自动清理X天之前的库存同步日志的时间点"];
            Assert.Equal(2, hour.GetValue(null));

            // 30 is stored as 23 and -5 as -1, so the hour is clamped to the range -1 through 23;
            // before any write it reads 2.
            hour.SetValue(null, 30);
            Assert.Equal("23", Read("KingshopAutoSyncService", "ClearOldStockLogExecTime"));
            hour.SetValue(null, -5);
            Assert.Equal("-1", Read("KingshopAutoSyncService", "ClearOldStockLogExecTime"));
        }

        [Fact]
        public void GatedOptionsShowOnceTheirSwitchIsOn()
        {
            // While their switches are off, the gated options are absent from the sheet.
            Assert.Null(Sheet()["同步库存线程数量"]);
            Assert.Null(Sheet()["自动拆分关闭无条码货品订单"]);

            // One switch is written as "1" and the other as "true", so both stored forms are
            // covered.
            Write("KingshopAutoSyncService", "EnableMultiThreaded", "1");
            Write("KingshopAutoSyncService", "EnableAutoSplitNoBarCodeRetailOrderByStandard", "true");
            PropertyDescriptorCollection sheet = Sheet();

            Assert.NotNull(sheet["订单下载线程数量"]);
            Assert.NotNull(sheet["自动拆分关闭无条码货品订单的电商渠道"]);
        }

        [Fact]
        public void ThreadCountOverHundredShowsItsMessageAndWritesNothing()
        {
            Write("KingshopAutoSyncService", "EnableMultiThreaded", "1");
            PropertyDescriptor threads = Sheet()["同步库存线程数量"];
            string shown = null;

            // A thread count of 101 makes set throw; PropOption.SetValue catches the exception and
            // shows its message in a modal box, which answer reads through the box's private field
            // msgbox_text before closing it.
            Answer<Form>(() => threads.SetValue(null, 101), box =>
            {
                shown = (string)box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(box);
                box.Close();
            });

            Assert.Equal("线程数设置过多，可能会导致未知错误。", shown);
            // The failed set wrote nothing, so the key still reads empty, and the limit of 100
            // itself is still accepted.
            Assert.Equal("", Read("KingshopAutoSyncService", "StockSyncThreadQuantity"));
            threads.SetValue(null, 100);
            Assert.Equal(100, threads.GetValue(null));
        }

        [Fact]
        public void ExecutionModeIsStoredAsItsNumber()
        {
            PropertyDescriptor mode = Sheet()["执行方式"];
            // 仅同步库存 is stored as "2", and a stored 9 reads back as 不做任何操作.
            mode.SetValue(null, EExecutionMode.仅同步库存);
            Assert.Equal("2", Read("KingshopAutoSyncService", "ExecutionMode"));
            Assert.Equal(EExecutionMode.仅同步库存, mode.GetValue(null));

            Write("KingshopAutoSyncService", "ExecutionMode", "9");
            Assert.Equal(EExecutionMode.不做任何操作, mode.GetValue(null));
        }

        [Fact]
        public void AutoDownloadOnlineGoodsIsSeededFromExecutionMode()
        {
            PropertyDescriptor goods = Sheet()["自动下载线上货品"];
            // While AutoDownloadOnlineGoods is empty, its value follows ExecutionMode: 仅下载订单 gives
            // false and leaves the key empty, while 同步库存并下载订单 gives true and writes "1" on that
            // read.
            Write("KingshopAutoSyncService", "ExecutionMode", ((int)EExecutionMode.仅下载订单).ToString());
            Assert.Equal(false, goods.GetValue(null));
            Assert.Equal("", Read("KingshopAutoSyncService", "AutoDownloadOnlineGoods"));

            Write("KingshopAutoSyncService", "ExecutionMode", ((int)EExecutionMode.同步库存并下载订单).ToString());
            Assert.Equal(true, goods.GetValue(null));
            Assert.Equal("1", Read("KingshopAutoSyncService", "AutoDownloadOnlineGoods"));

            // Once the key holds a value, that value is read rather than one derived from
            // ExecutionMode.
            goods.SetValue(null, false);
            Assert.Equal(false, goods.GetValue(null));
        }

        [Fact]
        public void SectionAndKeyOptionsReadAndWriteTheirKey()
        {
            PropertyDescriptorCollection sheet = Sheet();
            // Bool options are stored as "1" or "0", and text options exactly as given.
            sheet["自动全量同步库存"].SetValue(null, true);
            sheet["自动全量同步库存时间点"].SetValue(null, "00:30:00");

            Assert.Equal("1", Read("KingshopAutoSyncService", "IsOpenAutoFullUploadStock"));
            Assert.Equal("00:30:00", Read("KingshopAutoSyncService", "AutoFullUploadStockTime"));
            Assert.Equal(true, sheet["自动全量同步库存"].GetValue(null));
            sheet["自动全量同步库存"].SetValue(null, false);
            Assert.Equal("0", Read("KingshopAutoSyncService", "IsOpenAutoFullUploadStock"));
        }

        [Fact]
        public void PluginIsCreatedWhenPresentAndSkippedWhenAbsent()
        {
            object instance = null;
            MethodInfo method = null;
            // Type.GetType with throwOnError false returns null for an assembly that cannot be
            // found, so this gives false rather than an exception.
            Assert.False(BusinessCommon.CreatePluginInstance("Absent.OptionsSettings,Absent.Plugin", "CreatePluginOptions", ref instance, ref method));

            // Plugin below is named by its assembly-qualified name, created, and its
            // CreatePluginOptions is invoked on an empty set.
            Assert.True(BusinessCommon.CreatePluginInstance(typeof(Plugin).AssemblyQualifiedName, "CreatePluginOptions", ref instance, ref method));
            LSPropOptions options = new LSPropOptions();
            method.Invoke(instance, new object[] { options });
            Assert.Equal("插件", TypeDescriptor.GetProperties(options)[0].Name);
        }

        [Fact]
        public void ConnectionSetThroughTheSheetIsWrittenToAllFivePlaces()
        {
            // Deleting the service's configuration first shows that SetValue creates it, and the
            // GUID in the server name makes every match come from this run.
            string service = GlobalStaticVariable.RootPath + "KingshopAutoSyncService.exe";
            File.Delete(service + ".config");
            string connection = "Data Source=server" + Guid.NewGuid().ToString("N") + ";Initial Catalog=db1";

            Sheet()["丽晶数据库"].SetValue(null, connection);

            Assert.Equal(connection, Read("ConnectionString", "ConnectionString"));
            // Both configurations must hold the string under both names; together with the
            // profile, that makes five places.
            foreach (string config in new[] { AppDomain.CurrentDomain.SetupInformation.ConfigurationFile, service + ".config" })
            {
                ConnectionStringsSection connections = ConfigurationManager.OpenMappedExeConfiguration(new ExeConfigurationFileMap { ExeConfigFilename = config }, ConfigurationUserLevel.None).ConnectionStrings;
                Assert.Equal(connection, connections.ConnectionStrings["Connection String"].ConnectionString);
                Assert.Equal(connection, connections.ConnectionStrings["PtConnectionString"].ConnectionString);
            }
            Assert.Equal(connection, Sheet()["丽晶数据库"].GetValue(null));
        }

        [Fact]
        public void ConnectionDialogEditsTheCurrentConnection()
        {
            // This is the editor the grid opens from the "…" button, and EditorService takes the
            // grid's part.
            UITypeEditor editor = (UITypeEditor)Sheet()["丽晶数据库"].GetEditor(typeof(UITypeEditor));
            const string old = "Data Source=old;Initial Catalog=db1";
            string prefilled = null;

            object edited = null;
            // The dialog opens prefilled with old; its first two rows are the server and the
            // database, so changing them and pressing OK composes the new string.
            Answer<Microsoft.Data.ConnectionUI.DataConnectionDialog>(() => edited = editor.EditValue(new EditorService(), old), dialog =>
            {
                prefilled = dialog.ConnectionString;
                DataGridView parts = dialog.Controls.OfType<DataGridView>().Single();
                parts.Rows[0].Cells[1].Value = "new";
                parts.Rows[1].Cells[1].Value = "db2";
                // Setting DialogResult on a modal form closes it and ends ShowDialog with that
                // result.
                dialog.DialogResult = DialogResult.OK;
            });
            object cancelled = null;
            // Cancel gives back the value passed in, unchanged.
            Answer<Microsoft.Data.ConnectionUI.DataConnectionDialog>(() => cancelled = editor.EditValue(new EditorService(), old), dialog => dialog.DialogResult = DialogResult.Cancel);

            Assert.Equal(old, prefilled);
            Assert.Equal("Data Source=new;Initial Catalog=db2", edited);
            Assert.Equal(old, cancelled);
        }

        /// <summary>
        /// What the property grid hands the "…" editor.
        /// </summary>
        private class EditorService : IServiceProvider, IWindowsFormsEditorService
        {
            /// <summary>
            /// Returns itself for any requested service, so the editor finds
            /// IWindowsFormsEditorService here.
            /// </summary>
            public object GetService(Type serviceType) => this;

            public void CloseDropDown() { }

            public void DropDownControl(Control control) { }

            /// <summary>
            /// Shows the editor's dialog modally, with no owner window.
            /// </summary>
            public DialogResult ShowDialog(Form dialog) => dialog.ShowDialog();
        }
    }

    /// <summary>
    /// A plugin that adds one option.
    /// </summary>
    public class Plugin
    {
        public void CreatePluginOptions(LSPropOptions options)
        {
            // Only get is given; the option is added with no set.
            BusinessCommon.AddPropOptions(options, "通用", "插件", "", typeof(string), new Torvoza.ApiBusiness.OptionsValue { get = () => "" });
        }
    }
}
