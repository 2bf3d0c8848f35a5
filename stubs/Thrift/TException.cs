// Stands in for the Apache Thrift C# runtime (synchronous 0.9-era API), written from the callers in src/:
// the base exception of the Thrift namespace.
using System;

namespace Thrift
{
	public class TException : Exception
	{
		public TException() { }

		public TException(string message) : base(message) { }
	}
}
