namespace FuelUpCalnolio
{
    partial class frmNastr
    {
        /// <summary>
        /// Обязательная переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Код, автоматически созданный конструктором форм Windows

        /// <summary>
        /// Требуемый метод для поддержки конструктора — не изменяйте
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            this.dgvParam = new System.Windows.Forms.DataGridView();
            this.colParam = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dgvFuels = new System.Windows.Forms.DataGridView();
            this.colId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colKodASU = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.butOK = new System.Windows.Forms.Button();
            this.butCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dgvParam)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvFuels)).BeginInit();
            this.SuspendLayout();
            // 
            // dgvParam
            // 
            this.dgvParam.AllowUserToAddRows = false;
            this.dgvParam.AllowUserToDeleteRows = false;
            this.dgvParam.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colParam,
            this.colValue});
            this.dgvParam.Location = new System.Drawing.Point(12, 12);
            this.dgvParam.Name = "dgvParam";
            this.dgvParam.RowHeadersVisible = false;
            this.dgvParam.Size = new System.Drawing.Size(560, 250);
            this.dgvParam.TabIndex = 0;
            // 
            // colParam
            // 
            this.colParam.HeaderText = "Параметр";
            this.colParam.Name = "colParam";
            this.colParam.ReadOnly = true;
            this.colParam.Width = 260;
            // 
            // colValue
            // 
            this.colValue.HeaderText = "Значение";
            this.colValue.Name = "colValue";
            this.colValue.Width = 280;
            // 
            // dgvFuels
            // 
            this.dgvFuels.AllowUserToAddRows = false;
            this.dgvFuels.AllowUserToDeleteRows = false;
            this.dgvFuels.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colId,
            this.colName,
            this.colKodASU});
            this.dgvFuels.Location = new System.Drawing.Point(12, 270);
            this.dgvFuels.Name = "dgvFuels";
            this.dgvFuels.RowHeadersVisible = false;
            this.dgvFuels.Size = new System.Drawing.Size(560, 320);
            this.dgvFuels.TabIndex = 1;
            // 
            // colId
            // 
            this.colId.HeaderText = "Топливо";
            this.colId.Name = "colId";
            this.colId.ReadOnly = true;
            this.colId.Width = 120;
            // 
            // colName
            // 
            this.colName.HeaderText = "Название";
            this.colName.Name = "colName";
            this.colName.ReadOnly = true;
            this.colName.Width = 300;
            // 
            // colKodASU
            // 
            this.colKodASU.HeaderText = "Код АСУ";
            this.colKodASU.Name = "colKodASU";
            // 
            // butOK
            // 
            this.butOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.butOK.Location = new System.Drawing.Point(376, 600);
            this.butOK.Name = "butOK";
            this.butOK.Size = new System.Drawing.Size(95, 28);
            this.butOK.TabIndex = 2;
            this.butOK.Text = "ОК";
            this.butOK.UseVisualStyleBackColor = true;
            this.butOK.Click += new System.EventHandler(this.butOK_Click);
            // 
            // butCancel
            // 
            this.butCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.butCancel.Location = new System.Drawing.Point(477, 600);
            this.butCancel.Name = "butCancel";
            this.butCancel.Size = new System.Drawing.Size(95, 28);
            this.butCancel.TabIndex = 3;
            this.butCancel.Text = "Отмена";
            this.butCancel.UseVisualStyleBackColor = true;
            // 
            // frmNastr
            // 
            this.AcceptButton = this.butOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.butCancel;
            this.ClientSize = new System.Drawing.Size(584, 640);
            this.Controls.Add(this.butCancel);
            this.Controls.Add(this.butOK);
            this.Controls.Add(this.dgvFuels);
            this.Controls.Add(this.dgvParam);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmNastr";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Настройки";
            ((System.ComponentModel.ISupportInitialize)(this.dgvParam)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvFuels)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        internal System.Windows.Forms.DataGridView dgvParam;
        private System.Windows.Forms.DataGridViewTextBoxColumn colParam;
        private System.Windows.Forms.DataGridViewTextBoxColumn colValue;
        internal System.Windows.Forms.DataGridView dgvFuels;
        private System.Windows.Forms.DataGridViewTextBoxColumn colId;
        private System.Windows.Forms.DataGridViewTextBoxColumn colName;
        private System.Windows.Forms.DataGridViewTextBoxColumn colKodASU;
        internal System.Windows.Forms.Button butOK;
        private System.Windows.Forms.Button butCancel;
    }
}
