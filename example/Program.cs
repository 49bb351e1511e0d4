using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;

/// <summary>
/// dotnet run --project example [--android | --ios] [--touch] [--save DIR] [--news URL]
/// Reads one command a line: a key name (LeftArrow, RightArrow, Space, LeftControl, Escape) with
/// an optional number of seconds to hold it, "tap X Y" for a touch at a screen point, "wait S" to
/// let S seconds pass before the next command, "quit". The end of the input quits too.
/// </summary>
public static class Program {

	public static void Main(string[] aArgs) {
		RuntimePlatform lPlatform = RuntimePlatform.LinuxPlayer;
		DeviceType lDevice = DeviceType.Desktop;
		string lSave = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "GameSave");
		string lNews = clStart.cNEWS_URL;
		for (int i = 0; i < aArgs.Length; i++) {
			if (aArgs[i] == "--news") lNews = aArgs[++i];
			if (aArgs[i] == "--android") { lPlatform = RuntimePlatform.Android; lDevice = DeviceType.Handheld; }
			if (aArgs[i] == "--ios") { lPlatform = RuntimePlatform.IPhonePlayer; lDevice = DeviceType.Handheld; }
			if (aArgs[i] == "--touch") lDevice = DeviceType.Handheld;
			if (aArgs[i] == "--save") lSave = aArgs[++i];
		}
		clStart.mBuildScene(lSave, lPlatform, lDevice, lNews);

		BlockingCollection<string> lLines = new BlockingCollection<string>();
		new Thread(() => {
			string lLine;
			while ((lLine = Console.ReadLine()) != null) lLines.Add(lLine);
			lLines.CompleteAdding();
		}) { IsBackground = true }.Start();

		Stopwatch lClock = Stopwatch.StartNew();
		double lWaitUntil = 0;
		for (long lFrame = 0; ; lFrame++) {
			string lLine;
			while (lClock.Elapsed.TotalSeconds >= lWaitUntil && lLines.TryTake(out lLine)) {
				string[] lWords = lLine.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
				if (lWords.Length == 0) continue;
				if (lWords[0] == "quit") return;
				KeyCode lKey;
				if (lWords[0] == "tap" && lWords.Length == 3) Input.Tap(float.Parse(lWords[1]), float.Parse(lWords[2]));
				else if (lWords[0] == "wait" && lWords.Length == 2) lWaitUntil = lClock.Elapsed.TotalSeconds + double.Parse(lWords[1]);
				else if (Enum.TryParse(lWords[0], out lKey)) Input.HoldKey(lKey, lWords.Length > 1 ? float.Parse(lWords[1]) : 0.1f);
				else Console.WriteLine("? " + lLine);
			}
			if (lLines.IsCompleted && lClock.Elapsed.TotalSeconds >= lWaitUntil) return;
			Engine.Frame(clStart.cFRAME_TIME);
			double lSleep = (lFrame + 1) * clStart.cFRAME_TIME - lClock.Elapsed.TotalSeconds;
			if (lSleep > 0) Thread.Sleep(TimeSpan.FromSeconds(lSleep));
		}
	}
}
