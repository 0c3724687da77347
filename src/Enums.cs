/*
 * Declares the program's enumerations, each with explicit integer values: display languages, an
 * off/on switch, screen identifiers, and identifiers that select a group of language text for a
 * form, popup or setting.
 */
namespace ControllerSetting
{
    public enum LANGUAGE
    {
        JAPANESE = 0,
        ENGLISH = 1,
        CHINESE = 2
    }

    public enum SwitchValue
    {
        OFF = 0,
        ON = 1
    }

    public enum SCREENID
    {
        MAIN = 0,
        MENU = 1,
        CHANNEL_SETTING = 2,
        PATTERN_SETTING = 3,
        COMMON_SETTING = 4,
        APP_SETTING = 5
    }

    public enum LANGUAGEID { 
        MESSAGE = 0,
        MAIN_FORM = 1,
        MENU_FORM = 2,
        CHANNEL_FORM = 3,
        PATTERN_FORM = 4,
        COMMON_FORM = 5,
        APP_FORM = 6,
        COMMUNCATION_POP = 7,
        COMMON_SETTING = 8,
        CHANNEL_SETTING = 9,
        PATTERN_SETTING = 10
    }
}
