/*
 * Converts a LocalKeyOptions to and from a four-field comma-separated line. ConvertFrom reads the
 * fields by position from the first row CSVReader produces, and ConvertTo writes them back in the
 * same order.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Data;

namespace Gartelio.Comp
{
	internal class LocalKeyOptionsConverter: ExpandableObjectConverter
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
				// Any failure becomes the ArgumentException below, including too few fields or an
				// unknown enum name.
				try{
					CSVReader reader = new CSVReader((string)value);
					DataTable table = reader.CreateDataTable(false);
					DataRow row = table.Rows[0];
					LocalKeyOptions options = new LocalKeyOptions();

					// BackgroundInterval is unsigned, so a negative number fails here. The
					// reminder interval two fields on is signed and accepts a negative number.
					options.BackgroundInterval = UInt32.Parse(row.ItemArray[0].ToString());
					// Enum.Parse matches names case-sensitively and also accepts a number. A
					// number is what ConvertTo writes for a value with no named member.
					options.TerminalServiceRestriction = (TTerminalServiceRestriction)Enum.Parse(typeof(TTerminalServiceRestriction), row.ItemArray[1].ToString());
					options.EvaluationReminderInterval = Int32.Parse(row.ItemArray[2].ToString());
					options.EvaluationReminderIntervalUnit = (TEvaluationReminderIntervalUnit)Enum.Parse(typeof(TEvaluationReminderIntervalUnit), row.ItemArray[3].ToString());

					return options;
				}catch{}
				
				throw new ArgumentException("Can not convert '" + (string)value + "' to type LocalKeyOptions");
			}
			return base.ConvertFrom(context, info, value);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destType)
		{
			if( destType == typeof(string) && value is LocalKeyOptions ){
 				 LocalKeyOptions options = (LocalKeyOptions)value;

				return options.BackgroundInterval + ", "
				+ options.TerminalServiceRestriction + ", "
				+ options.EvaluationReminderInterval  + ", "
				+ options.EvaluationReminderIntervalUnit;	 
			}
			return base.ConvertTo(context, culture, value, destType);
		}
	}
}
