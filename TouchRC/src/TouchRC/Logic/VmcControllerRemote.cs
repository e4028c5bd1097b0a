/*
 * Sends commands to a media center computer as text requests. The constructor sets up the static
 * AsynchronousClient with the given computer, so construction comes before any send. Each method
 * turns its argument into a request string, through RemoteCommands or a fixed prefix, and sends it
 * with OpenAndSendRequest. Only GetCurrentlyPlayingMetaData uses the reply.
 */
using System;
using System.IO;
using TouchRC.Classes;
using TouchRC.Custom_Controls;
using TouchRC.Logging;

namespace TouchRC.Logic
{
    public class VmcControllerRemote
    {
        public VmcControllerRemote(ComputerListBoxItem computer)
        {
            AsynchronousClient.Init(computer);
        }

        public void ChangeVolume(RemoteCommands.VolumeOptions command)
        {
            AsynchronousClient.OpenAndSendRequest(RemoteCommands.ResolveVolumeCommand(command));
        }

        public void PressButton(RemoteCommands.ButtonCommands command)
        {
            AsynchronousClient.OpenAndSendRequest(RemoteCommands.ResolveButtonCommand(command));
        }

        public void GoToScreen(RemoteCommands.GoToPlaces command)
        {
            AsynchronousClient.OpenAndSendRequest(RemoteCommands.ResolveGoToCommand(command));
        }

        public void JumpToTime(TimeSpan time)
        {
          // The position is sent in whole and fractional seconds, e.g. 90.5 seconds for 1 minute
          // 30.5 seconds, always with a dot.
          AsynchronousClient.OpenAndSendRequest("position " + time.TotalSeconds.ToString(System.Globalization.CultureInfo.InvariantCulture));  
        }

		public VmcCMetaData GetCurrentlyPlayingMetaData()
		{
			// The raw reply text is handed to ListenerLogic for parsing into a VmcCMetaData.
			var reply = AsynchronousClient.OpenAndSendRequest("mediametadata");
			return ListenerLogic.ParseMetaDataValue(reply);
		}

        /// <summary>
        /// Sends the collection of files to the queue
        /// </summary>
        /// <param name="files">Files to be played on the target media center</param>
        public void SendFilesToQueue(params FileInfo[] files)
        {
            if (files.Length == 1)
            {
                // FileInfo.ToString() gives the path as it was given when the FileInfo was
                // created, which may be relative.
                AsynchronousClient.OpenAndSendRequest("play-video " + files[0].ToString());
            }
            else if (files.Length > 1)
            {
                // When several files are given, the user is warned first. The method then calls
                // itself with only the first file, which takes the single-file branch.
                Alert.Show("Only the first file will play.");
                SendFilesToQueue(new[] { files[0] });
            }
            else if (files.Length == 0)
            {
                Alert.Show("Could not find any associated files.");
            }
            else
            {
                Logger.LogMessage("Invalid file count. SendFilesToQueue(), file count: {0}", files.Length);
            }
        }
    }
}
