using System;
using System.Globalization;

namespace custom_exception
{
	/// <summary>
	/// An exception that carries the number of the error it reports. The number selects the
	/// message the host shows for it.
	/// </summary>
	public class CCustomException : Exception
	{
		#region error numbers
		/// <summary>
		/// The named errors of the wizard and its pages. The numbers that the code uses as plain
		/// values (1226, 1368, 1369, 1370, 1375, 1628, 3616) keep their meaning and are not reused.
		/// </summary>
		public enum HRESULT : uint
		{
			CUSTOM_GENERAL_FATAL = 4001,
			CUSTOM_ID_CREATION_ERROR = 4002,
			CUSTOM_EID_ERROR_FEATURE_NATIVE_CPTAG_RETRIEVED_AS_NULL = 4003,
			CUSTOM_EID_ERROR_FEATURE_REGION_MISMATCH = 4004,
			CUSTOM_EID_ERROR_FLEX_FEATURE_ALREADY_PURCHASED_BUT_NOT_ACTIVATED = 4005,
			CUSTOM_EID_ERROR_NO_HONEYWELL_OR_REGION_BRANDED_FEATURES_FOUND = 4006,
			CUSTOM_EID_ERROR_NO_SELECTABLE_FLX_RADIO_SERIAL_NUMBERS_FOUND = 4007,
			CP_E_NO_QUALIFIED_LICENSE = 4101,
			CP_E_UNAUTHORIZED = 4102,
			CP_E_UNHANDLED_TAG = 4103,
			E_WIZ_INVALID_ACTION_TYPE = 4201,
			E_WIZ_NO_FEATURE_SELECTED_FOR_RETURN = 4202,
			E_WIZ_REGISTER_SCREEN_EXCEPTION = 4203,
			WIZ_FEATURE_NOT_MATCH_TAGS = 4301,
			WIZ_INVALID_FEATURE = 4302,
			WIZ_LICENSE_DELISTED = 4303,
			WIZ_MAJOR_ERROR = 4304,
			WIZ_UNREG_ALLOWED = 4305,
			RADIOS_IMPORTED_ALREADY_REGISTERED = 4401,
			RADIOS_IMPORTED_DUPLICATE = 4402,
			RADIOS_IMPORTED_ERR_WITH_IMPORT_FORMAT = 4403,
			RADIO_S_N_ALREADY_ACTIVATED = 4404,
			RADIO_S_N_ALREADY_IN_THE_LIST = 4405,
			T32_EXCEED_RADIOALLOWED = 4406,
			INVALID_INPUT_TYPE = 4501,
		}
		#endregion

		/// <summary>
		/// The separator between the error number and the original Source that the code prefixes
		/// to an exception without a number.
		/// </summary>
		private const string ID_SEPARATOR = "| ";

		private uint errorID;

		public CCustomException(uint errorID, string source, string location, string stackTrace)
			: base(location)
		{
			this.errorID = errorID;
			this.Source = source;
		}

		public uint ErrorID
		{
			get { return errorID; }
		}

		/// <summary>
		/// True when the exception carries an error number: it is a CCustomException, or its
		/// Source starts with a number followed by "| ".
		/// </summary>
		public static bool CheckErrorIDExsists(Exception exception)
		{
			uint id;
			return TryGetErrorID(exception, out id);
		}

		/// <summary>
		/// Throws the exception on as a CCustomException carrying its error number
		/// (CUSTOM_GENERAL_FATAL when it has none).
		/// </summary>
		public static void Rethrow(Exception exception)
		{
			CCustomException custom = exception as CCustomException;
			if (custom != null)
			{
				throw custom;
			}
			uint id;
			string source = exception.Source;
			if (TryGetErrorID(exception, out id))
			{
				source = source.Substring(source.IndexOf(ID_SEPARATOR, StringComparison.Ordinal) + ID_SEPARATOR.Length);
			}
			else
			{
				id = (uint)HRESULT.CUSTOM_GENERAL_FATAL;
			}
			throw new CCustomException(id, source, exception.Message, exception.StackTrace);
		}

		private static bool TryGetErrorID(Exception exception, out uint id)
		{
			id = 0;
			CCustomException custom = exception as CCustomException;
			if (custom != null)
			{
				id = custom.ErrorID;
				return true;
			}
			string source = exception == null ? null : exception.Source;
			if (string.IsNullOrEmpty(source))
			{
				return false;
			}
			int separator = source.IndexOf(ID_SEPARATOR, StringComparison.Ordinal);
			return separator > 0
				&& uint.TryParse(source.Substring(0, separator), NumberStyles.None, CultureInfo.InvariantCulture, out id);
		}
	}
}
