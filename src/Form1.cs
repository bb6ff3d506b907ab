/*
 * Runs the main window of the fuel-order exchange. It builds one settings object and one exchange
 * object, and the constructor gives the exchange both the form and those same settings, so all of
 * them share one state. On load the form can hide itself and start the exchange at once. Starting
 * first checks the protection key, then disables the other buttons, enables Stop and runs
 * g_Work.work on a background thread; Stop only sets g_Work.stop. The orders button asks the
 * service for today's report page by page and lists each order, and the settings dialog edits the
 * same settings object in place.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using Newtonsoft.Json;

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

        //Список заказов за сегодня из сервиса, по страницам
        private void butSpisok_Click(object sender, EventArgs e)
        {
            // The report covers today from 00:00:00 up to the current time, with both ends
            // formatted as dd.MM.yyyy HH:mm:ss.
            string sdate = DateTime.Today.ToString("dd.MM.yyyy HH:mm:ss");
            string edate = DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss");
            lbzakaz.Items.Clear();
            RootObject ro;
            int page = 0;
            do
            {
                string otvet;
                g_Work.post_zapros("/api/orders/report", String.Format("sdate={0}&edate={1}&page={2}",
                    Uri.EscapeDataString(sdate), Uri.EscapeDataString(edate), page), "application/x-www-form-urlencoded", true, out otvet);
                ro = JsonConvert.DeserializeObject<RootObject>(otvet);
                // Пустой ответ: ошибка уже выведена в журнал
                if (ro == null) return;
                if (ro.items != null)
                    foreach (Item it in ro.items)
                        lbzakaz.Items.Add(String.Format("{0}; ТРК = {1}; {2}; {3} л.; {4} руб.; {5}",
                            it.id, it.columnId, it.fuelId, it.litreCompleted ?? it.litre, it.sum, it.status));
                // Pages are counted from 0, and the loop requests the next page for as long as the
                // reply sets isNextPage.
                page++;
            } while (ro.isNextPage);
        }

        #endregion

        //Настройки в том же g_Base, который читает обмен
        private void butNastr_Click(object sender, EventArgs e)
        {
            using (frmNastr f = new frmNastr(g_Base)) f.ShowDialog(this);
        }

        private void notifyIcon1_DoubleClick(object sender, EventArgs e)
        {
            Show();
            WindowState = FormWindowState.Normal;
            Activate();
        }
    }
}
