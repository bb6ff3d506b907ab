/*
 * Plain data shapes: clYaInfo holds a retry delay in milliseconds and a list of Order records,
 * each carrying an id, creation time, column, fuel, volume, litres, price, sum, contract and
 * status.
 */
using System;
using System.Collections.Generic;

namespace FuelUpCalnolio
{
  public class Order
  {
    public string id { get; set; }
    public DateTime dateCreate { get; set; }
    public string orderType { get; set; }
    public double orderVolume { get; set; }
    public int columnId { get; set; }
    public double litre { get; set; }
    public string status { get; set; }
    public string fuelId { get; set; }
    public double priceFuel { get; set; }
    public double sum { get; set; }
    public string contractId { get; set; }
  }

  public class clYaInfo
  {
    public int nextRetryMs { get; set; }
    public List<Order> Orders { get; set; }
  }

}
