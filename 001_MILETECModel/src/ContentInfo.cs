/*
 * Pairs a message text with its source string and a TypeS level: Error, Alarm or Info.
 */
using System;

namespace MILETEC.Model
{
    public class ContentInfo
    {
        public String SRC { get; set; }
        public TypeS Type { get; set; }
        public String Info { get; set; }
    }

    public enum TypeS : int
    {
        Error, Alarm, Info
    }
}
