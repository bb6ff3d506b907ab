/*
 * Holds one fuel type's id, display name and code; the constructor sets only the code.
 */
namespace FuelUpCalnolio
{
	#region Класс-тип топлива
	class clFuel
	{
		public string id { get; set; }
		public string  KodASU { get; set; }
		public string name { get; set; }

		public clFuel(string KodAsu1)
		{
			KodASU = KodAsu1;
		}

	}
	#endregion
}
