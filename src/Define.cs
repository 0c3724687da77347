/*
 * Holds shared constants: an RGB colour triple, controller version and model strings, and a label
 * placed before version text.
 */
namespace ControllerSetting
{
    internal static class Define
    {
        public const byte COLOR_CHECK_R = 146;
        public const byte COLOR_CHECK_G = 205;
        public const byte COLOR_CHECK_B = 220;
        public const string CTRL_VER_PRE = "1.10";
        public const string CTRL_MODEL_PRE = "DCC0241X-AZ";
        public const string CTRL_VER_SUPPORTED = "1.20";
        public const string VER_LABEL = "Ver " ;
    }
}
