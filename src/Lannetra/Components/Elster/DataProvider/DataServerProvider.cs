/*
 * Static wrappers over IDataServer calls. Each turns the out-parameter style into a return value
 * and keys a tax case by its Guid. The writing calls throw ElsterException when the server reports
 * an error code. The field helpers read per-case fields such as Year, Code and HideTaxCase by name
 * through GetField.
 */
using System;
using System.Globalization;
using Lannetra.Components.Elster.DataServer;
using Lannetra.Components.Elster.DbDeclarations;
using Lannetra.Components.Elster.DbUtilities;
using Lannetra.Components.ElsterInternals.TaxDataAccess.Lstb;

namespace Lannetra.Components.Elster.DataProvider
{
	/// <summary>
	/// Helpers over the data server (IDataServer, the Magpie store).
	/// </summary>
	public static class DataServerProvider
	{
		public static IDataServer GetInitializedDataServer(string dataPath)
		{
			// An empty app id leaves that parameter unset.
			return GetInitializedDataServer(dataPath, string.Empty);
		}

		/// <summary>
		/// A new data server on the data folder and app id (an empty one keeps the server's own), initialized;
		/// null where a parameter is refused.
		/// </summary>
		public static IDataServer GetInitializedDataServer(string dataPath, string appId)
		{
			IDataServer server = new MagpieDataServer();
			try
			{
				ElsterDbDeclarations.ErrorCode errorCode;
				string errorMessage;
				if (!string.IsNullOrEmpty(dataPath))
				{
					// Error messages are discarded; a refused value only yields null.
					server.SetParam(ElsterDbDeclarations.ParamIdentifier.DataPath, dataPath, out errorCode, out errorMessage);
					if (errorCode != ElsterDbDeclarations.ErrorCode.NoError)
						return null;
				}

				if (!string.IsNullOrEmpty(appId))
				{
					server.SetParam(ElsterDbDeclarations.ParamIdentifier.AppID, appId, out errorCode, out errorMessage);
					if (errorCode != ElsterDbDeclarations.ErrorCode.NoError)
						return null;
				}

				server.Initialize();
				// Setting server to null on success hands ownership to the caller. On a refused
				// parameter or an exception from Initialize, the finally block disposes the
				// half-built server.
				IDataServer result = server;
				server = null;
				return result;
			}
			finally
			{
				server?.Dispose();
			}
		}

		/// <summary>
		/// The configuration XML of the data server.
		/// </summary>
		public static string GetConfigData(IDataServer dataServer)
		{
			string guidListOut;
			string data;
			// Config data is read with empty Guid list and parameter strings, and the Guid list
			// output is ignored.
			dataServer.GetData(ElsterDbDeclarations.DataProviderActionType.ActionGetDataFromConfig, string.Empty, out guidListOut, string.Empty, out data);
			return data;
		}

		private static string GuidXml(Guid guid)
		{
			// Wraps one Guid in the list XML passed by GetStatus and GetTaxCaseData. The Guid's
			// ToString gives the hyphenated form without braces.
			return "<GuidList><GUID>" + guid + "</GUID></GuidList>";
		}

		public static string GetField(IDataServer dataServer, Guid guid, string fieldName)
		{
			string value;
			// Field calls take the bare Guid string, not the GuidList XML. The value is returned
			// as the server gives it, with no error check here.
			dataServer.GetField(guid.ToString(), fieldName, out value);
			return value;
		}

		public static void SetField(IDataServer dataServer, Guid guid, string fieldName, string value)
		{
			ElsterDbDeclarations.ErrorCode errorCode;
			string errorMessage;
			// Null is written as an empty string.
			dataServer.SetSingleTaxDataField(guid.ToString(), fieldName, value ?? string.Empty, out errorCode, out errorMessage);
			if (errorCode != ElsterDbDeclarations.ErrorCode.NoError)
				throw new ElsterException(errorMessage, (int)errorCode);
		}

		/// <summary>
		/// The data folder that the data server works on.
		/// </summary>
		public static string GetDefinedDataPath(IDataServer dataServer)
		{
			string path;
			dataServer.GetParam(ElsterDbDeclarations.ParamIdentifier.DataPath, string.Empty, out path);
			return path;
		}

		public static long GetNumberOfTaxData(IDataServer dataServer)
		{
			long count;
			dataServer.GetTaxDataCount(out count);
			return count;
		}

		public static ElsterDbDeclarations.StatusIDs GetStatus(IDataServer dataServer, Guid guid)
		{
			ElsterDbDeclarations.StatusIDs status;
			string statusText;
			// Only the status id is returned; the status text is dropped.
			dataServer.GetStatus(GuidXml(guid), out status, out statusText);
			return status;
		}

