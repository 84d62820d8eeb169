/*
 * Turns a schema object and the client's data into the two texts that AppAdaptor.SetData takes: an
 * ElsterMetadata record built from the client fields, and the schema object as UTF-8 XML without a
 * byte order mark. SetData reports back the new entry's id as text, plus an error code and text.
 * The call succeeds only when the code is NoError and the id parses as a GUID, which then becomes
 * sendingId. Otherwise the code and text are copied into error when one is given.
 */
using System;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using Lannetra.Components.Elster.DbDeclarations;
using Lannetra.Components.ElsterAppAdaptor;
using Lannetra.Components.ElsterInterfaces.V2;
using Lannetra.Components.ElsterObjects;

namespace Lannetra.Components.ElsterSchema
{
	public static partial class ElsterSchemaWrapper
	{
		/// <summary>
		/// Sends a tax case of the new architecture: the schema object is written as ELSTER XML and, with the
		/// client's data as its metadata, stored through the AppAdaptor in the outbox of the client's product.
		/// </summary>
		public static bool Send(IClientInfo metadata, IElsterSchema data, TaxTypes type, ElsterError error, out Guid sendingId)
		{
			sendingId = Guid.Empty;
			if (metadata == null || data == null)
				return false;

			// Only ClientInfo carries house number, its extension and tax id; for any other
			// IClientInfo these three stay null.
			var client = metadata as ClientInfo;
			var elsterMetadata = new ElsterMetadata
			{
				FederalState = metadata.Bundesland,
				TaxNo = metadata.SteuerNr,
				CompanyId = metadata.FirmaId,
				CompanyGuid = metadata.FirmaGuid == Guid.Empty ? null : metadata.FirmaGuid.ToString(),
				Company1 = metadata.Firma1,
				Company2 = metadata.Firma2,
				Street = metadata.Strasse,
				HouseNo = client?.Hausnr,
				HouseNoExtension = client?.HausnrZusatz,
				PostalCode = metadata.Plz,
				Town = metadata.Ort,
				Phone = metadata.Telefon,
				Email = metadata.Email,
				Web = metadata.Web,
				AccountingDate = metadata.DateAbrech,
				UserIdAuthor = metadata.UserIdAuthor,
				IsTestSending = metadata.Provider != null && metadata.Provider.TestmerkerSetByApp,
				ProductInfoAppId = metadata.ProductInfo?.AppId,
				ProductInfoDataPath = metadata.ProductInfo?.DataPath,
				ProductInfoPgmId = metadata.ProductInfo?.PgmId,
				ProductInfoAppTitle = metadata.ProductInfo?.AppTitle,
				TaxIdNo = client?.SteuerIdentNr
			};
			// default(DateTime) stands for "not set", so an unset business year leaves the period
			// bounds as ElsterMetadata initializes them.
			if (metadata.WirtschaftsjahrVon != default(DateTime))
				elsterMetadata.AssessmentPeriodBegin = metadata.WirtschaftsjahrVon;
			if (metadata.WirtschaftsjahrBis != default(DateTime))
				elsterMetadata.AssessmentPeriodEnd = metadata.WirtschaftsjahrBis;

			string xml;
			using (var stream = new MemoryStream())
			{
				// The writer must be disposed before ToArray so its buffer is flushed. Without a
				// BOM, the decoded string does not begin with U+FEFF.
				using (var writer = new StreamWriter(stream, new UTF8Encoding(false)))
					new XmlSerializer(data.GetType()).Serialize(writer, data);
				xml = Encoding.UTF8.GetString(stream.ToArray());
			}

			string guid = string.Empty;
			string errorText = string.Empty;
			ElsterDbDeclarations.ErrorCode errorCode = ElsterDbDeclarations.ErrorCode.NoError;
			// No window handle is passed; guid, errorCode and errorText are filled by the call.
			new AppAdaptor().SetData(elsterMetadata.ToXml(), xml, IntPtr.Zero, ref guid, ref errorCode, ref errorText);
			// A NoError code with an id that is empty or not a GUID also fails; error then gets
			// NoError's numeric value and whatever text came back.
			if (errorCode != ElsterDbDeclarations.ErrorCode.NoError || !Guid.TryParse(guid, out sendingId))
			{
				if (error != null)
				{
					error.Errorcode = (int)errorCode;
					error.Errormessage = errorText;
				}
				return false;
			}
			return true;
		}
	}
}
