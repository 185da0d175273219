namespace CalreNex
{
    /// <summary>
    /// The add-in's shared objects, as the VSTO project system generates them.
    /// </summary>
    internal sealed partial class Globals
    {
        private Globals()
        {
        }

        private static ThisAddIn _ThisAddIn;
        private static global::Microsoft.Office.Tools.Factory _factory;

        internal static ThisAddIn ThisAddIn
        {
            get { return _ThisAddIn; }
            set { _ThisAddIn = value; }
        }

        internal static global::Microsoft.Office.Tools.Factory Factory
        {
            get { return _factory; }
            set { _factory = value; }
        }
    }
}
