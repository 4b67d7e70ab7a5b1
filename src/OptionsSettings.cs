/*
 * Exposes the sync tool's settings as editable options kept in a private profile store. Each field
 * is an OptionsValue that pairs two delegates: a get delegate reads one section/key through
 * Utils.ReadFromPrivateProfile, and a set delegate converts the incoming value and writes it back
 * through Utils.WriteToPrivateProfile. Nothing is cached, so every read sees the store's current
 * text. Flags are stored as "1" or "0" and numbers as decimal text, and several setters drop or
 * clamp values outside a range. GetToolOptions registers these fields into a fresh LSPropOptions,
 * each with a category, display name, description and type. It adds some entries only when profile
 * flags allow, then lets an optional plugin work on the same list.
 */
using Kingshop.Entity;
using System;
using System.Linq;
using System.Windows.Forms;
using CommonExtend;
using Torvoza.ApiBusiness;

namespace KingshopAutoSync
{
    /// <summary>
    /// The class holds no state beyond the delegate pairs, so separate instances read and write the
    /// same profile entries and see each other's changes at once. Most fields are private and reach
    /// callers only through GetToolOptions; the public ones can also be read or set directly.
    /// </summary>
    public class OptionsSettings
    {
        /// <summary>
        /// Read-only entry: it has no set delegate. It is also the only field registered with the
        /// extra true argument in GetToolOptions.
        /// </summary>
        private OptionsValue Version = new OptionsValue
        {
            get = () =>
            {
                return Utils.Version;
            }
        };

        private OptionsValue AutoPostApartMinute = new OptionsValue
        {
            get = () =>
            {
                // Interval in minutes, kept in the Time section like the other interval and hour
                // settings, while on/off flags live in the service section.
                return Utils.ReadFromPrivateProfile("KingshopAutoSync", "Time", "AutoPostApartMinute").ConvertToInt();
            },
            set = (Value) =>
            {
                int AutoPostApartMinute = Value.ConvertToInt();
                // Only 1 to 1439 is written. A value such as 0 or 1440 skips the write silently,
                // so the caller gets no error and the previously stored minute count stays in
                // place.
                if (AutoPostApartMinute >= 1 && AutoPostApartMinute < 1440)
                {
                    Utils.WriteToPrivateProfile("KingshopAutoSync", "Time", "AutoPostApartMinute", AutoPostApartMinute.ToString());
                }
            }
        };

        private OptionsValue AutoReturnApartHours = new OptionsValue
        {
            get = () =>
            {
                return Utils.ReadFromPrivateProfile("KingshopAutoSync", "Time", "AutoReturnApartHours").ConvertToInt();
            },
            set = (Value) =>
            {
                int AutoReturnApartHours = Value.ConvertToInt();
                // Valid range is 1 to 23 hours. A value of 24 or 0 leaves the stored value
                // unchanged, again without any error.
                if (AutoReturnApartHours >= 1 && AutoReturnApartHours < 24)
                {
                    Utils.WriteToPrivateProfile("KingshopAutoSync", "Time", "AutoReturnApartHours", AutoReturnApartHours.ToString());
                }
            }
        };

        private OptionsValue AutoAGApartMinute = new OptionsValue
        {
            get = () =>
            {
                return Utils.ReadFromPrivateProfile("KingshopAutoSync", "Time", "AutoAGApartMinute").ConvertToInt();
            },
            set = (Value) =>
            {
                int AutoAGApartMinute = Value.ConvertToInt();
                // Unlike the posting interval, 0 is accepted here, so the stored range is 0 to
                // 1439. Negative values and 1440 or more are ignored.
                if (AutoAGApartMinute >= 0 && AutoAGApartMinute < 1440)
                {
                    Utils.WriteToPrivateProfile("KingshopAutoSync", "Time", "AutoAGApartMinute", AutoAGApartMinute.ToString());
                }
            }
        };

        private OptionsValue AutoUpdateOnlineStatusMinute = new OptionsValue
        {
            get = () =>
            {
               return  Utils.ReadFromPrivateProfile("KingshopAutoSync", "Time", "AutoUpdateOnlineStatusMinute").ConvertToInt();

            },
            set = (Value) =>
            {
                int AutoUpdateOnlineStatusMinute = Value.ConvertToInt();
                // There is no range check here: whatever integer ConvertToInt produces, including
                // zero or a negative number, is written.
                Utils.WriteToPrivateProfile("KingshopAutoSync", "Time", "AutoUpdateOnlineStatusMinute", AutoUpdateOnlineStatusMinute.ToString());
            }
        };

        private OptionsValue FullLink = new OptionsValue
        {
            get = () =>
            {
                // Flag pattern shared by every boolean field: only the exact text "1" reads as
                // true. A missing key, blank text, "0" or "true" all read as false.
                return Utils.ReadFromPrivateProfile("KingshopAutoSync", "KingshopAutoSyncService", "FullLink") == "1";
            },
            set = (Value) =>
            {
                bool FullLink = Value.ConvertToBool();
                // Writing "1" or "0" rather than the bool's own text keeps the value in the form
                // the getter's exact comparison expects. A stored "True" would read back as false.
                Utils.WriteToPrivateProfile("KingshopAutoSync", "KingshopAutoSyncService", "FullLink", FullLink ? "1" : "0");
            }
        };

        private OptionsValue DownloadWaitSellerStockOutOrders = new OptionsValue
        {
            get = () =>
            {
                return Utils.ReadFromPrivateProfile("KingshopAutoSync", "KingshopAutoSyncService", "DownloadWaitSellerStockOutOrders") == "1";
            },
            set = (Value) =>
            {
                bool DownloadWaitSellerStockOutOrders = Value.ConvertToBool();
                Utils.WriteToPrivateProfile("KingshopAutoSync", "KingshopAutoSyncService", "DownloadWaitSellerStockOutOrders", DownloadWaitSellerStockOutOrders ? "1" : "0");
            }
        };

