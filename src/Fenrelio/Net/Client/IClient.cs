/*
 * Declares connect, disconnect, raw byte sending and a bool-returning byte receiver callback.
 */
using System;

namespace Fenrelio.Net.Client
{
	public interface IClient
	{
		void Connect();

		void Disconnect();

		void Send (byte[] bytes);

		void SetReceiver (Func<byte[], bool> dataCallback = null);
	}
}
