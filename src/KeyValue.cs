/*
 * Converts seven key and option types (KeyValue, LocalKeyOptions, NetworkKeyOptions, MobileKey,
 * LocalKey, NetworkKey, InstantKey) to a one-line string and back as TypeConverters, and supplies
 * TableReader, which splits such text into records and cells and loads them into a DataTable. Each
 * ConvertTo joins property values in a fixed order with StringLookup.af texts between them. Each
 * ConvertFrom runs the string through TableReader.ReadTable(false), takes the first row and parses
 * its cells by position, so the field order in ConvertTo and the cell indexes in ConvertFrom must
 * be changed together. In every ConvertFrom any exception from reading or parsing is swallowed and
 * replaced by one ArgumentException that embeds the input text. Inside TableReader, recOrg holds
 * the unread rest of the current record: ReadRecord fills it and ReadDataCell consumes it one cell
 * per call.
 */
using System;
using System.Data;
using System.Text;
using System.Collections.Generic;
using System.ComponentModel;
using Gartelio.Comp;

/// <summary>
/// Maps KeyValue to a string of 22 values: KeyValueCode, then ten ushort pairs in the order Key01,
/// Value01 through Key10, Value10, then Enabled; ConvertFrom reads cells 0 to 21 in that same
/// order.
/// </summary>
sealed class KeyValueConverter : ExpandableObjectConverter
{
    public KeyValueConverter()
    {
    }

    /// <summary>
    /// Returning true for string lets a designer or property grid accept typed text; any other
    /// source type is left to ExpandableObjectConverter.
    /// </summary>
    public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
    {
        if (sourceType == typeof(string))
        {
            return true;
        }
        return base.CanConvertFrom(context, sourceType);
    }

    /// <summary>
    /// Cells past index 21 are ignored. Input with no record, such as an empty string, gives a
    /// table with no rows, so Rows[0] throws and the catch turns that into the ArgumentException
    /// below.
    /// </summary>
    public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
    {
        if (value is string)
        {
            try
            {
                // The reader wraps the text in a UTF-8 memory stream, and ReadTable(false) treats
                // the first record as data rather than as column names.
                TableReader reader = new TableReader((string)value);
                DataTable table = reader.ReadTable(false);
                // Only the first row is used; any further records in the string are parsed by
                // ReadTable but then ignored.
                DataRow row = table.Rows[0];
                KeyValue key = new KeyValue();
                // A single record yields exactly as many columns as it has cells, so a record with
                // fewer than 22 cells makes one of these indexes throw, which the catch below
                // handles.
                key.KeyValueCode = row.ItemArray[0].ToString();
                // ushort.Parse accepts 0 to 65535; a value such as 70000 throws OverflowException,
                // and a negative or non-numeric one throws FormatException, both ending in the
                // ArgumentException below.
                key.Key01 = ushort.Parse(row.ItemArray[1].ToString());
                key.Value01 = ushort.Parse(row.ItemArray[2].ToString());
                key.Key02 = ushort.Parse(row.ItemArray[3].ToString());
                key.Value02 = ushort.Parse(row.ItemArray[4].ToString());
                key.Key03 = ushort.Parse(row.ItemArray[5].ToString());
                key.Value03 = ushort.Parse(row.ItemArray[6].ToString());
                key.Key04 = ushort.Parse(row.ItemArray[7].ToString());
                key.Value04 = ushort.Parse(row.ItemArray[8].ToString());
                key.Key05 = ushort.Parse(row.ItemArray[9].ToString());
                key.Value05 = ushort.Parse(row.ItemArray[10].ToString());
                key.Key06 = ushort.Parse(row.ItemArray[11].ToString());
                key.Value06 = ushort.Parse(row.ItemArray[12].ToString());
                key.Key07 = ushort.Parse(row.ItemArray[13].ToString());
                key.Value07 = ushort.Parse(row.ItemArray[14].ToString());
                key.Key08 = ushort.Parse(row.ItemArray[15].ToString());
                key.Value08 = ushort.Parse(row.ItemArray[16].ToString());
                key.Key09 = ushort.Parse(row.ItemArray[17].ToString());
                key.Value09 = ushort.Parse(row.ItemArray[18].ToString());
                key.Key10 = ushort.Parse(row.ItemArray[19].ToString());
                key.Value10 = ushort.Parse(row.ItemArray[20].ToString());
                // bool.Parse accepts True or False in any letter case, with surrounding
                // whitespace, which covers the text bool.ToString() writes in ConvertTo.
                key.Enabled = bool.Parse(row.ItemArray[21].ToString());
                return key;
            }
            catch
            {
            }
            // The empty catch sends every failure to this throw, so callers see one
            // ArgumentException type whatever went wrong, and the original exception is not
            // attached.
            throw new ArgumentException(StringLookup.af(-1753009701) + (string)value + StringLookup.af(-1753009741));
        }
        else
        {
            return base.ConvertFrom(context, culture, value);
        }
    }

