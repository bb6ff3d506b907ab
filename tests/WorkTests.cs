/*
 * Drives Form1 and its g_Work exchange loop against an in-process order service, started once on a
 * free loopback port with token "tok", and a temporary station folder where a background thread
 * keeps a TRK.txt present. Each test resets Base and the service's orders, prices and station
 * through NewForm. It then runs work() on a background thread through Run and waits with Pump,
 * which keeps this thread's message loop turning and fails on a timeout or on an exception from
 * work(). Orders reach the station as order_<id>.txt files, and the test plays the station by
 * writing orderOk<id>.txt. Stop sets the stop flag and waits for the loop thread to end.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Svc = OrderService.Program;
using Xunit;

namespace FuelUpCalnolio.Tests
{
    public class WorkTests
    {
        /// <summary>
        /// Port 0 lets the OS pick an unused port; the listener is released at once so the service
        /// can bind it.
        /// </summary>
        static readonly int Port = FreePort();
        static readonly Encoding W1251 = Encoding.GetEncoding(1251);
        /// <summary>
        /// Three station lines: code=name=price entries, one with a decimal comma; the fuel codes
        /// of each column; and a third per-column line whose values the form lists in lBtrk.
        /// </summary>
        static readonly string[] Lines = { "4=АИ-92=52.30;6=АИ-95=56,10", "1=4,6;2=4", "1=5;2=1" };

        static WorkTests()
        {
            // Runs once per test class, so every test shares one service and its Orders, Prices
            // and Station.
            Svc.Start(Port, "tok", 50);
        }

        static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int p = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return p;
        }

        // Папка АСУ: TRK.txt пишется заново, как только work() его удалит
        internal static string NewStation(params string[] lines)
        {
            string d = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(d);
            // Writing TRK.tmp and then moving it means work() never sees a half-written TRK.txt;
            // the thread lives until the process ends, one thread per call.
            new Thread(() =>
            {
                while (true)
                {
                    if (!File.Exists(d + "/TRK.txt"))
                    {
                        File.WriteAllLines(d + "/TRK.tmp", lines);
                        File.Move(d + "/TRK.tmp", d + "/TRK.txt");
                    }
                    Thread.Sleep(20);
                }
            }) { IsBackground = true }.Start();
            return d;
        }

        // Настройки в Base/, затем форма, как ее создает программа
        internal static Form1 NewForm(string asu, int net_type = 0)
        {
            if (Directory.Exists(Application.StartupPath + "/Base")) Directory.Delete(Application.StartupPath + "/Base", true);
            // The token must match the one given to Svc.Start; one test sets "bad" instead to get
            // a 401.
            var b = new clBase { BaseURL = "http://127.0.0.1:" + Port, Token = "tok", PathASU = asu, net_type = net_type };
            // This is the same lock a test takes to change an order before anything else reads it.
            lock (Svc.Orders)
            {
                Svc.Orders.Clear();
                Svc.Prices.Clear();
                Svc.Station = null;
            }
            var f = new Form1();
            f.Show();
            return f;
        }

        /// <summary>
        /// Written by the thread started in Run and checked by Pump on the test thread; Run clears
        /// it so that an earlier failure does not carry over.
        /// </summary>
        static Exception Died;

        // Исключение обмена валит тест, а не процесс
        internal static Thread Run(Form1 f)
        {
            Died = null;
            var t = new Thread(() => { try { f.g_Work.work(); } catch (Exception e) { Died = e; } }) { IsBackground = true };
            t.Start();
            return t;
        }

        internal static void Pump(Func<bool> until)
        {
            // Each turn checks Died, then the 30-second deadline, then handles window messages for
            // the form created on this thread.
            DateTime end = DateTime.Now.AddSeconds(30);
            while (!until())
            {
                Assert.Null(Died);
                Assert.True(DateTime.Now < end, "Не дождались");
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        internal static void Stop(Form1 f, Thread t)
        {
            // The work loop ends on the stop flag; an enabled butOpen afterwards shows that the
            // form reset its buttons.
            f.g_Work.stop = true;
            Pump(() => !t.IsAlive);
            Application.DoEvents();
            Assert.True(f.butOpen.Enabled);
            f.Close();
        }

        [Fact]
        public void KeyCheckRefusesWithoutKey()
        {
            var f = NewForm(NewStation(Lines));
            // No protection key is set up, so Open reports it and leaves Close disabled.
            f.butOpen.PerformClick();
            Assert.Contains("Ключ защиты не найден", f.txtInfo.Text);
            Assert.False(f.butClose.Enabled);
            Assert.True(f.butOpen.Enabled);
            f.Close();
        }

        [Fact]
        public void OrderIsAcceptedPouredAndCompleted()
        {
            string asu = NewStation(Lines);
            var f = NewForm(asu);
            // Неверный токен: отправка не прошла и повторяется после исправления
            f.g_Base.Token = "bad";
            Thread t = Run(f);
            Pump(() => f.txtInfo.Text.Contains("401"));
            f.g_Base.Token = "tok";
            Pump(() => Svc.Prices.Count == 2);
            Assert.Equal("00001", (string)Svc.Station["StationExtendedId"]);
            Assert.Equal(new[] { "a92", "a95" }, Svc.Station["Columns"]["1"]["Fuels"].ToObject<string[]>());
            // "56,10" in the station's TRK.txt arrives as 56.1, so the comma is read as a decimal
            // separator.
            Assert.Equal(56.1, Svc.Prices["a95"]);

            var o = Svc.NewOrder("1 a92 20");
            string file = asu + "/order_" + o.id + ".txt";
            Pump(() => File.Exists(file));
            // For "1 a92 20": a92 is code 4 in Lines, 52.30 becomes 5230, 20 at 52.30 gives
            // 104600, 20 becomes 20000, and the contract id follows.
            Assert.Equal(new[] { "1", "4", "5230", "104600", "20000", o.contractId, "0" }, File.ReadAllLines(file, W1251));
            Assert.Equal("Fueling", o.status);

            // 19500 in the second line comes back as litreCompleted 19.5; the reply file is then
            // moved into Arc/year/month/day under the startup path.
            File.WriteAllLines(asu + "/orderOk" + o.id + ".txt", new[] { o.id, "19500", "1" }, W1251);
            Pump(() => o.status == "Completed");
            Assert.Equal(19.5, o.litreCompleted);
            DateTime d = DateTime.Now;
            Pump(() => File.Exists(string.Format("{0}/Arc/{1}/{2}/{3}/orderOk{4}.txt", Application.StartupPath, d.Year, d.Month, d.Day, o.id)));
            Assert.False(File.Exists(asu + "/orderOk" + o.id + ".txt"));
            Stop(f, t);
            Assert.Contains("Работа остановлена", f.txtInfo.Text);
        }

        [Fact]
        public void OrdersThatCannotBePouredAreCancelled()
        {
            string asu = NewStation(Lines);
            var f = NewForm(asu);
            Thread t = Run(f);
            Pump(() => Svc.Prices.Count == 2);
            var price = Svc.NewOrder("1 a92 10 50.00");
            var busy = Svc.NewOrder("2 a92 10");
            OrderService.Order other;
            // The status is changed before the lock is released, so nothing else holding the lock
            // sees the order in its first status.
            lock (Svc.Orders)
            {
                other = Svc.NewOrder("1 a95 10");
                other.status = "WaitingRefueling";
            }
            var empty = Svc.NewOrder("1 a95 10");
            Pump(() => File.Exists(asu + "/order_" + empty.id + ".txt"));
            // A poured amount of 0 makes work() cancel the order as not poured.
            File.WriteAllLines(asu + "/orderOk" + empty.id + ".txt", new[] { empty.id, "0", "1" }, W1251);
            Pump(() => new[] { price, busy, other, empty }.All(o => o.status == "Canceled"));
            Assert.Equal("Неверная цена", price.reason);
            Assert.Equal("ТРК занята", busy.reason);
            Assert.Equal("Система в режиме тестирования!", other.reason);
            Assert.Equal("Налив не произошел!", empty.reason);
            Stop(f, t);
        }

        [Fact]
        public void WorkEnds()
        {
            // Код топлива АСУ без соответствия
            var f = NewForm(NewStation("99=X=1.00", "1=99", "1=5"));
            // Called on the test thread, because in each of these three cases work() ends on its
            // own; fuel code 99 has no fuel mapped to it.
            f.g_Work.work();
            Assert.Contains("Работа невозможна", f.txtInfo.Text);
            f.Close();

            // Нет папки АСУ
            f = NewForm("/nonexistent/asu");
            f.g_Work.work();
            Assert.Contains("не существует", f.txtInfo.Text);
            f.Close();

            // Команда АСУ на закрытие
            string asu = NewStation(Lines);
            f = NewForm(asu);
            Thread t = Run(f);
            Pump(() => f.txtInfo.Text.Contains("Старт"));
            // Close0.txt in the station folder makes work() exit without the stop flag being set.
            File.WriteAllText(asu + "/Close0.txt", "");
            Pump(() => !t.IsAlive);
            Assert.Contains("Выход по каманде", f.txtInfo.Text);
        }

        [Fact]
        public void SocketModeGetsStationLines()
        {
            string code = "";
            int n = 0;
            bool held = false;
            // The test itself acts as the station on port 8008, where the form connects in socket
            // mode.
            var l = new TcpListener(IPAddress.Loopback, 8008);
            l.Start();
            new Thread(() =>
            {
                while (true)
                    using (TcpClient c = l.AcceptTcpClient())
                    {
                        var b = new byte[6];
                        code = Encoding.ASCII.GetString(b, 0, c.GetStream().Read(b, 0, 6));
                        // Сначала только строка цен, затем все три
                        b = Encoding.Default.GetBytes(n++ == 0 ? Lines[0] : string.Join("\r\n", Lines));
                        c.GetStream().Write(b, 0, b.Length);
                        // Следующего клиента ждем, пока этот не закроет сокет
                        DateTime w = DateTime.Now;
                        // Read returns once the client closes the socket or the connection fails;
                        // a wait longer than two seconds sets held.
                        try { c.GetStream().Read(b, 0, 1); } catch (IOException) { }
                        if (DateTime.Now - w > TimeSpan.FromSeconds(2)) held = true;
                    }
            }) { IsBackground = true }.Start();
            var f = NewForm(NewStation(), 1);
            // Sent zero-padded to six characters, "000042", which fits the 6-byte read.
            f.g_Base.KodKlient = 42;
            Thread t = Run(f);
            // n counts connections; the first reply carries only prices, so the test waits for at
            // least three.
            Pump(() => n > 2 && Svc.Prices.Count == 2 && f.lBtrk.Items.Count == 2);
            Assert.Equal("000042", code);
            Assert.False(held, "Сокет АСУ не закрыт");
            Assert.Equal("00001", (string)Svc.Station["StationExtendedId"]);
            Assert.Equal(new[] { "5", "1" }, f.lBtrk.Items.Cast<string>());
            // Prices are shown as the station wrote them, with the comma kept; lBtrk lists the
            // third line's values "5" and "1" in column order.
            Assert.Equal(new[] { "a92  52.30", "a95  56,10" }, f.lBprice.Items.Cast<string>());
            Stop(f, t);
        }

        [Fact]
        public void SettingsDialogWritesBase()
        {
            var f = NewForm(NewStation());
            // PerformClick on butNastr does not return until the dialog closes, so this timer,
            // firing in the dialog's message loop, fills the grids and presses OK.
            var tm = new System.Windows.Forms.Timer { Interval = 100 };
            tm.Tick += (s, e) =>
            {
                frmNastr d = Application.OpenForms.OfType<frmNastr>().FirstOrDefault();
                if (d == null) return;
                tm.Stop();
                d.dgvParam.Rows[2].Cells[1].Value = "/tmp/asu2";
                // Row 5 is a95, as FuelsID("95") shows below.
                d.dgvFuels.Rows[5].Cells[2].Value = "95";
                d.butOK.PerformClick();
            };
            tm.Start();
            f.butNastr.PerformClick();
            Assert.Equal("/tmp/asu2", f.g_Base.PathASU);
            var b = new clBase();
            Assert.Equal("/tmp/asu2", b.PathASU);
            Assert.Equal("a95", b.FuelsID("95"));
            Assert.Equal("http://127.0.0.1:" + Port, b.BaseURL);
            f.Close();
        }

        [Fact]
        public void OrderListShowsAllPages()
        {
            var f = NewForm(NewStation());
            // The list must show every id in creation order, taken as the field before the first
            // ';'.
            var ids = new[] { Svc.NewOrder("1 a92 10 52.30"), Svc.NewOrder("2 a95 5 56.10"), Svc.NewOrder("1 a92 7 52.30") }.Select(o => o.id).ToList();
            f.butSpisok.PerformClick();
            Assert.Equal(ids, f.lbzakaz.Items.Cast<string>().Select(s => s.Split(';')[0]));
            f.Close();
        }
    }
}