		public static void SetStateAndDateDelivered(IDataServer dataServer, Guid guid, ElsterDbDeclarations.StatusIDs state, DateTime dateDelivered)
		{
			ElsterDbDeclarations.ErrorCode errorCode;
			string errorMessage;
			// The delivery time is stored as fourteen invariant digits, year through second, which
			// is the format GetDateDelivered parses back.
			dataServer.SetStatus(guid.ToString(), state, dateDelivered.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture), out errorCode, out errorMessage);
			if (errorCode != ElsterDbDeclarations.ErrorCode.NoError)
				throw new ElsterException(errorMessage, (int)errorCode);
		}

		public static void DeleteTaxCase(IDataServer dataServer, Guid guid)
		{
			ElsterDbDeclarations.ErrorCode errorCode;
			string errorMessage;
			dataServer.RemoveSingleTaxDataCase(guid.ToString(), out errorCode, out errorMessage);
			if (errorCode != ElsterDbDeclarations.ErrorCode.NoError)
				throw new ElsterException(errorMessage, (int)errorCode);
		}

		public static void SetHideTaxCase(IDataServer dataServer, Guid guid)
		{
			// Hiding means setting the field to "1". GetHiddenFlag treats any other value,
			// including empty, as not hidden.
			SetField(dataServer, guid, "HideTaxCase", "1");
		}

		public static bool GetHiddenFlag(IDataServer dataServer, Guid guid)
		{
			return GetField(dataServer, guid, "HideTaxCase") == "1";
		}

		public static string GetDateDeliveredAsString(IDataServer dataServer, Guid guid)
		{
			return GetField(dataServer, guid, "DateDelivered");
		}

		public static DateTime? GetDateDelivered(IDataServer dataServer, Guid guid)
		{
			DateTime date;
			// Null when the field is empty or not exactly in the fourteen-digit form written by
			// SetStateAndDateDelivered.
			return DateTime.TryParseExact(GetDateDeliveredAsString(dataServer, guid), "yyyyMMddHHmmss", CultureInfo.InvariantCulture, DateTimeStyles.None, out date)
				? date : (DateTime?)null;
		}

		public static string GetDateSuppliedAsString(IDataServer dataServer, Guid guid)
		{
			return GetField(dataServer, guid, "DateSupplied");
		}

		public static ElsterDbDeclarations.TaxType GetTaxType(IDataServer dataServer, Guid guid)
		{
			return DataTools.GetTaxTypeFromTaxTypeString(GetField(dataServer, guid, "TaxType"));
		}

		public static int GetYear(IDataServer dataServer, Guid guid)
		{
			// int.Parse throws on an empty or non-numeric field; GetCode behaves the same.
			return int.Parse(GetField(dataServer, guid, "Year"), CultureInfo.InvariantCulture);
		}

		public static int GetCode(IDataServer dataServer, Guid guid)
		{
			return int.Parse(GetField(dataServer, guid, "Code"), CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// The protocol of the case (an LStB protocol as LstbProtocolTransformer gives it).
		/// </summary>
		public static string GetProtocol(IDataServer dataServer, Guid guid)
		{
			string protocol = GetField(dataServer, guid, "Protocol");
			// Only LStB cases are transformed, which takes a second field read for TaxType. Other
			// protocols are returned unchanged.
			return GetTaxType(dataServer, guid) == ElsterDbDeclarations.TaxType.LstB ? LstbProtocolTransformer.TransformFromV3ToV6ForNamespaceV11(protocol) : protocol;
		}

		/// <summary>
		/// The path of a file with the PDF protocol of the case (written into ElsterPrint).
		/// </summary>
		public static string GetPdfProtocol(IDataServer dataServer, Guid guid)
		{
			return GetField(dataServer, guid, "PdfProtocol");
		}

		/// <summary>
		/// The case as the data server hands it out (ElsterDaten/Steuerdaten), in the V11 namespace.
		/// </summary>
		public static string GetTaxCaseData(IDataServer dataServer, Guid guid)
		{
			string guidListOut;
			string data;
			// Requests the case in the V11 namespace version; the returned Guid list is ignored.
			dataServer.GetData(ElsterDbDeclarations.DataProviderActionType.ActionGetDataFromTaxData, GuidXml(guid), out guidListOut, string.Empty, out data,
				ElsterDbDeclarations.ElsterNamespaceVersion.V11);
			return data;
		}
	}
}
