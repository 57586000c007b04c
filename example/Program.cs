using System;
using System.Reflection;
using AlriLin.GokuChinesePackage;
using R2API;
using RoR2;
using RoR2.Skills;

namespace AlriLin.GokuChinesePackage.Example
{
    /// <summary>
    /// Plays the host's part: the loader creates the plug-in, the engine calls its Start, the game
    /// loads one SkillDef per command-line argument and fires onLoad, then the plug-in is destroyed.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            var plugin = new GokuChinesePackagePlugin();
            Call(plugin, "Start");

            var skillDefs = new SkillDef[args.Length];
            for (var i = 0; i < args.Length; i++)
            {
                skillDefs[i] = new SkillDef
                {
                    skillName = args[i],
                    skillNameToken = "GOKU_SKILL" + i + "_NAME",
                    skillDescriptionToken = "GOKU_SKILL" + i + "_DESCRIPTION"
                };
            }

            RoR2Application.onLoad();

            foreach (var skillDef in skillDefs)
            {
                var name = LanguageAPI.GetString(skillDef.skillNameToken, "zh-CN");
                var description = LanguageAPI.GetString(skillDef.skillDescriptionToken, "zh-CN");
                Console.WriteLine("\"" + skillDef.skillName + "\" " + skillDef.skillNameToken + ": " +
                    (name == null ? "no zh-CN text" : name + " / " + description));
            }

            Call(plugin, "OnDestroy");
        }

        /// <summary>
        /// The engine calls these private messages by name.
        /// </summary>
        private static void Call(GokuChinesePackagePlugin plugin, string message)
        {
            typeof(GokuChinesePackagePlugin).GetMethod(message, BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(plugin, null);
        }
    }
}
