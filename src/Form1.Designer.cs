namespace FuelUpCalnolio
{
    partial class Form1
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
            this.components = new System.ComponentModel.Container();
            this.butOpen = new System.Windows.Forms.Button();
            this.butClose = new System.Windows.Forms.Button();
            this.butSpisok = new System.Windows.Forms.Button();
            this.butNastr = new System.Windows.Forms.Button();
            this.butHand = new System.Windows.Forms.Button();
            this.labObmen = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.lBtrk = new System.Windows.Forms.ListBox();
            this.lBprice = new System.Windows.Forms.ListBox();
            this.lbzakaz = new System.Windows.Forms.ListBox();
            this.txtInfo = new System.Windows.Forms.TextBox();
            this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
            this.SuspendLayout();
            // 
            // butOpen
            // 
            this.butOpen.Location = new System.Drawing.Point(12, 12);
            this.butOpen.Name = "butOpen";
            this.butOpen.Size = new System.Drawing.Size(110, 28);
            this.butOpen.TabIndex = 0;
            this.butOpen.Text = "Старт";
            this.butOpen.UseVisualStyleBackColor = true;
            this.butOpen.Click += new System.EventHandler(this.butOpen_Click);
            // 
            // butClose
            // 
            this.butClose.Enabled = false;
            this.butClose.Location = new System.Drawing.Point(128, 12);
            this.butClose.Name = "butClose";
            this.butClose.Size = new System.Drawing.Size(110, 28);
            this.butClose.TabIndex = 1;
            this.butClose.Text = "Стоп";
            this.butClose.UseVisualStyleBackColor = true;
            this.butClose.Click += new System.EventHandler(this.butClose_Click);
            // 
            // butSpisok
            // 
            this.butSpisok.Location = new System.Drawing.Point(244, 12);
            this.butSpisok.Name = "butSpisok";
            this.butSpisok.Size = new System.Drawing.Size(130, 28);
            this.butSpisok.TabIndex = 2;
            this.butSpisok.Text = "Список заказов";
            this.butSpisok.UseVisualStyleBackColor = true;
            this.butSpisok.Click += new System.EventHandler(this.butSpisok_Click);
            // 
            // butNastr
            // 
            this.butNastr.Location = new System.Drawing.Point(380, 12);
            this.butNastr.Name = "butNastr";
            this.butNastr.Size = new System.Drawing.Size(110, 28);
            this.butNastr.TabIndex = 3;
            this.butNastr.Text = "Настройки";
            this.butNastr.UseVisualStyleBackColor = true;
            this.butNastr.Click += new System.EventHandler(this.butNastr_Click);
            // 
            // butHand
            // 
            this.butHand.Location = new System.Drawing.Point(496, 12);
            this.butHand.Name = "butHand";
            this.butHand.Size = new System.Drawing.Size(110, 28);
            this.butHand.TabIndex = 4;
            this.butHand.Text = "Ручной режим";
            this.butHand.UseVisualStyleBackColor = true;
            // 
            // labObmen
            // 
            this.labObmen.AutoSize = true;
            this.labObmen.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold);
            this.labObmen.Location = new System.Drawing.Point(620, 14);
            this.labObmen.Name = "labObmen";
            this.labObmen.Size = new System.Drawing.Size(18, 24);
            this.labObmen.TabIndex = 5;
            this.labObmen.Text = "-";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 50);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(83, 13);
            this.label1.TabIndex = 6;
            this.label1.Text = "Состояние ТРК";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(168, 50);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(37, 13);
            this.label2.TabIndex = 7;
            this.label2.Text = "Цены";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(374, 50);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(46, 13);
            this.label3.TabIndex = 8;
            this.label3.Text = "Заказы";
            // 
            // lBtrk
            // 
            this.lBtrk.FormattingEnabled = true;
            this.lBtrk.Location = new System.Drawing.Point(12, 68);
            this.lBtrk.Name = "lBtrk";
            this.lBtrk.Size = new System.Drawing.Size(150, 134);
            this.lBtrk.TabIndex = 9;
            // 
            // lBprice
            // 
            this.lBprice.FormattingEnabled = true;
            this.lBprice.Location = new System.Drawing.Point(168, 68);
            this.lBprice.Name = "lBprice";
            this.lBprice.Size = new System.Drawing.Size(200, 134);
            this.lBprice.TabIndex = 10;
            // 
            // lbzakaz
            // 
            this.lbzakaz.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lbzakaz.FormattingEnabled = true;
            this.lbzakaz.HorizontalScrollbar = true;
            this.lbzakaz.Location = new System.Drawing.Point(374, 68);
            this.lbzakaz.Name = "lbzakaz";
            this.lbzakaz.Size = new System.Drawing.Size(398, 134);
            this.lbzakaz.TabIndex = 11;
            // 
            // txtInfo
            // 
            this.txtInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtInfo.Location = new System.Drawing.Point(12, 212);
            this.txtInfo.Multiline = true;
            this.txtInfo.Name = "txtInfo";
            this.txtInfo.ReadOnly = true;
            this.txtInfo.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txtInfo.Size = new System.Drawing.Size(760, 337);
            this.txtInfo.TabIndex = 12;
            // 
            // notifyIcon1
            // 
            this.notifyIcon1.Icon = System.Drawing.SystemIcons.Application;
            this.notifyIcon1.Text = "Заказы топлива";
            this.notifyIcon1.Visible = true;
            this.notifyIcon1.DoubleClick += new System.EventHandler(this.notifyIcon1_DoubleClick);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 561);
            this.Controls.Add(this.txtInfo);
            this.Controls.Add(this.lbzakaz);
            this.Controls.Add(this.lBprice);
            this.Controls.Add(this.lBtrk);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.labObmen);
            this.Controls.Add(this.butHand);
            this.Controls.Add(this.butNastr);
            this.Controls.Add(this.butSpisok);
            this.Controls.Add(this.butClose);
            this.Controls.Add(this.butOpen);
            this.Name = "Form1";
            this.Text = "Обмен заказами топлива с АСУ АЗС";
            this.Load += new System.EventHandler(this.Form1_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        public System.Windows.Forms.Button butOpen;
        public System.Windows.Forms.Button butClose;
        public System.Windows.Forms.Button butSpisok;
        public System.Windows.Forms.Button butNastr;
        public System.Windows.Forms.Button butHand;
        public System.Windows.Forms.Label labObmen;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        public System.Windows.Forms.ListBox lBtrk;
        public System.Windows.Forms.ListBox lBprice;
        public System.Windows.Forms.ListBox lbzakaz;
        public System.Windows.Forms.TextBox txtInfo;
        public System.Windows.Forms.NotifyIcon notifyIcon1;
    }
}
