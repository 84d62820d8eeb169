using System;
using System.Net.NetworkInformation;

namespace Lannetra.Components.GlobalHelper
{
	/// <summary>Finds out in a worker thread whether the computer has a network connection.</summary>
	public class IsOnline
	{
		public bool Online { get; private set; }

		public void DoWork()
		{
			try
			{
				Online = NetworkInterface.GetIsNetworkAvailable();
			}
			catch (NetworkInformationException)
			{
				Online = false;
			}
		}
	}
}
