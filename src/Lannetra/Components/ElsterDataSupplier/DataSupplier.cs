/*
 * Holds a data supplier's contact details (name, street, postal code, city, phone, email), reads
 * and writes them under per-program HKCU key paths through RegUtil, and converts them to and from
 * a semicolon-joined string and XML. GetDataSupplier and SetDataSupplier work on the same six
 * keys. SetDataSupplier also writes a DataSender flag of "1", which IsCurrentDataSupplier tests.
 * ToString and ToXml call Validate first, so data failing the Required, Email or Plz attributes
 * throws before anything is produced. Property setters raise PropertyChanged only when the value
 * actually changes.
 */
using System;
using System.Linq;

using System.Xml;
using System.Xml.Serialization;


using System.IO;

using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Text.RegularExpressions;

using Lannetra.Components.ElsterInterfaces.V2;
using Lannetra.Components.ElsterObjects;

using Lannetra.Components.ElsterUtilities;
using Helper = Lannetra.Components.ElsterObjects.Helper;

namespace Lannetra.Components.ElsterDataSupplier
{
	/// <summary>
	/// XML serialization works through the public properties, with Plz written as element PLZ.
	/// Binding clients can watch edits through PropertyChanged.
	/// </summary>
	[Serializable]
	public class DataSupplier : IElsterDataSupplier, INotifyPropertyChanged
	{
		#region static methods to get/set

		/// <summary>
		/// Each key is created first if it is absent, so a program id that was never saved still
		/// loads without error. What comes back for a newly created key depends on RegUtil. Loaded
		/// values are not validated here.
		/// </summary>
		public static DataSupplier GetDataSupplier(string programId)
		{
			if (string.IsNullOrEmpty(programId))
				throw new System.ArgumentException("Parameter cannot be null or empty", "programId");

			DataSupplier dataSupplier = new DataSupplier();

			// With programId "Abc" this gives "HKCU/Software/Tallatix/Abc/Elster/Name". Plz is
			// stored under "PLZ" and Telefon under "Tel", matching the names SetDataSupplier uses.
			string key = string.Format(CultureInfo.CurrentCulture, @"HKCU/Software/Tallatix/{0}/Elster/Name", programId);
			EnsureRegKeyExists(key);
			dataSupplier.Name = RegUtil.GetRegString(key);

			key = string.Format(CultureInfo.CurrentCulture, @"HKCU/Software/Tallatix/{0}/Elster/Strasse", programId);
			EnsureRegKeyExists(key);
			dataSupplier.Strasse = RegUtil.GetRegString(key);

			key = string.Format(CultureInfo.CurrentCulture, @"HKCU/Software/Tallatix/{0}/Elster/PLZ", programId);
			EnsureRegKeyExists(key);
			dataSupplier.Plz = RegUtil.GetRegString(key);

			key = string.Format(CultureInfo.CurrentCulture, @"HKCU/Software/Tallatix/{0}/Elster/Ort", programId);
			EnsureRegKeyExists(key);
			dataSupplier.Ort = RegUtil.GetRegString(key);

			key = string.Format(CultureInfo.CurrentCulture, @"HKCU/Software/Tallatix/{0}/Elster/Tel", programId);
			EnsureRegKeyExists(key);
			dataSupplier.Telefon = RegUtil.GetRegString(key);

			key = string.Format(CultureInfo.CurrentCulture, @"HKCU/Software/Tallatix/{0}/Elster/Email", programId);
			EnsureRegKeyExists(key);
			dataSupplier.Email = RegUtil.GetRegString(key);

			return dataSupplier;
		}
		/// <summary>
		/// The DataSender flag is written before the fields, so a failure partway leaves the flag
		/// set with only some fields updated. Nothing is validated, so invalid values are stored as
		/// given.
		/// </summary>
		public static void SetDataSupplier(IElsterDataSupplier dataSupplier, string programId)
		{
			if (dataSupplier == null)
				throw new System.ArgumentException("Parameter cannot be null", "dataSupplier");
			if (string.IsNullOrEmpty(programId))
				throw new System.ArgumentException("Parameter cannot be null or empty", "programId");

			string key = string.Format(CultureInfo.CurrentCulture, @"HKCU/Software/Tallatix/{0}/Elster/DataSender", programId);
			EnsureRegKeyExists(key);
			RegUtil.SetRegString(key, "1");

			key = string.Format(CultureInfo.CurrentCulture, @"HKCU/Software/Tallatix/{0}/Elster/Name", programId);
			EnsureRegKeyExists(key);
			RegUtil.SetRegString(key, dataSupplier.Name);

			key = string.Format(CultureInfo.CurrentCulture, @"HKCU/Software/Tallatix/{0}/Elster/Strasse", programId);
			EnsureRegKeyExists(key);
			RegUtil.SetRegString(key, dataSupplier.Strasse);

			key = string.Format(CultureInfo.CurrentCulture, @"HKCU/Software/Tallatix/{0}/Elster/PLZ", programId);
			EnsureRegKeyExists(key);
			RegUtil.SetRegString(key, dataSupplier.Plz);

			key = string.Format(CultureInfo.CurrentCulture, @"HKCU/Software/Tallatix/{0}/Elster/Ort", programId);
			EnsureRegKeyExists(key);
			RegUtil.SetRegString(key, dataSupplier.Ort);

			key = string.Format(CultureInfo.CurrentCulture, @"HKCU/Software/Tallatix/{0}/Elster/Tel", programId);
			EnsureRegKeyExists(key);
			RegUtil.SetRegString(key, dataSupplier.Telefon);

			key = string.Format(CultureInfo.CurrentCulture, @"HKCU/Software/Tallatix/{0}/Elster/Email", programId);
			EnsureRegKeyExists(key);
			RegUtil.SetRegString(key, dataSupplier.Email);
		}
		/// <summary>
		/// Returns true only when the stored value is exactly "1", which in this class only
		/// SetDataSupplier writes. As a side effect, the check creates the key if it is missing.
		/// </summary>
		public static bool IsCurrentDataSupplier(string programId)
		{
			if (string.IsNullOrEmpty(programId))
				throw new System.ArgumentException("Parameter cannot be null or empty", "programId");

			string key = string.Format(CultureInfo.CurrentCulture, @"HKCU/Software/Tallatix/{0}/Elster/DataSender", programId);
			EnsureRegKeyExists(key);
			return RegUtil.GetRegString(key) == "1";
		}

