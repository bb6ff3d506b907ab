/*
 * Builds station configuration text by string concatenation. clAZSconf.json writes the station id
 * and a "Columns" object made of each Columns.json output, joined with commas. json_price writes
 * fuel=price pairs joined by "&". Values are inserted as-is and line breaks are CRLF.
 */
using System;

namespace FuelUpCalnolio
{
  public class Columns
  {
    public string Key;
    public string[] Fuels;
    public string sost; // Признак состояния ТРК для передачи на yandex.
                       // "Available" - Колонка доступна для выдачи.
                       // "Error"     - Колонка недоступна из-за ошибки.
                       // "Busy"      - Колонка сейчас занята.
                       // "Unfilling" - Колонка отключена.
    // Формируем json-описание колонки.
    public string json()
    {
      // Key becomes the property name: Key "1" with Fuels ["a92","a95"] gives "1": {"Fuels":
      // ["a92","a95"]}.
      string conf = "\"" + Key + "\"" + ": {\r\n\"Fuels\": [\r\n";
      for (int j = 0; j < Fuels.Length; j++)
      {
        conf = conf + "\"" + Fuels[j] + "\"";
        // A comma follows each fuel except the last.
        if (j < Fuels.Length - 1) conf += ",\r\n";
      }
      conf += "\r\n]\r\n}";
      return conf;
    }
  }

  public struct stPrice
  {
    public string Fuel;
    public string Price;

    public stPrice(string f, string p)
    {
      Fuel = f;
      Price = p;
    }
  }

  public class clAZSconf
  {
    public string StationExtendedId { get; set; }
    public Columns[] Columns { get; set; }
    public stPrice[] Price;
    public string json()
    {
      string conf = string.Format("{{\r\n \"StationExtendedId\": \"{0}\",\r\n \"Columns\": {{", this.StationExtendedId);
      // first is empty before the first column and "," afterwards, so columns come out
      // comma-separated.
      string first = "";
      foreach (Columns j in this.Columns)
      {
        conf = conf + "\r\n" + first + j.json();
        first = ",";
      }
      conf += "\r\n}\r\n}";
      return conf;
    }
    public string json_price()
    {
      string conf = "";
      string first = "";
      for (int j = 0; j < this.Price.Length; j++)
      {
        // Fuel a92 with Price "52,30" gives a92=52.30, since decimal commas become dots; an empty
        // Price array returns an empty string.
        conf = conf + first + this.Price[j].Fuel + "=" + this.Price[j].Price.Replace(",",".");
        first = "&";
      }
      return conf;

    }
  }
}
