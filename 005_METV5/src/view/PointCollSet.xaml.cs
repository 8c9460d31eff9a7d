/*
 * Dialog that shows the given Proctrol's DianCaiNum for editing, then on confirm writes the new
 * count to the "Engine" INI file and back to that same Proctrol.
 */
using MILETEC.TOOL;
using System;
using System.Windows;

namespace METV5.view
{
    /// <summary>
    /// Interaction logic for PointCollSet.xaml
    /// </summary>
    public partial class PointCollSet
    {
        INIHelper iniHelper = new INIHelper("Engine");
        private Proctrol proctrol;
        public PointCollSet(Proctrol p)
        {
            InitializeComponent();
            proctrol = p;
            // Pre-fills the input from the live in-memory count, not from the INI file.
            pointCollNum.Value = p.DianCaiNum;
        }

        private void btn_PointCollSet_Click(object sender, RoutedEventArgs e)
        {
            // The INI file gets the same count that goes into the Proctrol object on the next
            // line.
            iniHelper.WriteValue("PointCollSet", "collNum", pointCollNum.Value.ToString());
            proctrol.DianCaiNum = Convert.ToInt32(pointCollNum.Value);
            Close();
        }
    }
}
