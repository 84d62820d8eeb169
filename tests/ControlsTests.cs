using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Lannetra.Components.Elster.UI.IpControl;
using Lannetra.Components.ElsterService;
using Lannetra.Components.ElsterUtilities;
using Stubs.ElsterService;
using Xunit;

namespace ElsterTests
{
	/// <summary>
	/// Job 36: the IP control in a host window, typed into section by section.
	/// </summary>
	public class IpControlTests : IDisposable
	{
		private readonly Form _form = new Form();
		private readonly IPControl _control = new IPControl();

		public IpControlTests()
		{
			_form.Controls.Add(_control);
			_form.Show();
		}

		public void Dispose()
		{
			_form.Dispose();
		}

		private void Type(int section, string text)
		{
			_control.Controls.Find("txt" + section, false).Single().Text = text;
		}

		[Fact]
		public void FourTypedSectionsGiveTheAddressAndASectionOver255IsRefused()
		{
			Type(1, "192");
			Type(2, "168");
			Type(3, "300");
			Type(4, "7");
			Assert.Equal("192.168..7", _control.Ip);

			Type(3, "255");
			Assert.Equal("192.168.255.7", _control.Ip);
		}

		[Theory]
		[InlineData("10.0.0.1", "10.0.0.1")]
		[InlineData(" 10. 1.2.3", "10.1.2.3")]
		[InlineData("0.1.2.0", ".1.2.")]
		[InlineData("1.2.3", "...")]
		[InlineData("1.2.3.999", "...")]
		[InlineData("a.b.c.d", "...")]
		public void AnAssignedAddressIsSplitIntoSectionsOrClearedWhenInvalid(string ip, string expected)
		{
			_control.Ip = "9.9.9.9";
			_control.Ip = ip;
			Assert.Equal(expected, _control.Ip);
		}
	}

	/// <summary>
	/// Job 39: the client of the maker's service against its loopback stand-in, the cache file and the regulation.
	/// The address setting is global, hence a collection of its own.
	/// </summary>
	[Collection("ElsterService")]
	public class ElsterServiceTests : IDisposable
	{
		private const string SettingKey = @"HKEY_CURRENT_USER\Software\Tallatix\Elektronische Steueranmeldung\Optionen\ElsterServiceUrl";
		private readonly string _previous = RegUtil.GetRegString(SettingKey);
		private readonly ElsterServiceServer _server = new ElsterServiceServer(ElsterServiceServer.FreePort());
		private readonly string _folder = Path.Combine(Path.GetTempPath(), "ElsterServiceTests" + Guid.NewGuid().ToString("N"));

		public ElsterServiceTests()
		{
			RegUtil.SetRegString(SettingKey, _server.UrlTemplate);
			Directory.CreateDirectory(_folder);
		}

		public void Dispose()
		{
			RegUtil.SetRegString(SettingKey, _previous);
			_server.Dispose();
			Directory.Delete(_folder, true);
		}

		[Fact]
		public void GetErrorInfoReadsTheExplanationOfAnIdFromTheService()
		{
			using (var client = new DataServiceClient())
			{
				ErrorInfo info = client.GetErrorInfo("610301200");
				Assert.Equal("610301200", info.Id);
				Assert.StartsWith("Das Zertifikat ist abgelaufen", info.Explanation);
				Assert.False(info.ShowEricError);

				// without Fehlertextanzeige the ERiC text is shown
				Assert.True(client.GetErrorInfo("610101210").ShowEricError);
			}
		}

		[Fact]
		public void AnUnknownIdIsAServiceException()
		{
			using (var client = new DataServiceClient())
			{
				Assert.Throws<ServiceException>(() => client.GetErrorInfo("4711"));
			}
		}

		[Fact]
		public void TheCacheFileKeepsErrorInfosAndTheRegulation()
		{
			string file = Path.Combine(_folder, "elsterservice.xml");
			Assert.Null(Service.FromXml(file));

			var service = new Service { NewTransmissionRegulation = NewTransmissionRegulation.FromXml(Regulation) };
			service.ErrorInfoList.Add(new ErrorInfo { Id = "1", Explanation = "Ursache", ShowEricError = false });
			service.ToXml(file, true);

			Service read = Service.FromXml(file);
			Assert.Equal("Ursache", read.ErrorInfoList.Single().Explanation);
			Assert.False(read.ErrorInfoList.Single().ShowEricError);
			Assert.Equal(RegulationOperator.Include, read.NewTransmissionRegulation.TaxTypeList.Operator);
		}

		private const string Regulation = "<Nutze_Neue_Technologie><Materialnummer_Liste typ=\"black\"><Materialnummer id=\"42\"/></Materialnummer_Liste>"
			+ "<Steuerart_Liste typ=\"white\"><Steuerart id=\"UStVA\"/><Steuerart id=\"LStA\"/></Steuerart_Liste></Nutze_Neue_Technologie>";

		[Fact]
		public void TheRegulationIsReadFromItsFileAndAnEmptyOrForeignFileIsRefused()
		{
			string file = Path.Combine(_folder, "regulation.xml");
			File.WriteAllText(file, Regulation);
			NewTransmissionRegulation regulation = NewTransmissionRegulation.FromFile(file);
			Assert.Equal(RegulationOperator.Exclude, regulation.MaterialNumberList.Operator);
			Assert.Equal("42", regulation.MaterialNumberList.Items.Single().Value);
			Assert.Equal(new[] { "UStVA", "LStA" }, regulation.TaxTypeList.Items.Select(i => i.Value));

			File.WriteAllText(file, "");
			Assert.Null(NewTransmissionRegulation.FromFile(file));
			Assert.Null(NewTransmissionRegulation.FromFile(Path.Combine(_folder, "missing.xml")));
			Assert.Throws<InvalidOperationException>(() => NewTransmissionRegulation.FromXml("<elsterservice/>"));
		}
	}
}
