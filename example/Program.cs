using System;
using System.ComponentModel;
using Gartelio.Comp;

namespace Gartelio.Comp.Example
{
	/// <summary>
	/// Joins a KeyConnection and a KeyDetection as a form's designer code does. Each argument
	/// Name=text sets a property of the KeyDetection, or a dotted path from it, as a property grid
	/// does: through the property's TypeConverter. Every event raised is printed, and a refused
	/// detection ends the process through KeyDetection (exit code -1).
	/// </summary>
	class Program
	{
		static int Main(string[] args)
		{
			KeyConnection connection = new KeyConnection();
			KeyDetection detection = new KeyDetection();
			ISupportInitialize init = detection;

			init.BeginInit();
			detection.KeyConnection = connection;
			foreach(string arg in args)
			{
				if(!SetProperty(detection, arg))
				{
					return(2);
				}
			}
			detection.OnStart += (sender, e) => Print("OnStart");
			detection.OnSuccess += (sender, e) => Print("OnSuccess", e.ActiveKeyType, e.KeyProperties.UserID, string.Join(" ", e.IndexedValue), e.Count);
			detection.OnActivationRequired += (sender, e) => Print("OnActivationRequired", e.ActiveKeyType, e.KeyProperties.UserID);
			detection.OnNotRegisteredMode += (sender, e) => Print("OnNotRegisteredMode", e.ActiveKeyType, e.KeyProperties.UserID);
			detection.OnLimitMode += (sender, e) => Print("OnLimitMode", e.ActiveKeyType, e.KeyProperties.UserID);
			detection.OnNoLimitMode += (sender, e) => Print("OnNoLimitMode", e.ActiveKeyType, e.KeyProperties.UserID);
			detection.OnExpire += (sender, e) => Print("OnExpire", e.ActiveKeyType, e.ExpirationType, e.ErrStr);
			detection.OnSystemChange += (sender, e) => Print("OnSystemChange", e.ActiveKeyType, e.SignatureType, e.ErrStr);
			detection.OnBackgroundError += (sender, e) => Print("OnBackgroundError", e.ActiveKeyType, e.ErrCode, e.ErrStr);
			detection.OnValidationResult += (sender, e) => Print("OnValidationResult", e.ActiveKeyType, e.ValidationResult, e.ErrCode, e.ErrStr);
			detection.OnEvaluationReminder += (sender, e) => Print("OnEvaluationReminder", e.ActiveKeyType);
			detection.OnDetectionError += (sender, e) =>
			{
				Print("OnDetectionError", e.ActiveKeyType, e.ErrCode, e.ErrStr, e.ErrType);
				// An application that must not run unlicensed ends here.
				e.Terminated = true;
			};
			init.EndInit();
			return(0);
		}

		/// <summary>
		/// Sets the property that Name=text names, and prints it back through its converter.
		/// </summary>
		private static bool SetProperty(object target, string arg)
		{
			int equals = arg.IndexOf('=');
			if(equals <= 0)
			{
				Console.Error.WriteLine("Expected Name=text: " + arg);
				return(false);
			}
			string name = arg.Substring(0, equals);
			PropertyDescriptor property = null;
			foreach(string part in name.Split('.'))
			{
				if(property != null)
				{
					target = property.GetValue(target);
				}
				property = TypeDescriptor.GetProperties(target)[part];
				if(property == null)
				{
					Console.Error.WriteLine("No property " + part + " in " + name);
					return(false);
				}
			}
			try
			{
				property.SetValue(target, property.Converter.ConvertFromString(arg.Substring(equals + 1)));
			}
			catch(Exception e)
			{
				Console.Error.WriteLine(e.Message);
				return(false);
			}
			Console.WriteLine(name + " = " + property.Converter.ConvertToString(property.GetValue(target)));
			return(true);
		}

		private static void Print(string name, params object[] values)
		{
			Console.WriteLine(values.Length == 0 ? name : name + ": " + string.Join(", ", values));
		}
	}
}
