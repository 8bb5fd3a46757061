using System;

namespace Horizon
{
	/// <summary>
	/// Keeps a copy of the bytes it is given and hands a copy back.
	/// </summary>
	[Serializable]
	public class SafeValue
	{
		private byte[] _bytes;

		public SafeValue(byte[] bytes)
		{
			_bytes = (byte[])bytes.Clone();
		}

		public byte[] Get()
		{
			return (byte[])_bytes.Clone();
		}
	}
}
