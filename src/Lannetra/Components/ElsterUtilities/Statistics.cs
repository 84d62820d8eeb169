using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using ApplicationId = Lannetra.Components.Elster.TransmissionInterfaces.ApplicationId;

namespace Lannetra.Components.ElsterUtilities
{
	/// <summary>
	/// Load-time statistics of the ELSTER lists, kept in Statistics.xml of the ELSTER data folder: the times
	/// (ms) of opening the database, reading and showing the lists, and the number of tax cases, for the
	/// application that first saved them.
	/// </summary>
	public class Statistics
	{
		public const int LatestVersion = 1;
		private const string FileName = "Statistics.xml";

		public int Version { get; set; } = LatestVersion;
		public string AppId { get; set; } = string.Empty;
		public bool CountingEvaluationDone { get; set; }
		public long TotalTaxEntityCount { get; set; }
		public long TaxEntityCountOneYearAgo { get; set; }
		public List<long> LoadingTimeInitElsterDb { get; set; } = new List<long>();
		public List<long> LoadingTimeSdbContentForOutbox { get; set; } = new List<long>();
		public List<long> LoadingTimeSdbContentForHistory { get; set; } = new List<long>();
		public List<long> LoadingTimeUiForOutbox { get; set; } = new List<long>();
		public List<long> LoadingTimeUiForHistory { get; set; } = new List<long>();

		private static string FilePath => Path.Combine(Helper.GetElsterDatenPath(), FileName);

		/// <summary>The stored statistics, or new ones when none are stored (or the file can't be read).</summary>
		public static Statistics Load()
		{
			try
			{
				if (File.Exists(FilePath))
				{
					using (var stream = File.OpenRead(FilePath))
					{
						return (Statistics)new XmlSerializer(typeof(Statistics)).Deserialize(stream);
					}
				}
			}
			catch (InvalidOperationException)
			{
			}
			catch (IOException)
			{
			}
			return new Statistics();
		}

		/// <summary>The statistics belong to this application, or to none yet.</summary>
		public bool HasMatchingAppId(ApplicationId appId)
		{
			return string.IsNullOrEmpty(AppId) || AppId == appId.ToString();
		}

		/// <summary>Stores the statistics for the application; counts stored once are not evaluated again.</summary>
		public void Save(ApplicationId appId)
		{
			AppId = appId.ToString();
			CountingEvaluationDone = TotalTaxEntityCount > 0;
			Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
			using (var stream = File.Create(FilePath))
			{
				new XmlSerializer(typeof(Statistics)).Serialize(stream, this);
			}
		}
	}
}