		#endregion

		#region member methods

		public void InitString(string data)
		{
			if (string.IsNullOrEmpty(data))
				throw new System.ArgumentException("Parameter cannot be null or empty", "data");

			string[] elements = data.Split(';');
			Name = elements[0];
			Strasse = elements[1];
			Plz = elements[2];
			Ort = elements[3];
			Telefon = elements[4];
			Email = elements[5];
		}
		public void InitXml(string dataXml)
		{
			if (string.IsNullOrEmpty(dataXml))
				throw new System.ArgumentException("Parameter cannot be null or empty", "dataXml");

			// The XML is read into a temporary instance and then copied property by property. This
			// keeps this object's identity and raises PropertyChanged for each field that changes.
			using (Stream stream = ElsterObjects.Helper.GetStream(dataXml))
			{
				DataSupplier dataSupplier = (DataSupplier)SerializationService.Deserialize(stream, GetType());
				Name = dataSupplier.Name;
				Ort = dataSupplier.Ort;
				Telefon = dataSupplier.Telefon;
				Plz = dataSupplier.Plz;
				Email = dataSupplier.Email;
				Strasse = dataSupplier.Strasse;
			}
		}

		#endregion

		#region c'tors

		public DataSupplier()
		{ }
		/// <summary>
		/// Copies the six fields without validating them. Any IElsterDataSupplier implementation
		/// can be turned into this serializable, validatable type this way.
		/// </summary>
		public DataSupplier(IElsterDataSupplier supplier)
		{
			if (supplier == null)
				throw new System.ArgumentException("Parameter cannot be null", "supplier");

			this.Name = supplier.Name;
			this.Ort = supplier.Ort;
			this.Telefon = supplier.Telefon;
			this.Plz = supplier.Plz;
			this.Email = supplier.Email;
			this.Strasse = supplier.Strasse;
		}

		#endregion

		#region Validation

		/// <summary>
		/// The backing fields are written only by the property setters, so every change after
		/// construction goes through the notification path.
		/// </summary>
		private string _strasse;
		private string _telefon;
		private string _plz;
		private string _ort;
		private string _name;
		private string _email;


		/// <summary>
		/// eMail
		/// </summary>
		[Email(ErrorMessage = "Die E-Mail muss formal korrekt sein.(z.B.: xy@domain.de)")]
		[Required(ErrorMessage = "E-Mail ist erforderlich.")]
		public string Email
		{
			get
			{
				return _email;
			}
			set
			{
				// String inequality compares contents, so assigning an equal string raises no
				// event.
				if (_email != value)
				{
					_email = value;
					this.OnPropertyChanged("Email");
				}
			}
		}

