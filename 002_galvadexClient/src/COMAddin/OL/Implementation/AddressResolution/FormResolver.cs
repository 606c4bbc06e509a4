/*
 * Fills in primary SMTP addresses for entries that are still unresolved, using the detection
 * dialog's conversion and keeping only valid results.
 */
#region

using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.Outlook;
using galvadex.Client.Dialogs;

#endregion

// ReSharper disable once CheckNamespace
namespace galvadex.Client.COMAddin.OL.Implementation.AddressResolution
{
	public class FormResolver : AddressResolver
	{
		public FormResolver(IAddressResolverHelper helper, AddressResolver innerResolver)
			: base(helper, innerResolver) { }

		public override void Resolve(List<AddressEntry> addressEntries, List<ResolvedAddress> nameResolutions)
		{
			// Zip pairs entries and resolutions by position, so any extra items in the longer list
			// are skipped.
			foreach (var x in
				addressEntries
					.Zip(nameResolutions, (ae, nr) => new {Entry = ae, Resolution = nr})
				)
			{
				if (!x.Resolution.IsResolved)
				{
					string primarySmtpAddrStr;
					if (frmSMTPAddressDetection.DoSmtpConversion(x.Entry, out primarySmtpAddrStr,
						x.Entry.Address))
					{
						// A successful conversion that returns an invalid address leaves the
						// resolution unchanged.
						if (IsValidSmtp(primarySmtpAddrStr))
						{
							LogResolution(x.Resolution.OriginalAddress, primarySmtpAddrStr);
							x.Resolution.PrimarySmtpAddress = primarySmtpAddrStr;
						}
					}
				}
			}
		}
	}
}