    /// <summary>
    /// Only a KeyValue going to string is handled here; any other pair goes to the base converter,
    /// which can throw NotSupportedException.
    /// </summary>
    public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
    {
        if (destinationType == typeof(string) && value is KeyValue)
        {
            KeyValue key = (KeyValue)value;
            // The 44 parts hold the 22 values at the odd indexes 1 to 43, each preceded by an af
            // lookup text; string.Concat joins them with nothing added in between.
            string[] parts = new string[44];
            // KeyValueCode, the only text field, sits between parts[0] and parts[2], which use
            // different lookup texts from the af(-1753009764) text placed before each number;
            // parts[0] is the same text ReadDataCell tests at the start of a cell to set
            // isStartWithQuote.
            parts[0] = StringLookup.af(-1753009750);
            parts[1] = key.KeyValueCode;
            parts[2] = StringLookup.af(-1753009774);
            parts[3] = key.Key01.ToString();
            parts[4] = StringLookup.af(-1753009764);
            parts[5] = key.Value01.ToString();
            parts[6] = StringLookup.af(-1753009764);
            parts[7] = key.Key02.ToString();
            parts[8] = StringLookup.af(-1753009764);
            parts[9] = key.Value02.ToString();
            parts[10] = StringLookup.af(-1753009764);
            parts[11] = key.Key03.ToString();
            parts[12] = StringLookup.af(-1753009764);
            parts[13] = key.Value03.ToString();
            parts[14] = StringLookup.af(-1753009764);
            parts[15] = key.Key04.ToString();
            parts[16] = StringLookup.af(-1753009764);
            parts[17] = key.Value04.ToString();
            parts[18] = StringLookup.af(-1753009764);
            parts[19] = key.Key05.ToString();
            parts[20] = StringLookup.af(-1753009764);
            parts[21] = key.Value05.ToString();
            parts[22] = StringLookup.af(-1753009764);
            parts[23] = key.Key06.ToString();
            parts[24] = StringLookup.af(-1753009764);
            parts[25] = key.Value06.ToString();
            parts[26] = StringLookup.af(-1753009764);
            parts[27] = key.Key07.ToString();
            parts[28] = StringLookup.af(-1753009764);
            parts[29] = key.Value07.ToString();
            parts[30] = StringLookup.af(-1753009764);
            parts[31] = key.Key08.ToString();
            parts[32] = StringLookup.af(-1753009764);
            parts[33] = key.Value08.ToString();
            parts[34] = StringLookup.af(-1753009764);
            parts[35] = key.Key09.ToString();
            parts[36] = StringLookup.af(-1753009764);
            parts[37] = key.Value09.ToString();
            parts[38] = StringLookup.af(-1753009764);
            parts[39] = key.Key10.ToString();
            parts[40] = StringLookup.af(-1753009764);
            parts[41] = key.Value10.ToString();
            parts[42] = StringLookup.af(-1753009764);
            parts[43] = key.Enabled.ToString();
            // ReadRecord ends a record at the end of the stream when no af(-1753009239) text comes
            // first, and nothing here appends that text.
            return string.Concat(parts);
        }
        return base.ConvertTo(context, culture, value, destinationType);
    }
}

/// <summary>
/// Maps LocalKeyOptions to four values in the order BackgroundInterval, TerminalServiceRestriction,
/// EvaluationReminderInterval, EvaluationReminderIntervalUnit; ConvertFrom reads cells 0 to 3 in
/// that order.
/// </summary>
sealed class LocalKeyOptionsConverter : ExpandableObjectConverter
{
    public LocalKeyOptionsConverter()
    {
    }

    public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
    {
        if (sourceType == typeof(string))
        {
            return true;
        }
        return base.CanConvertFrom(context, sourceType);
    }

    /// <summary>
    /// Same path as KeyValueConverter.ConvertFrom, with four cells; an empty or short input ends in
    /// the ArgumentException below.
    /// </summary>
    public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
    {
        if (value is string)
        {
            try
            {
                TableReader reader = new TableReader((string)value);
                DataTable table = reader.ReadTable(false);
                DataRow row = table.Rows[0];
                LocalKeyOptions options = new LocalKeyOptions();

                // uint.Parse throws on a negative number or one above 4294967295, which the catch
                // below reports as an ArgumentException.
                options.BackgroundInterval = uint.Parse(row.ItemArray[0].ToString());
                // Enum.Parse reads the member name that ConvertTo writes, or any int, including
                // values the enum does not name.
                options.TerminalServiceRestriction = (TTerminalServiceRestriction)Enum.Parse(typeof(TTerminalServiceRestriction), row.ItemArray[1].ToString());
                options.EvaluationReminderInterval = int.Parse(row.ItemArray[2].ToString());
                options.EvaluationReminderIntervalUnit = (TEvaluationReminderIntervalUnit)Enum.Parse(typeof(TEvaluationReminderIntervalUnit), row.ItemArray[3].ToString());

                return options;
            }
            catch
            {
            }
            // The message is the af(-1753009701) text, the rejected input, then a lookup text
            // whose id differs from one converter to the next.
            throw new ArgumentException(StringLookup.af(-1753009701) + (string)value + StringLookup.af(-1753009785));
        }
        else
        {
            return base.ConvertFrom(context, culture, value);
        }
    }