		/// <summary>
		/// Name
		/// </summary>
		[Required(ErrorMessage = "Name ist erforderlich.")]
		[Browsable(true)]
		[Bindable(true)]
		public string Name
		{
			get
			{
				return _name;
			}
			set
			{
				if (_name != value)
				{
					_name = value;
					this.OnPropertyChanged("Name");
				}
			}
		}

		/// <summary>
		/// Ort
		/// </summary>
		[Required(ErrorMessage = "Ort ist erforderlich.")]
		public string Ort
		{
			get
			{
				return _ort;
			}
			set
			{
				if (_ort != value)
				{
					_ort = value;
					this.OnPropertyChanged("Ort");
				}
			}
		}
		/// <summary>
		/// Plz
		/// </summary>
		[Required(ErrorMessage = "Plz ist erforderlich.")]
		[Plz]
		[XmlElement("PLZ")]
		public string Plz
		{
			get
			{
				return _plz;
			}
			set
			{
				if (_plz != value)
				{
					_plz = value;
					this.OnPropertyChanged("Plz");
				}
			}
		}
		/// <summary>
		/// Strasse
		/// </summary>
		[Required(ErrorMessage = "Strasse ist erforderlich.")]
		public string Strasse
		{
			get
			{
				return _strasse;
			}
			set
			{
				if (_strasse != value)
				{
					_strasse = value;
					this.OnPropertyChanged("Strasse");
				}
			}
		}
		/// <summary>
		/// telefon
		/// </summary>
		public string Telefon
		{
			get
			{
				return _telefon;
			}
			set
			{
				if (_telefon != value)
				{
					_telefon = value;
					this.OnPropertyChanged("Telefon");
				}
			}
		}

		#endregion

		#region implicit overrides

		/// <summary>
		/// Validate throws ValidationException at the first failing attribute. Telefon has no
		/// attributes and may be null, and string.Join writes null as an empty segment.
		/// </summary>
		public override string ToString()
		{
			this.Validate();

			return string.Join(";", new string[] {
				this.Name,
				this.Strasse,
				this.Plz,
				this.Ort,
				this.Telefon,
				this.Email
			});
		}
		public string ToXml()
		{
			this.Validate();

			return new SerializationService().Serialize(this, false);
		}

		public void Validate()
		{
			var context = new ValidationContext(this, serviceProvider: null, items: null);

			// Passing true also runs the Email and Plz format attributes. With false, only
			// Required would be checked.
			Validator.ValidateObject(this, context, true);
		}

		/// <summary>
		/// The attributes are read from the runtime type of the object passed in. A DataSupplier
		/// gets the checks declared above, and another implementation gets whatever its own
		/// properties declare.
		/// </summary>
		public static void Validate(IElsterDataSupplier dataSupplier)
		{
			var context = new ValidationContext(dataSupplier, serviceProvider: null, items: null);

			Validator.ValidateObject(dataSupplier, context, true);
		}
		#endregion

		#region implicit interface implementations

		/// <summary>
		/// Raised only through OnPropertyChanged from the property setters.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		#endregion

		#region interface OnPropertyChanged

		/// <summary>
		/// The OnPropertyChanged event handler.
		/// </summary>
		/// <param name="name">Name of changed property.</param>
		protected void OnPropertyChanged(string name)
		{
			// With no subscribers the event is null, so the check avoids a NullReferenceException.
			if (this.PropertyChanged != null)
				this.PropertyChanged(this, new PropertyChangedEventArgs(name));
		}
		#endregion

		#region Helper

		/// <summary>
		/// Every registry read and write in this class calls this first, so none of them runs
		/// against a missing key.
		/// </summary>
		private static void EnsureRegKeyExists(string keyName)
		{
			if (!RegUtil.RegKeyExists(keyName))
				RegUtil.CreateRegKey(keyName);
		}

		#endregion
	}

	/// <summary>
	/// A null value fails here as well as failing Required, so a missing address gives two errors.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
	sealed class EmailAttribute : ValidationAttribute
	{
		#region Overriden ValidationAttribute methods

		/// <summary>
		/// Does the actual checking whether 
		/// 
		/// value is email compliant.
		/// </summary>
		/// <param name="value">This should be a string to be checked for validity.</param>
		/// <returns>True if is valid, false otherwise.</returns>
		public override bool IsValid(object value)
		{
			return (value != null && IsEmailValid(value.ToString()));
		}

		#endregion Overriden ValidationAttribute methods

		#region Helpers

