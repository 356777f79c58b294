/*
 * Reads a hex firmware script from the app assets one line at a time and packs it into blocks.
 * initReadFile opens the asset and resets state. The caller then calls readTxtFile repeatedly.
 * When retScripterReadStatus reports DataBlockReady, the caller takes retDataBlockRead and calls
 * clearDataBlock before reading on, and checks retReadLineStatus for the end.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Android.Content.Res;

namespace IXBENEX.Droid
{
	/// <summary>
	/// Чтение скрипта прошивки БПИ (TI-TXT) из ресурсов приложения:
	/// строки "@адрес", строки данных в hex, "q" - конец. Блок данных начинается тремя байтами адреса.
	/// </summary>
	internal class ScripterStream
	{
		public const string FileName = "GARLATOR.txt";
		private const int MaxBlock = 240;

		private StreamReader reader;
		private DataBlock block = new DataBlock { data = new List<byte>() };
		private ScripterReadStatus status = ScripterReadStatus.OnGoing;
		private ReadLineStatus line_status = ReadLineStatus.NormalRead;
		private uint address;
		private int line;

		/// <summary>
		/// Counts non-empty lines through a separate stream, so it leaves the reader used by
		/// readTxtFile alone.
		/// </summary>
		public int GetAllLines(AssetManager _assets)
		{
			using (StreamReader r = new StreamReader(_assets.Open(FileName)))
				return r.ReadToEnd().Split('\n', StringSplitOptions.RemoveEmptyEntries).Length;
		}

		public void initReadFile(AssetManager _assets)
		{
			reader = new StreamReader(_assets.Open(FileName));
			line = 0;
			clearDataBlock();
		}

		// читает одну строку; блок готов при новом адресе, при заполнении и в конце файла
		public int readTxtFile(AssetManager _assets)
		{
			string s = reader.ReadLine();
			line++;
			// End of stream without a q is reported as QuitError; in both cases the current block
			// is flagged ready.
			if (s == null || s.Trim().ToLower() == "q")
			{
				line_status = s == null ? ReadLineStatus.QuitError : ReadLineStatus.QuitSign;
				status = ScripterReadStatus.DataBlockReady;
				return line;
			}
			s = s.Trim();
			try
			{
				if (s.StartsWith("@"))
				{
					line_status = ReadLineStatus.AddressFound;
					// A new address closes a block that holds data beyond its three header bytes.
					// A block holding only a header is restarted at the new address instead.
					if (block.data.Count > 3) status = ScripterReadStatus.DataBlockReady;
					address = uint.Parse(s.Substring(1), NumberStyles.HexNumber);
					if (status != ScripterReadStatus.DataBlockReady) StartBlock();
					return line;
				}
				line_status = ReadLineStatus.NormalRead;
				// An empty block, as clearDataBlock leaves it after a full block, restarts at the
				// running address, so data continues without a new @ line.
				if (block.data.Count == 0) StartBlock();
				foreach (string b in s.Split(' ', StringSplitOptions.RemoveEmptyEntries))
				{
					block.data.Add(byte.Parse(b, NumberStyles.HexNumber));
					address++;
				}
				// Checked once per line, so a block can pass MaxBlock by the bytes of its last
				// line.
				if (block.data.Count >= MaxBlock) status = ScripterReadStatus.DataBlockReady;
			}
			catch (FormatException)
			{
				line_status = ReadLineStatus.QuitError;
				status = ScripterReadStatus.DataBlockReady;
			}
			return line;
		}

		private void StartBlock()
		{
			block.startAddress = address;
			block.data.Clear();
			// Header stores the address low byte first: @4400 gives 00 44 00.
			block.data.AddRange(new[] { (byte)address, (byte)(address >> 8), (byte)(address >> 16) });
		}

		public ScripterReadStatus retScripterReadStatus()
		{
			return status;
		}

		public DataBlock retDataBlockRead()
		{
			return block;
		}

		public void clearDataBlock()
		{
			block = new DataBlock { data = new List<byte>() };
			status = ScripterReadStatus.OnGoing;
			// After an @ line has closed the previous block, the new block starts at that address
			// at once.
			if (line_status == ReadLineStatus.AddressFound) StartBlock();
		}

		public ReadLineStatus retReadLineStatus()
		{
			return line_status;
		}

		public void closeReadFile()
		{
			reader?.Dispose();
			reader = null;
		}
	}
}