    public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
    {
        if (destinationType == typeof(string) && value is LocalKeyOptions)
        {
            LocalKeyOptions options = (LocalKeyOptions)value;
            // An object array lets string.Concat call ToString on each value, so the two enum
            // properties are written as their ToString text, the form ConvertFrom hands to
            // Enum.Parse.
            object[] parts = new object[7];
            parts[0] = options.BackgroundInterval;
            parts[1] = StringLookup.af(-1753009764);
            parts[2] = options.TerminalServiceRestriction;
            parts[3] = StringLookup.af(-1753009764);
            parts[4] = options.EvaluationReminderInterval;
            parts[5] = StringLookup.af(-1753009764);
            parts[6] = options.EvaluationReminderIntervalUnit;
            return string.Concat(parts);
        }
        return base.ConvertTo(context, culture, value, destinationType);
    }
}

/// <summary>
/// Maps NetworkKeyOptions to three values, BackgroundInterval, TerminalServiceRestriction and
/// ServerBackgroundInterval, read back from cells 0 to 2 in that order.
/// </summary>
sealed class NetworkKeyOptionsConverter : ExpandableObjectConverter
{
    public NetworkKeyOptionsConverter()
    {
    }

    public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
    {
        if (sourceType == typeof(string))
        {
            return true;
        }
        return base.CanConvertFrom(context, sourceType);
    }

    /// <summary>
    /// Parses the first row by cell index like the other converters and turns any failure into an
    /// ArgumentException.
    /// </summary>
    public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
    {
        if (value is string)
        {
            try
            {
                TableReader reader = new TableReader((string)value);
                DataTable table = reader.ReadTable(false);
                DataRow row = table.Rows[0];
                NetworkKeyOptions options = new NetworkKeyOptions();

                options.BackgroundInterval = uint.Parse(row.ItemArray[0].ToString());
                options.TerminalServiceRestriction = (TTerminalServiceRestriction)Enum.Parse(typeof(TTerminalServiceRestriction), row.ItemArray[1].ToString());
                options.ServerBackgroundInterval = uint.Parse(row.ItemArray[2].ToString());

                return options;
            }
            catch
            {
            }
            throw new ArgumentException(StringLookup.af(-1753009701) + (string)value + StringLookup.af(-1753009817));
        }
        else
        {
            return base.ConvertFrom(context, culture, value);
        }
    }

    /// <summary>
    /// Five parts hold the three values at even indexes, with the af(-1753009764) text between each
    /// pair.
    /// </summary>
    public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
    {
        if (destinationType == typeof(string) && value is NetworkKeyOptions)
        {
            NetworkKeyOptions options = (NetworkKeyOptions)value;
            object[] parts = new object[5];
            parts[0] = options.BackgroundInterval;
            parts[1] = StringLookup.af(-1753009764);
            parts[2] = options.TerminalServiceRestriction;
            parts[3] = StringLookup.af(-1753009764);
            parts[4] = options.ServerBackgroundInterval;
            return string.Concat(parts);
        }
        return base.ConvertTo(context, culture, value, destinationType);
    }
}

/// <summary>
/// Maps MobileKey to six values, KeyID, ProgramID, ModuleID, InitLicenseKey, KeyIDEx1 and
/// AgentStartup, read back from cells 0 to 5.
/// </summary>
sealed class MobileKeyConverter : ExpandableObjectConverter
{
    public MobileKeyConverter()
    {
    }

    public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
    {
        if (sourceType == typeof(string))
        {
            return true;
        }
        return base.CanConvertFrom(context, sourceType);
    }

    public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
    {
        if (value is string)
        {
            try
            {
                TableReader reader = new TableReader((string)value);
                DataTable table = reader.ReadTable(false);
                DataRow row = table.Rows[0];
                MobileKey key = new MobileKey();

                key.KeyID = uint.Parse(row.ItemArray[0].ToString());
                key.ProgramID = int.Parse(row.ItemArray[1].ToString());
                key.ModuleID = int.Parse(row.ItemArray[2].ToString());
                // InitLicenseKey is copied as text without parsing, so any cell content, including
                // an empty cell, is accepted.
                key.InitLicenseKey = row.ItemArray[3].ToString();
                key.KeyIDEx1 = uint.Parse(row.ItemArray[4].ToString());
                key.AgentStartup = (TAgentStartup)Enum.Parse(typeof(TAgentStartup), row.ItemArray[5].ToString());

                return key;
            }
            catch
            {
            }
            throw new ArgumentException(StringLookup.af(-1753009701) + (string)value + StringLookup.af(-1753009891));
        }
        else
        {
            return base.ConvertFrom(context, culture, value);
        }
    }

