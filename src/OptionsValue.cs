using System;

namespace Torvoza.ApiBusiness
{
    /// <summary>
    /// The get/set pair behind one option of the property sheet: get is called each time the
    /// value is shown, set at once with the value the user entered.
    /// </summary>
    public class OptionsValue
    {
        public Func<object> get;

        public Action<object> set;
    }
}
