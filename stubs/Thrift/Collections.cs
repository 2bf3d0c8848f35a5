// Stands in for the Apache Thrift C# runtime (synchronous 0.9-era API), written from the callers in src/:
// the set type that generated code uses for Thrift set<> fields.
using System.Collections.Generic;

namespace Thrift.Collections
{
	public class THashSet<T> : HashSet<T>
	{
	}
}