    /// <summary>
    /// Eleven parts hold the six values at even indexes 0 to 10.
    /// </summary>
    public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
    {
        if (destinationType == typeof(string) && value is MobileKey)
        {
            MobileKey key = (MobileKey)value;
            object[] parts = new object[11];
            parts[0] = key.KeyID;
            parts[1] = StringLookup.af(-1753009764);
            parts[2] = key.ProgramID;
            parts[3] = StringLookup.af(-1753009764);
            parts[4] = key.ModuleID;
            // InitLicenseKey, the only text value, has the af(-1753009901) text before it and the
            // af(-1753009774) text after it, while numeric and enum values are separated by the
            // af(-1753009764) text; LocalKey and NetworkKey frame their InitLicenseKey the same
            // way.
            parts[5] = StringLookup.af(-1753009901);
            parts[6] = key.InitLicenseKey;
            parts[7] = StringLookup.af(-1753009774);
            parts[8] = key.KeyIDEx1;
            parts[9] = StringLookup.af(-1753009764);
            parts[10] = key.AgentStartup;
            return string.Concat(parts);
        }
        return base.ConvertTo(context, culture, value, destinationType);
    }
}

/// <summary>
/// Maps LocalKey to eight values, KeyID, ProgramID, ModuleID, KeyLocation, InitLicenseKey,
/// KeyIDEx1, AgentStartup and RegIDFormat, read back from cells 0 to 7.
/// </summary>
sealed class LocalKeyConverter : ExpandableObjectConverter
{
    public LocalKeyConverter()
    {
    }

    public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
    {
        if (sourceType == typeof(string))
        {
            return true;
        }
        return base.CanConvertFrom(context, sourceType);
    }

    public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
    {
        if (value is string)
        {
            try
            {
                TableReader reader = new TableReader((string)value);
                DataTable table = reader.ReadTable(false);
                DataRow row = table.Rows[0];
                LocalKey key = new LocalKey();

                key.KeyID = uint.Parse(row.ItemArray[0].ToString());
                key.ProgramID = int.Parse(row.ItemArray[1].ToString());
                key.ModuleID = int.Parse(row.ItemArray[2].ToString());
                // With KeyLocation at index 3, InitLicenseKey and every later field sit one cell
                // further right than in MobileKeyConverter, so the indexes of the two converters
                // are not interchangeable.
                key.KeyLocation = (TKeyLocation)Enum.Parse(typeof(TKeyLocation), row.ItemArray[3].ToString());
                key.InitLicenseKey = row.ItemArray[4].ToString();
                key.KeyIDEx1 = uint.Parse(row.ItemArray[5].ToString());
                key.AgentStartup = (TAgentStartup)Enum.Parse(typeof(TAgentStartup), row.ItemArray[6].ToString());
                key.RegIDFormat = (TRegIDFormat)Enum.Parse(typeof(TRegIDFormat), row.ItemArray[7].ToString());

                return key;
            }
            catch
            {
            }
            throw new ArgumentException(StringLookup.af(-1753009701) + (string)value + StringLookup.af(-1753009864));
        }
        else
        {
            return base.ConvertFrom(context, culture, value);
        }
    }

    /// <summary>
    /// Fifteen parts hold the eight values at even indexes 0 to 14.
    /// </summary>
    public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
    {
        if (destinationType == typeof(string) && value is LocalKey)
        {
            LocalKey key = (LocalKey)value;
            object[] parts = new object[15];
            parts[0] = key.KeyID;
            parts[1] = StringLookup.af(-1753009764);
            parts[2] = key.ProgramID;
            parts[3] = StringLookup.af(-1753009764);
            parts[4] = key.ModuleID;
            parts[5] = StringLookup.af(-1753009764);
            parts[6] = key.KeyLocation;
            parts[7] = StringLookup.af(-1753009901);
            parts[8] = key.InitLicenseKey;
            parts[9] = StringLookup.af(-1753009774);
            parts[10] = key.KeyIDEx1;
            parts[11] = StringLookup.af(-1753009764);
            parts[12] = key.AgentStartup;
            parts[13] = StringLookup.af(-1753009764);
            parts[14] = key.RegIDFormat;
            return string.Concat(parts);
        }
        return base.ConvertTo(context, culture, value, destinationType);
    }
}

