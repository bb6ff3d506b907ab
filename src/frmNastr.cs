/*
 * Shows the settings in a grid of name and value rows, plus one row per fuel, and on OK writes
 * them back into the clBase object passed in by the caller. The constructor adds the rows in a
 * fixed order, and butOK_Click reads them back by the same row index, so the two lists must stay
 * in step. Number fields go through glob.val_int, so any text that is not an integer becomes 0.
 * Cancel closes the dialog and leaves the settings untouched.
 */
using System;
using System.Windows.Forms;

namespace FuelUpCalnolio
{
    public partial class frmNastr : Form
    {
        // Настройки формы Form1, их же читает обмен
        private clBase g_Base;

        internal frmNastr(clBase b)
        {
            InitializeComponent();
            g_Base = b;
            dgvParam.Rows.Add("Адрес сервиса заказов (BaseURL)", g_Base.BaseURL);
            dgvParam.Rows.Add("Токен доступа (Token)", g_Base.Token);
            dgvParam.Rows.Add("Папка обмена АСУ (PathASU)", g_Base.PathASU);
            dgvParam.Rows.Add("Код АЗС (StationExtendedId)", g_Base.StationExtendedId);
            dgvParam.Rows.Add("Автозапуск обмена 0/1 (autoStart)", g_Base.autoStart);
            dgvParam.Rows.Add("Скрывать окно 0/1 (hideFRM)", g_Base.hideFRM);
            dgvParam.Rows.Add("Связь с АСУ: 0-файлы, 1-сокет (net_type)", g_Base.net_type);
            dgvParam.Rows.Add("Код клиента (KodKlient)", g_Base.KodKlient);
            dgvParam.Rows.Add("Сообщение о заказе (dop_mess)", g_Base.dop_mess);
            dgvParam.Rows.Add("Звук о заказе (dop_mess_wav)", g_Base.dop_mess_wav);
            foreach (clFuel fuel in g_Base.p_Fuels) dgvFuels.Rows.Add(fuel.id, fuel.name, fuel.KodASU);
        }

        private string val(DataGridView dgv, int row, int col)
        {
            return Convert.ToString(dgv.Rows[row].Cells[col].Value);
        }

        //Запись настроек в Base
        private void butOK_Click(object sender, EventArgs e)
        {
            dgvParam.EndEdit();
            dgvFuels.EndEdit();
            g_Base.BaseURL = val(dgvParam, 0, 1);
            g_Base.Token = val(dgvParam, 1, 1);
            g_Base.PathASU = val(dgvParam, 2, 1);
            g_Base.StationExtendedId = val(dgvParam, 3, 1);
            g_Base.autoStart = glob.val_int(val(dgvParam, 4, 1));
            g_Base.hideFRM = glob.val_int(val(dgvParam, 5, 1));
            g_Base.net_type = glob.val_int(val(dgvParam, 6, 1));
            g_Base.KodKlient = glob.val_int(val(dgvParam, 7, 1));
            g_Base.dop_mess = glob.val_int(val(dgvParam, 8, 1));
            g_Base.dop_mess_wav = glob.val_int(val(dgvParam, 9, 1));
            // Row i holds p_Fuels[i] because the constructor added one row per fuel in array
            // order, and only the code column (2) is saved, through FuelsSave.
            for (int i = 0; i < g_Base.p_Fuels.Length; i++) g_Base.FuelsSave(i, val(dgvFuels, i, 2));
        }
    }
}