        private OptionsValue AutoReturn = new OptionsValue
        {
            get = () =>
            {
                return Utils.ReadFromPrivateProfile("KingshopAutoSync", "KingshopAutoSyncService", "AutoReturn") == "1";
            },
            set = (Value) =>
            {
                bool AutoReturn = Value.ConvertToBool();
                Utils.WriteToPrivateProfile("KingshopAutoSync", "KingshopAutoSyncService", "AutoReturn", AutoReturn ? "1" : "0");
            }
        };

        private OptionsValue AutoUpdateOnlineStatus = new OptionsValue
        {
            get = () =>
            {
                // This flag and the shop list below it are stored independently. Turning the flag
                // on does not check that the list holds anything, even though its registered
                // description asks for shop numbers.
                return Utils.ReadFromPrivateProfile("KingshopAutoSync", "KingshopAutoSyncService", "AutoUpdateOnlineStatus") == "1";
            },
            set = (Value) =>
            {
                bool AutoUpdateOnlineStatus = Value.ConvertToBool();
                Utils.WriteToPrivateProfile("KingshopAutoSync", "KingshopAutoSyncService", "AutoUpdateOnlineStatus", AutoUpdateOnlineStatus ? "1" : "0");
            }
        };

        private OptionsValue AutoUpdateOnlineStatusCustomerID = new OptionsValue
        {
            get = () =>
            {
                // Returned as raw text. The registered description asks for comma-separated shop
                // numbers, but no splitting or checking happens here.
                return Utils.ReadFromPrivateProfile("KingshopAutoSync", "KingshopAutoSyncService", "AutoUpdateOnlineStatusCustomerID");
            },
            set = (Value) =>
            {
                string AutoUpdateOnlineStatusCustomerID = Value.ConvertToString();
                Utils.WriteToPrivateProfile("KingshopAutoSync", "KingshopAutoSyncService", "AutoUpdateOnlineStatusCustomerID", AutoUpdateOnlineStatusCustomerID);
            }
        };

        private OptionsValue AutoExecVipUp = new OptionsValue
        {
            get = () =>
            {
                // The flag lives in the service section, while its hour interval below is kept in
                // the Time section.
                return Utils.ReadFromPrivateProfile("KingshopAutoSync", "KingshopAutoSyncService", "AutoExecVipUp") == "1";
            },
            set = (Value) =>
            {
                bool AutoExecVipUp = Value.ConvertToBool();
                Utils.WriteToPrivateProfile("KingshopAutoSync", "KingshopAutoSyncService", "AutoExecVipUp", AutoExecVipUp ? "1" : "0");
            }
        };

        private OptionsValue AutoExecVipUpHour = new OptionsValue
        {
            get = () =>
            {
                var config= Utils.ReadFromPrivateProfile("KingshopAutoSync", "Time", "AutoExecVipUpHour");
                // A blank or whitespace-only entry yields the default of 24; for example "" gives
                // 24 and "6" gives 6. The setter writes any integer, so an explicitly stored 0 or
                // negative value is returned as it is.
                return string.IsNullOrWhiteSpace(config) ? 24 : config.ConvertToInt();
            },
            set = (Value) =>
            {
                int AutoExecVipUpHour = Value.ConvertToInt();
                Utils.WriteToPrivateProfile("KingshopAutoSync", "Time", "AutoExecVipUpHour", AutoExecVipUpHour.ToString());
            }
        };

        private OptionsValue ConnectionString = new OptionsValue
        {
            get = () =>
            {
                // The getter does not read the profile. It asks GetConnectionByName for the entry
                // named "Connection String", whereas the setter also writes a profile key that no
                // getter in this class reads back.
                return Torvoza.Kingshop.Commons.Common.GetConnectionByName("Connection String");
            },
            set = (Value) =>
            {
                string ConnectionString = Value.ConvertToString();
                // The value is written to five places in turn. First comes the profile, then the
                // "Connection String" and "PtConnectionString" entries through the two-argument
                // SetConnectionByName. Last, both names are set again with a path built from
                // RootPath and the service executable's file name. Both names always receive the
                // same string.
                Utils.WriteToPrivateProfile("KingshopAutoSync", "ConnectionString", "ConnectionString", ConnectionString);
                Torvoza.Kingshop.Commons.Common.SetConnectionByName("Connection String", ConnectionString);
                Torvoza.Kingshop.Commons.Common.SetConnectionByName("PtConnectionString", ConnectionString);
                Torvoza.Kingshop.Commons.Common.SetConnectionByName("Connection String", ConnectionString, Torvoza.Kingshop.Commons.GlobalStaticVariable.RootPath + "KingshopAutoSyncService.exe");
                Torvoza.Kingshop.Commons.Common.SetConnectionByName("PtConnectionString", ConnectionString, Torvoza.Kingshop.Commons.GlobalStaticVariable.RootPath + "KingshopAutoSyncService.exe");
            }
        };

        private OptionsValue InstallServiceDisplayName = new OptionsValue
        {
            get = () =>
            {
                // Stored under the key "DisplayName", not the field's name, so anything else that
                // reads this setting must use that key.
                return Utils.ReadFromPrivateProfile("KingshopAutoSync", "KingshopAutoSyncService", "DisplayName");
            },
            set = (Value) =>
            {
                string InstallServiceDisplayName = Value.ConvertToString();
                Utils.WriteToPrivateProfile("KingshopAutoSync", "KingshopAutoSyncService", "DisplayName", InstallServiceDisplayName);
            }
        };

        private OptionsValue InstallServiceName = new OptionsValue
        {
            get = () =>
            {
                // Stored under the key "ServiceName", which also differs from the field name.
                return Utils.ReadFromPrivateProfile("KingshopAutoSync", "KingshopAutoSyncService", "ServiceName");
            },
            set = (Value) =>
            {
                string InstallServiceName = Value.ConvertToString();
                Utils.WriteToPrivateProfile("KingshopAutoSync", "KingshopAutoSyncService", "ServiceName", InstallServiceName);
            }
        };

        private OptionsValue Barcodes = new OptionsValue
        {
            get = () =>
            {
                // Stored and returned as raw comma-separated text. Splitting it into single
                // barcodes is not done here.
                return Utils.ReadFromPrivateProfile("KingshopAutoSync", "KingshopAutoSyncService", "Barcodes");
            },
            set = (Value) =>
            {
                string Barcodes = Value.ConvertToString();
                Utils.WriteToPrivateProfile("KingshopAutoSync", "KingshopAutoSyncService", "Barcodes", Barcodes);
            }
        };