/// <summary>
/// Maps NetworkKey to 22 values: the eight LocalKey fields in the same order, then
/// ConfigurationFile, four groups of ServerAddress, ServerHost and ServerPort, and TimeOut, read
/// back from cells 0 to 21.
/// </summary>
sealed class NetworkKeyConverter : ExpandableObjectConverter
{
    public NetworkKeyConverter()
    {
    }

    public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
    {
        if (sourceType == typeof(string))
        {
            return true;
        }
        return base.CanConvertFrom(context, sourceType);
    }

    public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
    {
        if (value is string)
        {
            try
            {
                TableReader reader = new TableReader((string)value);
                DataTable table = reader.ReadTable(false);
                DataRow row = table.Rows[0];
                NetworkKey key = new NetworkKey();

                key.KeyID = uint.Parse(row.ItemArray[0].ToString());
                key.ProgramID = int.Parse(row.ItemArray[1].ToString());
                key.ModuleID = int.Parse(row.ItemArray[2].ToString());
                key.KeyLocation = (TKeyLocation)Enum.Parse(typeof(TKeyLocation), row.ItemArray[3].ToString());
                key.InitLicenseKey = row.ItemArray[4].ToString();
                key.KeyIDEx1 = uint.Parse(row.ItemArray[5].ToString());
                key.AgentStartup = (TAgentStartup)Enum.Parse(typeof(TAgentStartup), row.ItemArray[6].ToString());
                key.RegIDFormat = (TRegIDFormat)Enum.Parse(typeof(TRegIDFormat), row.ItemArray[7].ToString());
                // Cells 9 to 20 hold the four server groups, three cells each: address at 9 + 3k,
                // host at 10 + 3k and port at 11 + 3k for k from 0 to 3, so the fourth port is
                // cell 20.
                key.ConfigurationFile = row.ItemArray[8].ToString();
                key.ServerAddress = row.ItemArray[9].ToString();
                key.ServerHost = row.ItemArray[10].ToString();
                key.ServerPort = int.Parse(row.ItemArray[11].ToString());
                key.ServerAddress2 = row.ItemArray[12].ToString();
                key.ServerHost2 = row.ItemArray[13].ToString();
                key.ServerPort2 = int.Parse(row.ItemArray[14].ToString());
                key.ServerAddress3 = row.ItemArray[15].ToString();
                key.ServerHost3 = row.ItemArray[16].ToString();
                key.ServerPort3 = int.Parse(row.ItemArray[17].ToString());
                key.ServerAddress4 = row.ItemArray[18].ToString();
                key.ServerHost4 = row.ItemArray[19].ToString();
                key.ServerPort4 = int.Parse(row.ItemArray[20].ToString());
                // The ports and TimeOut go through int.Parse, which accepts negative numbers; no
                // range check is made here.
                key.TimeOut = int.Parse(row.ItemArray[21].ToString());

                return key;
            }
            catch
            {
            }
            throw new ArgumentException(StringLookup.af(-1753009701) + (string)value + StringLookup.af(-1753009929));
        }
        else
        {
            return base.ConvertFrom(context, culture, value);
        }
    }

    public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
    {
        if (destinationType == typeof(string) && value is NetworkKey)
        {
            NetworkKey key = (NetworkKey)value;
            // The 43 parts hold the 22 values at even indexes 0 to 42.
            object[] parts = new object[43];
            parts[0] = key.KeyID;
            parts[1] = StringLookup.af(-1753009764);
            parts[2] = key.ProgramID;
            parts[3] = StringLookup.af(-1753009764);
            parts[4] = key.ModuleID;
            parts[5] = StringLookup.af(-1753009764);
            parts[6] = key.KeyLocation;
            parts[7] = StringLookup.af(-1753009901);
            parts[8] = key.InitLicenseKey;
            parts[9] = StringLookup.af(-1753009774);
            parts[10] = key.KeyIDEx1;
            parts[11] = StringLookup.af(-1753009764);
            parts[12] = key.AgentStartup;
            parts[13] = StringLookup.af(-1753009764);
            parts[14] = key.RegIDFormat;
            // ConfigurationFile and each later ServerAddress are preceded by the af(-1753009901)
            // text; the af(-1753009968) text follows ConfigurationFile and each address, and the
            // af(-1753009774) text follows each host, just before its numeric port.
            parts[15] = StringLookup.af(-1753009901);
            parts[16] = key.ConfigurationFile;
            parts[17] = StringLookup.af(-1753009968);
            parts[18] = key.ServerAddress;
            parts[19] = StringLookup.af(-1753009968);
            parts[20] = key.ServerHost;
            parts[21] = StringLookup.af(-1753009774);
            parts[22] = key.ServerPort;
            parts[23] = StringLookup.af(-1753009901);
            parts[24] = key.ServerAddress2;
            parts[25] = StringLookup.af(-1753009968);
            parts[26] = key.ServerHost2;
            parts[27] = StringLookup.af(-1753009774);
            parts[28] = key.ServerPort2;
            parts[29] = StringLookup.af(-1753009901);
            parts[30] = key.ServerAddress3;
            parts[31] = StringLookup.af(-1753009968);
            parts[32] = key.ServerHost3;
            parts[33] = StringLookup.af(-1753009774);
            parts[34] = key.ServerPort3;
            parts[35] = StringLookup.af(-1753009901);
            parts[36] = key.ServerAddress4;
            parts[37] = StringLookup.af(-1753009968);
            parts[38] = key.ServerHost4;
            parts[39] = StringLookup.af(-1753009774);
            parts[40] = key.ServerPort4;
            parts[41] = StringLookup.af(-1753009764);
            parts[42] = key.TimeOut;
            return string.Concat(parts);
        }
        return base.ConvertTo(context, culture, value, destinationType);
    }
}

