using System;

namespace Intel.Ipc 
{
	/// <summary>
	/// 
	/// The Class <code>IpcException</code> represents IPC Error condition.
	/// </summary>
	public class IpcException : Exception
	{
/// <summary>
///Constructs a <code>IpcException</code> with the specified detail message.
/// </summary>
		public IpcException(string message) : base (message) {}
	}
}
