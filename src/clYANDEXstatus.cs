using System;
using System.Collections.Generic;

namespace FuelUpCalnolio
{
  public class Item
  {
    // Уникальный идентификатор выдачи топлива
    public string id { get; set; }

    // Внешний идентификатор выдачи топлива
    public string extendedId { get; set; }

    public string userPhone { get; set; }
    public string userEmail { get; set; }

    // Дата регистрации заявки
    public DateTime dateCreate { get; set; }

    // Тип операции оплаты
    public string orderType { get; set; }

    // Объём топлива, отправленный в заявке
    public double orderVolume { get; set; }

    // Уникальный идентификатор АЗС
    public string stationId { get; set; }

    // extendedId АЗС
    public string stationExtendedId { get; set; }

    // Номер колонки на АЗС
    public int columnId { get; set; }

    // Тип топлива в заявке Яндекс.Заправки
    public string fuelId { get; set; }

    // Марка топлива
    public string fuelMarka { get; set; }

    public string priceId { get; set; }

    // Цена заправки
    public double priceFuel { get; set; }

    // Идентификатор контракта на оплату за топливо
    public string contractId { get; set; }

    // Сумма заправки
    public double sum { get; set; }
    public double litre { get; set; }
    public double sumPaidCard { get; set; }
    public double sumPaid { get; set; }

    // Текущий статус работы по заявке.
    public string status { get; set; }
    public DateTime dateEnd { get; set; }

    // Причина отмены
    public string reasonId { get; set; }
    public string reason { get; set; }

    /// <summary>
    /// Nullable: stays null when the service sends no completed value.
    /// </summary>
    public double? litreCompleted { get; set; }
    public double? sumPaidCardCompleted { get; set; }
    public double? sumPaidCompleted { get; set; }
  }

  /// <summary>
  /// One page of items; isNextPage tells whether another page should be requested.
  /// </summary>
  public class RootObject
  {
    public bool isNextPage { get; set; }
    public int pageSize { get; set; }
    public int pageIndex { get; set; }
    public List<Item> items { get; set; }
  }

}
