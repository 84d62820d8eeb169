using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace Lannetra.Components.ElsterObjects
{
	/// <summary>
	/// XML serialization of the ELSTER objects.
	/// </summary>
	public class SerializationService
	{
		/// <summary>
		/// Serializes the object as UTF-8 XML, indented where asked.
		/// </summary>
		public string Serialize(object data, bool indent)
		{
			if (data == null)
				throw new ArgumentNullException("data");

			var settings = new XmlWriterSettings { Encoding = new UTF8Encoding(false), Indent = indent };
			using (var stream = new MemoryStream())
			{
				using (XmlWriter writer = XmlWriter.Create(stream, settings))
				{
					new XmlSerializer(data.GetType()).Serialize(writer, data);
				}
				return Encoding.UTF8.GetString(stream.ToArray());
			}
		}

		/// <summary>
		/// Reads an object of the given type from the XML stream.
		/// </summary>
		public static object Deserialize(Stream stream, Type type)
		{
			return new XmlSerializer(type).Deserialize(stream);
		}

		/// <summary>
		/// Reads an object of the given type from the XML text.
		/// </summary>
		public static object Deserialize(string xml, Type type)
		{
			using (Stream stream = Helper.GetStream(xml))
			{
				return Deserialize(stream, type);
			}
		}
	}
}
