/*
 * Lets the user view and edit test details kept in the TestInfo section of an INI store. The
 * constructor fills six text boxes from the stored values. The save button writes them back and
 * closes the window only when no write throws. Cancel closes without writing anything. The
 * show-info checkbox writes its own flag at once, apart from saving.
 */
using MILETEC.TOOL;
using MahApps.Metro.Controls;
using System;
using System.Windows;

namespace METV5
{
    /// <summary>
    /// TestInfoSet.xaml 的交互逻辑
    /// </summary>
    public partial class TestInfoSet : MetroWindow
    {
        /// <summary>
        /// One helper serves loading, saving and the checkbox handler, so all three read and write
        /// the same "Engine" INI store.
        /// </summary>
        private INIHelper iniHelper = new INIHelper("Engine");
        public TestInfoSet()
        {
            InitializeComponent();

            InitTestInfo();
        }

        private void btn_saveTestInfo_Click(object sender, RoutedEventArgs e)
        {
            // The window stays open when writing fails, so the test info can be saved again.
            if (SaveTestInfo())
            {
                this.Close();
            }
        }

        /// <summary>
        /// 初始化实验信息
        /// </summary>
        private void InitTestInfo()
        {
            String sectionName = "TestInfo";
            // When a key is missing, the third argument is used instead, so fields start empty
            // except the tester name, which has its own fallback text.
            String motorModel = iniHelper.ReadValue(sectionName, "motorModel", "");
            String propellerModel = iniHelper.ReadValue(sectionName, "propellerModel", "");
            String ztwModel = iniHelper.ReadValue(sectionName, "ztwModel", "");
            String tester = iniHelper.ReadValue(sectionName, "testerName", "张三");
            String powerModel = iniHelper.ReadValue(sectionName, "powerModel", "");
            String memo = iniHelper.ReadValue(sectionName, "memo", "");

            txt_MotorModel.Text = motorModel;
            txt_PropellerModel.Text = propellerModel;
            txt_ZTWmodel.Text = ztwModel;
            txt_Powermodel.Text = powerModel;
            txt_Tester.Text = tester;
            txt_Memo.Text = memo;
        }
        /// <summary>
        /// 保存实验信息
        /// </summary>
        /// <returns></returns>
        public bool SaveTestInfo()
        {
            // Stays false unless every write finishes; an exception from reading the boxes or
            // writing is shown to the user instead of being passed to the caller.
            bool flag = false;
            try
            {
                String motorModel = txt_MotorModel.Text;
                String propellerModel = txt_PropellerModel.Text;
                String ztwModel = txt_ZTWmodel.Text;
                String tester = txt_Tester.Text;
                String powerModel = txt_Powermodel.Text;
                String memo = txt_Memo.Text;

                String sectionName = "TestInfo";
                // The writes are made one by one: if one throws, keys written before it keep their
                // new values and the later ones keep their old values.
                iniHelper.WriteValue(sectionName, "motorModel", motorModel);
                iniHelper.WriteValue(sectionName, "propellerModel", propellerModel);
                iniHelper.WriteValue(sectionName, "ztwModel", ztwModel);
                iniHelper.WriteValue(sectionName, "testerName", tester);
                iniHelper.WriteValue(sectionName, "powerModel", powerModel);
                iniHelper.WriteValue(sectionName, "memo", memo);
                flag = true;
            }
            catch (Exception e)
            {
                String errorMessage = e.Message;
                ToolFunction.ShowMessage(errorMessage);
            }
            return flag;

        }

        private void btn_Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void ckbShowInfo_Click(object sender, RoutedEventArgs e)
        {
            // Checked is stored as "1" and unchecked as an empty string, so readers of showInfo
            // must treat any value other than "1" as off.
            String isShow = "";
            if (ckbShowInfo.IsChecked.Value)
            {
                isShow = "1";
            }
            iniHelper.WriteValue("TestInfo", "showInfo", isShow);
        }
    }
}
