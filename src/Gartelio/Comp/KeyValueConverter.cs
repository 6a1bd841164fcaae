/*
 * Turns a KeyValue into one comma-separated line of 22 fields and back, so it can be edited as
 * text and also expanded into its properties. ConvertFrom hands the text to CSVReader, takes the
 * first row of the table it builds and reads the fields by position. ConvertTo writes them in the
 * same order, so the two methods must change together.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Data;

namespace Gartelio.Comp
{
	internal class KeyValueConverter: ExpandableObjectConverter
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
			// Null is not a string, so it falls through to the base converter. Any failure inside
			// the try is swallowed and replaced by the single ArgumentException below, which
			// quotes the input. Such failures include too few fields, which gives an index error,
			// an empty table, or a number outside 0 to 65535.
			if( value is string ){
				try{
					CSVReader reader = new CSVReader((string)value);
					DataTable table = reader.CreateDataTable(false);
					// Only the first row counts, and any further rows in the table are ignored.
					DataRow row = table.Rows[0];
					KeyValue key = new KeyValue();
					key.KeyValueCode = row.ItemArray[0].ToString();
					// Numbers are parsed with the current culture, not the info argument. The
					// space that ConvertTo writes after each comma is accepted, because
					// surrounding white space is allowed.
					key.Key01 = UInt16.Parse(row.ItemArray[1].ToString());
					key.Value01 = UInt16.Parse(row.ItemArray[2].ToString());
					key.Key02 = UInt16.Parse(row.ItemArray[3].ToString());
					key.Value02 = UInt16.Parse(row.ItemArray[4].ToString());
					key.Key03 = UInt16.Parse(row.ItemArray[5].ToString());
					key.Value03 = UInt16.Parse(row.ItemArray[6].ToString());
					key.Key04 = UInt16.Parse(row.ItemArray[7].ToString());
					key.Value04 = UInt16.Parse(row.ItemArray[8].ToString());
					key.Key05 = UInt16.Parse(row.ItemArray[9].ToString());
					key.Value05 = UInt16.Parse(row.ItemArray[10].ToString());
					key.Key06 = UInt16.Parse(row.ItemArray[11].ToString());
					key.Value06 = UInt16.Parse(row.ItemArray[12].ToString());
					key.Key07 = UInt16.Parse(row.ItemArray[13].ToString());
					key.Value07 = UInt16.Parse(row.ItemArray[14].ToString());
					key.Key08 = UInt16.Parse(row.ItemArray[15].ToString());
					key.Value08 = UInt16.Parse(row.ItemArray[16].ToString());
					key.Key09 = UInt16.Parse(row.ItemArray[17].ToString());
					key.Value09 = UInt16.Parse(row.ItemArray[18].ToString());
					key.Key10 = UInt16.Parse(row.ItemArray[19].ToString());
					key.Value10 = UInt16.Parse(row.ItemArray[20].ToString());
					// bool.Parse takes True or False in any case, which matches what ConvertTo
					// writes.
					key.Enabled = bool.Parse(row.ItemArray[21].ToString());

					return key;
				}catch{}
				
				throw new ArgumentException("Can not convert '" + (string)value + "' to type KeyValue");
			}
			return base.ConvertFrom(context, info, value);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destType)
		{
			// A null code is written as an empty quoted field.
			if( destType == typeof(string) && value is KeyValue ){
 				 KeyValue key = (KeyValue)value;

				// Field order here must match ConvertFrom, e.g. "\"AB\", 1, 2, ..., 10, 20, True"
				// reads back to the same key. The code is quoted so a comma inside it stays in one
				// field, and a quote inside it is doubled.
				return "\"" + key.KeyValueCode?.Replace("\"", "\"\"") + "\", "
					+ key.Key01 + ", "
					+ key.Value01 + ", "
					+ key.Key02 + ", "
					+ key.Value02 + ", "
					+ key.Key03 + ", "
					+ key.Value03 + ", "
					+ key.Key04 + ", "
					+ key.Value04 + ", "
					+ key.Key05 + ", "
					+ key.Value05 + ", "
					+ key.Key06 + ", "
					+ key.Value06 + ", "
					+ key.Key07 + ", "
					+ key.Value07 + ", "
					+ key.Key08 + ", "
					+ key.Value08 + ", "
					+ key.Key09 + ", "
					+ key.Value09 + ", "
					+ key.Key10 + ", "
					+ key.Value10 + ", "
					+ key.Enabled;
	 
			}
			return base.ConvertTo(context, culture, value, destType);
		}
	}
}
