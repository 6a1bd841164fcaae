using System;

namespace Gartelio.Comp
{
	/// <summary>
	/// A Key that KeyDetection opens and detects through its KeyCheck.
	/// </summary>
	public interface IKey
	{
		/// <summary>
		/// Opens the Key connection.
		/// </summary>
		bool Open();

		/// <summary>
		/// Closes the Key connection.
		/// </summary>
		void Close();

		/// <summary>
		/// Gets the licence runtime connection of the Key.
		/// </summary>
		KeyCheck KeyCheck
		{
			get;
		}

		/// <summary>
		/// Gets the properties of the Key.
		/// </summary>
		KeyProperties KeyProperties
		{
			get;
		}
	}
}