        private OptionsValue RDSUrl = new OptionsValue
        {
            get = () =>
            {
                // Kept in the URL section under the key "RDS", while the two other URL fields use
                // their own field names as keys.
                return Utils.ReadFromPrivateProfile("KingshopAutoSync", "URL", "RDS");
            },
            set = (Value) =>
            {
                string RDSUrl = Value.ConvertToString();
                Utils.WriteToPrivateProfile("KingshopAutoSync", "URL", "RDS", RDSUrl);
            }
        };

        private OptionsValue AliRDSUrl = new OptionsValue
        {
            get = () =>
            {
                return Utils.ReadFromPrivateProfile("KingshopAutoSync", "URL", "AliRDSUrl");
            },
            set = (Value) =>
            {
                string AliRDSUrl = Value.ConvertToString();
                Utils.WriteToPrivateProfile("KingshopAutoSync", "URL", "AliRDSUrl", AliRDSUrl);
            }
        };

        private OptionsValue JCloudServiceUrl = new OptionsValue
        {
            get = () =>
            {
                return Utils.ReadFromPrivateProfile("KingshopAutoSync", "URL", "JCloudServiceUrl");
            },
            set = (Value) =>
            {
                string JCloudServiceUrl = Value.ConvertToString();
                Utils.WriteToPrivateProfile("KingshopAutoSync", "URL", "JCloudServiceUrl", JCloudServiceUrl);
            }
        };

        private OptionsValue ExecutionMode = new OptionsValue
        {
            get = () =>
            {
                int modeValue;
                string ExecutionMode = Utils.ReadFromPrivateProfile("KingshopAutoSync", "KingshopAutoSyncService", "ExecutionMode");
                // A failed parse leaves modeValue at 0. Both that and any number outside the enum
                // fall back to 不做任何操作, so a corrupt profile value never reaches callers as an
                // undefined enum member.
                int.TryParse(ExecutionMode, out modeValue);
                if (Enum.IsDefined(typeof(EExecutionMode), modeValue))
                {
                    return (EExecutionMode)modeValue;
                }
                else
                {
                    return EExecutionMode.不做任何操作;
                }
            },
            set = (Value) =>
            {
                // The enum is stored as its integer text; for example, a member with value 2 is
                // written as "2". This is the form the getter's int.TryParse reads back.
                Utils.WriteToPrivateProfile("KingshopAutoSync", "KingshopAutoSyncService", "ExecutionMode", ((int)Value).ToString());
            }
        };

        private OptionsValue KSCustomerIDs = new OptionsValue
        {
            get = () =>
            {
                // Comma-separated shop numbers are stored unparsed. The getter returns them
                // unchanged, blank included.
                return Utils.ReadFromPrivateProfile("KingshopAutoSync", "KingshopAutoSyncService", "KSCustomerIDs");
            },
            set = (Value) =>
            {
                string KSCustomerIDs = Value.ConvertToString();
                Utils.WriteToPrivateProfile("KingshopAutoSync", "KingshopAutoSyncService", "KSCustomerIDs", KSCustomerIDs);
            }
        };

        private OptionsValue SyncKSCustomerIDs = new OptionsValue
        {
            get = () =>
            {
                return Utils.ReadFromPrivateProfile("KingshopAutoSync", "KingshopAutoSyncService", "SyncKSCustomerIDs");
            },
            set = (Value) =>
            {
                string SyncKSCustomerIDs = Value.ConvertToString();
                Utils.WriteToPrivateProfile("KingshopAutoSync", "KingshopAutoSyncService", "SyncKSCustomerIDs", SyncKSCustomerIDs);
            }
        };

        private OptionsValue ClearOldStockLogDays = new OptionsValue
        {
            get = () =>
            {
                // Day count with no range check in the setter; any integer is stored.
                return Utils.ReadFromPrivateProfile("KingshopAutoSync", "KingshopAutoSyncService", "ClearOldStockLogDays").ConvertToInt();
            },
            set = (Value) =>
            {
                int ClearOldStockLogDays = Value.ConvertToInt();
                Utils.WriteToPrivateProfile("KingshopAutoSync", "KingshopAutoSyncService", "ClearOldStockLogDays", ClearOldStockLogDays.ToString());
            }
        };

        private OptionsValue ClearOldStockLogExecTime = new OptionsValue
        {
            get = () =>
            {
                var eTime = Utils.ReadFromPrivateProfile("KingshopAutoSync", "KingshopAutoSyncService", "ClearOldStockLogExecTime");
                // A blank entry defaults to "2" before conversion, so an unset key reads as 2
                // while a stored value is returned as it is.
                return (string.IsNullOrWhiteSpace(eTime) ? "2" : eTime).ConvertToInt();
            },
            set = (Value) =>
            {
                var eTime = Value.ConvertToInt();
                // Unlike the interval setters, which drop bad input, this one clamps into -1..23
                // and always writes. For example, 30 is stored as 23, -5 as -1, and 7 stays 7.
                // This matches the -1~23 range given in its registered description.
                if (eTime > 23) eTime = 23;
                if (eTime < -1) eTime = -1;
                Utils.WriteToPrivateProfile("KingshopAutoSync", "KingshopAutoSyncService", "ClearOldStockLogExecTime", eTime.ToString());
            }
        };

        private OptionsValue OXOOutStockApartHours = new OptionsValue
        {
            get = () =>
            {
                return Utils.ReadFromPrivateProfile("KingshopAutoSync", "Time", "OXOOutStockApartHours").ConvertToInt();
            },
            set = (Value) =>
            {
                int OXOOutStockApartHours = Value.ConvertToInt();
                // Accepts 1 to 23; any other value leaves the stored hours untouched without an
                // error.
                if (OXOOutStockApartHours >= 1 && OXOOutStockApartHours < 24)
                {
                    Utils.WriteToPrivateProfile("KingshopAutoSync", "Time", "OXOOutStockApartHours", OXOOutStockApartHours.ToString());
                }
            }
        };

