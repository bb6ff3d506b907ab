using System;
using System.Threading;
using System.Windows.Forms;

namespace FuelUpCalnolio
{
    public partial class Form1 : Form
    {
        #region Public

        // Настройки читаются один раз, их же использует обмен
        internal clBase g_Base = new clBase();
        internal clWork g_Work = new clWork();

        #endregion

        public Form1()
        {
            InitializeComponent();
            g_Work.frm = this;
            g_Work.g_Base = g_Base;
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            // Скрытый запуск: форма остается только значком в трее
            if (g_Base.hideFRM == 1) BeginInvoke(new MethodInvoker(Hide));
            if (g_Base.autoStart == 1) butOpen_Click(butOpen, EventArgs.Empty);
        }

        #region Обмен

        //Старт обмена после проверки ключа защиты
        private void butOpen_Click(object sender, EventArgs e)
        {
            string KeyID;
            if (!new cl_security().ExistKey2012(out KeyID))
            {
                g_Work.vivod("Ключ защиты не найден!" + (KeyID != "" ? " ID ключа: " + KeyID : ""));
                return;
            }
            butOpen.Enabled = false;
            butClose.Enabled = true;
            butSpisok.Enabled = false;
            butNastr.Enabled = false;
            butHand.Enabled = false;
            // Фоновый поток: закрытие окна завершает программу
            new Thread(g_Work.work) { IsBackground = true }.Start();
        }

        //Остановка обмена, work() сам включит кнопки
        private void butClose_Click(object sender, EventArgs e)
        {
            g_Work.stop = true;
        }

        #endregion

        private void notifyIcon1_DoubleClick(object sender, EventArgs e)
        {
            Show();
            WindowState = FormWindowState.Normal;
            Activate();
        }
    }
}
