using System.IO;
using Common.Managers;
using Host;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// Starts the game in the host from an empty world and plays it with the host's commands.
    /// </summary>
    public class Play
    {
        public readonly StringWriter output = new StringWriter();
        public readonly Commands commands;

        public Play()
        {
            commands = new Commands(output);
            UnityEngine.PlayerPrefs.DeleteAll();
            commands.Boot();
        }

        public static Play ToTitle()
        {
            Play play = new Play();
            play.Do("wait 9");
            return play;
        }

        /// <summary>
        /// At the title, start: the garage is open.
        /// </summary>
        public static Play ToGarage()
        {
            return ToTitle().Do("click TitleStateConnector.startButton").Do("wait 1");
        }

        public string Shown()
        {
            output.GetStringBuilder().Clear();
            Do("show");
            return output.ToString();
        }

        public Play Do(string line)
        {
            commands.Execute(line);
            return this;
        }

        public static StateMachineManager machine
        {
            get { return Manager.Get<StateMachineManager>(); }
        }
    }
}
