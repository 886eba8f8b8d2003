// Replacement for part of the Cad.CyUtil utility library, which is not available here:
// only the members this library calls, written from their callers.
using System;

namespace Cad.CyUtil
{
	/// <summary>
	/// The library's own exception types; each is the System exception of the same name.
	/// </summary>
	public class BaseArgumentException : ArgumentException
	{
		public BaseArgumentException(string message) : base(message) { }
		public BaseArgumentException(string message, string paramName) : base(message, paramName) { }
	}

	public class BaseArgumentNullException : ArgumentNullException
	{
		public BaseArgumentNullException(string paramName) : base(paramName) { }
		public BaseArgumentNullException(string paramName, string message) : base(paramName, message) { }
	}

	public class BaseArgumentOutOfRangeException : ArgumentOutOfRangeException
	{
		public BaseArgumentOutOfRangeException(string paramName, object actualValue, string message) : base(paramName, actualValue, message) { }
	}

	public class BaseNotSupportedException : NotSupportedException
	{
		public BaseNotSupportedException(string message) : base(message) { }
	}

	public class BaseInvalidOperationException : InvalidOperationException
	{
		public BaseInvalidOperationException(string message) : base(message) { }
	}

	public class BaseNotImplementedException : NotImplementedException
	{
		public BaseNotImplementedException(string message) : base(message) { }
	}
}
