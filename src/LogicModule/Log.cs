/*
 * Logging helpers. Write, WriteLine and LogException pass text to Unity's Debug log and ignore any
 * color. writeLogFile and writeLnLogFile instead go to a dated file under
 * Application.temporaryCachePath, which BeginWrite opens on first use and replaces once it grows
 * too large.
 */
using System;
using System.IO;

using UnityEngine;

namespace LogicModule
{
    public class Log
    {
        private const bool writeToConsole = true;
        public Log(){}

		public static string path = "Log/VerificationServer";
		public static int logSize = 1024;
		private static StreamWriter logWrite = null;
		private static uint logNum = 0;

		public static void BeginWrite()
		{
			// logSize * logSize is 1024 * 1024 bytes, so a new file starts once the current one
			// passes 1 MiB.
			if (logWrite == null || logWrite.BaseStream.Length > logSize *logSize)
			{
				if (logWrite != null)
				{
					logWrite.Close();
				}
				string datetime = DateTime.Now.ToString("_yyyy-MM-dd_");
				string WritePath = String.Empty;
				WritePath = Application.temporaryCachePath + "/VerificationServer" + datetime;
				// logNum is static and only grows, so each new file takes the first unused number
				// for that name.
				while (File.Exists(WritePath + logNum + ".log"))
				{
					logNum ++;
				}
				logWrite = new StreamWriter(WritePath + logNum + ".log");
				logWrite.AutoFlush = true;
			}
		}
		public static void writeLogFile(String log)
		{
			BeginWrite();
			logWrite.Write(log);
		}
		public static void writeLnLogFile(String log)
		{
			BeginWrite();
			logWrite.WriteLine(log);
		}

		public static void Write(string log)
		{
			Debug.Log(log);
		}

		public static void Write(string log, ConsoleColor color)
		{
			Debug.Log(log);
		}

		public static void WriteLine(string log)
		{
			Debug.Log(log);
		}

        public static void WriteLine(string log, ConsoleColor color)
        {
            Debug.Log(log);
        }

        public static void LogException(System.Exception ex)
        {
            Debug.LogException(ex);
        }
    }
}
