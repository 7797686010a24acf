using System;
using System.IO;
using Common.Managers;
using Common.Model;
using Gameplay;
using Host;
using UnityEngine;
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
        // The exceptions logged since the world was made, as the engine logs one raised in a frame.
        public int exceptions;

        public Play()
        {
            commands = new Commands(output);
            PlayerPrefs.DeleteAll();
            commands.Boot();
            Application.logMessageReceived += (message, trace, type) => exceptions += type == LogType.Exception ? 1 : 0;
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

        /// <summary>
        /// From the garage, win the tutorial with one dance and take its reward: the garage is open again.
        /// </summary>
        public static Play ThroughTutorial()
        {
            return ToGarage().Do("click GarageStateConnector.playButton").Do("wait 3")
                .Do("click TutorialStateConnector.startButton").Do("trigger Animal TargetPlace0").Do("wait 18")
                .Do("click TutorialSuccessStateConnector.nextLevelButton").Do("wait 1");
        }

        /// <summary>
        /// With the tutorial and that many quests finished, from the garage (after doing what is given
        /// there): choose quest n (1 to 3), play, and land the player animal on the ground.
        /// </summary>
        public static Play ToLevel(int quest, int completed = 0, System.Action<Play> inGarage = null)
        {
            Play play = ToTitle();
            Gameplay.PlayerData.finishedTutorial = true;
            for (int i = 0; i < completed; i++)
            {
                new Gameplay.QuestsStats().AddToHistory(new Gameplay.QuestTypes.TutorialQuest(0f));
            }
            play.Do("click TitleStateConnector.startButton").Do("wait 1");
            inGarage?.Invoke(play);
            return play.Do("click GarageStateConnector.playButton").Do("wait 1")
                .Do("click ChooseQuestStateConnector.quest" + quest).Do("click ChooseQuestStateConnector.playButton").Do("wait 3")
                .Do("trigger Animal Ground");
        }

        /// <summary>
        /// What `show` prints, or `show NAME` for a live object's name.
        /// </summary>
        public string Shown(string name = null)
        {
            output.GetStringBuilder().Clear();
            Do(name == null ? "show" : "show " + name);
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

        public static QuestsManager quests
        {
            get { return Manager.Get<QuestsManager>(); }
        }

        /// <summary>
        /// The lines the action printed, where the log and the games service stand-in print.
        /// </summary>
        public static string[] Printed(Action action)
        {
            TextWriter console = Console.Out;
            StringWriter printed = new StringWriter();
            Console.SetOut(printed);
            try { action(); }
            finally { Console.SetOut(console); }
            return printed.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// The model as a settings server would send it: the module's defaults with these values.
        /// </summary>
        public static void Model(ModelModule module, params (string key, int value)[] values)
        {
            ModelDescription description = new ModelDescription();
            module.FillModelDescription(description);
            foreach (var (key, value) in values)
                description.defaults[key] = value;
            module.settings = new ModelSettings(description.defaults);
        }
    }
}
