using IniParser;
using IniParser.Model;
using Kingshop.Entity;
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Torvoza.ApiBusiness;
using Torvoza.Kingshop.Commons;

namespace CommonExtend
{
    public static class Utils
    {
        /// <summary>
        /// The tool's version.
        /// </summary>
        public static string Version
        {
            get { return typeof(Utils).Assembly.GetName().Version.ToString(); }
        }

        /// <summary>
        /// Reads a key of the private profile, an INI file named after the profile in the
        /// program's folder. A missing file, section or key reads as empty.
        /// </summary>
        public static string ReadFromPrivateProfile(string profile, string section, string key)
        {
            return ReadProfile(profile)[section]?[key] ?? "";
        }

        /// <summary>
        /// Writes a key of the private profile, creating what is missing and keeping every other
        /// entry.
        /// </summary>
        public static void WriteToPrivateProfile(string profile, string section, string key, string value)
        {
            IniData data = ReadProfile(profile);
            data.Sections.AddSection(section);
            data[section][key] = value;
            new FileIniDataParser().WriteFile(ProfilePath(profile), data, Encoding.UTF8);
        }

        private static IniData ReadProfile(string profile)
        {
            string path = ProfilePath(profile);
            return File.Exists(path) ? new FileIniDataParser().ReadFile(path, Encoding.UTF8) : new IniData();
        }

        private static string ProfilePath(string profile)
        {
            return GlobalStaticVariable.RootPath + profile + ".ini";
        }
    }

    /// <summary>
    /// Conversions of grid values and profile text; empty or unparsable input gives 0, false and "".
    /// </summary>
    public static class ConvertService
    {
        public static int ConvertToInt(this object value)
        {
            int result;
            int.TryParse(value.ConvertToString(), out result);
            return result;
        }

        /// <summary>
        /// "true"/"false" in any case, else any number but 0 is true.
        /// </summary>
        public static bool ConvertToBool(this object value)
        {
            bool result;
            return bool.TryParse(value.ConvertToString(), out result) ? result : value.ConvertToInt() != 0;
        }

        public static string ConvertToString(this object value)
        {
            return Convert.ToString(value);
        }
    }

    public static class BusinessCommon
    {
        /// <summary>
        /// Adds an option under its group, shown and edited as type through value.
        /// </summary>
        public static void AddPropOptions(LSPropOptions propOptions, string category, string name, string description, Type type, OptionsValue value, bool readOnly = false, UITypeEditor editor = null)
        {
            propOptions.Add(new PropOption(category, name, description, type, value, readOnly, editor));
        }

        /// <summary>
        /// Adds an option that reads and writes key under section of the KingshopAutoSync
        /// profile, a bool as "1"/"0".
        /// </summary>
        public static void AddPropOptions(LSPropOptions propOptions, string section, string category, string key, string name, string description, Type type)
        {
            bool isBool = type == typeof(bool);
            AddPropOptions(propOptions, category, name, description, type, new OptionsValue
            {
                get = () =>
                {
                    string text = Utils.ReadFromPrivateProfile("KingshopAutoSync", section, key);
                    return isBool ? (object)(text == "1") : text;
                },
                set = value => Utils.WriteToPrivateProfile("KingshopAutoSync", section, key, isBool ? (value.ConvertToBool() ? "1" : "0") : value.ConvertToString())
            });
        }

        /// <summary>
        /// Loads the type by its assembly-qualified name from the program's folder, creates it and
        /// finds the method; false when the assembly, type or method is absent.
        /// </summary>
        public static bool CreatePluginInstance(string typeName, string methodName, ref object instance, ref MethodInfo method)
        {
            Type type = Type.GetType(typeName, false);
            if (type == null) return false;
            instance = Activator.CreateInstance(type);
            method = type.GetMethod(methodName);
            return method != null;
        }
    }

    /// <summary>
    /// One option of the sheet: reads through get each time it is shown and writes through set at
    /// once.
    /// </summary>
    internal class PropOption : PropertyDescriptor
    {
        private readonly Type type;
        private readonly OptionsValue value;
        private readonly bool readOnly;
        private readonly UITypeEditor editor;

        public PropOption(string category, string name, string description, Type type, OptionsValue value, bool readOnly, UITypeEditor editor)
            : base(name, new Attribute[] { new CategoryAttribute(category), new DescriptionAttribute(description) })
        {
            this.type = type;
            this.value = value;
            this.readOnly = readOnly;
            this.editor = editor;
        }

        public override Type ComponentType
        {
            get { return typeof(LSPropOptions); }
        }

        public override bool IsReadOnly
        {
            get { return readOnly; }
        }

        public override Type PropertyType
        {
            get { return type; }
        }

        public override object GetValue(object component)
        {
            return value.get();
        }

        /// <summary>
        /// A set that throws writes nothing and shows its message to the user.
        /// </summary>
        public override void SetValue(object component, object newValue)
        {
            try
            {
                value.set(newValue);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        public override object GetEditor(Type editorBaseType)
        {
            return editor != null && editorBaseType == typeof(UITypeEditor) ? editor : base.GetEditor(editorBaseType);
        }

        public override bool CanResetValue(object component)
        {
            return false;
        }

        public override void ResetValue(object component)
        {
        }

        public override bool ShouldSerializeValue(object component)
        {
            return false;
        }
    }
}
