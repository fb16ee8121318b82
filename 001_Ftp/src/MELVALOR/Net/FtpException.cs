/*
 * An internal Exception subtype whose only constructor takes no arguments.
 */
using System;

namespace MELVALOR.Net
{
	internal class FtpException : Exception
	{
		internal FtpException() : base(){}
	}
}
