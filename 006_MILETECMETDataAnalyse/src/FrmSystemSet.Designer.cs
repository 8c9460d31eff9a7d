namespace MILETEC.MET.DataAnalyse
{
    partial class FrmSystemSet
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.num_Valid = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.txt_SpeedV = new System.Windows.Forms.TextBox();
            this.btn_OK = new System.Windows.Forms.Button();
            this.btn_Cancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.num_Valid)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 18);
            this.label1.Name = "label1";
            this.label1.Text = "油门变化后丢弃的数据条数：";
            // 
            // num_Valid
            // 
            this.num_Valid.Location = new System.Drawing.Point(200, 14);
            this.num_Valid.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
            this.num_Valid.Name = "num_Valid";
            this.num_Valid.Size = new System.Drawing.Size(120, 21);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 52);
            this.label2.Name = "label2";
            this.label2.Text = "高级分析目标转速(逗号分隔)：";
            // 
            // txt_SpeedV
            // 
            this.txt_SpeedV.Location = new System.Drawing.Point(200, 48);
            this.txt_SpeedV.Name = "txt_SpeedV";
            this.txt_SpeedV.Size = new System.Drawing.Size(200, 21);
            // 
            // btn_OK
            // 
            this.btn_OK.Location = new System.Drawing.Point(224, 88);
            this.btn_OK.Name = "btn_OK";
            this.btn_OK.Size = new System.Drawing.Size(80, 25);
            this.btn_OK.Text = "确定";
            this.btn_OK.Click += new System.EventHandler(this.btn_OK_Click);
            // 
            // btn_Cancel
            // 
            this.btn_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btn_Cancel.Location = new System.Drawing.Point(320, 88);
            this.btn_Cancel.Name = "btn_Cancel";
            this.btn_Cancel.Size = new System.Drawing.Size(80, 25);
            this.btn_Cancel.Text = "取消";
            // 
            // FrmSystemSet
            // 
            this.AcceptButton = this.btn_OK;
            this.CancelButton = this.btn_Cancel;
            this.ClientSize = new System.Drawing.Size(420, 128);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.num_Valid);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txt_SpeedV);
            this.Controls.Add(this.btn_OK);
            this.Controls.Add(this.btn_Cancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmSystemSet";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "设置";
            ((System.ComponentModel.ISupportInitialize)(this.num_Valid)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.NumericUpDown num_Valid;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txt_SpeedV;
        private System.Windows.Forms.Button btn_OK;
        private System.Windows.Forms.Button btn_Cancel;
    }
}
