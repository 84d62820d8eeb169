/*
 * Cleans out legacy Elster data and provides helper routines for the data server. The cleanup pass
 * reads several data directories from registry values and deletes old Elster XML files, year
 * folders and PDF/ZIP files under them. The delete helpers add their file counts to _clnPdf and
 * _clnXml, and these totals are written to per-user registry values only where those values are
 * empty or zero. Other methods read company GUIDs from a possibly encrypted XML info file into a
 * comma-separated list, remove tax cases that lack a company GUID, and convert between status or
 * tax-type enums and their text. Further helpers split query strings, wrap XML fragments in a root
 * tag and compare DDMM day-month codes. Each entity list method opens an EntityContextScope over
 * SqLiteEntityContext before loading through an EntityAccessor.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml;
using Lannetra.Components.Elster.DbDeclarations;
using Lannetra.Components.Elster.DbUtilities;
using Lannetra.Components.ElsterUtilities;
using Valvavel.Core.Persistence;
using VALVAVEL.Core.Diagnostics.LoggingV4;
using System.Collections;
using System.Globalization;

namespace Lannetra.Components.Elster.DataServer
{
	public partial class DataTools
	{
		#region functions

		/// <summary>
		/// Works through a fixed sequence of registry-configured directories. For each non-empty
		/// value it cleans that product's Elster subfolder, removes an Elster folder under a backup
		/// or EXTERN subfolder, or does both.
		/// </summary>
		public void CleanupDeprecatedElsterData()
		{
			using (ProgressForm progressForm = new ProgressForm())
			{
				// The form is created even when HideProgressBar is set; only Show is skipped, so
				// PerformBarStep and Update still run on a hidden form.
				progressForm.SetBarMaximum(7);
				if (!HideProgressBar)
				{
					progressForm.Show();
				}

				// Passed without an empty check because CleanupDeprecatedElsterDataFromGivenPath
				// itself returns at once on a null, empty or missing path; this value is cleaned
				// at its root, not in an Elster subfolder.
				string elsterRegLstaPath = RegUtil.GetRegString(@"HKEY_LOCAL_MACHINE\SOFTWARE\Tallatix\Elektronische Steueranmeldung\Verzeichnisse\Daten");
				this.CleanupDeprecatedElsterDataFromGivenPath(elsterRegLstaPath);
				progressForm.PerformBarStep();
				progressForm.Update();

				string lxRegLstaPath = RegUtil.GetRegString(@"HKEY_LOCAL_MACHINE\SOFTWARE\Tallatix\Tallatix professional\Verzeichnisse\Daten");
				// Only a non-empty value leads to the deletions; Path.Combine on an empty string
				// would yield relative paths such as "Elster", resolved against the working
				// directory.
				if (lxRegLstaPath != "")
				{
					this.CleanupDeprecatedElsterDataFromGivenPath(Path.Combine(lxRegLstaPath, "Elster"));
					// Removes the folder Elster inside LXBACKUP of the data directory, with all
					// its contents.
					this.DeleteGivenDirFromGivenPathRecursively(Path.Combine(lxRegLstaPath, "LXBACKUP"), "Elster");
				}

				progressForm.PerformBarStep();
				progressForm.Update();

				// The database directory only has its LXBACKUP\Elster folder removed; no Elster
				// data files are cleaned there.
				string lxRegBackupPath = RegUtil.GetRegString(@"HKEY_LOCAL_MACHINE\SOFTWARE\Tallatix\Tallatix professional\Verzeichnisse\Datenbank");
				if (lxRegBackupPath != "")
				{
					this.DeleteGivenDirFromGivenPathRecursively(Path.Combine(lxRegBackupPath, "LXBACKUP"), "Elster");
				}

				progressForm.PerformBarStep();
				progressForm.Update();

				string luxRegPath = RegUtil.GetRegString(@"HKEY_LOCAL_MACHINE\SOFTWARE\Tallatix\lohn + gehalt\Verzeichnisse\Daten");
				if (luxRegPath != "")
				{
					this.CleanupDeprecatedElsterDataFromGivenPath(Path.Combine(luxRegPath, "Elster"));
					this.DeleteGivenDirFromGivenPathRecursively(Path.Combine(luxRegPath, "EXTERN"), "Elster");
				}

				progressForm.PerformBarStep();
				progressForm.Update();

				string lxbRegPath = RegUtil.GetRegString(@"HKEY_LOCAL_MACHINE\SOFTWARE\Tallatix\buchhalter\Verzeichnisse\Daten");
				if (lxbRegPath != "")
				{
					this.CleanupDeprecatedElsterDataFromGivenPath(Path.Combine(lxbRegPath, "Elster"));
					this.DeleteGivenDirFromGivenPathRecursively(Path.Combine(lxbRegPath, "EXTERN"), "Elster");
				}

				progressForm.PerformBarStep();
				progressForm.Update();

				string lxfRegPath = RegUtil.GetRegString(@"HKEY_LOCAL_MACHINE\SOFTWARE\Tallatix\faktura plus\Verzeichnisse\Daten");
				if (lxfRegPath != "")
				{
					this.CleanupDeprecatedElsterDataFromGivenPath(Path.Combine(lxfRegPath, "Elster"));
					this.DeleteGivenDirFromGivenPathRecursively(Path.Combine(lxfRegPath, "EXTERN"), "Elster");
				}

				progressForm.PerformBarStep();
				progressForm.Update();
				// For this last directory only EXTERN\Elster is removed, and no progress step
				// follows it.
				string lxoRegPath = RegUtil.GetRegString(@"HKEY_LOCAL_MACHINE\SOFTWARE\Tallatix\financial office\Verzeichnisse\Daten");
				if (lxoRegPath != "")
				{
					this.DeleteGivenDirFromGivenPathRecursively(Path.Combine(lxoRegPath, "EXTERN"), "Elster");
				}

				// The counters gathered by the delete helpers are stored only when the current
				// value is missing, empty or "0" (see SetRegKeyIfEmpty), so an earlier non-zero
				// count is kept.
				SetRegKeyIfEmpty(@"HKEY_CURRENT_USER\SOFTWARE\Tallatix\Elektronische Steueranmeldung\Optionen\cln1", _clnPdf);
				SetRegKeyIfEmpty(@"HKEY_CURRENT_USER\SOFTWARE\Tallatix\Elektronische Steueranmeldung\Optionen\cln2", _clnXml);

				progressForm.Close();
			}
		}

		/// <summary>
		/// Removes ElsterDaten.xml and ElsterDaten.bkp, the eight year folders 2005 through 2012
		/// with their contents, and the .pdf and .zip files in the Pdf subfolder. A null, empty or
		/// missing path ends the method without change.
		/// </summary>
		private void CleanupDeprecatedElsterDataFromGivenPath(string pathName)
		{
			if (String.IsNullOrEmpty(pathName))
			{
				return;
			}
			if (!Directory.Exists(pathName))
			{
				return;
			}

			DeleteGivenFileFromGivenPath(pathName, "ElsterDaten.xml");
			DeleteGivenFileFromGivenPath(pathName, "ElsterDaten.bkp");

			// Folder names are the plain year numbers: for a path P the targets run from P\2005 to
			// P\2012, each skipped if it does not exist.
			for (int idx = 2005; idx <= 2012; idx++)
			{
				DeleteGivenDirFromGivenPathRecursively(pathName, idx.ToString());
			}


			string pdfDir = Path.Combine(pathName, "Pdf");
			// Each call returns early when Pdf is missing, and both calls add to _clnPdf, so zip
			// files are counted together with pdf files.
			DeleteAllFilesWithGivenExtensionFromGivenPath(pdfDir, "pdf");
			DeleteAllFilesWithGivenExtensionFromGivenPath(pdfDir, "zip");
		}


		/// <summary>
		/// Deletes one file if present. Any exception from File.Exists or File.Delete, such as for
		/// a read-only or locked file, is swallowed so the cleanup moves on to the next item.
		/// </summary>
		private static void DeleteGivenFileFromGivenPath(string pathName, string fileName)
		{
			if (String.IsNullOrEmpty(pathName) || String.IsNullOrEmpty(fileName))
			{
				return;
			}

			string deleteMe = Path.Combine(pathName, fileName);
			try
			{
				if (File.Exists(deleteMe))
				{
					File.Delete(deleteMe);
				}
			}
			catch (Exception)
			{ }
		}


		/// <summary>
		/// Removes parentDir\childDirToDelete with everything below it. The forced recursive delete
		/// clears attributes and removes the tree; every exception in this method is swallowed, so
		/// callers get no signal whether the folder is gone.
		/// </summary>
		private void DeleteGivenDirFromGivenPathRecursively(string parentDir, string childDirToDelete)
		{
			if (String.IsNullOrEmpty(parentDir) || String.IsNullOrEmpty(childDirToDelete))
			{
				return;
			}

			string deleteMe = Path.Combine(parentDir, childDirToDelete);
			try
			{
				if (Directory.Exists(deleteMe))
				{
					this.ForceDeleteForAllFilesInGivenPathRecursively(deleteMe);
					Directory.Delete(deleteMe);
				}
			}
			catch (Exception)
			{ }
		}


		/// <summary>
		/// Deletes the files matching *.extension directly in pathName, without subfolders. The
		/// number of files listed is added to _clnPdf.
		/// </summary>
		private void DeleteAllFilesWithGivenExtensionFromGivenPath(string pathName, string extension)
		{
			if (String.IsNullOrEmpty(pathName) || String.IsNullOrEmpty(extension))
			{
				return;
			}

			if (!Directory.Exists(pathName))
			{
				return;
			}

			try
			{
				DirectoryInfo pdfDirInfo = new DirectoryInfo(pathName);
				FileInfo[] pdfFiles = pdfDirInfo.GetFiles("*." + extension);
				foreach (FileInfo fi in pdfFiles)
				{
					// The full path is rebuilt and existence rechecked before deleting. A failing
					// delete leaves the loop through the catch, so _clnPdf is not updated for that
					// call.
					string file = Path.Combine(pathName, fi.Name);
					if (File.Exists(file))
					{
						File.Delete(file);
					}
				}
				// The counter rises by the number of files listed: three pdf files found and
				// deleted add 3.
				_clnPdf += pdfFiles.Length;
			}
			catch (Exception)
			{ }
		}


		/// <summary>
		/// Clears attributes on the files of pathName, recurses into each subfolder and deletes
		/// pathName recursively. On success it adds the number of files directly in pathName to
		/// _clnXml.
		/// </summary>
		private void ForceDeleteForAllFilesInGivenPathRecursively(string pathName)
		{
			if (!Directory.Exists(pathName))
			{
				return;
			}

			const string removeCaptionFileMask = "*.*";

			try
			{
				DirectoryInfo xmlDirInfo = new DirectoryInfo(pathName);
				var xmlFiles = xmlDirInfo.GetFiles(removeCaptionFileMask);
				
				foreach (var fi in xmlFiles)
				{
					// FileAttributes.Normal clears ReadOnly, Hidden and System, so the recursive
					// Directory.Delete does not fail with an access error on a read-only file.
					File.SetAttributes(Path.Combine(pathName, fi.Name), FileAttributes.Normal);
				}
				//viele jahre sind so abgearbeitet
				string[] years = Directory.GetDirectories(pathName);
				var year = String.Empty;
				
				foreach (var xy in years)
				{
					year = String.Empty;
					// GetDirectories returns paths that already include pathName; for an absolute
					// pathName each xy is rooted, so Path.Combine returns xy unchanged.
					year = Path.Combine(pathName, xy);

					this.ForceDeleteForAllFilesInGivenPathRecursively(year);

					// The recursive call normally deletes the subfolder itself. This branch runs
					// when the subfolder survived that call, whose errors are swallowed inside;
					// both the subfolder and pathName are then deleted recursively here.
					if (Directory.Exists(year))
					{
						Directory.Delete(year, true);
						Directory.Delete(pathName, true);
					}
				}
				Directory.Delete(pathName, true);
				// Only files at this level are counted; nested files are added by the recursive
				// calls when their own deletes succeed.
				_clnXml += xmlFiles.Length;
			}
			catch(Exception)
			{ }
		}


		/// <summary>
		/// Fetches a comma-separated GUID list of tax cases of the given type that have no company
		/// GUID and removes each case one at a time. The error code and message are reset before
		/// each removal and not inspected afterwards, so one failing removal does not stop the
		/// rest.
		/// </summary>
		public void DeleteTaxCasesWithTaxTypeAndNoCompanyGuid(ElsterDbDeclarations.TaxType taxType)
		{
			string queryGuidListOut = String.Empty;
			int rowCountComplete = 0;
			this.ExecGetGuidListWithTaxTypeAndNoCmpnyGuid(taxType, ref queryGuidListOut, ref rowCountComplete);

			if (rowCountComplete > 0)
			{
				// The split runs only for a positive row count, so an empty list with count 0
				// removes nothing; "g1,g2" leads to two removals.
				string[] guidList = queryGuidListOut.Split(new [] { ',' });

				var errCode = ElsterDbDeclarations.ErrorCode.NoError;
				var errMessage = String.Empty;

				foreach (var item in guidList)
				{
					errCode = ElsterDbDeclarations.ErrorCode.NoError;
					errMessage = String.Empty;
					this.ExecRemoveSingleTaxDataCase(item, ref errCode, ref errMessage);
				}
			}
		}


		/// <summary>
		/// Renames each file matching *.extensionOld in pathName, without subfolders, by replacing
		/// ".extensionOld" with ".extensionNew" in its name. For example, data.xml becomes data.bak
		/// with "xml" and "bak". Exceptions are not caught, and File.Move throws if the target name
		/// already exists.
		/// </summary>
		public void RenameAllFileExtensionsInGivenPath(string pathName, string extensionOld, string extensionNew)
		{
			if (!Directory.Exists(pathName))
			{
				return;
			}

			string searchPattern = "*." + extensionOld;
			DirectoryInfo dirInfo = new DirectoryInfo(pathName);
			var filesFound = dirInfo.GetFiles(searchPattern);

			string fileNameNewlyBuild = String.Empty;
			String pathNameNeu = String.Empty;
			foreach (FileInfo fileInfo in filesFound)
			{
				fileNameNewlyBuild = fileInfo.Name;
				fileNameNewlyBuild = fileNameNewlyBuild.Replace("." + extensionOld, "." + extensionNew);

				String oldDataFile = Path.Combine(pathName, fileInfo.Name);
				pathNameNeu = Path.Combine(pathName, fileNameNewlyBuild);

				File.Move(oldDataFile, pathNameNeu);
			}
		}


		/// <summary>
		/// Checks the tax type and falls back to the registry data directory when neither a data
		/// path nor an app id was set, then delegates to GetCompanyGuidList. On any failure it
		/// deletes the flag file flagElsterInfo in the Elster folder and throws an ElsterException
		/// that carries the original message.
		/// </summary>
		public void ExecGetAndCheckCompanyGuidListWithTaxType(ElsterDbDeclarations.TaxType taxType,
																string fileElsterInfo,
																string flagElsterInfo,
																ref bool existsCheckFile,
																ref string companyGuidListOut,
																ref int countOfTaxCaseOrphans)
		{
			//Precondition
			companyGuidListOut = String.Empty;
			countOfTaxCaseOrphans = 0;
			existsCheckFile = false;
			int rowCountCompleteOut = 0;

			// Only these seven tax types are handled; for any other type the outputs stay empty,
			// false and 0.
			if ((taxType != ElsterDbDeclarations.TaxType.LstA) &&
				(taxType != ElsterDbDeclarations.TaxType.LstB) &&
				(taxType != ElsterDbDeclarations.TaxType.UstVa) &&
				(taxType != ElsterDbDeclarations.TaxType.UstDv) &&
				(taxType != ElsterDbDeclarations.TaxType.UstE) &&
				(taxType != ElsterDbDeclarations.TaxType.EueR) &&
				(taxType != ElsterDbDeclarations.TaxType.Default))
			{
				return;
			}

			// The fallback applies only when both fields are empty, and it is stored in _dataPath,
			// so later calls reuse it.
			if (String.IsNullOrEmpty(_dataPath) && String.IsNullOrEmpty(_appId))
			{
				_dataPath = RegUtil.GetRegString(@"HKEY_LOCAL_MACHINE\SOFTWARE\Tallatix\Tallatix professional\Verzeichnisse\Daten");
			}
			// Computed before the try block so the catch can delete this file.
			string elsterLastInfo = Path.Combine(Path.Combine(_dataPath, "Elster"), flagElsterInfo);
			try
			{
				this.GetCompanyGuidList(taxType, fileElsterInfo, ref existsCheckFile, ref companyGuidListOut, ref rowCountCompleteOut);
			}
			catch (Exception xcp)
			{
				if (File.Exists(elsterLastInfo))
				{
					File.Delete(elsterLastInfo);
				}

				// The original exception is passed on only through its message text.
				throw new ElsterException(string.Format("Fehler bei Elster-Datenbankupdate, Ursache: {0}", xcp.Message), -2147220987);
			}
		}


		/// <summary>
		/// Reads the text through ElsterCrypt.GetContentOfPossiblyEncryptedXmlFile, then drops
		/// every character below 0x20 except tab, line feed and carriage return. XmlDocument
		/// rejects those control characters, so text containing U+0001 loses it before LoadXml. Any
		/// failure, including malformed XML, becomes an ElsterException.
		/// </summary>
		protected XmlDocument LoadXmlFile(string fileInfoPathName)
		{
			XmlDocument newXmlDocument = new XmlDocument();
			try
			{
				string xmlText = String.Empty;
				LannetraComponentsElsterCrypt.ElsterCrypt.GetContentOfPossiblyEncryptedXmlFile(fileInfoPathName, out xmlText);
			
				var xml = new String(xmlText
			                 .Select(c => (int)c)
			                 .Where(i => i >= 0x20 || i == 0x9 || i == 0xA || i == 0xD)
			                 .Select(i => (char)i)
			                 .ToArray());
				newXmlDocument.LoadXml(xml);
			}
			catch (Exception xcp)
			{
				throw new ElsterException(string.Format("Error in LoadXmlFile(), reason: {0}", xcp.Message), -2147220987);
			}
			return newXmlDocument;
		}


		/// <summary>
		/// Reads the info file from the Elster database subfolder of _dataPath and collects the
		/// non-empty GUID of each Company element into a comma-separated string, counting them. A
		/// missing file returns with existsCheckFile false; an existing file sets it true before
		/// parsing.
		/// </summary>
		public void GetCompanyGuidList(ElsterDbDeclarations.TaxType taxType,
										string fileElsterInfo,
										ref bool existsCheckFile,
										ref string companyGuidListOut,
										ref int countOfCompanyGuids)
		{
			//Precondition
			companyGuidListOut = String.Empty;
			countOfCompanyGuids = 0;
			existsCheckFile = false;
			// LstA and LstB read the LogeGuid child; every other type reads BuhaGuid.
			string elsterIdField = (taxType == ElsterDbDeclarations.TaxType.LstA || taxType == ElsterDbDeclarations.TaxType.LstB) ? "LogeGuid" : "BuhaGuid";

			if ((taxType != ElsterDbDeclarations.TaxType.LstA) &&
				(taxType != ElsterDbDeclarations.TaxType.LstB) &&
				(taxType != ElsterDbDeclarations.TaxType.UstVa) &&
				(taxType != ElsterDbDeclarations.TaxType.UstDv) &&
				(taxType != ElsterDbDeclarations.TaxType.UstE) &&
				(taxType != ElsterDbDeclarations.TaxType.EueR) &&
				(taxType != ElsterDbDeclarations.TaxType.Default))
			{
				return;
			}

			if (String.IsNullOrEmpty(_dataPath) && String.IsNullOrEmpty(_appId))
			{
				_dataPath = RegUtil.GetRegString(@"HKEY_LOCAL_MACHINE\SOFTWARE\Tallatix\Tallatix professional\Verzeichnisse\Daten");
			}
			string elsterInfoPathName = Path.Combine(FileUtils.GetValidElsterDatabaseSubdirectory(_dataPath), fileElsterInfo);
			if (!File.Exists(elsterInfoPathName))
			{
				return;
			}

			existsCheckFile = true;
			try
			{
				StringBuilder sb = new StringBuilder();
				try
				{
					XmlDocument xmlDoc = LoadXmlFile(elsterInfoPathName);
					XmlNode xmlNodeCompanies = xmlDoc.SelectSingleNode("//Companies");

					if (xmlNodeCompanies != null)
					{
						// The XPath //Company searches from the document root, not from the
						// Companies node, so once a Companies element exists, Company elements
						// anywhere in the document are collected.
						XmlNodeList xmlNodeList = xmlNodeCompanies.SelectNodes("//Company");
						if (xmlNodeList != null)
						{
							string searchedGuid = string.Empty;
							foreach (object item in xmlNodeList)
							{
								XmlNode xmlNode = (item as XmlNode).SelectSingleNode(elsterIdField);
								if (xmlNode != null)
								{
									searchedGuid = string.Empty;
									searchedGuid = xmlNode.InnerText;
									if (!(String.IsNullOrEmpty(searchedGuid)))
									{
										sb.Append(searchedGuid);
										sb.Append(",");
										countOfCompanyGuids++;
									}
								}//if
							}//foreach
						}//if
					}//if
		
					if (sb.Length > 0)
					{
						// Cuts the trailing comma: for GUIDs a, b and c the builder holds "a,b,c,"
						// of length 6, and ToString(0, 5) yields "a,b,c".
						companyGuidListOut = sb.ToString(0, sb.Length - 1);
					}
				}
				catch (OutOfMemoryException)
				{
					// Only out-of-memory is handled in this inner catch; every other exception
					// reaches the outer catch and becomes an ElsterException.
					string memOut = string.Format("OutOfMem: {0}", MethodInfo.GetCurrentMethod().Name);
					Log.Trace(memOut.Substring(0, 30));
				}
			}
			catch (Exception xcp)
			{
				throw new ElsterException(string.Format("Error in GetCompanyGuidList(), reason: {0}", xcp.Message), -2147220987);
			}
		}


		/// <summary>
		/// Reports the fixed provider version "2.0", and throws ObjectDisposedException once the
		/// object is disposed.
		/// </summary>
		public void GetProviderVersion(out string version)
		{
			CheckIfObjectIsDisposed();

			version = "2.0";
		}


		/// <summary>
		/// Returns the trimmed requested version, or "2.0" when that version parses to a lower
		/// number. With invariant culture "1.5" yields "2.0", while "2.1" or "3" is returned as
		/// given. Text that does not parse leaves requestedVersion at 0 and so also yields "2.0".
		/// </summary>
		public void GetHighestVersion(String version, out String highestVersion)
		{
			CheckIfObjectIsDisposed();

			// Trim the given version string
			version = version.Trim();

			// Ready for completely weird situations...
			highestVersion = version;

			IFormatProvider provider = CultureInfo.InvariantCulture;
			Double requestedVersion = 0.0;
			Double.TryParse(version, NumberStyles.Number, provider, out requestedVersion);

			Double providerVersion = 0.0;
			Double.TryParse("2.0", NumberStyles.Number, provider, out providerVersion);

			if (requestedVersion < providerVersion)
			{
				// If we can return a minor version, we use it
				highestVersion = "2.0";
			}
		}


		/// <summary>
		/// ManuallyAccepted and ManuallyRejected fold into "Accepted" and "Rejected", and any
		/// unlisted ID becomes "Default". GetStatusEnum therefore cannot restore the manual
		/// variants.
		/// </summary>
		private static string GetStatusText(ElsterDbDeclarations.StatusIDs status)
		{
			string statusText = string.Empty;
			switch (status)
			{
				case ElsterDbDeclarations.StatusIDs.Accepted:
				case ElsterDbDeclarations.StatusIDs.ManuallyAccepted:
					statusText = "Accepted";
					break;

				case ElsterDbDeclarations.StatusIDs.Delayed:
					statusText = "Delayed";
					break;

				case ElsterDbDeclarations.StatusIDs.Protocol:
					statusText = "Protocol";
					break;

				case ElsterDbDeclarations.StatusIDs.Ready:
					statusText = "Ready";
					break;

				case ElsterDbDeclarations.StatusIDs.Rejected:
				case ElsterDbDeclarations.StatusIDs.ManuallyRejected:
					statusText = "Rejected";
					break;

				case ElsterDbDeclarations.StatusIDs.PartiallyAccepted:
					// value belongs to  UStVA / BuHa.Consult EX
					statusText = "PartiallyAccepted";
					break;

				default:
					statusText = "Default";
					break;
			}

			return statusText;
		}


		/// <summary>
		/// Unlisted tax types, Default among them, return an empty string. The spellings differ in
		/// case between entries, for example "UStVA" and "UstE".
		/// </summary>
		public static string GetTaxTypeAsString(ElsterDbDeclarations.TaxType taxType)
		{
			string textTaxType = string.Empty;
			switch (taxType)
			{
				case ElsterDbDeclarations.TaxType.UstVa:
					textTaxType = "UStVA";
					break;
				case ElsterDbDeclarations.TaxType.UstDv:
					textTaxType = "UStDV";
					break;
				case ElsterDbDeclarations.TaxType.LstA:
					textTaxType = "LStA";
					break;
				case ElsterDbDeclarations.TaxType.LstB:
					textTaxType = "LStB";
					break;
				case ElsterDbDeclarations.TaxType.EstE:
					textTaxType = "EStE";
					break;
				case ElsterDbDeclarations.TaxType.Zm:
					textTaxType = "Zm";
					break;
				case ElsterDbDeclarations.TaxType.Ebilanz:
					textTaxType = "Ebilanz";
					break;
				case ElsterDbDeclarations.TaxType.EueR:
					textTaxType = "EueR";
					break;
				case ElsterDbDeclarations.TaxType.ElstamAn:
					textTaxType = "ElstamAn";
					break;
				case ElsterDbDeclarations.TaxType.ElstamAb:
					textTaxType = "ElstamAb";
					break;
				case ElsterDbDeclarations.TaxType.ElstamUm:
					textTaxType = "ElstamUm";
					break;
				case ElsterDbDeclarations.TaxType.ElstamAenListAbh:
					textTaxType = "ElstamAenListAbh";
					break;
				case ElsterDbDeclarations.TaxType.UstE:
					textTaxType = "UstE";
					break;
			}

			return textTaxType;
		}


		/// <summary>
		/// Matches exact, case-sensitive text, with "WaitingForProtocol" accepted as another name
		/// for Delayed. Null or unknown text gives Default.
		/// </summary>
		public static ElsterDbDeclarations.StatusIDs GetStatusEnum(string statusText)
		{
			ElsterDbDeclarations.StatusIDs status = ElsterDbDeclarations.StatusIDs.Default;
			switch (statusText)
			{
				case "Accepted":
					status = ElsterDbDeclarations.StatusIDs.Accepted;
					break;

				case "Delayed":
				case "WaitingForProtocol":
					status = ElsterDbDeclarations.StatusIDs.Delayed;
					break;

				case "Protocol":
					status = ElsterDbDeclarations.StatusIDs.Protocol;
					break;

				case "Ready":
					status = ElsterDbDeclarations.StatusIDs.Ready;
					break;

				case "Rejected":
					status = ElsterDbDeclarations.StatusIDs.Rejected;
					break;

				case "PartiallyAccepted":
					// Value belongs to UStVA / BuhaConsultEX
					status = ElsterDbDeclarations.StatusIDs.PartiallyAccepted;
					break;

				default:
					status = ElsterDbDeclarations.StatusIDs.Default;
					break;
			}

			return status;
		}

		//Controllfunktion, entfernt 'SELECT' und 'WHERE' in lokale Strings select & where
		private static bool SplitQLcmd(string cmd, ref string select, ref string where)
		{
			//Precondition
			where = String.Empty;
			select = String.Empty;

			// Splits "SELECT fields WHERE condition" and rewrites EQ, NE, GE, LE, GT and LT
			// between spaces into SQL operators. "SELECT Name, Id WHERE Id EQ 5" gives select
			// "Name, Id" and where "Id = 5". Text not starting with SELECT goes wholly into
			// select, a SELECT without WHERE leaves both parts empty, and the return value is
			// true.
			if (cmd.Length > 0)
			{
				cmd = cmd.Trim();
				if (cmd.StartsWith(@"SELECT"))
				{
					string cmd2 = cmd.Substring(@"SELECT".Length).TrimStart();
					int wherePosition = cmd2.IndexOf(@"WHERE");
					if (wherePosition >= 0)
					{
						select = cmd2.Substring(0, wherePosition - 1).Trim();
						where = cmd2.Substring(wherePosition + @"WHERE".Length).Trim();

						//Attention: Chancenlos, da der QbSDK-Auswertung nicht klar, dass es sich um SQL-Klartext
						// 			handelt...
						if (where.Length > 0)
						{
							where = where.Replace(" EQ ", " = ");
							where = where.Replace(" NE ", " <> ");
							where = where.Replace(" GE ", " >= ");
							where = where.Replace(" LE ", " <= ");
							where = where.Replace(" GT ", " > ");
							where = where.Replace(" LT ", " < ");
						}
					}
				}
				else
				{
					select = cmd;
				}
			}

			return true;
		}

		//Überschreiben-Funktion, gut für XML-Erzeugung, da 'tag' nicht zwingend benötigt wird
		private static void WrapWithXmlConfigPrefix(string xmlIn, string wrapTag, out string xmlOut, bool setHeader)
		{
			// Wraps xmlIn in wrapTag, or in ElsterDaten for a null or empty tag, with CRLF around
			// the content; only the explicit-tag form ends with a trailing CRLF. For example,
			// "<a/>" with tag "X" gives "<X>\r\n<a/>\r\n</X>\r\n". With setHeader the UTF-8
			// declaration is applied, then the result is written to a file gated by a registry key
			// and traced in full.
			string prefix = string.Empty;
			if (!(string.IsNullOrEmpty(wrapTag)))
			{
				xmlOut = string.Format("{0}<{1}>\r\n{2}\r\n</{1}>\r\n", prefix, wrapTag, xmlIn);
			}
			else
			{
				xmlOut = string.Format("{0}<{1}>\r\n{2}\r\n</{1}>", prefix, @"ElsterDaten", xmlIn);
			}

			if (setHeader)
			{
				xmlOut = XmlUtils.SetUtf8Declaration(xmlOut);
			}
			FileUtils.WriteStringAsTextFileWithGivenEncodingIfUtf8RegKeyIsSet(@"datatoolsWrapWithXmlConfigPrefix.xml", xmlOut);
			Log.Trace(CultureInfo.CurrentCulture, @"WrapWithXmlConfigPrefix Encoding: {0}", xmlOut);
		}

		//Überschreiben-Funktion, gut für XML-Erzeugung, da 'tag' nicht zwingend benötigt wird
		private static void WrapWithXmlPrefix(string xmlIn, string wrapTag, out string xmlOut, bool setHeader)
		{
			// Builds the result the same way as WrapWithXmlConfigPrefix; only the file name and
			// the trace label differ.
			string prefix = string.Empty;
			if (!(string.IsNullOrEmpty(wrapTag)))
			{
				xmlOut = string.Format("{0}<{1}>\r\n{2}\r\n</{1}>\r\n", prefix, wrapTag, xmlIn);
			}
			else
			{
				xmlOut = string.Format("{0}<{1}>\r\n{2}\r\n</{1}>", prefix, @"ElsterDaten", xmlIn);
			}

			if (setHeader)
			{
				xmlOut = XmlUtils.SetUtf8Declaration(xmlOut);
			}
			FileUtils.WriteStringAsTextFileWithGivenEncodingIfUtf8RegKeyIsSet(@"datatoolsWrapWithXmlPrefix.xml", xmlOut);
			Log.Trace(CultureInfo.CurrentCulture, @"WrapWithXmlPrefix Encoding: {0}", xmlOut);
		}


		//Fügt Tagklammern an
		public String WithStartTagBraces(String tagName)
		{
			// Trims whitespace, then the end characters '<', '>' and '/' in that order, before
			// adding braces: " </Name> " passes through "</Name>", "/Name>", "/Name" and "Name" to
			// become "<Name>".
			CheckIfObjectIsDisposed();

			string tag = tagName;
			tag = tag.Trim();
			tag = tag.Trim(new[] { '<' });
			tag = tag.Trim(new[] { '>' });
			tag = tag.Trim(new[] { '/' });
			tag = tag.Trim();
			return "<" + tag + ">";
		}

		//Fügt Tagklammern mit Schrägstrich
		public String WithEndTagBraces(String tagName)
		{
			// Uses the same normalisation as WithStartTagBraces with a closing slash, so "<Name>"
			// becomes "</Name>".
			CheckIfObjectIsDisposed();

			string tag = tagName;
			tag = tag.Trim();
			tag = tag.Trim(new[] { '<' });
			tag = tag.Trim(new[] { '>' });
			tag = tag.Trim(new[] { '/' });
			tag = tag.Trim();
			return "</" + tag + ">";
		}


		//Zielt auf 'Datum' in Xml-Error-Stringwerten, wenn 'address > 0'. Soll Code auf Datum von 4-Ziffer im Format DDMM prüfen,
		// um zu entscheiden, ob der gefundene Wert kleiner oder größer als ein 'codeSpecimen' im Format DMM ist.
		// true 	->	Flag 'true' ist 'größten Wert'
		// false	->	Flag 'false' ist kleinsten Wert
		private void GetLowerDateCode(ref String codeValue, Int32 codeSpecimen)
		{
			// Keeps the earlier of codeValue and codeSpecimen in codeValue.
			GetHigherDateCodeIfFlagIsSetTrueElseLower(false, ref codeValue, codeSpecimen);
		}

		private void GetHigherDateCode(ref String codeValue, Int32 codeSpecimen)
		{
			// Keeps the later of codeValue and codeSpecimen in codeValue.
			GetHigherDateCodeIfFlagIsSetTrueElseLower(true, ref codeValue, codeSpecimen);
		}


		/// <summary>
		/// The outputs are reset before the query, and exceptions pass through unchanged because
		/// the catch only rethrows.
		/// </summary>
		public void ExecIsTaxCaseOfGivenCompanyTaxTypeStatusAvailable(string companyGuid, ElsterDbDeclarations.TaxType taxType, ElsterDbDeclarations.StatusIDs status, out string guidListOut, out int nrOfItems)
		{
			//Precondition
			guidListOut = string.Empty;
			nrOfItems = 0;

			try
			{
				this.GetIsTaxCaseOfGivenCompanyTaxTypeStatusAvailable(companyGuid, taxType, status, out guidListOut, out nrOfItems);
			}
			catch (Exception)
			{
				throw;
			}
		}


		public void ExecGetTaxCasesOfGivenCompanyTaxTypeSinceDate(String companyGuid, ElsterDbDeclarations.TaxType taxType,
																	Int32 year, Int32 code, ref String xmlData)
		{
			// Only LstA is accepted; any other type throws before xmlData is cleared.
			if (taxType != ElsterDbDeclarations.TaxType.LstA)
			{
				throw new ElsterException(string.Format("Error in GetTaxCasesOfGivenCompanyTaxTypeSinceDate(), reason: TaxType '{0}' not supported", taxType), -2147220987);
			}

			xmlData = string.Empty;
			//Lsta-Case
			if (code > 0)
			{
				// A positive code selects the query by year and code; zero or a negative code
				// selects the payroll-date query for the year.
				this.GetTaxDataQueryEntitiesWithTaxTypeSinceYearCode(companyGuid, taxType, year, code, out xmlData);
			}
			// Lstb-Case (payrollDate)
			else 
			{
				this.GetTaxDataQueryEntitiesWithTaxTypeSincePayrollDate(companyGuid, taxType, year, out xmlData);
			}
		}


		private static void ReplaceXmlEntities(ref string xml)
		{
			// The second replace undoes the doubling of ampersands that were already written as
			// &amp;.
			xml = xml.Replace("&", "&amp;");
			// "A &amp; B" first becomes "A &amp;amp; B" and returns here to "A &amp; B", while "A
			// & B" ends as "A &amp; B".
			xml = xml.Replace("&amp;amp;", "&amp;");
		}
		
		/// <summary>
		/// Compares the lower-cased _appId with seven ids: those get the wording for open
		/// transactions, every other id gets the outbox wording. _appId must be set, because
		/// ToLower is called on it.
		/// </summary>
		internal string GetOutputBasketName()
		{
			string appId = _appId.ToLower();
			if (appId == "bh" || appId == "lg" || appId == "logestd" || appId == "buhastd" ||
			    appId == "qb" || appId == "quickbooks" || appId == "bueroeasy")
			{
				return "in den “Offenen Vorgängen“";
			}
			return "im “Ausgangskorb“";
		}
		#region Unimportant
		public void SetDataPath(string dataPath)
		{
			_dataPath = dataPath;
		}

		public void SetAppId(string appId)
		{
			_appId = appId;
		}

		/// <summary>
		/// A missing or empty value counts as "0", and only "0" is overwritten, so any other stored
		/// text is kept. Stored "0" with keyValue 12 writes "12", while stored "5" stays "5".
		/// </summary>
		internal void SetRegKeyIfEmpty(String keyValueName, long keyValue)
		{
			string regGetValue = RegUtil.GetRegString(keyValueName);
			if (String.IsNullOrEmpty(regGetValue))
			{
				regGetValue = "0";
			}

			if (regGetValue != "0")
			{
				return;
			}

			RegUtil.SetRegString(keyValueName, keyValue.ToString());
		}

		/// <summary>
		/// Throws ObjectDisposedException with the runtime type name once _disposed is set; several
		/// public helpers here call this first.
		/// </summary>
		protected void CheckIfObjectIsDisposed()
		{
			if (_disposed)
			{
				throw new ObjectDisposedException(GetType().ToString());
			}
		}

		#endregion
		/// <summary>
		/// Logging counts as on only when the per-user value is exactly "1"; a missing, empty or
		/// other value means off.
		/// </summary>
		public bool IsLoggingRegKeySet()
		{
			const string regKeyLogging = @"HKEY_CURRENT_USER\Software\Tallatix\Elektronische Steueranmeldung\Optionen\Logging";
			const string regEntryIsLoggingOn = @"1";

			string on = RegUtil.GetRegString(regKeyLogging);
			return (on == regEntryIsLoggingOn);
		}

		#endregion


		#region enhanced
		/// <summary>
		/// Loads every certificate entity while an EntityContextScope over SqLiteEntityContext is
		/// active; the scope is disposed when the using block ends.
		/// </summary>
		public IList<CertificatesEntity> ExecGetCertificateList()
		{
			IList<CertificatesEntity> entityList = null;

			using (new EntityContextScope(SqLiteEntityContext))
			{
				EntityAccessor<CertificatesEntity> certAccess = new EntityAccessor<CertificatesEntity>();
				if (certAccess != null)
				{
					entityList = certAccess.LoadEntities();
				}
			}
			return entityList;
		}

		/// <summary>
		/// Follows the same pattern as ExecGetCertificateList, for general entities.
		/// </summary>
		public IList<GeneralEntity> ExecGetGeneralList()
		{
			IList<GeneralEntity> entityList = null;
			using (new EntityContextScope(SqLiteEntityContext))
			{
				EntityAccessor<GeneralEntity> generalAccess = new EntityAccessor<GeneralEntity>();
				if (generalAccess != null)
				{
					entityList = generalAccess.LoadEntities();
				}
			}
			return entityList;
		}

		/// <summary>
		/// Follows the same pattern as ExecGetCertificateList, for send-case entities.
		/// </summary>
		public IList<SendCasesEntity> ExecGetSendCasesList()
		{
			IList<SendCasesEntity> entityList = null;
			using (new EntityContextScope(SqLiteEntityContext))
			{
				EntityAccessor<SendCasesEntity> sendCasesAccess = new EntityAccessor<SendCasesEntity>();
				if (sendCasesAccess != null)
				{
					entityList = sendCasesAccess.LoadEntities();
				}
			}
			return entityList;
		}

		/// <summary>
		/// Follows the same pattern as ExecGetCertificateList, for tax data entities.
		/// </summary>
		public IList<TaxDataEntity> ExecGetTaxDataList()
		{
			IList<TaxDataEntity> entityList = null;
			using (new EntityContextScope(SqLiteEntityContext))
			{
				EntityAccessor<TaxDataEntity> taxDataAccess = new EntityAccessor<TaxDataEntity>();
				if (taxDataAccess != null)
				{
					entityList = taxDataAccess.LoadEntities();
				}
			}
			return entityList;
		}


		/// <summary>
		/// Compares two day-month codes and overwrites codeValue with codeSpecimen when the
		/// specimen is later (getHigher) or earlier (otherwise). codeValue is "DDMM" text;
		/// codeSpecimen is the number DDMM or DMM. A specimen of -1 always leaves codeValue
		/// unchanged.
		/// </summary>
		private static void GetHigherDateCodeIfFlagIsSetTrueElseLower(bool getHigher, ref string codeValue, int codeSpecimen)
		{
			if (codeSpecimen == -1)
			{
				return;
			}

			//Attention: wenn das Format falsch ist
			if (codeValue.Length != 4)
			{
				// A codeValue of the wrong length is replaced only by a specimen of at least 101
				// (day 1, month 01), whatever getHigher is. For example, "" with 312 gives "0312".
				if (codeSpecimen >= 101)
				{
					codeValue = codeSpecimen.ToString("d4");
				}
				return;
			}

			try
			{
				int testMonth;
				// A failed parse leaves 0, and a day or month of 0 makes the DateTime constructor
				// throw; the catch swallows that and codeValue stays unchanged. Year 2008 is a
				// leap year, so "2902" is a valid code.
				Int32.TryParse(codeValue.Substring(2, 2), out testMonth);
				int testDay;
				Int32.TryParse(codeValue.Substring(0, 2), out testDay);
				DateTime dateOfFoundCode = new DateTime(2008, testMonth, testDay);

				// Splits the specimen as DDMM: 1503 gives day 15 and month 3, and 312 gives day 3
				// and month 12.
				testMonth = codeSpecimen - 100 * ((int)Math.Truncate(codeSpecimen / 100.0));
				testDay = (int)Math.Truncate(codeSpecimen / 100.0);
				DateTime dateOfSpecimenCode = new DateTime(2008, testMonth, testDay);

				//Attention: entweder dezidiert 'größer' oder 'kleiner'
				if (getHigher)
				{
					// Equal dates leave codeValue as it was, in either direction.
					if (dateOfSpecimenCode > dateOfFoundCode)
					{
						codeValue = codeSpecimen.ToString("d4");
					}
				}
				else
				{
					if (dateOfSpecimenCode < dateOfFoundCode)
					{
						codeValue = codeSpecimen.ToString("d4");
					}
				}
			}
			catch (Exception)
			{ }
		}
		#endregion
	};
}