/// <summary>
/// Maps InstantKey to five values, KeyID, ProgramID, ModuleID, KeyLocation and SystemImageFile,
/// read back from cells 0 to 4.
/// </summary>
sealed class InstantKeyConverter : ExpandableObjectConverter
{
    public InstantKeyConverter()
    {
    }

    public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
    {
        if (sourceType == typeof(string))
        {
            return true;
        }
        return base.CanConvertFrom(context, sourceType);
    }

    public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
    {
        if (value is string)
        {
            try
            {
                TableReader reader = new TableReader((string)value);
                DataTable table = reader.ReadTable(false);
                DataRow row = table.Rows[0];
                InstantKey key = new InstantKey();

                key.KeyID = uint.Parse(row.ItemArray[0].ToString());
                key.ProgramID = int.Parse(row.ItemArray[1].ToString());
                key.ModuleID = int.Parse(row.ItemArray[2].ToString());
                key.KeyLocation = (TKeyLocation)Enum.Parse(typeof(TKeyLocation), row.ItemArray[3].ToString());
                // SystemImageFile, the last cell, is copied as text without parsing.
                key.SystemImageFile = row.ItemArray[4].ToString();

                return key;
            }
            catch
            {
            }
            throw new ArgumentException(StringLookup.af(-1753009701) + (string)value + StringLookup.af(-1753009955));
        }
        else
        {
            return base.ConvertFrom(context, culture, value);
        }
    }

    public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
    {
        if (destinationType == typeof(string) && value is InstantKey)
        {
            InstantKey key = (InstantKey)value;
            object[] parts = new object[10];
            parts[0] = key.KeyID;
            parts[1] = StringLookup.af(-1753009764);
            parts[2] = key.ProgramID;
            parts[3] = StringLookup.af(-1753009764);
            parts[4] = key.ModuleID;
            parts[5] = StringLookup.af(-1753009764);
            parts[6] = key.KeyLocation;
            parts[7] = StringLookup.af(-1753009901);
            parts[8] = key.SystemImageFile;
            // The output closes with the af(-1753009750) text, the same text ReadDataCell checks
            // with EndsWith when a cell that began with it runs to the end of the record.
            parts[9] = StringLookup.af(-1753009750);
            return string.Concat(parts);
        }
        return base.ConvertTo(context, culture, value, destinationType);
    }
}

/// <summary>
/// Splits text into records and cells and builds a DataTable from them, reading from a file, a
/// string or a TextReader through one BinaryReader that Dispose closes.
/// </summary>
sealed class TableReader : IDisposable
{
    /// <summary>
    /// Input is read one char at a time; the string and TextReader constructors encode to UTF-8,
    /// which is the encoding BinaryReader(Stream) decodes with.
    /// </summary>
    private System.IO.BinaryReader br;
    /// <summary>
    /// Read only by ReadTable; it stays at its default of 0 unless a caller sets it, as
    /// ReadFileLimited does.
    /// </summary>
    public int RowLimit;
    /// <summary>
    /// ReadRecord sets this with the terminator removed, and each ReadDataCell call cuts one cell
    /// plus the character after it from the front until it is empty.
    /// </summary>
    string recOrg = string.Empty;


    /// <summary>
    /// The file is opened for reading here and stays open until Dispose, which ReadFile and
    /// ReadFileLimited reach through using.
    /// </summary>
    public TableReader(System.IO.FileInfo file)
    {
        if (file == null)
        {
            throw new ArgumentNullException(StringLookup.af(-1753010159));
        }
        br = new System.IO.BinaryReader(System.IO.File.OpenRead(file.FullName));
    }

    /// <summary>
    /// The whole text is encoded to UTF-8 bytes in a MemoryStream at construction; every
    /// ConvertFrom above uses this constructor.
    /// </summary>
    public TableReader(string text)
    {
        if (text == null)
        {
            throw new ArgumentNullException(StringLookup.af(-1753009159));
        }
        br = new System.IO.BinaryReader(new System.IO.MemoryStream(System.Text.Encoding.UTF8.GetBytes(text)));
    }

