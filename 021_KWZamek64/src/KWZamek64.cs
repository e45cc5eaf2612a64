/*
 * Runs card operations in a separate PluginRunner.exe child process and talks to it over
 * redirected standard input and output. Each command is one line, and each reply is one integer
 * line, where nonzero means success. Public operations start the process when needed and send a
 * one-time Select of System and SubSystem before their own command. Stop ends the process and
 * clears the selection, so the next call starts and selects again.
 */
using DalsaRix;
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace KWZamek64
{
	public class KWZamek64 : ALNOVIAZamek
	{
		protected Process process;
		/// <summary>
		/// Set only by a successful Select reply, so a failed Select is retried on the next public
		/// call.
		/// </summary>
		private bool selected = false;

		private string ExeFileName = "PluginRunner.exe";

		public KWZamek64(string system, string subsystem, bool guestSNNeed, bool checkIfExsits = false)
		{
			System = system;
			SubSystem = subsystem;
			GuestSNNeed = guestSNNeed;
			if (checkIfExsits)
			{
				InitProcess();
				// Check is sent before any Select; a false reply, including one caused by a failed
				// start, throws.
				if (!SendCommandAndReadResponse("Check " + System + " " + SubSystem + " " + guestSNNeed.ToString()))
				{
					throw new NotSupportedException("Missing plugin!");
				}
			}
		}

		public bool Start()
		{
			InitProcessAndSelect();
			return SendCommandAndReadResponse("Start");
		}

		public bool Stop()
		{
			StopProcess();
			return true;
		}

		public void Configure()
		{
			InitProcessAndSelect();
			SendCommandAndReadResponse("Configure");
		}

		public bool ShowOptionsForm()
		{
			InitProcessAndSelect();
			return SendCommandAndReadResponse("ShowOptionsForm");
		}

		public bool ReadCard()
		{
			InitProcessAndSelect();
			return SendCommandAndReadResponse("ReadCard");
		}

		public bool WriteGuestCard(string building, string floor, string room, string room2, DateTime dateFrom,
			DateTime dateTo, bool isNewCard, int rezerwacjaID, string guestSN, Permission permission)
		{
			InitProcessAndSelect();
			// Fields follow GuestCard in a fixed order, separated by |. Permission is sent as its
			// integer value.
			string timeFormat = "dd-MM-yyyy HH:mm";
			return SendCommandAndReadResponse(string.Format(
				"GuestCard |{0}|{1}|{2}|{3}|{4}|{5}|{6}|{7}|{8}|{9}", building, floor, room, room2,
				dateFrom.ToString(timeFormat), dateTo.ToString(timeFormat), isNewCard, rezerwacjaID, guestSN,
				(int)permission));
		}

		public string System { get; private set; }
		public string SubSystem { get; private set; }
		public bool GuestSNNeed { get; private set; }

		private bool ReadResponse()
		{
			// A closed stream or a non-integer line throws here, and SendCommandAndReadResponse
			// turns that into false.
			int result = int.Parse(process.StandardOutput.ReadLine());
			return result != 0;
		}

		private void SendCommand(string command)
		{
			process.StandardInput.WriteLine(command);
		}

		private bool SendCommandAndReadResponse(string command)
		{
			if (process == null)
				return false;
			try
			{
				SendCommand(command);
				return ReadResponse();
			}
			catch
			{
				return false;
			}
		}

		private void InitProcess()
		{
			if (process == null)
			{
				try
				{
					process =
						new Process()
						{
							StartInfo =
								new ProcessStartInfo(ExeFileName)
								{
									UseShellExecute = false,
									RedirectStandardInput = true,
									RedirectStandardOutput = true
								}
						};
					process.Start();
				}
				catch (Exception ex)
				{
					MessageBox.Show("PluginRunner could not be started!\n" + ex.GetType().ToString() + ex.ToString());
					// With process null, every command returns false until a later call starts the
					// process again.
					process = null;
				}
			}
		}

		private void InitProcessAndSelect()
		{
			InitProcess();
			if (!selected)
				selected = SendCommandAndReadResponse("Select " + System + " " + SubSystem);
		}

		private void StopProcess()
		{
			if (process != null)
			{
				try
				{
					SendCommand("Stop");
					// Waits up to 3000 ms after Stop before killing the child.
					if (!process.WaitForExit(3000))
						process.Kill();
					process.Close();
					process = null;
				}
				catch
				{
					// Drops the reference even when shutdown throws, so the next call starts a new
					// process.
					process = null;
				}
				selected = false;
			}
		}
	}
}
