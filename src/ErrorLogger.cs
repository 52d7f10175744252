using System;
using System.IO;

/// <summary>
/// Appends a line with the time and the message to the log file in the working folder.
/// </summary>
public sealed class ErrorLogger
{
	public void WriteToLog(string logName, string message)
	{
		File.AppendAllText(logName, DateTime.Now + " " + message + Environment.NewLine);
	}
}