    /// <summary>
    /// Reads the TextReader to its end at construction and works from a UTF-8 copy; the TextReader
    /// itself is not closed here.
    /// </summary>
    public TableReader(System.IO.TextReader textReader)
    {
        if (textReader == null)
        {
            throw new ArgumentNullException(StringLookup.af(-1753009185));
        }
        br = new System.IO.BinaryReader(new System.IO.MemoryStream(System.Text.Encoding.UTF8.GetBytes(textReader.ReadToEnd())));
    }

    /// <summary>
    /// Returns null once the stream is exhausted, which ends ReadTable's loop; otherwise it returns
    /// the cells of one record, an empty list if the record held only the terminator.
    /// </summary>
    public List<object> ReadRecord()
    {
        if (br.BaseStream.Position >= br.BaseStream.Length)
        {
            return null;
        }
        StringBuilder sbRec = new StringBuilder();
        char ch;
        // Reads until the text so far ends with the af(-1753009239) terminator or the stream runs
        // out, so the last record needs no terminator.
        while (br.BaseStream.Position < br.BaseStream.Length
            && !sbRec.ToString().EndsWith(StringLookup.af(-1753009239)))
        {
            ch = br.ReadChar();
            sbRec.Append(ch);
        }

        recOrg = sbRec.ToString();

        // Strips the terminator so it is not parsed as cell content; a record closed by the end of
        // the stream has none to strip.
        if (recOrg.EndsWith(StringLookup.af(-1753009239)))
        {
            recOrg = recOrg.Remove(recOrg.IndexOf(StringLookup.af(-1753009239)), StringLookup.af(-1753009239).Length);
        }

        // for every data cell
        List<object> objs = new List<object>();
        // The loop stops as soon as recOrg is empty, so a record ending in the af(-1753009264)
        // split text loses its final empty cell, while an empty cell at the start is kept as an
        // empty string.
        while (recOrg != string.Empty)
        {
            objs.Add(ReadDataCell());
        }

        return objs;
    }

    /// <summary>
    /// Returns the next cell as a string. With S for the af(-1753009264) text and an unquoted
    /// recOrg of 12S34, the scan stops at n = 2, returns 12 and leaves 34; the next call runs to n
    /// == recLen == 2, returns 34 and sets recOrg to empty.
    /// </summary>
    private object ReadDataCell()
    {
        if (recOrg == null)
        {
            return null;
        }

        // parse
        bool isStartWithQuote = false;
        // A cell that begins with the af(-1753009750) text takes the isStartWithQuote path, where
        // the split text inside it does not end the cell.
        if (recOrg.StartsWith(StringLookup.af(-1753009750)))
        {
            isStartWithQuote = true;
        }

        string sObj = string.Empty;
        int n = 0;
        int recLen = recOrg.Length;
        bool findSplitChar = false;
        // For isStartWithQuote cells the scan stops at the last character when recOrg ends with
        // the af(-1753009750) text, or where the two-character af(-1753009256) text begins; if
        // neither happens, Substring(n, 2) runs past the end and throws
        // ArgumentOutOfRangeException.
        while (!findSplitChar && n <= recLen)
        {
            // Because && binds tighter than ||, an unquoted scan stops at n == recLen before
            // Substring(n, 1) is evaluated, so that call never reads past the end.
            if (!isStartWithQuote && n == recLen // data finished
                || (!isStartWithQuote // get to next split char
                    && (recOrg.Substring(n, 1) == StringLookup.af(-1753009264))
                    || (isStartWithQuote && n == recLen - 1 // get to next split char
                       && recOrg.EndsWith(StringLookup.af(-1753009750))
                       || (isStartWithQuote && recOrg.Substring(n, 2) == StringLookup.af(-1753009256)))))
            {
                findSplitChar = true;
            }
            else
            {
                ++n;
            }
        }

        if (isStartWithQuote)
        {
            //check nessasry
            if (n > recLen || !recOrg.Substring(n, 1).StartsWith(StringLookup.af(-1753009750)))
            {
                throw new FormatException(StringLookup.af(-1753009277) + recOrg.Substring(0, n));
            }
            // Moves past the closing character so that the Substring below keeps it in sObj, where
            // it is stripped later.
            ++n;
        }

        // Every af(-1753009284) occurrence in the cell, quoted or not, is replaced by the
        // af(-1753009750) text before any outer marker is stripped.
        sObj = recOrg.Substring(0, n).Replace(StringLookup.af(-1753009284), StringLookup.af(-1753009750));

        // go to next rec
        if (n < recLen)
        {
            // The extra 1 skips the character that ended the cell, usually the split text; when n
            // has reached recLen nothing is left and recOrg becomes empty instead.
            recOrg = recOrg.Substring(n + 1);
        }
        else
        {
            recOrg = string.Empty;
        }

