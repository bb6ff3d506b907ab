// Заглушка онлайн-сервиса заказа топлива (сервер за BaseURL), с которым работает clWork.
// HttpListener на 127.0.0.1; только те вызовы, которые делает программа. Заказы набираются
// в консоли строкой "колонка топливо литры [цена]"; все ответы строятся из присланного и набранного.
// Запуск: mono OrderService.exe ПОРТ ТОКЕН [nextRetryMs]
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace OrderService
{
    public class Order
    {
        public string id, orderType = "Liters", stationExtendedId, fuelId, contractId, status = "AcceptOrder", reason;
        public DateTime dateCreate = DateTime.Now, dateEnd;
        public int columnId;
        public double orderVolume, litre, priceFuel, sum;
        public double? litreCompleted;
    }

    public static class Program
    {
        const int PageSize = 2;
        static readonly string[] Open = { "AcceptOrder", "WaitingRefueling", "Fueling" };
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        static string Token;
        static int RetryMs;
        public static JObject Station;
        public static readonly Dictionary<string, double> Prices = new Dictionary<string, double>();
        public static readonly List<Order> Orders = new List<Order>();

        public static void Main(string[] args)
        {
            Console.OutputEncoding = Encoding.UTF8;
            Start(int.Parse(args[0]), args[1], args.Length > 2 ? int.Parse(args[2]) : 1000);
            Console.WriteLine("Сервис на http://127.0.0.1:{0}; новый заказ: колонка топливо литры [цена]", args[0]);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                try { NewOrder(line); }
                catch (FormatException) { Console.WriteLine("Формат: колонка топливо литры [цена]"); }
                catch (IndexOutOfRangeException) { Console.WriteLine("Формат: колонка топливо литры [цена]"); }
            }
        }

        public static void Start(int port, string token, int retryMs)
        {
            Token = token;
            RetryMs = retryMs;
            var listener = new HttpListener();
            listener.Prefixes.Add(String.Format("http://127.0.0.1:{0}/", port));
            listener.Start();
            new Thread(() => { while (true) Serve(listener.GetContext()); }) { IsBackground = true }.Start();
        }

        // Заказ из строки консоли; цена по умолчанию - последняя присланная цена этого топлива
        public static Order NewOrder(string line)
        {
            string[] a = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            lock (Orders)
            {
                double price;
                if (a.Length > 3) price = double.Parse(a[3].Replace(',', '.'), Inv);
                else if (!Prices.TryGetValue(a[1], out price))
                {
                    Console.WriteLine("Нет цены топлива " + a[1]);
                    return null;
                }
                var o = new Order { id = Guid.NewGuid().ToString("N"), columnId = int.Parse(a[0]), fuelId = a[1],
                    litre = double.Parse(a[2].Replace(',', '.'), Inv), priceFuel = price };
                o.orderVolume = o.litre;
                o.sum = o.litre * price;
                o.contractId = "K" + o.id.Substring(0, 8);
                o.stationExtendedId = Station == null ? "" : (string)Station["StationExtendedId"];
                Orders.Add(o);
                Print(o);
                return o;
            }
        }

        static void Print(Order o)
        {
            Console.WriteLine("Заказ {0}: {1}, ТРК {2}, {3}, {4} л по {5}, сумма {6} {7}", o.id, o.status, o.columnId,
                o.fuelId, o.litreCompleted ?? o.litre, o.priceFuel, o.sum, o.reason);
        }

        static void Serve(HttpListenerContext c)
        {
            HttpListenerRequest rq = c.Request;
            string body = new StreamReader(rq.InputStream, Encoding.UTF8).ReadToEnd();
            var q = HttpUtility.ParseQueryString(rq.HttpMethod == "GET" ? rq.Url.Query : body, Encoding.UTF8);
            Console.WriteLine("{0} {1} {2}", rq.HttpMethod, HttpUtility.UrlDecode(rq.Url.PathAndQuery), body);
            int code = 200;
            string answer = "";
            lock (Orders)
            {
                if (rq.Headers["Authorization"] != Token) code = 401;
                else try { switch (rq.HttpMethod + " " + rq.Url.AbsolutePath)
                {
                    case "POST /api/station":
                        Station = JObject.Parse(body);
                        break;
                    case "POST /api/price":
                        foreach (string fuel in q.AllKeys) Prices[fuel] = double.Parse(q[fuel], Inv);
                        break;
                    case "GET /api/orders/items":
                        answer = JsonConvert.SerializeObject(new { nextRetryMs = RetryMs, Orders = Orders.Where(o => Open.Contains(o.status)) });
                        break;
                    case "GET /api/orders/accept":
                        code = Step(q["orderId"], new[] { "AcceptOrder" }, "WaitingRefueling", o => { });
                        break;
                    case "GET /api/orders/fueling":
                        code = Step(q["orderId"], new[] { "WaitingRefueling" }, "Fueling", o => { });
                        break;
                    case "GET /api/orders/completed":
                        code = Step(q["orderId"], new[] { "Fueling" }, "Completed", o =>
                        {
                            o.litreCompleted = double.Parse(q["litre"], Inv);
                            o.sum = o.litreCompleted.Value * o.priceFuel;
                        });
                        break;
                    case "GET /api/orders/canceled":
                        code = Step(q["orderId"], Open, "Canceled", o => o.reason = q["reason"]);
                        break;
                    case "POST /api/orders/volume":
                        code = Step(q["orderId"], new[] { "Fueling", "Completed" }, null, o => { });
                        break;
                    case "POST /api/orders/report":
                        answer = Report(q);
                        break;
                    default:
                        code = 404;
                        break;
                } }
                catch (Exception ex) when (ex is JsonException || ex is FormatException || ex is ArgumentNullException) { code = 400; }
            }
            byte[] b = Encoding.UTF8.GetBytes(answer);
            c.Response.StatusCode = code;
            c.Response.ContentType = "application/json; charset=utf-8";
            c.Response.OutputStream.Write(b, 0, b.Length);
            c.Response.Close();
            Console.WriteLine("  -> {0}", code);
        }

        // Переход заказа из одного из состояний from в to (null - состояние не меняется)
        static int Step(string id, string[] from, string to, Action<Order> act)
        {
            Order o = Orders.FirstOrDefault(x => x.id == id);
            if (o == null) return 404;
            if (!from.Contains(o.status)) return 400;
            if (to == null) return 200;
            o.status = to;
            act(o);
            if (to == "Completed" || to == "Canceled") o.dateEnd = DateTime.Now;
            Print(o);
            return 200;
        }

        // Заказы, созданные в периоде sdate..edate, страницами по PageSize
        static string Report(System.Collections.Specialized.NameValueCollection q)
        {
            DateTime s = DateTime.ParseExact(q["sdate"], "dd.MM.yyyy HH:mm:ss", Inv);
            DateTime e = DateTime.ParseExact(q["edate"], "dd.MM.yyyy HH:mm:ss", Inv);
            int page = int.Parse(q["page"]);
            List<Order> found = Orders.Where(o => o.dateCreate >= s && o.dateCreate < e.AddSeconds(1)).ToList();
            return JsonConvert.SerializeObject(new { isNextPage = (page + 1) * PageSize < found.Count, pageSize = PageSize,
                pageIndex = page, items = found.Skip(page * PageSize).Take(PageSize) });
        }
    }
}
