using System.IO;
using System.Data;
using System.Windows.Forms;

namespace FuelUpCalnolio
{
	#region Класс-хранения настроек
	/// <summary>
	/// Settings store: each setting lives in its own XML file under PathB, read once in the
	/// constructor and rewritten by each property setter.
	/// </summary>
	class clBase
	{
		public clFuel[] p_Fuels;
		private string p_BaseURL = "https://cabinet.tanker.yandex.net";
		private string p_Token = "";
		private string p_PathASU = "C:/Calnolio/AR";
		private string p_StationExtendedId = "00001";
		private int p_autoStart = 0;
		private int p_hideFRM = 0;
		private int p_net_type = 0;
		private int p_KodKlient = 0;
		private int p_dop_mess = 0;
		private int p_dop_mess_wav = 0;

		// Папка, где хранятся настройки. Если ее нет, конструктор ее создает
		public string PathB = Application.StartupPath + @"/Base";
		
		/// <summary>
		/// The folder must exist before any read or write, so it is created first.
		/// </summary>
		public clBase()
		{
			if (!Directory.Exists(PathB)) Directory.CreateDirectory(PathB);

			// Each read falls back to the field's initial value when its file is absent, so a
			// fresh install starts with those defaults.
			p_BaseURL = read_param("BaseURL", p_BaseURL);
			p_Token = read_param("Token", p_Token);
			p_PathASU = read_param("PathASU", p_PathASU);
			p_StationExtendedId = read_param("StationExtendedId", p_StationExtendedId);
			// Numeric settings are stored as text and converted back through glob.val_int.
			p_autoStart = glob.val_int( read_param("autoStart", p_autoStart.ToString()));
			p_hideFRM = glob.val_int(read_param("hideFRM", p_hideFRM.ToString()));
			p_net_type = glob.val_int(read_param("net_type", p_net_type.ToString()));
			p_KodKlient = glob.val_int(read_param("KodKlient", p_KodKlient.ToString()));
            p_dop_mess = glob.val_int(read_param("dop_mess", p_dop_mess.ToString()));
			p_dop_mess_wav = glob.val_int(read_param("dop_mess_wav", p_dop_mess_wav.ToString()));

			// Создаем массив со значениями кодов группы колонок. если есть значения для кода группы в файлах, то перезаписываем.
			
			p_Fuels = new clFuel[13];
			// Default station codes are the position plus one, e.g. index 0 gets "1" and index 12
			// gets "13".
			for (int i = 0; i < 13; i++) p_Fuels[i] = new clFuel((i + 1).ToString());
			// Видов топлива максимум 13:
			// 0 :"diesel" - дизель
			// 1: "diesel_premium" - брендбированный дизель
			// 2: "a80" - бензин марки А80
			// 3: "a92" - бензин марки А92
			// 4: "a92_premium" - брендбированный бензин марки А92
			// 5:"a95" - бензин марки А95
			// 6: "a95_premium" - брендбированный бензин марки А95
			// 7: "a98" - бензин марки А98
			// 8: "a98_premium" - брендбированный бензин марки А98
			// 9: "a100" - бензин марки А98/100
			// 10: "A100_premium" - брендбированный бензин марки А98/100
			// 11: "propane" - пропан
			// 12: "metan" - метан
			// Если АЗС не может выдать какое либо топливо, то значение из АЗС надо указать "0"
			p_Fuels[0].id = "diesel"; p_Fuels[0].name = "дизель";
			p_Fuels[1].id = "diesel_premium"; p_Fuels[1].name = "брендированный дизель";
			p_Fuels[2].id = "a80"; p_Fuels[2].name = "бензин марки А80";
			p_Fuels[3].id = "a92"; p_Fuels[3].name = "бензин марки А92";
			p_Fuels[4].id = "a92_premium"; p_Fuels[4].name = "брендированный бензин марки А92";
			p_Fuels[5].id = "a95"; p_Fuels[5].name = "бензин марки А95";
			p_Fuels[6].id = "a95_premium"; p_Fuels[6].name = "брендированный бензин марки А95";
			p_Fuels[7].id = "a98"; p_Fuels[7].name = "бензин марки А98";
			p_Fuels[8].id = "a98_premium"; p_Fuels[8].name = "брендированный бензин марки А98";
			p_Fuels[9].id = "a100"; p_Fuels[9].name = "бензин марки А98 / 100";
			p_Fuels[10].id = "A100_premium"; p_Fuels[10].name = "брендированный бензин марки А98 / 100";
			// Propane defaults to "0", the value meaning this station cannot supply that fuel.
			p_Fuels[11].id = "propane"; p_Fuels[11].name = "пропан"; p_Fuels[11].KodASU = "0";
			p_Fuels[12].id = "metan"; p_Fuels[12].name = "метан";
			// Saved codes are read last so they override both the position-based defaults and the
			// propane "0".
			for (int i = 0; i < 13; i++) p_Fuels[i].KodASU = read_param("FuelKodASU" + i.ToString(), p_Fuels[i].KodASU);

		}

