/*
 * Gathers string constants for file extensions, folder names and default labels in one static
 * class. Because they are const, the values are copied into each calling assembly at compile time,
 * so changing one means rebuilding its callers.
 */
namespace ProjectExplorer.FCP
{
    public static class Utility
    {
        #region CONSTANTS

        /// <summary>
        /// Extensions hold no leading dot; joining one to a name needs the dot added, e.g. Default
        /// plus pex gives Default.pex.
        /// </summary>
        public const string CONST_EXT_PY = "py"; 
        public const string CONST_EXT_TEXT = "txt";

        public const string CONST_EXT_PEX = "pex";
        public const string CONST_EXT_PMODE = "pmode";
        public const string CONST_EXT_DRIVE = "drive";
        public const string CONST_EXT_HAND = "hand";
        public const string CONST_EXT_PARS = "pars";
        public const string CONST_EXT_MON = "mon";
        public const string CONST_EXT_AUTOM = "autom";
        public const string CONST_DIR_DRIVES = "Drives";
        public const string CONST_DIR_TUNING = "Tuning";
        public const string CONST_DIR_HAND = "Hand";
        public const string CONST_DIR_MONITOR = "Monitor";
        public const string CONST_DIR_AUTO = "Auto";
        public const string CONST_DIR_MODULES = "Modules";
        public const string CONST_DIR_PROJECTS = "Projects";
        public const string CONST_DIR_PROTOKOLLE = "Protokolle";
        public const string CONST_FILE_DEFAULT = "Default";
        public const string CONST_NO_FILE = "--- keine ---";
        public const string CONST_NEW_VARIABLE = "";
        
        public const string CONST_STRING_COPY = "Kopie";

        public const string L1 = "-";
        public const string L2 = "Help";

        #endregion
    }
}