        // Only one marker is removed from each end: with Q standing for the af(-1753009750) text,
        // QaQ becomes a, and a lone Q becomes an empty string, because after the first removal
        // nothing remains for EndsWith to match.
        if (isStartWithQuote)
        {
            if (sObj.StartsWith(StringLookup.af(-1753009750)))
            {
                sObj = sObj.Substring(1);
            }
            if (sObj.EndsWith(StringLookup.af(-1753009750)))
            {
                sObj = sObj.Substring(0, sObj.Length - 1);
            }
            return sObj;
        }
        return sObj;
    }

    /// <summary>
    /// Loads every record, or with a RowLimit above 0 that many data rows, into memory before
    /// building the table. With isHeader, the first record supplies the column names and is not
    /// added as a row. With isHeader and no records, lstLstObj[0] throws.
    /// </summary>
    public DataTable ReadTable(bool isHeader)
    {
        // Every record is read into memory before any DataTable work starts, so memory use grows
        // with the input unless RowLimit caps it.
        List<List<object>> lstLstObj = new List<List<object>>();
        List<object> objs = null;
        while ((objs = ReadRecord()) != null)
        {
            lstLstObj.Add(objs);
            // A RowLimit above 0, as ReadFileLimited sets it, stops after that many data rows.
            if (RowLimit > 0 && lstLstObj.Count == RowLimit + (isHeader ? 1 : 0))
            {
                break;
            }
        }

        #region append dt header
        // detect types
        List<Type> lstType = new List<Type>();
        List<string> lstColName = new List<string>();

        if (isHeader)
        {
            foreach (object o in lstLstObj[0])
            {
                lstColName.Add(o.ToString());
            }
        }

        // A column gets the type of the first cell found at its index across the data rows, so the
        // column count is the longest record's cell count; for example data rows of 2 and 3 cells
        // give 3 columns. With isHeader the first pass goes to the else branch, which skips the
        // header record and leaves isToDetect true.
        bool isToDetect = false;
        foreach (List<object> lstObj in lstLstObj)
        {
            if (isToDetect || !isHeader) // not detect header
            {
                for (int i = 0; i < lstObj.Count; i++)
                {
                    if (lstType.Count < i + 1)
                    {
                        // ReadRecord fills each list with strings from ReadDataCell, so with this
                        // reader every column's DataType comes out as string.
                        lstType.Add(lstObj[i].GetType());
                    }
                    else
                    {
                        isToDetect = true;
                    }
                }
            }
            else
            {
                isToDetect = true;
            }
        }
        #endregion

        #region append dt rows
        DataTable dt = new DataTable();
        // Header names are applied only to columns that exist, so extra header cells are dropped
        // and columns beyond the header keep the default names DataTable gives them; a repeated
        // name makes DataTable throw DuplicateNameException.
        for (int i = 0; i < lstType.Count; i++)
        {
            dt.Columns.Add();
            dt.Columns[i].DataType = lstType[i];
            if (i < lstColName.Count)
            {
                dt.Columns[i].ColumnName = lstColName[i];
            }
        }

        // The header record is skipped again on the first pass; a row with fewer cells than
        // columns leaves its trailing columns as DBNull.
        isToDetect = false;
        foreach (List<object> lstObj in lstLstObj)
        {
            if (isToDetect || !isHeader)
            {
                DataRow dr = dt.NewRow();
                for (int i = 0; i < lstObj.Count; i++)
                {
                    dr[i] = lstObj[i];
                }
                dt.Rows.Add(dr);
            }
            else
            {
                isToDetect = true;
            }
        }
        #endregion

        return dt;
    }

    /// <summary>
    /// Sets rowLimit before reading, so when it is above 0 the table holds at most that many data
    /// rows; the using block closes the file once the table is built, which leaves the returned
    /// DataTable unaffected because its rows are already in memory.
    /// </summary>
    public static DataTable ReadFileLimited(string f, bool isHeader, int rowLimit)
    {
        using (TableReader reader = new TableReader(new System.IO.FileInfo(f)))
        {
            reader.RowLimit = rowLimit;
            return reader.ReadTable(isHeader);
        }
    }

    /// <summary>
    /// Reads every record of the file with no row limit and closes the file through using before
    /// returning.
    /// </summary>
    public static DataTable ReadFile(string f, bool isHeader)
    {
        using (TableReader reader = new TableReader(new System.IO.FileInfo(f)))
        {
            return reader.ReadTable(isHeader);
        }
    }



    /// <summary>
    /// Closing the BinaryReader also closes its stream; any exception from Close is swallowed, and
    /// br is not cleared afterwards.
    /// </summary>
    public void Dispose()
    {
        if (br != null)
        {
            try
            {
                br.Close();
            }
            catch
            {
            }
        }
    }
}
