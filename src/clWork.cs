/*
 * Connects a station's local control software to a remote order service over HTTP. `work` first
 * reads the station configuration, either from TRK.txt in `g_Base.PathASU` or from a local TCP
 * socket depending on `g_Base.net_type`, and posts it with prices until both posts succeed. It
 * then polls `/api/orders/items` in a loop. Accepted orders are handed to the station as
 * `order_<id>.txt` files, and orders in the Fueling state are closed from the `orderOk*.txt` files
 * that `read_order` finds. Status flows to `Form1` through `vivod` and the other display helpers,
 * which marshal onto the form's thread with `Invoke` and also append to hourly log files.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Guardant;
using Newtonsoft.Json;
using System.Threading;
using System.Net;
using System.IO;
using System.Media;
using System.Net.Sockets;

namespace FuelUpCalnolio
{
    /// <summary>
    /// Holds one session's state. Each successful `read_AZSconf` rebuilds `AZSconf`, and each order
    /// poll replaces `YaInfo`, so the order loop always works on the latest data.
    /// </summary>
    class clWork
    {
        #region Public

        /// <summary>
        /// Must be set before `work` runs, because every display helper dereferences it.
        /// </summary>
        public Form1 frm;
        /// <summary>
        /// Set to request an end. `work` checks it once per pass of each loop and clears it when it
        /// stops, so a stop lands only between passes, never inside an HTTP call or a sleep.
        /// </summary>
        public bool stop = false;
        /// <summary>
        /// Supplies the folder, service base URL, Authorization token, fuel code mappings and
        /// client code, so it must be set before `work` runs.
        /// </summary>
        public clBase g_Base;   
        /// <summary>
        /// Overwritten piece by piece by `read_AZSconf`. A read that fails after the price line can
        /// leave a new `Price` array paired with the previous `Columns`.
        /// </summary>
        private clAZSconf AZSconf = new clAZSconf();
        /// <summary>
        /// Replaced wholesale by each successful order poll. Its `nextRetryMs` sets the pauses
        /// inside `work`.
        /// </summary>
        public clYaInfo YaInfo = new clYaInfo();
        public string jsonP= "";
        

        #endregion
        /// <summary>
        /// Counts consecutive failed reads of TRK.txt and is reset by any successful read. Until
        /// the count passes 5 the error only goes to the log, so the sixth failure in a row is the
        /// first one shown on screen.
        /// </summary>
        private int ErrReadFileKolvo = 0;

        #region Основной цикл
        
        #region Виаимодействие с ASU' one_seek'


        /// <summary>
        /// Основные циклы подключения
        /// </summary>
        public void work()
        {
           
            // Filled by `read_AZSconf`: 1 means a fuel code has no mapping, 2 means the socket
            // exchange failed.
            int err=0;

            //Удаляем признак закрытия АСУ
            string pth_close = g_Base.PathASU + "\\Close0.txt";
            // A Close0.txt left from an earlier run is removed first; otherwise the main loop
            // would exit on its first pass.
            if (File.Exists(pth_close)) File.Delete(pth_close);

          
            // Makes the "no station info" message appear once per startup wait instead of every
            // second.
            int msgError = 0;
            // Holds the last price body that was posted successfully. The main loop resends
            // whenever the current body differs from it, and clearing it to "" forces a resend on
            // the next pass.
            string gt_price="";

            // Both the file exchange and the order files live in this folder, so the run ends here
            // before any loop starts.
            if (!Directory.Exists(g_Base.PathASU))
            {
                stopWork_forBut();
                vivod("Рабочая папка АСУ Нордис не существует! Проверьте параметры!");
                return;
            }

            #region Отправка конфигурации

            // Startup loop that retries once a second. Any failed read or post repeats the whole
            // read-and-post sequence on the next pass.
            while (true)
            {
                if (stop)
                {
                    stop = false;
                    stopWork_forBut();
                    vivod("         Работа остановлена");
                    return;
                }
                if (read_AZSconf(out err))
                {
                    string tr= AZSconf.json();
                    vivod(tr);
                    gt_price = AZSconf.json_price();

                    // The station description is posted first; prices are posted only after it is
                    // accepted.
                    if (post_zapros("/api/station", tr, "application/json"))
                    {
                        vivod(gt_price);
                        if (post_zapros("/api/price", gt_price, "application/x-www-form-urlencoded"))
                        {
                            break;
                        }
                    }
                }
                else if (msgError==0)
                {
                    // An unmapped fuel code cannot clear itself by retrying, so the run stops.
                    // This check only runs while `msgError` is still 0.
                    if (err == 1) 
                    { 
                        stop = false; 
                        stopWork_forBut();
                        vivod("         Работа невозможна. Исправьте настройки!");
                        return;
                    }
                    msgError = 1;
                    vivod("Нет информации о АЗС. Запустите АСУ Нордис!");
                }
                Thread.Sleep(1000);                
            }
            vivod("Информация о АЗС передана в FuelUp.");

            #endregion


            vivod("Старт");
            #region Основной цикл
            // Main loop. Each pass re-reads the station, resends on a price change, polls and
            // handles orders, then checks `stop` and Close0.txt. A failed `read_AZSconf` skips the
            // poll and goes straight to those exit checks.
            while (true)
            {
                if (read_AZSconf(out err))
                {
                    // Compares the two price bodies as plain strings, so any change in the text,
                    // or `gt_price` having been cleared, sends both station and prices again.
                    if (gt_price != AZSconf.json_price()) 
                    { 
                        string tr = AZSconf.json();
                        vivod(tr);
                        gt_price = AZSconf.json_price();
                        // If either post fails, `gt_price` is cleared so the next pass retries the
                        // pair.
                        if (post_zapros("/api/station", tr, "application/json"))
                        {
                            if (post_zapros("/api/price", gt_price, "application/x-www-form-urlencoded"))
                            {
                                gt_price = AZSconf.json_price();
                                vivod(gt_price);
                            }
                            else gt_price = "";
                        }
                        else gt_price = "";
                    }
                    #region заказ 
                    // Polls orders with `zapros` true, which makes `get_zapros` replace `YaInfo`
                    // with the parsed reply. On failure this pass sleeps 3 s here, on top of the 3
                    // s already spent inside `get_zapros`.
                    if (get_zapros("/api/orders/items", true)) 
                    {
                        // The "-" string is not a log line: `vivod` flips `labObmen` between "-"
                        // and "+" as a sign of activity.
                        vivod("-");
                        vivodZakaz();

                        Thread.Sleep(YaInfo.nextRetryMs);
                        #region Анализ заказа

                        if (YaInfo.Orders != null)
                        {
                            int i;
                            for (i = 0; i < YaInfo.Orders.Count; i++)
                            { 
                                Order od = YaInfo.Orders[i];

                                vivod("Заказ " + od.litre.ToString());
                                vivod(od.status);

                                // Default cancel reason. The checks below replace it with a more
                                // specific text when they are the ones that fail.
                                string str = "ТРК занята";
                                switch (od.status)
                                {
                                    // An order is accepted only if the pump is in state "5", the
                                    // price matches the station's price for that fuel, the id is
                                    // usable in a file name, and both the accept and fueling calls
                                    // succeed. Any failure cancels the order with `str` as the
                                    // reason.
                                    case ("AcceptOrder"):
                                        bool ok=false;
                                        #region Разрешить заказ

                                        //Проверка ТРК
                                        if (AZSconf.Columns.Length >= od.columnId)
                                            if (AZSconf.Columns[od.columnId-1].sost == "5")
                                            {
                                                // `columnId` is 1-based, so `columnId` 3 checks
                                                // `Columns[2]`; only a state of "5" lets `ok` become
                                                // true.
                                                ok = true;
                                            } 
                                                //Проверка цены
                                        for (int b = 0; b < AZSconf.Price.Length; b++)
                                            if (AZSconf.Price[b].Fuel == od.fuelId)
                                                if (!(glob.val_double(AZSconf.Price[b].Price) == od.priceFuel))
                                                {
                                                    // A price mismatch also clears `gt_price`, so the
                                                    // station's prices are reposted on the next pass. A
                                                    // fuel not present in `Price` does not block the
                                                    // order.
                                                    ok = false;
                                                    str = "Неверная цена";
                                                    gt_price = "";
                                                }
                                        //Проверка номера заказа для имени файла
                                        if (ok && !order_file_name_ok(od.id))
                                        {
                                            // The id becomes part of the order file name below, so
                                            // an id with path or invalid characters is rejected
                                            // before the service is told the order is accepted.
                                            ok = false;
                                            str = "Неверный номер заказа";
                                        }
                                        if (ok)
                                            if (get_zapros(String.Format("/api/orders/accept?orderId={0}", od.id), false))
                                                if (get_zapros(String.Format("/api/orders/fueling?orderId={0}", od.id), false))
                                                {
                                                    //Полетела команда в АСУ на выдачу топлива
                                                    string[] str1 = 
                                                {
                                                    od.columnId.ToString(), //№ колонки 
                                                    g_Base.FuelsKodASU(od.fuelId), //Код топлива
                                                    (od.priceFuel*100).ToString(), //Цена топлива в коп
                                                    (od.sum*100).ToString(), //Сумма в коп
                                                    (od.litre*1000).ToString(), //Кол-во в мл
                                                    od.contractId, //ID карты клиента                                            
                                                    g_Base.KodKlient.ToString() //Код клиента
                                                };
                                                    // Writes seven lines in code page 1251 with amounts
                                                    // scaled to integers. For example, price 50.5
                                                    // becomes "5050" kopecks, sum 1010 becomes "101000",
                                                    // and 20 litres becomes "20000" ml.
                                                    File.WriteAllLines(g_Base.PathASU + String.Format("\\order_{0}.txt", od.id), str1, Encoding.GetEncoding(1251));


                                                }
                                                else
                                                {
                                                    // The order was accepted but the fueling call
                                                    // failed, so it is cancelled below.
                                                    ok = false;
                                                    str = "Отмена FuelUp fueling";
                                                }


                                            else
                                            {
                                                ok = false;
                                                str = "Отмена FuelUp accept";
                                            }





                                        // Every rejection path reaches this point with `ok` false
                                        // and its own `str`. The extended order id is sent as the
                                        // fixed text "121".
                                        if (!ok)
                                        {
                                            get_zapros(String.Format("/api/orders/canceled?orderId={0}&reason={1}&extendedOrderId={2}&extendedDate={3}",
                                                   od.id, str, "121", DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss")), false);
                                        }
                                        vivod("ok");
                                        // The pause after each accept or reject also comes from
                                        // the last poll's `nextRetryMs`.
                                        Thread.Sleep(YaInfo.nextRetryMs);

                                        break;
                                        #endregion
                                    // While an order is fueling, `read_order` looks for the
                                    // station's completion file for this id, and a volume of 0
                                    // litres is posted on every pass.
                                    case ("Fueling"):
                                        #region Fueling
                                        read_order(od.id); //Проверить, если выдача топлива завершилась
                                        string par = String.Format("orderId={0}&litre=0", od.id);
                                        post_zapros("/api/orders/volume", par, "application/x-www-form-urlencoded");
                                        Thread.Sleep(YaInfo.nextRetryMs);
                                        
                                        break;
                                        #endregion
                                    // Any status other than AcceptOrder or Fueling is cancelled
                                    // with the fixed reason text in the call.
                                    default:
                                        #region Отмена
                                        get_zapros(String.Format("/api/orders/canceled?orderId={0}&reason={1}&extendedOrderId={2}&extendedDate={3}",
                                                    od.id, "Система в режиме тестирования!", "121", DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss")), false);
                                        break;
                                        #endregion
                                }

                            }
                        }
                        #endregion
                    }
                    else
                    {
                        Thread.Sleep(3000);
                    }
                    
                    #endregion
                }
                
                #region Выход из цикла
                // `stop` is honoured here even on passes where `read_AZSconf` failed.
                if (stop)
                {
                    stop = false;
                    stopWork_forBut();
                    vivod("         Работа остановлена");
                    return;
                }
                // Close0.txt appearing in `PathASU` ends the run: `stop` is set and the
                // application is told to exit.
                if (File.Exists(pth_close))
                {
                    stop = true;
                    vivod("Выход по каманде АСУ Нордис");
                    if (File.Exists(pth_close))
                    {
                        Application.Exit();
                    }
                    return;
                }
                #endregion
            }
            #endregion


        }

        #endregion
        #endregion
        #region Vivod


        //Вывод сообщения на экран
        public void vivod(string str)
        {
            // Called from the thread running `work`, so it re-enters itself on the form's thread
            // through `Invoke`, which waits until the update is done.
            if (frm.InvokeRequired)
            {
                frm.Invoke(new vivod_delegate(vivod), str);
            }
            else
            {
                if (str=="-")
                {
                    if (frm.labObmen.Text == "-") frm.labObmen.Text = "+";
                    else frm.labObmen.Text = "-";
                }
                else
                {
                    frm.txtInfo.Text = frm.txtInfo.Text + Environment.NewLine + str;
                    // Once the text passes 2000 characters, as many characters as the new message
                    // and its line break hold are cut from the front. This keeps the box roughly
                    // bounded rather than exactly at 2000.
                    if (frm.txtInfo.Text.Length>2000) frm.txtInfo.Text = frm.txtInfo.Text.Remove(0, str.Length + Environment.NewLine.Length);
                    // Putting the caret at the end and then calling `ScrollToCaret` keeps the
                    // newest line in view.
                    frm.txtInfo.SelectionStart = frm.txtInfo.Text.Length - 1;
                    frm.txtInfo.ScrollToCaret();
                    // Only real messages are logged; the "-" toggle above never reaches the log.
                    LOG(str);
                }
            }
        }
        private delegate void vivod_delegate(string s);

        //Лог для отладки работы
        private void LOG(string str)
        {          
            // Builds the path LOG\year\MM\DD\LOG_HH.log under the start-up folder, so each hour
            // gets its own file; hour 9 gives LOG_09.log. `AppendAllLines` creates the file if it
            // is absent.
            string put= Application.StartupPath + "\\LOG\\";
            if (!Directory.Exists(put)) Directory.CreateDirectory(put);

            put = put + DateTime.Now.Year.ToString() + "\\";
            if (!Directory.Exists(put)) Directory.CreateDirectory(put);

            put = put + DateTime.Now.Month.ToString("00") + "\\";
            if (!Directory.Exists(put)) Directory.CreateDirectory(put);

            put = put + DateTime.Now.Day.ToString("00") + "\\";
            if (!Directory.Exists(put)) Directory.CreateDirectory(put);

            put = put + "LOG_" + DateTime.Now.Hour.ToString("00") + ".log";

            File.AppendAllLines(put, new string[] { DateTime.Now.ToLongTimeString()+" "+str });
        }


        //Вывод информации о колонках и ценах
        private delegate void vivodTRK_delegate();
        /// <summary>
        /// Grows each list box to the array size and then overwrites items in place by index. Items
        /// are only ever added, never removed.
        /// </summary>
        private void vivodTRK()
        {
            if (frm.InvokeRequired)
            {
                frm.Invoke(new vivodTRK_delegate(vivodTRK));
            }
            else
            {
                // `Columns` stays null until the first successful `read_AZSconf`.
                if (AZSconf.Columns == null) return;
                int n = AZSconf.Columns.Length - frm.lBtrk.Items.Count;
                for (int i = 0; i < n; i++) frm.lBtrk.Items.Add("ТРК");
                for (int i = 0; i < AZSconf.Columns.Length; i++ ) frm.lBtrk.Items[i] = AZSconf.Columns[i].sost;

                n = AZSconf.Price.Length - frm.lBprice.Items.Count;
                for (int i = 0; i < n; i++) frm.lBprice.Items.Add("ТРК");
                for (int i = 0; i < AZSconf.Price.Length; i++) frm.lBprice.Items[i] = AZSconf.Price[i].Fuel + "  " + AZSconf.Price[i].Price;

            }
        }

        //Вывод список заказов
        private delegate void vivodZakaz_delegate();
        /// <summary>
        /// Rebuilds the order list only when the order count changes. A change to the orders that
        /// keeps the same count leaves the old text on screen.
        /// </summary>
        private void vivodZakaz()
        {
            if (frm.InvokeRequired)
            {
                frm.Invoke(new vivodZakaz_delegate(vivodZakaz));
            }
            else
            {
                if (YaInfo.Orders == null)
                {
                    if (frm.lbzakaz.Items.Count != 0) frm.lbzakaz.Items.Clear();
                    return;
                }
                if (frm.lbzakaz.Items.Count != YaInfo.Orders.Count)
                {
                   frm.lbzakaz.Items.Clear();
                    for (int i = 0; i < YaInfo.Orders.Count; i++)
                    {
                        frm.lbzakaz.Items.Add(YaInfo.Orders[i].id + "; ТРК = " + YaInfo.Orders[i].columnId.ToString() + "; Заказ =" + YaInfo.Orders[i].litre.ToString() + "л.");
                        // `dop_mess` and `dop_mess_wav` are non-zero switches for a balloon tip
                        // and a sound. Both fire for every order in a rebuilt list, not just for
                        // new ones.
                        if (g_Base.dop_mess != 0) frm.notifyIcon1.ShowBalloonTip(10000, "FuelUp!",
                            "Поступил заказ ТРК = " + YaInfo.Orders[i].columnId.ToString()
                        + "; Заказ = " + YaInfo.Orders[i].litre.ToString("0.00") + "л.; "
                        , ToolTipIcon.Info);
                        if (g_Base.dop_mess_wav != 0)
                        {
                            System.Media.SoundPlayer s = new System.Media.SoundPlayer(String.Format(@"{0}\Sound\zakaz.wav", Application.StartupPath));
                            s.Play();
                        }
                        
                    }
                }
            }
        }


        /// <summary>
        /// Returns the buttons to their stopped state using `BeginInvoke`. The calls are queued
        /// without waiting, so they may run after `work` has already returned.
        /// </summary>
        private void stopWork_forBut()
        {
            frm.butOpen.BeginInvoke(new MethodInvoker(() => frm.butOpen.Enabled = true));
            frm.butClose.BeginInvoke(new MethodInvoker(() => frm.butClose.Enabled = false));
            frm.butClose.BeginInvoke(new MethodInvoker(() => frm.butSpisok.Enabled = true));
            frm.butClose.BeginInvoke(new MethodInvoker(() => frm.butNastr.Enabled = true));
            frm.butClose.BeginInvoke(new MethodInvoker(() => frm.butHand.Enabled = true));
            
        }
        
        #endregion

        #region Data





        //Поиск файла конфигурации, вычитавание и отправка на сервер
        //0 = ASU 1=ONE Seek
        private bool read_AZSconf(out int err)
        {
            // Fills `AZSconf` from three lines: prices, then pumps with their fuel codes, then
            // pump states. False means "try again" unless `err` is set: 1 for an unmapped fuel
            // code, 2 for a socket failure.
            err = 0;
            string pth = g_Base.PathASU + "\\TRK.txt";
            string[] ST = new string[0];
            AZSconf.StationExtendedId = g_Base.StationExtendedId;
            if (g_Base.net_type == 0)
            {
                
                // With `net_type` 0, exchange is through a file that the station side writes into
                // `PathASU`.
                if (!File.Exists(pth)) return false;

                try
                {
                    ST = File.ReadAllLines(pth);
                }
                catch (Exception e)
                {
                    ErrReadFileKolvo++;
                    if (ErrReadFileKolvo > 5) vivod(e.Message);
                    else LOG(e.Message);
                    return false;
                }
                ErrReadFileKolvo = 0;

                #region Идет запись в файл АСУ
                // A short file is deleted rather than parsed, and the read is retried on a later
                // pass.
                if (ST.Length < 3)
                {
                    File.Delete(pth);
                    return false;
                }
                #endregion

            }
            else if (g_Base.net_type == 1)
            {
                // With `net_type` 1, there is one request and one response over TCP to port 8008
                // on the local host.
                int port =  8008;
                IPEndPoint _endPoint = new IPEndPoint(IPAddress.Parse("127.0.0.1"), port);
                Socket _listener = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                try
                {
                    _listener.Connect(_endPoint);


                    // The request is the client code as six ASCII digits; client 42 is sent as
                    // "000042".
                    String S = g_Base.KodKlient.ToString("000000");                     
                    byte [] B = Encoding.ASCII.GetBytes(S); 
                    _listener.Send(B ); 
                    byte[] receiveBuffer = new byte[2000];
                    // Makes a single `Receive` into 2000 bytes; anything beyond that is not read
                    // in this call.
                    _listener.Receive(receiveBuffer,SocketFlags.None);

                    // Decodes with the system ANSI code page. The NUL padding from the unused
                    // buffer and any carriage returns are stripped so that splitting on \n yields
                    // clean lines.
                    string sconfig = Encoding.Default.GetString(receiveBuffer);
                    sconfig = sconfig.Replace("\0", "");
                    sconfig = sconfig.Replace("\r", "");
                    ST = sconfig.Split('\n');
                }
                catch (Exception e)
                {
                    vivod(e.Message);
                    err = 2;
                    return false;
                }
                finally
                {
                    // The socket is closed on success and on failure alike.
                    _listener.Close();
                }
                // Меньше трех строк: данные пришли не полностью, читаем на следующем проходе
                if (ST.Length < 3) return false;

            }

             // The separators are ";" between entries, "=" between the fields of an entry, and ","
             // between fuel codes.
             string[] sr  = new string[2];
             sr[0] = ";";
             string[] si = new string[2];
             si[0] = "=";
             string[] srk = new string[2];
             srk[0] = ",";
             
              //Расшифровка цен
            string[] cen = ST[0].Split(sr, StringSplitOptions.RemoveEmptyEntries); 
            // For a price line such as "92=a=51.20;95=b=55.10", field 0 is the station fuel code
            // and field 2 is the price text, giving two entries. Field 1 is not used.
            if (cen.Length == 0) return false; 
            AZSconf.Price = new stPrice[cen.Length]; 
            int i=0;
            foreach (var one_cen in cen)
            { 
                string[] arz = one_cen.Split(si, StringSplitOptions.RemoveEmptyEntries);
                if (arz.Length < 3) return false; 

                // An unmapped code means the settings are wrong, so `err` 1 makes `work` stop
                // instead of retrying.
                string fuel = g_Base.FuelsID(arz[0]);
                if (fuel == "")
                {
                    vivod(String.Format("Не найден ID топлива по коду АСУ Нордис({0}). см. настройки", arz[0]));
                    err = 1;
                    return false;
                }

                AZSconf.Price[i] = new stPrice(fuel, arz[2]);
                i++; 
            }

              //Расшифровка колонок
            
            string[] trk = ST[1].Split(sr, StringSplitOptions.RemoveEmptyEntries); 
            // For a pump line such as "1=92,95;2=95;3", pump 1 gets two fuels, pump 2 gets one,
            // and pump 3 gets none. Unlike the price line, an unmapped fuel code here is stored as
            // whatever `FuelsID` returns rather than rejected.
            if (trk.Length == 0) return false; 
            AZSconf.Columns = new Columns[trk.Length];
            i = 0;
            foreach (var one_column in trk)
            {
                 
                string[] arz = one_column.Split(si, StringSplitOptions.RemoveEmptyEntries);

                if (arz.Length < 2)
                {
                    if (arz.Length != 1) return false; 
                    AZSconf.Columns[i] = new Columns();
                    AZSconf.Columns[i].Key = arz[0];
                    AZSconf.Columns[i].Fuels = new string[0];
                }
                else
                {
                    string[] fuel_kods = arz[1].Split(srk, StringSplitOptions.RemoveEmptyEntries); 
                    AZSconf.Columns[i] = new Columns();
                    AZSconf.Columns[i].Key = arz[0];
                    AZSconf.Columns[i].Fuels = new string[fuel_kods.Length ];
                    for (int j = 0; j < fuel_kods.Length; j++) AZSconf.Columns[i].Fuels[j] = g_Base.FuelsID(fuel_kods[j]);
                }
                
                i++;
            }

            // The state line must have one entry per pump, matched by position. In "1=5;2=0" the
            // second field becomes `sost`, and "5" is the state that `work` requires before
            // accepting an order.
            string[] sost = ST[2].Split(sr, StringSplitOptions.RemoveEmptyEntries); 
            if (sost.Length != trk.Length) return false; 
            i = 0;
            foreach (var one_sost in sost)
            {
                
                string[] arz1 = one_sost.Split(si, StringSplitOptions.RemoveEmptyEntries); 
                if (arz1.Length < 2) return false; 
                AZSconf.Columns[i].sost = arz1[1]; 
                i++; 
            }

           
            // The exchange file is removed only after a full parse, so a file that fails to parse
            // is read again on the next pass.
            if (g_Base.net_type==0) File.Delete(pth); //Стираем файл обмена

            /*       Даблируем инфу на форму    */
            vivodTRK(); //В поток
            /*       Даблируем инфу на форму */
            return true;

        }


        //Чтение ордер из АЗС******************************
        private bool read_order(string id)
        {
            //   чтение списка файлов 
            string[] List_File = Directory.GetFiles(g_Base.PathASU, "orderOk*.txt");
            int i = 0;
            while (!(i > List_File.Length - 1))
            {
                string[] D;
                #region выполняем чтение данных

                try
                {
                    // A read error on any file stops the whole scan and returns false.
                    D = File.ReadAllLines(List_File[i],Encoding.GetEncoding(1251) );
                }
                catch (Exception ex)
                {
                    vivod(ex.Message);
                    return false;
                }

                #endregion

                #region Проверка есть ли данные для обработки

                bool est = (D.Length >= 3) && (D[0].Length > 0) && (D[1].Length > 0) && (D[2].Length > 0); //D[1] - выдача в мл

                #endregion

                if (est && id == D[0]) //Если совпадает ID
                {
                    double tp = 0;
                    // An unparsable volume leaves `tp` at 0 and so leads to a cancel. For example,
                    // "12500" ml becomes 12.5 litres.
                    double.TryParse(D[1], out tp);
                    tp/=1000;
                    if (tp > 0)
                    {
                        // `ToString` follows the current culture, so a comma decimal separator is
                        // replaced with a dot before it goes into the URL; 12,5 is sent as "12.5".
                        if (get_zapros(String.Format("/api/orders/completed?orderId={0}&litre={1}&extendedOrderId={2}&extendedDate={3}", 
                            id, tp.ToString().Replace(",", "."),"121", DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss")) , false))
                        {
                            vivod(String.Format(" FillingOver {0}; {1}; {2}", D[0], D[1], D[2]));
                            // The file is archived only when the service call returns true;
                            // otherwise the next Fueling pass retries it. The name keeps its
                            // leading directory separator so that Path + FileName joins correctly.
                            DelSaveFile(g_Base.PathASU, List_File[i].Remove(0,List_File[i].LastIndexOf(Path.DirectorySeparatorChar))); 
                        }
                    }
                    else
                    {
                        if (get_zapros(String.Format("/api/orders/canceled?orderId={0}&reason={1}&extendedOrderId={2}&extendedDate={3}",
                       id, "Налив не произошел!", "121", DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss")), false))
                        {
                            vivod(String.Format(" FillingOver {0}; {1}; {2}", D[0], D[1], D[2]));
                            DelSaveFile(g_Base.PathASU, List_File[i].Remove(0, List_File[i].LastIndexOf(Path.DirectorySeparatorChar)));
                        }
                  
                    }

               }

                i++;
            }

 
            return true;
        }



        //Сохраняем файл в папке архивов
        private void DelSaveFile(string Path, string  FileName)
        {
            // Moves the file into Arc\year\month\day under the start-up folder. Month and day are
            // not zero-padded here, unlike the LOG folders. Any failure, including a target that
            // already exists, is swallowed.
            string Out_Path;
            #region Сохраняем файл
            try
            {
                #region Out_Path
                Out_Path = Application.StartupPath + "\\Arc\\";
                if (!Directory.Exists(Out_Path))
                    Directory.CreateDirectory(Out_Path);

                Out_Path = Out_Path + DateTime.Now.Year.ToString() + "\\";
                if (!Directory.Exists(Out_Path))
                    Directory.CreateDirectory(Out_Path);

                Out_Path = Out_Path + DateTime.Now.Month.ToString() + "\\";
                if (!Directory.Exists(Out_Path))
                    Directory.CreateDirectory(Out_Path);

                Out_Path = Out_Path + DateTime.Now.Day.ToString() + "\\";
                if (!Directory.Exists(Out_Path))
                    Directory.CreateDirectory(Out_Path);
                #endregion


                File.Move(Path + FileName, Out_Path + FileName);

            }
            catch
            {
            }
            #endregion


            #region Удаляем старые логи
            // Each archive move also prunes logs. Month folders from 2 to 11 months back are
            // deleted, so the current and previous months stay; in month 3 this removes month 1
            // back through month 4 of the previous year.
            try
            {
                //Чищу логи старше двух месяцев
                for (int i = -2; i > -12; i--)
                {
                    string Path2 = Application.StartupPath
                             + "\\LOG\\"
                             + DateTime.Now.AddMonths(i).Year.ToString() + "\\"
                             + DateTime.Now.AddMonths(i).Month.ToString("00") + "\\";
                    if (Directory.Exists(Path2)) Directory.Delete(Path2, true);

                }
            }
            catch (Exception)
            {

            }
            #endregion

        }
        #endregion

        #region ASU___one_seek
        //Для запроса информации о заказах
        public bool post_zapros(string URI, string Parameters,  string ContentType)
        {
            // Overload that discards the reply body and does not print the headers.
            string otvet = "";
            return post_zapros(URI, Parameters,  ContentType, false, out otvet);
        }

        //Отправка запроса с получением ответа
        public bool post_zapros(string URI, string Parameters,
            string ContentType, bool getotvet, out string otvet)
        {
            // Start ticks for `get_len`, which shows calls that took long.
            long time = DateTime.Now.Ticks;
            otvet = "";

            // `URI` arrives as a path and is prefixed with `BaseURL`; the log line below shows the
            // full address.
            URI = g_Base.BaseURL + URI;

            #region Запрос
            LOG("-------------------------------");
            LOG("Пост запрос: " + URI);

            WebRequest req = WebRequest.Create(URI);
               req.ContentType = ContentType;
               req.Method = "POST";
               // The token is sent as the entire Authorization value; no scheme is added here.
               req.Headers.Add("Authorization", g_Base.Token);

               // The body is UTF-8, and `ContentLength` is taken from its byte count before the
               // request stream is opened.
               byte[] postBytes = System.Text.UTF8Encoding.UTF8.GetBytes(Parameters);
               req.ContentLength = postBytes.Length;

            try
            {
                // The protocol set must be in place before GetRequestStream opens the connection.
                // It is a process-wide setting.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

                using (Stream stream = req.GetRequestStream())
                {
                    stream.Write(postBytes, 0, postBytes.Length);
                    stream.Close();
                }

                // `GetResponse` throws on HTTP error statuses, so any failed status ends in the
                // catch and the method returns false.
                WebResponse resp = req.GetResponse();
                if (resp == null)
                {
                    vivod("ответ пустой");
                    return false;
                }
                // With `getotvet` set, the header count, each header name and each of its values
                // are shown, and the body is returned in `otvet`.
                if (getotvet)
                {
                    //Инфо в консоль  
                    StreamReader sr = new StreamReader(resp.GetResponseStream());
                    vivod(resp.Headers.Count.ToString());
                    otvet = sr.ReadToEnd().Trim();
                    WebHeaderCollection headers = resp.Headers;
                    for (int i = 0; i < headers.Count; ++i)
                    {
                        string header = headers.GetKey(i);
                        vivod("------------" + header);
                        string[] values = headers.GetValues(header);
                        if (values.Length > 0)
                        {
                            for (int j = 0; j < values.Length; j++) vivod(values[j]);
                        }

                    }
                    sr.Close();
                }
                
                   
                resp.Close();
            }
            catch (Exception ex)
            {
                vivod(ex.Message);
                return false;
            }
     
            #endregion
            // Timing is reported only on success here, whereas `get_zapros` also times failed
            // calls.
            get_len(time,URI);
            return true; 
 
        
        }

        //Отправка запроса с получением ответа
        public bool get_zapros(string URI, bool zapros)
        {
            // Sends a GET, the default method for `WebRequest`. With `zapros` false, only success
            // or failure matters and the body is not read.
            long time = DateTime.Now.Ticks;
            LOG("__________________________________________________________");
            LOG("Запрос: " + URI);
            

            URI = g_Base.BaseURL + URI;
            WebRequest req = WebRequest.Create(URI);
            req.Headers.Add("Authorization", g_Base.Token);


            try
            {
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                WebResponse resp = req.GetResponse();
                if (resp == null)
                {
                    vivod("Ответ пустой");
                    return false;
                }
                // The body is parsed into a new `clYaInfo` that replaces `YaInfo`. A reply that
                // does not parse throws, counts as a failed poll, and leaves `YaInfo` as it was.
                if (zapros)
                { 
                    //Инфо в консоль 
                    StreamReader sr = new StreamReader(resp.GetResponseStream());
                    string otvet_json = sr.ReadToEnd().Trim();
                    sr.Close();
                    resp.Close();

                    this.YaInfo = JsonConvert.DeserializeObject<clYaInfo>(otvet_json);

                    // The raw reply is shown only when it lists orders, which keeps idle polls off
                    // the screen.
                    if (YaInfo.Orders != null) 
                        vivod("Ответ: " + otvet_json);
                }
                else
                {
                    resp.Close();
                    LOG("Ответ");
                }

            }
            catch (Exception ex)
            {
                get_len(time, URI);
                LOG(ex.Message);
                vivod(ex.Message);
                // Every failed GET pauses 3 s, so errors also slow down the order loop.
                Thread.Sleep(3000);
                return false;
            }

            get_len(time, URI);
            return true;
        }

        



        //Номер заказа входит в имя файла и не должен содержать путь
        private bool order_file_name_ok(string id)
        {
            // A null or empty id passes. An id containing any character from
            // `GetInvalidFileNameChars`, such as "/" or "\", fails.
            if (string.IsNullOrEmpty(id)) return true;
            return id.IndexOfAny(Path.GetInvalidFileNameChars()) < 0;
        }

        private void get_len(long s, string n)
        {
            long time = DateTime.Now.Ticks - s;
            TimeSpan ts = new TimeSpan(time);
            // `ts.Seconds` is only the seconds component, not the total. A 2.5 s call prints "2",
            // while a 61 s call prints nothing because its seconds part is 1.
            if (ts.Seconds > 1) vivod(ts.Seconds.ToString() + "сек ; ");
        }
        #endregion




    }
}
