/*
 * Drives KeyDetection against a KeyConnection and records the events it raises, in order. The
 * tests check which key is tried first, which error is reported and when detection runs. KeyCheck
 * fails every call with errRuntimeNotPresent, so each Start returns false. The reported error must
 * match the one left on the first key's KeyCheck. The tests also cover an unknown detection
 * method, starting through EndInit, and an inactive detection with no error handler.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Gartelio.Comp;
using Xunit;

namespace Gartelio.Comp.Tests
{
	/// <summary>
	/// Detection through KeyConnection and KeyDetection, joined as designer code joins them. The
	/// KeyCheck stand-in refuses every key, so every detection here ends refused.
	/// </summary>
	public class KeyDetectionTests
	{
		/// <summary>
		/// xUnit builds a new instance of this class for each test, so every test starts with a
		/// fresh connection, a fresh detection and empty lists.
		/// </summary>
		private KeyConnection	m_Connection = new KeyConnection();
		private KeyDetection	m_Detection = new KeyDetection();
		private List<string>	m_Events = new List<string>();
		private List<DetectionErrorEventArgs>	m_Errors = new List<DetectionErrorEventArgs>();

		public KeyDetectionTests()
		{
			// Joining the two gives the detection the connection's LocalKey and NetworkKey, whose
			// errors the asserts read back.
			m_Detection.KeyConnection = m_Connection;
			// OnStart is recorded in every test, but OnDetectionError only after HandleErrors,
			// because one test needs the case with no handler.
			m_Detection.OnStart += delegate(object sender, EventArgs e) { m_Events.Add("OnStart"); };
		}

		/// <summary>
		/// Adds the event name to the shared order list and keeps the arguments for the later
		/// checks.
		/// </summary>
		private void HandleErrors()
		{
			m_Detection.OnDetectionError += delegate(object sender, DetectionErrorEventArgs e)
			{
				m_Events.Add("OnDetectionError");
				m_Errors.Add(e);
			};
		}

		/// <summary>
		/// Each row names the key its method tries first: LocalAndNetworkKey and LocalOrNetworkKey
		/// start with LocalKey, while NetworkOrLocalKey starts with NetworkKey.
		/// </summary>
		[Theory]
		[InlineData(TDetectionMethod.LocalKey, TActiveKeyType.LocalKey)]
		[InlineData(TDetectionMethod.NetworkKey, TActiveKeyType.NetworkKey)]
		[InlineData(TDetectionMethod.LocalAndNetworkKey, TActiveKeyType.LocalKey)]
		[InlineData(TDetectionMethod.LocalOrNetworkKey, TActiveKeyType.LocalKey)]
		[InlineData(TDetectionMethod.NetworkOrLocalKey, TActiveKeyType.NetworkKey)]
		[InlineData(TDetectionMethod.LocalOrNetworkKeyNoDefault, TActiveKeyType.LocalKey)]
		[InlineData(TDetectionMethod.NetworkOrLocalKeyNoDefault, TActiveKeyType.NetworkKey)]
		public void StartReportsTheRefusalOfTheFirstKey(TDetectionMethod method, TActiveKeyType firstKey)
		{
			HandleErrors();
			m_Detection.DetectionMethod = method;

			Assert.False(m_Detection.Start());

			// Exactly one error event follows OnStart, even for methods naming two keys, so only
			// the first key's refusal is raised as an event.
			Assert.Equal(new string[] { "OnStart", "OnDetectionError" }, m_Events);
			// The cast lets either kind of key be read through KeyBase, whose KeyCheck holds the
			// error the detection must copy.
			KeyBase key = (firstKey == TActiveKeyType.LocalKey) ? (KeyBase)m_Connection.LocalKey : m_Connection.NetworkKey;
			DetectionErrorEventArgs e = m_Errors[0];
			Assert.Equal(firstKey, e.ActiveKeyType);
			Assert.NotEqual(0, e.ErrCode);
			Assert.Equal(key.KeyCheck.ErrCode, e.ErrCode);
			Assert.Equal(key.KeyCheck.ErrStr, e.ErrStr);
			Assert.NotEqual(KeyCheck.TErrType.errSuccess, e.ErrType);
			Assert.Equal(key.KeyCheck.ErrType, e.ErrType);
			// The same error must also remain on the detection's own properties after the event.
			Assert.Equal(e.ErrCode, m_Detection.ErrCode);
			Assert.Equal(e.ErrStr, m_Detection.ErrStr);
			Assert.Equal(e.ErrType, m_Detection.ErrType);
		}

		[Fact]
		public void StartWithAnUnknownMethodRaisesNothing()
		{
			HandleErrors();
			// 99 matches no TDetectionMethod member, so Start must reject it before raising
			// OnStart and leave ErrCode at 0.
			m_Detection.DetectionMethod = (TDetectionMethod)99;

			Assert.False(m_Detection.Start());

			Assert.Empty(m_Events);
			Assert.Equal(0, m_Detection.ErrCode);
		}

		[Fact]
		public void EndInitStartsDetectionWhenActive()
		{
			HandleErrors();
			// Called through ISupportInitialize, as designer-generated code calls it.
			ISupportInitialize init = m_Detection;
			init.BeginInit();
			m_Detection.DetectionMethod = TDetectionMethod.NetworkKey;
			// Active is left at its default, so EndInit runs detection itself and raises the same
			// events as Start.
			init.EndInit();

			Assert.Equal(new string[] { "OnStart", "OnDetectionError" }, m_Events);
			Assert.Equal(TActiveKeyType.NetworkKey, m_Errors[0].ActiveKeyType);
		}

		[Fact]
		public void InactiveDetectionWaitsForStartAndReportsWithoutAHandler()
		{
			ISupportInitialize init = m_Detection;
			init.BeginInit();
			// With Active cleared before EndInit, EndInit starts nothing, as the empty event list
			// shows.
			m_Detection.Active = false;
			init.EndInit();

			Assert.Empty(m_Events);

			// With no OnDetectionError handler an inactive detection does not end the process:
			// the refusal is left in the error properties.
			Assert.False(m_Detection.Start());
			Assert.Equal(new string[] { "OnStart" }, m_Events);
			// The default detection method reaches LocalKey first, and that key's error is copied
			// to the detection.
			Assert.Equal(m_Connection.LocalKey.ErrCode, m_Detection.ErrCode);
			Assert.NotEqual(0, m_Detection.ErrCode);
			Assert.NotEqual(KeyCheck.TErrType.errSuccess, m_Detection.ErrType);
		}
	}
}
