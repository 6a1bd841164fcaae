/*
 * Checks that the converters for KeyValue, LocalKeyOptions and NetworkKeyOptions turn each value
 * into one comma-separated line and read it back. A KeyValue line holds a quoted code cell, twenty
 * numbers and an Enabled flag. An options line holds its settings in order, with the restriction
 * given by its enum name. Each test gets a converter, parses text and checks the properties, then
 * formats the value again where a round trip is expected. Bad text must raise ArgumentException,
 * and for KeyValue and NetworkKeyOptions the message must quote the input.
 */
using System;
using System.ComponentModel;
using Gartelio.Comp;
using Xunit;

namespace Gartelio.Comp.Tests
{
	/// <summary>
	/// The one-line forms of KeyValue, LocalKeyOptions and NetworkKeyOptions, through the
	/// converters a property grid finds.
	/// </summary>
	public class ConverterTests
	{
		/// <summary>
		/// Ten key/value pairs in cell order: odd positions become IndexedKey and even ones
		/// IndexedValue, so 1 to 19 are keys and 2 to 18 plus 65535 are values; 65535 is the
		/// largest ushort, the top of the accepted range.
		/// </summary>
		private const string	TwentyNumbers = "1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 65535";

		/// <summary>
		/// Goes through TypeDescriptor, as a property grid does, so the tests exercise whichever
		/// converter TypeDescriptor reports for the type.
		/// </summary>
		private static TypeConverter Converter(Type type)
		{
			return TypeDescriptor.GetConverter(type);
		}

		[Fact]
		public void KeyValueRoundTripsAsOneLine()
		{
			// The first cell is quoted because it holds a comma, and the doubled quote inside
			// stands for one quote, so the code read is A,"B.
			KeyValue key = (KeyValue)Converter(typeof(KeyValue)).ConvertFromString("\"A,\"\"B\", " + TwentyNumbers + ", True");

			string text = Converter(typeof(KeyValue)).ConvertToString(key);
			KeyValue back = (KeyValue)Converter(typeof(KeyValue)).ConvertFromString(text);

			// Formatting must reproduce the input exactly: the code cell is quoted again with its
			// quote doubled, and the flag is written as True.
			Assert.Equal("\"A,\"\"B\", " + TwentyNumbers + ", True", text);
			Assert.Equal("A,\"B", back.KeyValueCode);
			Assert.Equal(new ushort[] { 1, 3, 5, 7, 9, 11, 13, 15, 17, 19 }, back.IndexedKey);
			Assert.Equal(new ushort[] { 2, 4, 6, 8, 10, 12, 14, 16, 18, 65535 }, back.IndexedValue);
			Assert.True(back.Enabled);
		}

		[Fact]
		public void KeyValueReadsQuotedCellsAndOnlyTheFirstLine()
		{
			// Lowercase false is accepted, and everything after the line break is ignored rather
			// than rejected, even though the second line would be too short to parse on its own.
			string text = "\"say \"\"hi\"\", now\", " + TwentyNumbers + ", false\r\n\"other\", 1";

			KeyValue key = (KeyValue)Converter(typeof(KeyValue)).ConvertFromString(text);

			Assert.Equal("say \"hi\", now", key.KeyValueCode);
			// Value10 is the tenth value, the last number on the line.
			Assert.Equal((ushort)65535, key.Value10);
			Assert.False(key.Enabled);
		}

		/// <summary>
		/// Each case fails differently: too few cells, no cells at all, and a last value of 65536,
		/// one past the ushort range.
		/// </summary>
		[Theory]
		[InlineData("\"AB\", 1, 2, 3")]
		[InlineData("")]
		[InlineData("\"AB\", 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 65536, True")]
		public void KeyValueRejectsTextNamingIt(string text)
		{
			ArgumentException e = Assert.Throws<ArgumentException>(() => Converter(typeof(KeyValue)).ConvertFromString(text));

			// The message must quote the whole rejected text so that the bad entry can be seen.
			Assert.Contains("'" + text + "'", e.Message);
		}

		[Fact]
		public void LocalKeyOptionsRoundTripsAsOneLine()
		{
			// Cells in order: BackgroundInterval, the restriction by enum name,
			// EvaluationReminderInterval (an int, so -3 is allowed), and a fourth setting that
			// formatting writes back as 0.
			LocalKeyOptions options = (LocalKeyOptions)Converter(typeof(LocalKeyOptions)).ConvertFromString("5, RestrictSession, -3, 0");

			Assert.Equal(5u, options.BackgroundInterval);
			Assert.Equal(TTerminalServiceRestriction.RestrictSession, options.TerminalServiceRestriction);
			Assert.Equal(-3, options.EvaluationReminderInterval);
			Assert.Equal("5, RestrictSession, -3, 0", Converter(typeof(LocalKeyOptions)).ConvertToString(options));
		}

		[Fact]
		public void LocalKeyOptionsRejectsAnUnknownName()
		{
			// RestrictEverything is not a TTerminalServiceRestriction name, so the enum cell
			// cannot be parsed.
			Assert.Throws<ArgumentException>(() => Converter(typeof(LocalKeyOptions)).ConvertFromString("5, RestrictEverything, 0, 0"));
		}

		[Fact]
		public void NetworkKeyOptionsRoundTripsAsOneLine()
		{
			NetworkKeyOptions options = (NetworkKeyOptions)Converter(typeof(NetworkKeyOptions)).ConvertFromString("7, RestrictSession, 9");

			Assert.Equal(7u, options.BackgroundInterval);
			Assert.Equal(TTerminalServiceRestriction.RestrictSession, options.TerminalServiceRestriction);
			Assert.Equal(9u, options.ServerBackgroundInterval);
			Assert.Equal("7, RestrictSession, 9", Converter(typeof(NetworkKeyOptions)).ConvertToString(options));
		}

		[Fact]
		public void NetworkKeyOptionsRejectsANegativeInterval()
		{
			// BackgroundInterval is a uint, so -1 cannot be read and the whole line is refused and
			// quoted in the message.
			ArgumentException e = Assert.Throws<ArgumentException>(() => Converter(typeof(NetworkKeyOptions)).ConvertFromString("-1, NoRestriction, 9"));

			Assert.Contains("'-1, NoRestriction, 9'", e.Message);
		}
	}
}