		/// <summary>
		/// Check if email is valid or not
		/// </summary>
		/// <param name="strEmail">Email string</param>
		/// <returns>Is email valid or not.</returns>
		private static bool IsEmailValid(string strEmail)
		{
			if (string.IsNullOrWhiteSpace(strEmail))
				return false;

			//Optimization for length > MaxLength
			if (strEmail.Length > 255)
				return false;

			//Optimization for quick detection of satisfied invalid condition for
			//calls from all over within this class.
			if (strEmail.Contains(".."))
				return false;

			// The index of the single allowed '@' divides the address into a local part and a
			// domain part for the checks below.
			int ind1 = strEmail.IndexOf('@');

			// A missing '@' gives -1 and a leading '@' gives 0, so both are rejected.
			if (ind1 < 1)
				return false;

			//More than one @ is not allowed
			if (strEmail.IndexOf('@', ind1 + 1) != -1)
				return false;

			//The following is the list of characters allowed in email ID.
			if (!StringHasValidChars(strEmail.Substring(0, ind1), true, "_.-äöüÄÖÜ"))
				return false;

			int ind2 = strEmail.LastIndexOf('.');

			//Checking from end gives a chance to get the validate TLD.
			//We make sure if there have at least 3 chars between
			//the last index for @ and de TLD period (.)
			if ((ind2 - ind1) < 3)
				return false;

			//Get the TLC
			string tlc2 = strEmail.Substring(ind2 + 1);

			//No numerics are allowed for TLD
			if (!StringHasValidChars(tlc2, false))
				return false;

			//Ok this condition statement might hurt performance a little.
			if (tlc2.Length < 2 || tlc2.Length > 3)
			{
				// Letter-only endings of two or three characters always pass. Longer ones pass
				// only if they are in this list, so "museum" is accepted and "online" is rejected.
				// A trailing dot gives an empty ending of length 0, which is also rejected.
				if (!tlc2.Equals("aero", StringComparison.OrdinalIgnoreCase) &&
					!tlc2.Equals("info", StringComparison.OrdinalIgnoreCase) &&
					!tlc2.Equals("name", StringComparison.OrdinalIgnoreCase) &&
					!tlc2.Equals("coop", StringComparison.OrdinalIgnoreCase) &&
					!tlc2.Equals("jobs", StringComparison.OrdinalIgnoreCase) &&
					!tlc2.Equals("mobi", StringComparison.OrdinalIgnoreCase) &&
					!tlc2.Equals("museum", StringComparison.OrdinalIgnoreCase) &&
					!tlc2.Equals("travel", StringComparison.OrdinalIgnoreCase) &&
					!tlc2.Equals("post", StringComparison.OrdinalIgnoreCase))
				{
					return false;
				}
			}

			// The domain part may contain digits, dots, hyphens and umlauts, and an empty part
			// already failed the distance check above.
			string tld = strEmail.Substring(ind1 + 1, ind2 - ind1 - 1);//Zwischen '@' und 'last.' . beliebig dot's
			if (!StringHasValidChars(tld, true, ".-äöüÄÖÜ"))
				return false;
			else
				return true;

		}

		/// <summary>
		/// Checks given string, if it has sequence of chars in valid array.
		/// </summary>
		/// <param name="value">Given string.</param>
		/// <param name="includeNumericChars">Include numeric in chars or not.</param>
		/// <returns>True will be returned if has, false otherwise.</returns>
		private static bool StringHasValidChars(string value, bool includeNumericChars, string additionalChars = null)
		{
			// additionalChars goes into the regex character class escaped, so each character stands
			// for itself. Because of the '*', an empty value always matches.
			return new Regex(string.Format(CultureInfo.InvariantCulture, @"^[A-Za-z{0}{1}]*$",
				includeNumericChars ? "0-9" : string.Empty,
				string.IsNullOrEmpty(additionalChars) ? string.Empty : Regex.Replace(additionalChars, @"[\\\]\[^-]", @"\$0"))).IsMatch(value);
		}

		#endregion Helpers
	}

	/// <summary>
	/// A value is valid only if it is exactly five characters, all of them digits. Null fails.
	/// char.IsDigit also accepts non-ASCII decimal digits.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
	public sealed class PlzAttribute : ValidationAttribute
	{
		public override bool IsValid(object value)
		{
			if (value != null)
			{
				var plz = value.ToString();
				if (plz.Length == 5)
				{
					return plz.All(char.IsDigit);
				}
			}

			return false;
		}

		/// <summary>
		/// The same fixed text is returned whatever property name is given and whatever
		/// ErrorMessage is set.
		/// </summary>
		public override string FormatErrorMessage(string name)
		{
			return "Die Postleitzahl muss genau fünf Ziffern enthalten.";
		}
	}
}