        private OptionsValue OXOOutStockSpanHours = new OptionsValue
        {
            get = () =>
            {
                return Utils.ReadFromPrivateProfile("KingshopAutoSync", "Time", "OXOOutStockSpanHours").ConvertToInt();
            },
            set = (Value) =>
            {
                int OXOOutStockSpanHours = Value.ConvertToInt();
                // Any integer is written, including 0 or values of 24 and above, unlike the
                // companion interval setter above.
                Utils.WriteToPrivateProfile("KingshopAutoSync", "Time", "OXOOutStockSpanHours", OXOOutStockSpanHours.ToString());
            }
        };

        private OptionsValue OXOOutStock = new OptionsValue
        {
            get = () =>
            {
                return Utils.ReadFromPrivateProfile("KingshopAutoSync", "KingshopAutoSyncService", "OXOOutStock") == "1";
            },
            set = (Value) =>
            {
                bool OXOOutStock = Value.ConvertToBool();
                Utils.WriteToPrivateProfile("KingshopAutoSync", "KingshopAutoSyncService", "OXOOutStock", OXOOutStock ? "1" : "0");
            }
        };

        private OptionsValue DownJitXWaitDeliveryOrder = new OptionsValue
        {
            get = () =>
            {
                // The flag lives in the service section, while its interval in minutes is stored
                // separately in the Time section under a key ending in "Min".
                return Utils.ReadFromPrivateProfile("KingshopAutoSync", "KingshopAutoSyncService", "DownJitXWaitDeliveryOrder") == "1";
            },
            set = (Value) =>
            {
                bool DownJitXWaitDeliveryOrder = Value.ConvertToBool();
                Utils.WriteToPrivateProfile("KingshopAutoSync", "KingshopAutoSyncService", "DownJitXWaitDeliveryOrder", DownJitXWaitDeliveryOrder ? "1" : "0");
            }
        };

        private OptionsValue DownJitXWaitDeliveryOrderMin = new OptionsValue
        {
            get = () =>
            {
                return Utils.ReadFromPrivateProfile("KingshopAutoSync", "Time", "DownJitXWaitDeliveryOrderMin").ConvertToInt();
            },
            set = (Value) =>
            {
                int DownJitXWaitDeliveryOrderMin= Value.ConvertToInt();
                // No range check: zero and negative minute counts are stored as given.
                Utils.WriteToPrivateProfile("KingshopAutoSync", "Time", "DownJitXWaitDeliveryOrderMin", DownJitXWaitDeliveryOrderMin.ToString());
            }
        };

        private OptionsValue DownJitXChangeWarehouseApply = new OptionsValue
        {
            get = () =>
            {
                return Utils.ReadFromPrivateProfile("KingshopAutoSync", "KingshopAutoSyncService", "DownJitXChangeWarehouseApply") == "1";
            },
            set = (Value) =>
            {
                bool DownJitXChangeWarehouseApply = Value.ConvertToBool();
                Utils.WriteToPrivateProfile("KingshopAutoSync", "KingshopAutoSyncService", "DownJitXChangeWarehouseApply", DownJitXChangeWarehouseApply ? "1" : "0");
            }
        };

        private OptionsValue DownJitXChangeWarehouseApplyMin = new OptionsValue
        {
            get = () =>
            {
                return Utils.ReadFromPrivateProfile("KingshopAutoSync", "Time", "DownJitXChangeWarehouseApplyMin").ConvertToInt();
            },
            set = (Value) =>
            {
                int DownJitXChangeWarehouseApplyMin = Value.ConvertToInt();
                Utils.WriteToPrivateProfile("KingshopAutoSync", "Time", "DownJitXChangeWarehouseApplyMin", DownJitXChangeWarehouseApplyMin.ToString());
            }
        };

        private OptionsValue StockSyncThreadQuantity = new OptionsValue
        {
            get = () =>
            {
                // Thread count read as an integer; this entry is only offered in GetToolOptions
                // when the EnableMultiThreaded flag is on.
                return Utils.ReadFromPrivateProfile("KingshopAutoSync", "KingshopAutoSyncService", "StockSyncThreadQuantity").ConvertToInt();
            },
            set = (value) =>
            {
                int ThreadQuantity = value.ConvertToInt();
                // A value above 100 throws before anything is written, so the stored count stays
                // unchanged and the exception reaches whoever called the setter. 100 itself and
                // every lower value, including 0 and negatives, are stored.
                if (ThreadQuantity > 100) throw new Exception("线程数设置过多，可能会导致未知错误。");
                Utils.WriteToPrivateProfile("KingshopAutoSync", "KingshopAutoSyncService", "StockSyncThreadQuantity", ThreadQuantity.ToString());
            }
        };

        private OptionsValue ProcessSortingCount = new OptionsValue
        {
            get = () =>
            {
                return Utils.ReadFromPrivateProfile("KingshopAutoSync", "KingshopAutoSyncService", "ProcessSortingCount").ConvertToInt();
            },
            set = (value) =>
            {
                // Any integer is written; nothing here limits how many orders one run takes.
                int processSortingCount = value.ConvertToInt();
             
                Utils.WriteToPrivateProfile("KingshopAutoSync", "KingshopAutoSyncService", "ProcessSortingCount", processSortingCount.ToString());
            }
        };

        private OptionsValue SplitOrderDownTime = new OptionsValue
        {
            get = () =>
            {
                return Utils.ReadFromPrivateProfile("KingshopAutoSync", "KingshopAutoSyncService", "SplitOrderDownTime").ConvertToInt();
            },
            set = (value) =>
            {
                // The local name differs from the key, but the value is stored under
                // "SplitOrderDownTime". Any integer is written, including values below the minimum
                // of 10 named in the registered description.
                int separateOrderDownloadTime = value.ConvertToInt();
                Utils.WriteToPrivateProfile("KingshopAutoSync", "KingshopAutoSyncService", "SplitOrderDownTime", separateOrderDownloadTime.ToString());
            }
        };

