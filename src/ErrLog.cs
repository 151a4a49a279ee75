/*
 * Writes one console line per message, prefixed with the level name and "::"; for example,
 * Log(WARN, "x") prints "WARN::x".
 */
using System;

namespace FreeBTInstallerCo
{
    public enum enLogLevel
    {
        ERROR = 0x01,
        WARN = 0x02,
        INFO = 0x04,
        DEBUG = 0x08
    }
    internal class CErrLog
    {
        public static void Log(enLogLevel Level, string LogMsg)
        {
            string priLevelTxt = "";
            // Only the four single values match here, so a combined flag such as ERROR|WARN (3),
            // or any other value, prints as "Unknown::".
            switch (Level)
            {
                case enLogLevel.ERROR:
                    priLevelTxt = "ERROR::";
                    break;
                case enLogLevel.WARN:
                    priLevelTxt = "WARN::";
                    break;
                case enLogLevel.INFO:
                    priLevelTxt = "INFO::";
                    break;
                case enLogLevel.DEBUG:
                    priLevelTxt = "DEBUG::";
                    break;
                default:
                    priLevelTxt = "Unknown::";
                    break;
            }
            Console.WriteLine(priLevelTxt + LogMsg);
        }
    }
}
