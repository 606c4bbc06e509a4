/*
 * Reads a fixed set of Outlook preferences from the current user's registry hive into nullable int
 * properties for one Office major version. GetOptions finds every public instance property marked
 * with OutlookOptionAttribute and reads the value named in the attribute under
 * Software\Microsoft\Office\{version}.0\{BaseKey}. A property stays null when the key or value is
 * missing, or when the value can't be assigned, because each read has its own catch that swallows
 * the exception.
 */
using Fasterflect;
using Microsoft.Win32;
using System;

namespace galvadex.Client.COMAddin.OL.Implementation.OutlookUtilities
{
	public class OutlookOptions
	{
		private static RegistryKey GetBase()
		{
			return RegistryKey.OpenBaseKey( RegistryHive.CurrentUser, RegistryView.Default );
		}

		public static OutlookOptions GetOptions( int hostVersion )
		{
			var options = new OutlookOptions();
			var baseKey = GetBase();

			// Only public instance properties carrying the attribute are returned, so a new option
			// needs just a property with the attribute and no change to this loop.
			var props = typeof( OutlookOptions ).PropertiesWith( Flags.InstancePublic, typeof( OutlookOptionAttribute ) );
			foreach( var prop in props )
			{
				try
				{
					var optAttr = prop.Attribute<OutlookOptionAttribute>();

					// Each OpenSubKey result is null-checked with ?., so a missing version or
					// option key gives a null value instead of an exception.
					var value = baseKey.OpenSubKey( $"Software\\Microsoft\\Office\\{hostVersion}.0" )?.OpenSubKey( optAttr.BaseKey )?.GetValue( optAttr.ValueName );
					if( value != null )
					{
						// The registry value is assigned as read, so a DWORD fits int?, but a
						// string value throws here and the catch below leaves the property null.
						prop.SetValue( options, value );
					}
				}
				catch( Exception )
				{
				}
			}

			return options;
		}

		[OutlookOption( ValueName = "Send Mail Immediately" )]
		public int? SendMailImmediately { get; private set; }


		[OutlookOption( ValueName = "message rtf format" )]
		public int? RtfFormat { get; private set; }


		[OutlookOption( ValueName = "close orig", BaseKey = "Outlook\\Preferences" )]
		public int? CloseOriginalWhenReplyOrForward { get; private set; }


		[OutlookOption( ValueName = "autosavetime", BaseKey = "Common\\mailsettings" )]
		public int? AutoSaveEveryXMinutes { get; private set; }


		[OutlookOption( ValueName = "replystyle", BaseKey = "Outlook\\Preferences" )]
		public int? ReplyStyle { get; private set; }

		[OutlookOption(ValueName = "disablereadingpanecompose", BaseKey = "Outlook\\Message")]
		public int? DisableInlineCompose { get; private set; }

		[OutlookOption( ValueName = "disablereadingpane", BaseKey = "Outlook\\Options" )]
		public int? DisableReadingPane { get; private set; }
	}

	class OutlookOptionAttribute 
		: Attribute
	{
		public OutlookOptionAttribute()
		{
			// This is the fallback when an option gives no BaseKey. For example,
			// SendMailImmediately with host version 16 is read from
			// Software\Microsoft\Office\16.0\Outlook\Options\Mail.
			this.BaseKey = @"Outlook\Options\Mail";
		}
		public string BaseKey { get; set; }

		public string ValueName { get; set; }
	}
}
