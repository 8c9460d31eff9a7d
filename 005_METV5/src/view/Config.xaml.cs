/*
 * Builds a settings panel with one row per device parameter. Each row has a title, a text box for
 * the first device, one for the second device and a Set button. Assigning Proctrol or Proctrol2
 * fills the boxes from that device's parameterData through each row's Read. Set parses the boxes
 * as integers and sends the row's command to each device. The second column is shown, and sent to,
 * only in the four-sync double-machine mode; Refresh applies that mode and reloads the values.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using MILETEC.Model;

namespace METV5.view
{
    /// <summary>
    /// 开发者模式面板（出厂设置页）：显示设备的硬件级参数，并逐项下发对应的设置命令。
    /// 双电机模式（TestBench.Mode == 2）时第二列对应 Proctrol2。
    /// </summary>
    public partial class Config : UserControl
    {
        /// <summary>
        /// 每行：标题、设置命令、从参数中取当前值（null 表示设备不回读）
        /// </summary>
        private class ParaRow
        {
            public string Title;
            public CMD Cmd;
            public Func<ParameterData, string> Read;
            public TextBox Text1;
            public TextBox Text2;
        }

        /// <summary>
        /// Rows appear on screen in this order. A row whose Read is null is never filled from a
        /// device, so its boxes keep whatever was typed.
        /// </summary>
        private ParaRow[] rows =
        {
            new ParaRow { Title = "软件版本", Cmd = CMD.SetSoftVerson, Read = p => p.SoftVerson.ToString() },
            new ParaRow { Title = "硬件版本", Cmd = CMD.SetHardVersion, Read = p => p.HardWareVerson.ToString() },
            new ParaRow { Title = "产品ID", Cmd = CMD.SetID, Read = p => p.ProductID.ToString() },
            new ParaRow { Title = "拉力传感器变比系数", Cmd = CMD.SetPullPara, Read = p => p.PullPara.ToString() },
            new ParaRow { Title = "扭力传感器变比系数", Cmd = CMD.SetTorquePara, Read = p => p.TorguePara.ToString() },
            new ParaRow { Title = "电流传感器类型", Cmd = CMD.SetCurrentType, Read = p => p.CurrentSensorType.ToString() },
            new ParaRow { Title = "力臂（动态测试）", Cmd = CMD.SetArm, Read = p => p.Arm.ToString() },
            new ParaRow { Title = "传感器零点余量", Cmd = CMD.SetZeroOffset, Read = p => p.ZeroOffset.ToString() },
            new ParaRow { Title = "传感器小信号量程", Cmd = CMD.SetRef, Read = p => p.Ref1.ToString() },
            new ParaRow { Title = "忽略错误", Cmd = CMD.IgonreError, Read = null },
        };

        private Proctrol proctrol;
        private Proctrol proctrol2;

        /// <summary>
        /// 进入开发者模式时赋值，赋值后即显示该设备当前参数
        /// </summary>
        public Proctrol Proctrol
        {
            get { return proctrol; }
            // Assigning also refreshes the boxes, and a null device leaves its column's old text
            // in place.
            set { proctrol = value; UpdataParameter(); }
        }

        public Proctrol Proctrol2
        {
            get { return proctrol2; }
            set { proctrol2 = value; UpdataParameter(); }
        }

        public Config()
        {
            InitializeComponent();
            // Each Set button keeps its row in Tag, so the one shared click handler knows which
            // command and which boxes to use.
            foreach (ParaRow row in rows)
            {
                StackPanel line = new StackPanel();
                line.Orientation = Orientation.Horizontal;
                line.Margin = new Thickness(3);
                line.Children.Add(new Label { Content = row.Title + "：", Width = 200 });
                row.Text1 = new TextBox { Width = 90, Margin = new Thickness(0, 0, 10, 0) };
                row.Text2 = new TextBox { Width = 90, Margin = new Thickness(0, 0, 10, 0) };
                Button set = new Button { Content = "设置", Width = 70, Tag = row };
                set.Click += btn_Set_Click;
                line.Children.Add(row.Text1);
                line.Children.Add(row.Text2);
                line.Children.Add(set);
                panel_Para.Children.Add(line);
            }
        }

        /// <summary>
        /// 按测试台模式显示第二台设备一列，并刷新显示的参数
        /// </summary>
        public void Refresh()
        {
            // The second column shows only in the four-sync double-machine mode; otherwise the
            // label and every Text2 box collapse.
            Visibility v = TestBench.Mode == (int)Const.DeviceMode.FourSyncDoubleMachine ? Visibility.Visible : Visibility.Collapsed;
            labD2.Visibility = v;
            foreach (ParaRow row in rows)
            {
                row.Text2.Visibility = v;
            }
            UpdataParameter();
        }

        /// <summary>
        /// 设备回传参数后刷新显示
        /// </summary>
        public void UpdataParameter()
        {
            foreach (ParaRow row in rows)
            {
                if (row.Read == null)
                {
                    continue;
                }
                // Values come from parameterData as it stands. Nothing here queries the device;
                // btn_ReadPara_Click does that by sending GetPara.
                if (Proctrol != null)
                {
                    row.Text1.Text = row.Read(Proctrol.parameterData);
                }
                if (Proctrol2 != null)
                {
                    row.Text2.Text = row.Read(Proctrol2.parameterData);
                }
            }
        }

        private void btn_Set_Click(object sender, RoutedEventArgs e)
        {
            ParaRow row = (ParaRow)((Button)sender).Tag;
            int value;
            // Text that is not a whole number, such as "1.5" or an empty box, sends nothing to
            // that device, but the other device is still tried.
            if (Proctrol != null && int.TryParse(row.Text1.Text, out value))
            {
                Proctrol.SendCmd(row.Cmd, value);
            }
            // Proctrol2 gets the command only in double-machine mode, even when it is assigned,
            // which matches its column being hidden otherwise.
            if (TestBench.Mode == (int)Const.DeviceMode.FourSyncDoubleMachine && Proctrol2 != null && int.TryParse(row.Text2.Text, out value))
            {
                Proctrol2.SendCmd(row.Cmd, value);
            }
        }

        private void btn_ReadPara_Click(object sender, RoutedEventArgs e)
        {
            if (Proctrol != null)
            {
                Proctrol.SendCmd(CMD.GetPara);
            }
            if (TestBench.Mode == (int)Const.DeviceMode.FourSyncDoubleMachine && Proctrol2 != null)
            {
                Proctrol2.SendCmd(CMD.GetPara);
            }
        }
    }
}