        private OptionsValue AutoRestoreRetailOrderByIntentRefund = new OptionsValue
           {
               get = () =>
               {
                   return Utils.ReadFromPrivateProfile("KingshopAutoSync", "KingshopAutoSyncService", "AutoRestoreRetailOrderByIntentRefund") == "1";
               },
               set = a =>
               {
                   var v = a.ConvertToBool();
                   Utils.WriteToPrivateProfile("KingshopAutoSync", "KingshopAutoSyncService", "AutoRestoreRetailOrderByIntentRefund", v ? "1" : "0");
               }
           };

        private OptionsValue AutoRestoreRetailOrderByIntentRefundInterval = new OptionsValue
            {
                get = () =>
                {
                    // This getter returns the stored text without converting it, unlike the other
                    // interval getters. The setter writes a?.ToString(), so a null value is passed
                    // on as null rather than as text.
                    return Utils.ReadFromPrivateProfile("KingshopAutoSync", "KingshopAutoSyncService", "AutoRestoreRetailOrderByIntentRefundInterval");
                },
                set = a =>
                {
                    Utils.WriteToPrivateProfile("KingshopAutoSync", "KingshopAutoSyncService", "AutoRestoreRetailOrderByIntentRefundInterval", a?.ToString());
                }
            };

        public OptionsValue IsOpenReturnAutoRestore = new OptionsValue
        {
            get = () =>
            {
                // The profile key carries a "ByStandard" suffix that the field name lacks. The
                // same holds for the other public restore and split fields below, so external
                // readers must use the suffixed keys.
                return Utils.ReadFromPrivateProfile("KingshopAutoSync", "KingshopAutoSyncService", "IsOpenReturnAutoRestoreByStandard") == "1";
            },
            set = a =>
            {
                var v = a.ConvertToBool();
                Utils.WriteToPrivateProfile("KingshopAutoSync", "KingshopAutoSyncService", "IsOpenReturnAutoRestoreByStandard", v ? "1" : "0");
            }
        };

        public OptionsValue TimeSpanForReturnAutoRestore = new OptionsValue
        {
            get = () =>
            {
                // Minutes are stored in the Time section with no range check. The five-minute
                // fallback for values of 0 or less, named in the registered description, is not
                // applied here.
                return Utils.ReadFromPrivateProfile("KingshopAutoSync", "Time", "TimeSpanForReturnAutoRestoreByStandard").ConvertToInt();
            },
            set = a =>
            {
                var v = a.ConvertToInt();
                Utils.WriteToPrivateProfile("KingshopAutoSync", "Time", "TimeSpanForReturnAutoRestoreByStandard", v.ToString());
            }
        };

        public OptionsValue ReturnAutoRestoreCustomer = new OptionsValue
        {
            get = () =>
            {
                // The getter runs ConvertToString over the profile text, and the setter writes the
                // converted string as it is. The registered description treats an empty list as
                // meaning every channel.
                return Utils.ReadFromPrivateProfile("KingshopAutoSync", "KingshopAutoSyncService", "ReturnAutoRestoreCustomerByStandard").ConvertToString();
            },
            set = a =>
            {
                var v = a.ConvertToString();
                Utils.WriteToPrivateProfile("KingshopAutoSync", "KingshopAutoSyncService", "ReturnAutoRestoreCustomerByStandard", v);
            }
        };

        public OptionsValue IsOpenAutoRefuseOrder = new OptionsValue
          {
              get = () =>
              {
                  return Utils.ReadFromPrivateProfile("KingshopAutoSync", "KingshopAutoSyncService", "IsOpenAutoRefuseOrder") == "1";
              },
              set = a =>
              {
                  var v = a.ConvertToBool();
                  Utils.WriteToPrivateProfile("KingshopAutoSync", "KingshopAutoSyncService", "IsOpenAutoRefuseOrder", v ? "1" : "0");
              }
          };

        public OptionsValue TimeSpanForAutoRefuseOrder = new OptionsValue
        {
            get = () =>
            {
                return Utils.ReadFromPrivateProfile("KingshopAutoSync", "Time", "TimeSpanForAutoRefuseOrder").ConvertToInt();
            },
            set = a =>
            {
                var v = a.ConvertToInt();
                // Any integer is stored; no default of five minutes is substituted when the entry
                // is blank or zero.
                Utils.WriteToPrivateProfile("KingshopAutoSync", "Time", "TimeSpanForAutoRefuseOrder", v.ToString());
            }
        };

        private OptionsValue OrderDownloadThreadQuantity = new OptionsValue
        {
            get = () =>
            {
                return Utils.ReadFromPrivateProfile("KingshopAutoSync", "KingshopAutoSyncService", "OrderDownloadThreadQuantity").ConvertToInt();
            },
            set = (value) =>
            {
                int ThreadQuantity = value.ConvertToInt();
                // Same ceiling of 100 threads, and the same exception, as the stock sync thread
                // count, but stored under its own key.
                if (ThreadQuantity > 100) throw new Exception("线程数设置过多，可能会导致未知错误。");
                Utils.WriteToPrivateProfile("KingshopAutoSync", "KingshopAutoSyncService", "OrderDownloadThreadQuantity", ThreadQuantity.ToString());
            }
        };

        public OptionsValue IsOpenAutoSplitNoBarCodeRetailOrder = new OptionsValue
        {
            get = () =>
            {
                // Registered only when the EnableAutoSplitNoBarCodeRetailOrderByStandard flag is
                // on, together with the interval and channel fields that follow.
                return Utils.ReadFromPrivateProfile("KingshopAutoSync", "KingshopAutoSyncService", "IsOpenAutoSplitNoBarCodeRetailOrderByStandard") == "1";
            },
            set = a =>
            {
                var v = a.ConvertToBool();
                Utils.WriteToPrivateProfile("KingshopAutoSync", "KingshopAutoSyncService", "IsOpenAutoSplitNoBarCodeRetailOrderByStandard", v ? "1" : "0");
            }
        };

        public OptionsValue TimeSpanForAutoSplitNoBarCodeRetailOrder = new OptionsValue
        {
            get = () =>
            {
                return Utils.ReadFromPrivateProfile("KingshopAutoSync", "Time", "TimeSpanForAutoSplitNoBarCodeRetailOrderByStandard").ConvertToInt();
            },
            set = a =>
            {
                var v = a.ConvertToInt();
                Utils.WriteToPrivateProfile("KingshopAutoSync", "Time", "TimeSpanForAutoSplitNoBarCodeRetailOrderByStandard", v.ToString());
            }
        };

