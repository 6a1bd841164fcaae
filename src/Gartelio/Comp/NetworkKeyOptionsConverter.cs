/*
 * Converts a NetworkKeyOptions to and from a three-field comma-separated line: two unsigned
 * intervals around a terminal-service restriction written by name. ConvertFrom reads the fields by
 * position from the first row CSVReader builds, and ConvertTo writes them in that order.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Data;

namespace Gartelio.Comp
{
	internal class NetworkKeyOptionsConverter: ExpandableObjectConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type t)
		{
			if( t == typeof(string) ){
				return true;
			}
			return base.CanConvertFrom(context, t);
		}


		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo info, object value)
		{
			if( value is string ){
				// Any failure, such as a missing field or a negative interval, is swallowed and
				// reported as the ArgumentException below, which quotes the input.
				try{
					CSVReader reader = new CSVReader((string)value);
					DataTable table = reader.CreateDataTable(false);
					DataRow row = table.Rows[0];
					NetworkKeyOptions options = new NetworkKeyOptions();

					options.BackgroundInterval = UInt32.Parse(row.ItemArray[0].ToString());
					options.TerminalServiceRestriction = (TTerminalServiceRestriction)Enum.Parse(typeof(TTerminalServiceRestriction), row.ItemArray[1].ToString());
					options.ServerBackgroundInterval = UInt32.Parse(row.ItemArray[2].ToString());

					return options;
				}catch{}
				
				throw new ArgumentException("Can not convert '" + (string)value + "' to type NetworkKeyOptions");
			}
			return base.ConvertFrom(context, info, value);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destType)
		{
			// Other targets, or a value of another type, go to the base converter.
			if( destType == typeof(string) && value is NetworkKeyOptions ){
 				 NetworkKeyOptions options = (NetworkKeyOptions)value;

				return options.BackgroundInterval + ", "
				+ options.TerminalServiceRestriction + ", "
				+ options.ServerBackgroundInterval;	 
			}
			return base.ConvertTo(context, culture, value, destType);
		}
	}
}
