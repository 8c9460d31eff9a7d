/*
 * Tests the device protocol layer: commands packed into frames, parameter, sample and ECU replies
 * unpacked into a Proctrol, and samples written to the log by one device or by a two-device
 * TestBench. Frame builds reply frames in the layout the tests expect Pack to produce, and Sample
 * fills the int slots of a sample reply. The log tests set the static bench mode and PWM range
 * before creating devices, and the PWM values expected in the rows follow from that range.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using METV5;
using MILETEC.Model;
using Xunit;

namespace MILETEC.Tests.Device
{
    /// <summary>
    /// Framing and parsing go through Proctrol.Pack and Proctrol.Unpack, the methods SendCmd and
    /// the receive thread use. One class, because TestBench.Mode and the PWM range are static.
    /// </summary>
    public class ProctrolTests
    {
        /// <summary>
        /// Builds 0xAA 0x55, the type byte, the value count, each int as four bytes in
        /// BitConverter's order (little-endian on x86 and x64), then a checksum byte; Frame(1, 5)
        /// gives AA 55 01 01 05 00 00 00 07.
        /// </summary>
        static byte[] Frame(byte type, params int[] values)
        {
            var f = new List<byte> { 0xAA, 0x55, type, (byte)values.Length };
            foreach (int v in values)
            {
                f.AddRange(BitConverter.GetBytes(v));
            }
            byte sum = 0;
            // The checksum skips the two header bytes and wraps modulo 256 because sum is a byte.
            for (int i = 2; i < f.Count; i++)
            {
                sum += f[i];
            }
            f.Add(sum);
            return f.ToArray();
        }

        /// <summary>
        /// Values travel as thousandths, so pwmOut 50 becomes 50000; the tests expect slot 7
        /// (1234567) back as Pull 1234.567 and slot 27 (5500) as Flow 5.5.
        /// </summary>
        static int[] Sample(int time, int status, double pwmOut, double vol, double temp)
        {
            int[] v = new int[30];
            v[0] = time;
            v[1] = status;
            v[4] = (int)Math.Round(pwmOut * 1000);
            v[5] = (int)Math.Round(vol * 1000);
            v[7] = 1234567;
            v[10] = (int)Math.Round(temp * 1000);
            v[27] = 5500;
            return v;
        }

        [Fact]
        public void CommandFrameCarriesCodeArgsAndChecksum()
        {
            // The expected bytes follow Frame's layout: 5000 and 1500 as 88 13 00 00 and DC 05 00
            // 00, and 0x8E as the low byte of 0x18E, the sum from the code byte on.
            byte[] frame = Proctrol.Pack(CMD.SetThrottle, 5000, 1500);
            Assert.Equal(new byte[] { 0xAA, 0x55, 0x10, 0x02, 0x88, 0x13, 0x00, 0x00, 0xDC, 0x05, 0x00, 0x00, 0x8E }, frame);
            Assert.Equal(new byte[] { 0xAA, 0x55, 0x04, 0x00, 0x04 }, Proctrol.Pack(CMD.GetPara));
        }

        [Fact]
        public void ParameterReplyFillsParameterDataAndSecondDeviceRange()
        {
            // Device number 2, so the reply's PwmL and PwmH, 1100 and 1900, are expected in the
            // static PWML2 and PWMH2.
            var p = new Proctrol(2);
            // The fourteenth value, 0x09, is a flags word that turns on air speed and
            // photoelectric but not humidity.
            p.Unpack(Frame(2, 12, 3, 4321, 1, 1100, 1900, 7, 3, 150, 65, 3, 4, 20, 0x09, 500, 600, 70, 8, 9));
            ParameterData d = p.parameterData;
            Assert.True(p.UpDataParaFlg && p.DataRecvFlg);
            Assert.Equal(new int[] { 12, 3, 4321, 1, 1100, 1900, 7, 3, 150, 65, 3, 4, 20 },
                new int[] { d.SoftVerson, d.HardWareVerson, d.ProductID, d.DynamicTest, d.PwmL, d.PwmH, d.PolesNum, d.BladeNum, d.VolOffset, d.PullSensorType, d.CurrentSensorType, d.SpeedDamping, d.SpeedRatio });
            Assert.True(d.AirSpeedEnable && d.PhotoElectricityEnable && !d.HumidityEnable);
            Assert.Equal(new int[] { 500, 600, 70, 8, 9 }, new int[] { d.PullPara, d.TorguePara, d.Arm, d.ZeroOffset, d.Ref1 });
            Assert.Equal(1100, Proctrol.PWML2);
            Assert.Equal(1900, Proctrol.PWMH2);
        }

        [Fact]
        public void SampleReplySplitAcrossReadsBecomesLatestSample()
        {
            var p = new Proctrol(1);
            byte[] f = Frame(1, Sample(77, 4, 50, 12.34, -273.1));
            // Nine bytes end inside the Time1 int, so no frame is complete; the second call must
            // be joined to the bytes kept from the first.
            p.Unpack(f.Take(9).ToArray());
            Assert.False(p.DataRecvFlg);
            p.Unpack(f.Skip(9).ToArray());
            ProctrolData20 d = p.pDataOld;
            Assert.Equal(77u, d.Time1);
            Assert.Equal(4, d.DeviceStatuMessage);
            Assert.Equal(12.34, d.Vol);
            Assert.Equal(1234.567, d.Pull);
            Assert.Equal(-273.1, d.Temp);
            Assert.Equal(5.5, d.Flow);
        }

        [Fact]
        public void FrameWithBadChecksumIsDropped()
        {
            var p = new Proctrol(1);
            byte[] bad = Frame(1, Sample(1, 0, 0, 99, 0));
            // Only the checksum changes; the good frame after it must still be accepted.
            bad[bad.Length - 1]++;
            byte[] good = Frame(1, Sample(2, 0, 0, 11, 0));
            p.Unpack(bad);
            Assert.False(p.DataRecvFlg);
            Assert.Equal(0, p.pDataOld.Vol);
            p.Unpack(good);
            Assert.Equal(2u, p.pDataOld.Time1);
            Assert.Equal(11, p.pDataOld.Vol);
        }

        [Fact]
        public void EcuReplyFillsDataInfo()
        {
            var ecu = new Proctrol(3);
            // 6500000 reads as RPM 6500 and 101325 as Air_Press 101.325, while Status 3 is
            // unscaled; DTstamp is set at unpack time.
            ecu.Unpack(Frame(3, 6500000, 45000, 90000, 30000, 1000, 2000, 12500, 101325, 6600000, 1500000, 3));
            Assert.Equal(6500, ecu.DataInfo.RPM);
            Assert.Equal(101.325, ecu.DataInfo.Air_Press);
            Assert.Equal(3, ecu.DataInfo.Status);
            Assert.True((DateTime.Now - ecu.DataInfo.DTstamp).TotalSeconds < 5);
        }

        [Fact]
        public void SingleDeviceSampleIsWrittenToLogAndPointCollectionStopsAfterCount()
        {
            // 50 % throttle over 1000..2000 is logged as 1000 + 0.5 * 1000 = 1500.
            TestBench.Mode = 1;
            Proctrol.PWML = 1000;
            Proctrol.PWMH = 2000;
            var p = new Proctrol(1);
            p.CreateNewLog();
            string path = p.Log.FilePath;
            try
            {
                p.LogWriteEnable = true;
                p.Unpack(Frame(1, Sample(123, 0, 50, 12.34, 25)));
                p.LogWriteEnable = false;
                // Samples 200 and 201 reach the log but 202 does not, and DianCaiFlag ends false:
                // collection stops after DianCaiNum samples.
                p.DianCaiNum = 2;
                p.DianCaiFlag = true;
                for (int i = 0; i < 3; i++)
                {
                    p.Unpack(Frame(1, Sample(200 + i, 0, 10, 11, 25)));
                }
                string[] lines = File.ReadAllLines(path);
                Assert.StartsWith("123,", lines[lines.Length - 3]);
                Assert.Contains(",50.00,1500,12.34,", lines[lines.Length - 3]);
                Assert.StartsWith("201,", lines[lines.Length - 1]);
                Assert.False(p.DianCaiFlag);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void TwoDeviceBenchWritesBothDevicesInOneRow()
        {
            TestBench.Mode = 2;
            Proctrol.PWML = Proctrol.PWML2 = 1000;
            Proctrol.PWMH = Proctrol.PWMH2 = 2000;
            var bench = new TestBench(new Proctrol(1));
            bench.ReSaveData();
            string path = bench.proctrol.Log.FilePath;
            try
            {
                // Device 2 at 20 % gives 1200 and device 1 at 10 % gives 1100, and both must land
                // in the one row with time 6.
                bench.proctrol2.Unpack(Frame(1, Sample(5, 0, 20, 22.2, 30)));
                bench.proctrol.Unpack(Frame(1, Sample(6, 0, 10, 11.1, 30)));
                bench.Collect(null);
                bench.Collect(null);
                bench.EndSaveData();
                bench.proctrol.Unpack(Frame(1, Sample(7, 0, 10, 11.1, 30)));
                bench.Collect(null);
                string[] lines = File.ReadAllLines(path);
                Assert.StartsWith("6,", lines[lines.Length - 1]);
                Assert.Contains(",10.00,1100,11.10,", lines[lines.Length - 1]);
                Assert.Contains(",20.00,1200,22.20,", lines[lines.Length - 1]);
                // Fourteen lines are twelve header lines, the title row and one sample row: only
                // one of the two Collect calls writes, and the Collect after EndSaveData writes
                // nothing, as the last row still has time 6.
                Assert.Equal(14, lines.Length);
                // with no second-device sample the D2 fields are left empty, one per D2 column
                bench.proctrol.Log.WriteLogNew(bench.proctrol.pDataOld, null);
                lines = File.ReadAllLines(path);
                Assert.Equal(lines[12].Split(',').Length, lines[14].Split(',').Length);
            }
            finally
            {
                File.Delete(path);
                // Mode is static, so it returns to the single-device value even when an assert
                // fails.
                TestBench.Mode = 1;
            }
        }
    }
}