        public OptionsValue AutoSplitNoBarCodeRetailOrder = new OptionsValue
        {
            get = () =>
            {
                // Channel list stored as raw text. Its registered description says an empty list
                // means the task does not run, the reverse of the restore channel list, where
                // empty means all.
                return Utils.ReadFromPrivateProfile("KingshopAutoSync", "KingshopAutoSyncService", "AutoSplitNoBarCodeRetailOrderByStandard").ConvertToString();
            },
            set = a =>
            {
                var v = a.ConvertToString();
                Utils.WriteToPrivateProfile("KingshopAutoSync", "KingshopAutoSyncService", "AutoSplitNoBarCodeRetailOrderByStandard", v);
            }
        };

        private OptionsValue AutoDownloadOnlineGoods = new OptionsValue
          {
              get = () =>
              {
                  var str = Utils.ReadFromPrivateProfile("KingshopAutoSync", "KingshopAutoSyncService", "AutoDownloadOnlineGoods");
                  // Whitespace-only text counts as blank, so only an entry with real content skips
                  // the mode lookup.
                  if (string.IsNullOrWhiteSpace(str))
                  {
                      var executionMode = Utils.ReadFromPrivateProfile("KingshopAutoSync", "KingshopAutoSyncService", "ExecutionMode");
                      var i = 0;
                      // A non-numeric or missing mode leaves i at 0, which is then tested against
                      // the three mode values.
                      int.TryParse(executionMode, out i);
                      // A blank AutoDownloadOnlineGoods entry is seeded from ExecutionMode: if the
                      // stored mode is 仅同步库存, 同步库存并下载订单 or 同步库存并下载订单并自动配货, the getter writes "1" back to
                      // the profile and returns true. Once the entry holds any text, the mode is
                      // never consulted again, and the setter always writes an explicit "1" or
                      // "0".
                      if (new[] {(int) EExecutionMode.仅同步库存, (int) EExecutionMode.同步库存并下载订单, (int) EExecutionMode.同步库存并下载订单并自动配货 }.Contains(i))
                      {
                          // Because of this write-back, merely reading the option can create the
                          // key in the profile.
                          str = "1";
                          Utils.WriteToPrivateProfile("KingshopAutoSync", "KingshopAutoSyncService", "AutoDownloadOnlineGoods", str);
                      }
                  }
                  // When the entry is blank and the mode is not one of the three, nothing is
                  // written and false is returned. Each later read then repeats the mode check
                  // until the setter stores an explicit value.
                  return str == "1";
              },
              set = Value =>
              {
                  bool b = Value.ConvertToBool();
                  Utils.WriteToPrivateProfile("KingshopAutoSync", "KingshopAutoSyncService", "AutoDownloadOnlineGoods", b ? "1" : "0");
              }
          };

