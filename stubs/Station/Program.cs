// Заглушка АСУ АЗС (системы управления станцией), с которой обменивается clWork.
// Файлы (net_type 0): пишет TRK.txt, когда его нет; на каждый order_<id>.txt "наливает":
// пишет orderOk<id>.txt (id, заказанные мл, время) и удаляет файл заказа.
// Сокет (net_type 1): 127.0.0.1:8008, на код клиента отвечает теми же тремя строками.
// Запуск: mono Station.exe ПАПКА_ОБМЕНА ФАЙЛ_С_ТРЕМЯ_СТРОКАМИ
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Station
{
    static class Program
    {
        static readonly Encoding W1251 = Encoding.GetEncoding(1251);

        static void Main(string[] args)
        {
            Console.OutputEncoding = Encoding.UTF8;
            string dir = args[0];
            string[] lines = File.ReadAllLines(args[1]);
            new Thread(() => Serve(lines)) { IsBackground = true }.Start();
            Console.WriteLine("АСУ: папка {0}, сокет 127.0.0.1:8008", dir);
            while (true)
            {
                if (!File.Exists(Path.Combine(dir, "TRK.txt")))
                {
                    File.WriteAllLines(Path.Combine(dir, "TRK.tmp"), lines);
                    File.Move(Path.Combine(dir, "TRK.tmp"), Path.Combine(dir, "TRK.txt"));
                }
                foreach (string f in Directory.GetFiles(dir, "order_*.txt"))
                {
                    string[] o = File.ReadAllLines(f, W1251);
                    if (o.Length < 5) continue;
                    string id = Path.GetFileNameWithoutExtension(f).Substring(6);
                    File.WriteAllLines(Path.Combine(dir, "orderOk" + id + ".txt"),
                        new[] { id, o[4], DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss") }, W1251);
                    File.Delete(f);
                    Console.WriteLine("Налив: заказ {0}, ТРК {1}, {2} мл", id, o[0], o[4]);
                }
                Thread.Sleep(200);
            }
        }

        static void Serve(string[] lines)
        {
            var listener = new TcpListener(IPAddress.Loopback, 8008);
            listener.Start();
            while (true)
                using (TcpClient c = listener.AcceptTcpClient())
                {
                    NetworkStream s = c.GetStream();
                    byte[] code = new byte[6];
                    int n = s.Read(code, 0, code.Length);
                    byte[] b = Encoding.Default.GetBytes(string.Join("\r\n", lines));
                    s.Write(b, 0, b.Length);
                    Console.WriteLine("Сокет: код клиента {0}", Encoding.ASCII.GetString(code, 0, n));
                }
        }
    }
}
