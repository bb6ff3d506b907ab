using System.Globalization;

namespace FuelUpCalnolio
{
    #region Общие функции
    static class glob
    {
        // Текст в целое число, 0 если это не число
        public static int val_int(string s)
        {
            int i;
            return int.TryParse(s, out i) ? i : 0;
        }

        // Текст в дробное число с точкой или запятой при любых региональных настройках, 0 если это не число
        public static double val_double(string s)
        {
            double d;
            return double.TryParse(s.Replace(",", "."), NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : 0;
        }
    }
    #endregion
}