        /// <summary>
        /// Builds a new list on every call and reads the enable flags at that moment, so the
        /// returned entries reflect the profile as it stood when called. Entries are added in a
        /// fixed sequence under a handful of category strings.
        /// </summary>
        public LSPropOptions GetToolOptions()
        {
            LSPropOptions propOptions = new LSPropOptions();

            CommonExtend.BusinessCommon.AddPropOptions(propOptions, "通用", "版本",
                                           "工具版本", typeof(int), Version, true);

            CommonExtend.BusinessCommon.AddPropOptions(propOptions, "通用", "自动配货执行间隔(分)",
                                           "自动配货执行间隔(分)。", typeof(int), AutoPostApartMinute);

            CommonExtend.BusinessCommon.AddPropOptions(propOptions, "通用", "自动退货执行间隔(小时)",
                                           "自动退货执行间隔(小时)。", typeof(int), AutoReturnApartHours);

            CommonExtend.BusinessCommon.AddPropOptions(propOptions, "通用", "自动配货一次最多配货单数",
                                         "控制自动配货一次最多配多少单，防止单量过多导致配货时间过长造成数据错误。", typeof(int), ProcessSortingCount);

            CommonExtend.BusinessCommon.AddPropOptions(propOptions, "通用", "AG执行间隔(分)",
                                          "AG执行间隔(分)。", typeof(int), AutoAGApartMinute);

            CommonExtend.BusinessCommon.AddPropOptions(propOptions, "通用", "自动更新线上状态执行间隔(分)",
                                          "自动更新线上状态执行间隔(分)。", typeof(int), AutoUpdateOnlineStatusMinute);

            CommonExtend.BusinessCommon.AddPropOptions(propOptions, "通用", "全链路",
                                          "是否启用淘宝全链路功能", typeof(bool), FullLink);

            CommonExtend.BusinessCommon.AddPropOptions(propOptions, "通用", "自动检测漏单",
                                          "当自动执行订单下载时，自动检测漏单。", typeof(bool), DownloadWaitSellerStockOutOrders);

            CommonExtend.BusinessCommon.AddPropOptions(propOptions, "通用", "自动退货",
                                          "当自动执行订单下载完成后，自动生成退货通知单。", typeof(bool), AutoReturn);

            CommonExtend.BusinessCommon.AddPropOptions(propOptions, "通用", "自动更新线上状态",
                                          "自动更新订单的线上发货状态,开启需要设置线上店铺编号", typeof(bool), AutoUpdateOnlineStatus);

            CommonExtend.BusinessCommon.AddPropOptions(propOptions, "通用", "自动更新线上状态的店铺",
                                        "自动更新订单的线上发货状态的店铺编号，用逗号隔开", typeof(string), AutoUpdateOnlineStatusCustomerID);

            CommonExtend.BusinessCommon.AddPropOptions(propOptions, "通用", "自动执行VIP升级",
                                          "如果设置了积分冻结天数，发货的时候VIP不会升级，需要等到VIP下次购买并发货后才会升级，这个任务让积分过了冻结天数就升级", typeof(bool), AutoExecVipUp);

            CommonExtend.BusinessCommon.AddPropOptions(propOptions, "通用", "自动执行VIP升级间隔(小时)",
                                          "自动执行VIP升级间隔(小时)。默认24小时", typeof(int), AutoExecVipUpHour);

            // The only entry given a SelectDataSource instance as its last argument, passed
            // alongside false.
            CommonExtend.BusinessCommon.AddPropOptions(propOptions, "通用", "丽晶数据库",
                                          "丽晶数据库。", typeof(string), ConnectionString, false, new SelectDataSource());

            CommonExtend.BusinessCommon.AddPropOptions(propOptions, "通用", "服务显示名称",
                                          "服务显示名称。", typeof(string), InstallServiceDisplayName);

            CommonExtend.BusinessCommon.AddPropOptions(propOptions, "通用", "服务名称",
                                       "服务名称。", typeof(string), InstallServiceName);

            CommonExtend.BusinessCommon.AddPropOptions(propOptions, "通用", "同步条码",
                                       "等待同步的条码，多个时用英文逗号相隔，例如：666666XL,888888XXL，没有指定则同步所有条码。", typeof(string), Barcodes);

            CommonExtend.BusinessCommon.AddPropOptions(propOptions, "通用URL", "淘宝RDS",
                                       "淘宝RDS。", typeof(string), RDSUrl);

            CommonExtend.BusinessCommon.AddPropOptions(propOptions, "通用URL", "阿里巴巴RDS",
                                      "阿里巴巴RDS。", typeof(string), AliRDSUrl);

            CommonExtend.BusinessCommon.AddPropOptions(propOptions, "通用URL", "京东云鼎Url",
                                      "京东云鼎Url。", typeof(string), JCloudServiceUrl);

            // Declared with the enum type, matching the getter, which always returns an
            // EExecutionMode member.
            CommonExtend.BusinessCommon.AddPropOptions(propOptions, "功能", "执行方式",
                                          "指定软件的执行方式。\r\n【下载订单】则需要开启平台选项【自动下载订单】;\r\n【同步库存】则需要开启平台选项【自动同步库存】、【自动下载线上货品】和工具任务【自动下载线上货品】\r\n【自动配货】则需要开启平台选项【启用自动配货功能】", typeof(EExecutionMode), ExecutionMode);

            // The two shop lists are stored as raw comma-separated text; this method does not
            // check that the listed shop numbers exist.
            CommonExtend.BusinessCommon.AddPropOptions(propOptions, "功能", "指定下载店铺",
                                          "等待下载订单的店铺（不需要在平台设置里勾选自动下载订单的选项），多个时用英文逗号相隔，例如：TAOBAO001,JD001，没有指定则根据KS平台的设置店铺下载。", typeof(string), KSCustomerIDs);

            CommonExtend.BusinessCommon.AddPropOptions(propOptions, "功能", "指定同步店铺",
                                          "等待同步库存的店铺（需要在平台设置里勾选自动同步库存的选项），多个时用英文逗号相隔，例如：TAOBAO001,JD001，没有指定则根据KS平台的设置店铺同步。", typeof(string), SyncKSCustomerIDs);

            CommonExtend.BusinessCommon.AddPropOptions(propOptions, "唯品会", "OXO缺货执行间隔(小时)",
                                          "OXO缺货执行间隔(小时)。", typeof(int), OXOOutStockApartHours);

            CommonExtend.BusinessCommon.AddPropOptions(propOptions, "唯品会", "OXO单缺货X小时后自动确认缺货(小时)",
                                         "OXO的单X小时后如果还是缺货，就进行自动确认缺货。", typeof(int), OXOOutStockSpanHours);

            CommonExtend.BusinessCommon.AddPropOptions(propOptions, "唯品会", "OXO缺货",
                                         "下单时间达到X小时仍然缺货，执行OXO缺货流程", typeof(bool), OXOOutStock);

            CommonExtend.BusinessCommon.AddPropOptions(propOptions, "唯品会", "下载JITX待寻仓订单",
                                        "每隔一段时间下载JITX订单", typeof(bool), DownJitXWaitDeliveryOrder);

            CommonExtend.BusinessCommon.AddPropOptions(propOptions, "唯品会", "下载JITX待寻仓订单间隔(分钟)",
                                        "下载JITX待寻仓订单间隔,单位：分钟", typeof(int), DownJitXWaitDeliveryOrderMin);

            CommonExtend.BusinessCommon.AddPropOptions(propOptions, "唯品会", "下载JITX订单改仓工单",
                                        "每隔一段时间下载JITX订单改仓工单", typeof(bool), DownJitXChangeWarehouseApply);

            CommonExtend.BusinessCommon.AddPropOptions(propOptions, "唯品会", "下载JITX订单改仓工单间隔(分钟)",
                                        "下载JITXJITX订单改仓工单间隔,单位：分钟", typeof(int), DownJitXChangeWarehouseApplyMin);

            // The execution hour is registered before the day count it goes with. Its getter
            // supplies 2 when blank, and its setter clamps to -1..23.
            CommonExtend.BusinessCommon.AddPropOptions(propOptions, "通用", "自动清理X天之前的库存同步日志的时间点",
                                        "设置2就凌晨2点执行，设置20就是晚上8点执行,默认值为2。这个任务一天只执行一次。设置-1就关闭这个任务。允许设置的范围：-1~23", typeof(int), ClearOldStockLogExecTime);

            CommonExtend.BusinessCommon.AddPropOptions(propOptions, "通用", "自动清理X天之前的库存同步日志(天)",
                                        "自动清理X天之前的库存同步日志(天)。默认30天", typeof(int), ClearOldStockLogDays);


            CommonExtend.BusinessCommon.AddPropOptions(propOptions, "通用", "拆分下载订单的时间间隔(分钟)",
                                        "默认不拆分，最小设置10,设置10以下不生效。说明：下载订单的时间范围是【工具上次自动下载的时间】到当前时间，默认情况下会按照这个范围一次请求接口下载，如果期间出现异常，下次又要从头开始下。此设置解决以上问题。比如设置30，会将下载时间段拆分成N个30分钟下载，下了一个30分钟记一次最后下载时间。", typeof(int), SplitOrderDownTime);


            // Registered with an empty description, as is the interval entry below it. That
            // interval is declared int although its getter returns the stored text.
            CommonExtend.BusinessCommon.AddPropOptions(propOptions, "通用", "自动还原退款意向的零售订单",
                                       "", typeof(bool), AutoRestoreRetailOrderByIntentRefund);

            CommonExtend.BusinessCommon.AddPropOptions(propOptions, "通用", "自动还原退款意向的零售订单时间间隔(分钟)",
                                     "", typeof(int), AutoRestoreRetailOrderByIntentRefundInterval);

            CommonExtend.BusinessCommon.AddPropOptions(propOptions, "通用", "退款自动还原", "是否启用退款自动还原功能",
                typeof(bool), IsOpenReturnAutoRestore);

            CommonExtend.BusinessCommon.AddPropOptions(propOptions, "通用", "退款自动还原执行间隔(分)", "退款自动还原间隔(分)。没设置或者设置的数字小于等于0，默认5分钟",
               typeof(int), TimeSpanForReturnAutoRestore);

            CommonExtend.BusinessCommon.AddPropOptions(propOptions, "通用", "退款自动还原的电商渠道",
               "要执行的电商渠道，用逗号隔开，空表示全部。",
               typeof(string), ReturnAutoRestoreCustomer);

            CommonExtend.BusinessCommon.AddPropOptions(propOptions, "通用", "自动拒单", "是否开启自动拒单功能",
                typeof(bool), IsOpenAutoRefuseOrder);

            CommonExtend.BusinessCommon.AddPropOptions(propOptions, "通用", "自动拒单时间间隔(分钟)", "自动拒单时间间隔,单位：分钟，默认5分钟",
               typeof(int), TimeSpanForAutoRefuseOrder);

            // This overload takes a section name, category, profile key, display name, description
            // and type, but no OptionsValue. No getter or setter in this class touches these three
            // settings.
            CommonExtend.BusinessCommon.AddPropOptions(propOptions, "KingshopAutoSyncService", "通用", "IsOpenAutoFullUploadStock", "自动全量同步库存", "是否启用自动拒单时间间隔,单位：分钟，默认5分钟",
                typeof(bool));

            CommonExtend.BusinessCommon.AddPropOptions(propOptions, "KingshopAutoSyncService", "通用", "AutoFullUploadStockCustomer", "自动全量同步库存渠道范围",
               "自动全量同步库存渠道范围,默认全部第三方平台是聚水潭的渠道",
               typeof(string));

            CommonExtend.BusinessCommon.AddPropOptions(propOptions, "KingshopAutoSyncService", "通用", "AutoFullUploadStockTime", "自动全量同步库存时间点",
              "自动全量同步库存时间点,默认00:00:01",
              typeof(string));

            // The flag is read through ConvertService.ConvertToBool rather than the exact "1"
            // comparison the fields use, and this method never registers the flag itself. When the
            // flag is off, both thread-count entries are left out of the list.
            var enableMultiThreaded = CommonExtend.Utils.ReadFromPrivateProfile("KingshopAutoSync", "KingshopAutoSyncService", "EnableMultiThreaded");
            if (CommonExtend.ConvertService.ConvertToBool(enableMultiThreaded))
            {
                CommonExtend.BusinessCommon.AddPropOptions(propOptions, "通用", "同步库存线程数量",
                    "指定同步库存任务的线程数量，最小值1，最大值100。如果不想使用多线程，请设置为空或者0", typeof(int), StockSyncThreadQuantity);

                CommonExtend.BusinessCommon.AddPropOptions(propOptions, "通用", "订单下载线程数量",
                   "指定订单下载任务的线程数量，最小值1，最大值100。如果不想使用多线程，请设置为空或者0", typeof(int), OrderDownloadThreadQuantity);
            }

            var enableAutoSplitNoBarCode = CommonExtend.Utils.ReadFromPrivateProfile("KingshopAutoSync", "KingshopAutoSyncService", "EnableAutoSplitNoBarCodeRetailOrderByStandard");
            // The same gating applies to the three no-barcode split entries, which share one
            // enable flag read at call time.
            if (CommonExtend.ConvertService.ConvertToBool(enableAutoSplitNoBarCode))
            {
                CommonExtend.BusinessCommon.AddPropOptions(propOptions, "通用", "自动拆分关闭无条码货品订单", "是否开启自动拆分关闭无条码货品订单功能",
                typeof(bool), IsOpenAutoSplitNoBarCodeRetailOrder);

                CommonExtend.BusinessCommon.AddPropOptions(propOptions, "通用", "自动拆分关闭无条码货品订单时间间隔(分钟)", "自动拆分关闭无条码货品订单时间间隔,单位：分钟，默认10分钟",
                   typeof(int), TimeSpanForAutoSplitNoBarCodeRetailOrder);

                CommonExtend.BusinessCommon.AddPropOptions(propOptions, "通用", "自动拆分关闭无条码货品订单的电商渠道",
                  "要执行的电商渠道，用逗号隔开，空表示不执行",
                  typeof(string), AutoSplitNoBarCodeRetailOrder);
            }

            // Added after the gated entries regardless of any flag. Reading it can write "1" to
            // the profile when the entry is blank and the execution mode matches.
            CommonExtend.BusinessCommon.AddPropOptions(propOptions, "通用", "自动下载线上货品",
                                    "自动下载线上货品", typeof(bool), AutoDownloadOnlineGoods);

            object instClass = null;
            System.Reflection.MethodInfo method = null;
            // CreatePluginInstance receives a type name with its assembly and a method name, and
            // its ref arguments are used only when it returns true. In that case the method is
            // invoked with this same list, so whatever it does to the list is part of the return
            // value. When the call returns false, the list is returned as built above.
            if (CommonExtend.BusinessCommon.CreatePluginInstance("KingshopService.Plugin.KingshopAutoSync.OptionsSettings,KingshopService.Plugin.KingshopAutoSync", "CreatePluginOptions", ref instClass, ref method))
            {
                method.Invoke(instClass, new object[] { propOptions });
            }

            return propOptions;
        }

    }
}
