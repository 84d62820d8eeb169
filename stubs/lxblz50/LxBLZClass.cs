// Stand-in for the BLZ database lxblz50 (a COM library of the maker's, outside this project): looks bank codes up
// in its own small data file lxblz50.txt ("Bankleitzahl;BIC;Name" per line).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace lxblz50
{
	public class LxBLZClass : LxBLZ
	{
		private static readonly Lazy<Dictionary<int, string[]>> Banks = new Lazy<Dictionary<int, string[]>>(Load);

		public string BICForBlz(int blz)
		{
			string[] bank;
			return Banks.Value.TryGetValue(blz, out bank) ? bank[1] : string.Empty;
		}

		public string NameForBlz(int blz)
		{
			string[] bank;
			return Banks.Value.TryGetValue(blz, out bank) ? bank[2] : string.Empty;
		}

		private static Dictionary<int, string[]> Load()
		{
			var banks = new Dictionary<int, string[]>();
			using (var reader = new StreamReader(typeof(LxBLZClass).Assembly.GetManifestResourceStream("lxblz50.txt"), Encoding.UTF8))
			{
				string line;
				while ((line = reader.ReadLine()) != null)
				{
					string[] fields = line.Split(';');
					int blz;
					if (fields.Length == 3 && int.TryParse(fields[0], out blz))
						banks[blz] = fields;
				}
			}
			return banks;
		}
	}
}
