using System.IO;
using System.Text;

using NLog;

namespace MidaRo.QuadaTor
{
    /// <summary>
    /// Shared logging helpers: how deep a Logit dump goes, whether a logger writes a level, and a
    /// StringWriter that declares UTF-8.
    /// </summary>
    public class IdLibrary
    {
        public static string CLASS_NAME = typeof(IdLibrary).Name;

        /// <summary>
        /// Subsections is the same depth as ONE_DEEP: a list logs each of its items.
        /// </summary>
        public enum LogDocDepth
        {
            CHILDLESS,
            THIS_ONLY,
            ONE_DEEP,
            TWO_DEEP,
            Subsections = ONE_DEEP,
        }

        public static bool WithinLoggerLevel(Logger aLogger, LogLevel aLevel)
        {
            return aLogger.IsEnabled(aLevel);
        }

        /// <summary>
        /// XmlSerializer takes the declared encoding from the writer, so this one makes it utf-8.
        /// </summary>
        public class Utf8StringWriter : StringWriter
        {
            public override Encoding Encoding
            {
                get { return Encoding.UTF8; }
            }
        }
    }
}