		// Чтение параметра из файла
		private string read_param(string name, string def)
		{
			// создаем таблицу данных для чтения
			DataTable tab = new DataTable("tab1");
			// Если файл не найден, задаем значение по умолчанию
			string ret = def;
			// Если файл найден, считаем из него данные
			if (File.Exists(PathB + @"/" + name + ".xml"))
			{
				// Считали схему
				tab.ReadXmlSchema(PathB + @"/" + name + ".xml");
				// Считали данные
				tab.ReadXml(PathB + @"/" + name + ".xml");
				// Ищем по имени параметра и задаем значение
				foreach (DataRow row in tab.Rows)
				{
					// The column is looked up by the parameter name, so a file must hold a column
					// of that same name; with several rows the last one wins, and with none the
					// default stays.
					ret = row[name].ToString();
				}
			}
			return ret;
		}

		// Запись параметра в файл
		private void write_param(string name, string val)
		{
			// создаем таблицу данных для записи
			DataTable tab = new DataTable("tab1");
			// Задаем имя столбца таблицы
			tab.Columns.Add(name);
			// Запись данных
			DataRow row = tab.NewRow();
			// Writing replaces the whole file with a single row, which is what read_param expects
			// to find.
			row[name] = val;
			tab.Rows.Add(row);
			// Сохранение в файл
			tab.WriteXml(PathB + @"/" + name + ".xml");
		}

		// Функция записи кода АСУ для типа топлива с указанным индексом
		public void FuelsSave(int i, string KodASU)
		{
			// i must be 0 to 12; the index also names the file, e.g. index 3 is saved as
			// FuelKodASU3.xml.
			p_Fuels[i].KodASU = KodASU;
			// сохраняем параметр в файл.
			write_param("FuelKodASU" + i.ToString(), KodASU);
		}
		// Функция записи кода АСУ для соответствующего ID типа топлива
		public void FuelsSave(string id, string KodASU)
		{
			// An unknown id leaves everything unchanged and writes nothing.
			int ii = -1;
			for(int i = 0; i < 13; i++) if (p_Fuels[i].id == id) ii = i;
			if (ii == -1) return;
			p_Fuels[ii].KodASU = KodASU;
			// сохраняем параметр в файл.
			write_param("FuelKodASU" + ii.ToString(), KodASU);
		}
		// Возвращает ID топлива соответствующий KodASU
		public string FuelsID(string KodASU)
		{
			// Returns "" when no fuel has this code; if several share it, the one with the highest
			// index wins.
			string ID = "";
			for (int i = 0; i < 13; i++)
				if (p_Fuels[i].KodASU == KodASU) ID = p_Fuels[i].id;
			return ID;
		}
		// Возвращает KodASU соответствующий ID топлива
		public string FuelsKodASU(string ID)
		{
			// Returns "" for an unknown id.
			string KodASU = "";
			for (int i = 0; i < 13; i++)
				if (p_Fuels[i].id == ID) KodASU = p_Fuels[i].KodASU;
			return KodASU;
		}
		#region Параметры
		// Адрес сервера yandex.
		public string BaseURL
		{
			get
			{
				return p_BaseURL;
			}
			set
			{
				p_BaseURL = value;
				// сохраняем параметр в файл.
				write_param("BaseURL", value);
			}
		}
		// Токетн доступа на сервер yandex.
		public string Token
		{
			get
			{
				return p_Token;
			}
			set
			{
				p_Token = value;
				write_param("Token", value);
			}
		}
		// Дирректория АСУ
		public string PathASU
		{
			get
			{
				return p_PathASU;
			}
			set
			{
				p_PathASU = value;
				write_param("PathASU", value);
			}
		}
		// StationExtendedId
		public string StationExtendedId
		{
			get
			{
				return p_StationExtendedId;
			}
			set
			{
				p_StationExtendedId = value;
				write_param("StationExtendedId", value);
			}
		}
		// Признак автозапуска
		public int autoStart
		{
			get
			{
				return p_autoStart;
			}
			set
			{
				p_autoStart = value;
				write_param("autoStart", p_autoStart.ToString()); ;
			}
		}
		// Признак скрытия форм программы
		public int hideFRM
		{
			get
			{
				return p_hideFRM;
			}
			set
			{
				p_hideFRM = value;
				write_param("hideFRM", p_hideFRM.ToString()); ;
			}
		}
		// Тип переменной: 0-локальная сеть, 1- интернет, 2- и то и другое
		public int net_type
		{
			get
			{
				return p_net_type;
			}
			set
			{
				p_net_type = value;
				write_param("net_type", p_net_type.ToString());
			}
		}
		// Переменная: если 0 то одна база АЗС если 1-то отдельная база для ЮЛ
		public int KodKlient
		{
			get
			{
				return p_KodKlient;
			}
			set
			{
				p_KodKlient = value;
				write_param("KodKlient", p_KodKlient.ToString());
			}
		}
        // Признак выдачи сообщения перед началом работы ТРК: 0-выдавать 1-не выдавать
        public int dop_mess
        {
        	get
        	{
        		return p_dop_mess;
        	}
        	set
        	{
        		p_dop_mess = value;
        		write_param("dop_mess", p_dop_mess.ToString());
        	}
        }
        // Если проигрывать файл каждый раз заново при каждой проверке очереди, то 1 иначе только при появлении новой заявки 0.
        public int dop_mess_wav
        {
        	get
        	{
        		return p_dop_mess_wav;
        	}
        	set
        	{
        		p_dop_mess_wav = value;
        		write_param("dop_mess_wav", p_dop_mess_wav.ToString());
        	}
        }
		#endregion
	}
	#endregion
}
