/*
 * Runs the player program as a separate dotnet process for one test. Each instance owns a fresh
 * temporary data directory, an environment table and optional resource overrides, which tests may
 * change between construction and Play. Play writes every command to standard input up front, then
 * collects standard output and standard error into one string. A test can call Play again on the
 * same instance, and the save files left in DataDir carry over to the next session.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace Game.Tests
{
    /// <summary>Runs the player (examples/Player) as a user does: commands on its input, the screen on its output.</summary>
    public sealed class PlayerRun
    {
        /// <summary>
        /// Made once per instance, so every Play on it reuses the same directory and sees the saves
        /// that earlier sessions wrote.
        /// </summary>
        public string DataDir { get; } = Directory.CreateTempSubdirectory("game-test-").FullName;
        public Dictionary<string, string> Env { get; } = new Dictionary<string, string>();

        /// <summary>Resource files to play with instead of the built ones, e.g. "Data/stage001.json" → its text.</summary>
        public Dictionary<string, string> Resources { get; } = new Dictionary<string, string>();

        public PlayerRun(int serverPort = 0, string deviceId = "device-test")
        {
            Env["GAME_DATA_DIR"] = DataDir;
            Env["GAME_DEVICE_ID"] = deviceId;
            // With port 0 the mapping is empty, which gives the process no server; the offline
            // test depends on this and fills the entry itself later.
            Env["GAME_HOSTS"] = serverPort > 0 ? "203.0.113.20:3000=127.0.0.1:" + serverPort : "";
        }

        /// <summary>Plays the commands, one a line, and returns everything the player printed.</summary>
        public string Play(params string[] commands)
        {
            string dir = AppContext.BaseDirectory;
            if (Resources.Count > 0)
            {
                // The overrides need a writable copy, so the whole build output is mirrored under
                // DataDir/player and the chosen files are written over it.
                dir = Path.Combine(DataDir, "player");
                foreach (string f in Directory.GetFiles(AppContext.BaseDirectory, "*", SearchOption.AllDirectories))
                {
                    string to = Path.Combine(dir, Path.GetRelativePath(AppContext.BaseDirectory, f));
                    Directory.CreateDirectory(Path.GetDirectoryName(to));
                    File.Copy(f, to);
                }
                foreach (var kv in Resources)
                {
                    File.WriteAllText(Path.Combine(dir, "Resources", kv.Key), kv.Value);
                }
            }
            var psi = new ProcessStartInfo("dotnet", Path.Combine(dir, "Player.dll"))
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                WorkingDirectory = DataDir,
            };
            foreach (var kv in Env)
            {
                psi.Environment[kv.Key] = kv.Value;
            }
            using var p = Process.Start(psi);
            // Standard error is drained in the background so that a full error pipe cannot stall
            // the child while standard output is read to the end.
            var err = p.StandardError.ReadToEndAsync();
            foreach (string c in commands)
            {
                p.StandardInput.WriteLine(c);
            }
            // Closing input ends the command stream; ReadToEnd below returns only when the process
            // closes its output, so command lists end with quit.
            p.StandardInput.Close();
            string output = p.StandardOutput.ReadToEnd();
            // Standard output is already closed by now; a process that still has not exited after
            // 120 seconds is killed, and its output is returned anyway.
            if (!p.WaitForExit(120000))
            {
                p.Kill();
            }
            return output + "\n--- stderr ---\n" + err.Result;
        }
    }
}
