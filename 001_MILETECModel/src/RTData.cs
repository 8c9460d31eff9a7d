/*
 * Describes one reading for display: identifying codes, value, unit and warning texts as strings,
 * numeric Vmin and Vspan, a title, and a System.Drawing color.
 */
using System;
using System.Drawing;

namespace MILETEC.Model
{
    public class RTData
    {
        public String PID { get; set; }
        public String PCode { get; set; }
        public String Pvalue { get; set; }
        public String PUnit { get; set; }
        public String Pmark { get; set; }
        public String DWarning { get; set; }
        public String DWarningMemo { get; set; }
        public double Vmin { get; set; }
        public double Vspan { get; set; }
        public String Title { get; set; }
        public String showP { get; set; }
        public Color Color { get; set; }
    }
}
