// Stands in for the Apache Thrift C# runtime (synchronous 0.9-era API), written from the callers in src/:
// the transport base class and the stream transport that SessionManager reads the data-model file through.
using System.IO;

namespace Thrift.Transport
{
	public class TTransportException : TException
	{
		public TTransportException(string message) : base(message) { }
	}

	public abstract class TTransport
	{
		public abstract int Read(byte[] buf, int off, int len);

		// Reads exactly len bytes or throws when the stream ends first.
		public int ReadAll(byte[] buf, int off, int len)
		{
			int got = 0;
			while (got < len) {
				int ret = Read(buf, off + got, len - got);
				if (ret <= 0)
					throw new TTransportException("Cannot read, remote side has closed");
				got += ret;
			}
			return got;
		}

		public abstract void Write(byte[] buf, int off, int len);
	}

	public class TStreamTransport : TTransport
	{
		protected Stream inputStream;
		protected Stream outputStream;

		public TStreamTransport(Stream inputStream, Stream outputStream)
		{
			this.inputStream = inputStream;
			this.outputStream = outputStream;
		}

		public override int Read(byte[] buf, int off, int len)
		{
			if (inputStream == null)
				throw new TTransportException("Cannot read from null inputstream");
			return inputStream.Read(buf, off, len);
		}

		public override void Write(byte[] buf, int off, int len)
		{
			if (outputStream == null)
				throw new TTransportException("Cannot write to null outputstream");
			outputStream.Write(buf, off, len);
		}
	}
}
