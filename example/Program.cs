/*
 * Drives the plug-in the way the game and its loader would, and prints what the plug-in changes.
 * It creates the plug-in and invokes its private Start by reflection, then prints the text of Goku
 * mod UI methods, whose output Start changes. Next it wraps each command-line argument in a
 * SkillDef with placeholder tokens, fires RoR2Application.onLoad, and prints each skill's zh-CN
 * name and description, looked up by whatever token the skill holds afterwards. OnDestroy comes
 * last. The steps depend on this order: the UI calls come after Start, and the SkillDefs exist
 * before onLoad fires.
 */
using System;
using System.Reflection;
using AlriLin.GokuChinesePackage;
using NS_Goku;
using NS_KingModUtilities;
using R2API;
using RoR2;
using RoR2.Skills;

namespace AlriLin.GokuChinesePackage.Example
{
    /// <summary>
    /// Plays the host's part: the loader creates the plug-in, the engine calls its Start, the game
    /// loads one SkillDef per command-line argument and fires onLoad, then the plug-in is destroyed.
    /// After Start, the Goku mod's patched UI methods show their text.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Each argument is a skill name, for example "Triple Kick (Legacy)"; with no arguments
        /// only the UI lines print, because the final loop has nothing to visit.
        /// </summary>
        public static void Main(string[] args)
        {
            var plugin = new GokuChinesePackagePlugin();
            // Start must run before the UI calls below, since the tests show that Start is what
            // makes them return Chinese text.
            Call(plugin, "Start");

            Console.WriteLine("TrainingMenuUI.OnCharacterSelected: " + TrainingMenuUI.OnCharacterSelected());
            // Passing false takes the TOGGLE EXTRA branch rather than REMOVE.
            Console.WriteLine("UI_TransformationsMenu.OnExtraTransformationButtonClicked: " +
                UI_TransformationsMenu.OnExtraTransformationButtonClicked(false));
            Console.WriteLine("UI_TransformationDisplay.DrawElement: " + UI_TransformationDisplay.DrawElement());
            // With 9000, 5 and 12 the tests expect "战斗力：9000 | 气消耗：5／秒 | 所需总精通等级：12" after Start.
            Console.WriteLine("UI_TransformationDisplay.CreateTransformationInfoText: " +
                UI_TransformationDisplay.CreateTransformationInfoText(9000, 5, 12));
            // A level of 3 with mastered false takes the mastery-level branch, not Mastered.
            Console.WriteLine("UI_TransformationDisplay.CreateMasteryText: " + UI_TransformationDisplay.CreateMasteryText(3, false));
            Console.WriteLine("BONUS_STAT_NAMES.ConvertStatNameToDisplayName: " + string.Join(" | ",
                BONUS_STAT_NAMES.ConvertStatNameToDisplayName("damage"), BONUS_STAT_NAMES.ConvertStatNameToDisplayName("armor"),
                BONUS_STAT_NAMES.ConvertStatNameToDisplayName("attackSpeed"), BONUS_STAT_NAMES.ConvertStatNameToDisplayName("moveSpeed")));
            // An argument of 0 takes the all-unlocked branch; the 2 passed below takes the
            // countdown branch instead.
            Console.WriteLine("TransformationHandler.CheckTransformationsAvailable: " + TransformationHandler.CheckTransformationsAvailable(0));
            Console.WriteLine("TransformationHandler.CheckKaiokenTransformationsAvailable: " +
                TransformationHandler.CheckKaiokenTransformationsAvailable(2));
            Console.WriteLine("GokuTransformationData.GetTransformationSkillName: " + GokuTransformationData.GetTransformationSkillName(true));
            Console.WriteLine("GokuTransformationHandler.OnTransformedFirstTime: " +
                GokuTransformationHandler.OnTransformedFirstTime(TSuperSaiyanBlue.InitTransformation()));
            // The tests expect this output to stay "Kaioken x10" after Start.
            Console.WriteLine("UI_Kaioken.DrawElement: " + UI_Kaioken.DrawElement(10));
            Console.WriteLine("InitTransformation: " + string.Join(", ", TSuperSaiyan.InitTransformation(),
                TSuperSaiyan2.InitTransformation(), TSuperSaiyan3.InitTransformation(), TSuperSaiyan4.InitTransformation(),
                TSuperSaiyan5.InitTransformation(), TSuperSaiyanGod.InitTransformation(), TSuperSaiyanGod3.InitTransformation(),
                TSuperSaiyanBlue.InitTransformation(), TSuperSaiyanBlue3.InitTransformation(), TSuperSaiyanRose.InitTransformation(),
                TUltraInstinct.InitTransformation(), TKaioken.InitTransformation(), TKaiokenx3.InitTransformation(),
                TKaiokenx10.InitTransformation(), TKaiokenx20.InitTransformation()));

            // Makes one SkillDef per argument, indexed so that each one gets its own
            // GOKU_SKILLi_NAME and GOKU_SKILLi_DESCRIPTION tokens.
            var skillDefs = new SkillDef[args.Length];
            for (var i = 0; i < args.Length; i++)
            {
                // These SkillDefs must exist before onLoad fires: in the tests, a SkillDef created
                // after the first onLoad keeps its tokens.
                skillDefs[i] = new SkillDef
                {
                    skillName = args[i],
                    skillNameToken = "GOKU_SKILL" + i + "_NAME",
                    skillDescriptionToken = "GOKU_SKILL" + i + "_DESCRIPTION"
                };
            }

            // Start is what subscribes to onLoad here; with no subscriber the field is null, and
            // this direct call throws NullReferenceException.
            RoR2Application.onLoad();

            foreach (var skillDef in skillDefs)
            {
                // A known skill name now holds the plug-in's token. For example, "Triple Kick
                // (Legacy)" is looked up as ALRILIN_GOKU_TRIPLE_KICK__LEGACY__NAME and gives
                // "三重踢（旧版）". Other names keep GOKU_SKILLi_NAME.
                var name = LanguageAPI.GetString(skillDef.skillNameToken, "zh-CN");
                var description = LanguageAPI.GetString(skillDef.skillDescriptionToken, "zh-CN");
                // Only the name is checked for null; a missing description would print as an empty
                // string after the slash.
                Console.WriteLine("\"" + skillDef.skillName + "\" " + skillDef.skillNameToken + ": " +
                    (name == null ? "no zh-CN text" : name + " / " + description));
            }

            // After OnDestroy, a later onLoad translates nothing, as one of the tests checks.
            Call(plugin, "OnDestroy");
        }

        /// <summary>
        /// The engine calls these private messages by name.
        /// </summary>
        private static void Call(GokuChinesePackagePlugin plugin, string message)
        {
            // GetMethod returns null if no private instance method has this name, and Invoke then
            // throws NullReferenceException. An exception thrown inside the message arrives
            // wrapped in TargetInvocationException.
            typeof(GokuChinesePackagePlugin).GetMethod(message, BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(plugin, null);
        }
    }
}
