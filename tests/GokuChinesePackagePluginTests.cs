using System.Reflection;
using NS_Goku;
using NS_KingModUtilities;
using R2API;
using RoR2;
using RoR2.Skills;
using Xunit;

namespace AlriLin.GokuChinesePackage.Tests
{
    /// <summary>
    /// The stand-ins keep static state (onLoad, the loaded objects, the texts), so these tests stay
    /// in one class, which xunit runs one test at a time, and each clears onLoad first.
    /// </summary>
    public class GokuChinesePackagePluginTests
    {
        [Fact]
        public void OnLoadGivesKnownSkillsChineseTokensOnce()
        {
            // Drops handlers that earlier tests' plug-ins left on the shared static onLoad, so
            // only this test's plug-in reacts.
            RoR2Application.onLoad = null;
            var kick = Skill("Triple Kick (Legacy)");
            // A second skill with the same name checks that duplicates are both renamed, not just
            // the first one found.
            var twin = Skill("Triple Kick (Legacy)");
            var unknown = Skill("Jab");
            // Unknown and empty names must keep their English placeholder tokens.
            var empty = Skill("");
            Start();

            RoR2Application.onLoad();

            // The expected token is the skill name upper-cased, with its space and both brackets
            // turned into underscores, placed between ALRILIN_GOKU_ and _NAME.
            Assert.Equal("ALRILIN_GOKU_TRIPLE_KICK__LEGACY__NAME", kick.skillNameToken);
            Assert.Equal("ALRILIN_GOKU_TRIPLE_KICK__LEGACY__DESCRIPTION", kick.skillDescriptionToken);
            Assert.Equal("三重踢（旧版）", LanguageAPI.GetString(kick.skillNameToken, "zh-CN"));
            Assert.StartsWith("连续踢击三次", LanguageAPI.GetString(kick.skillDescriptionToken, "zh-CN"));
            Assert.Equal(kick.skillNameToken, twin.skillNameToken);
            Assert.Equal(kick.skillDescriptionToken, twin.skillDescriptionToken);
            Assert.Equal(("EN_NAME", "EN_DESCRIPTION"), (unknown.skillNameToken, unknown.skillDescriptionToken));
            Assert.Equal(("EN_NAME", "EN_DESCRIPTION"), (empty.skillNameToken, empty.skillDescriptionToken));

            // This skill is created after the first onLoad, so the second onLoad shows that the
            // renaming is not repeated for new skills.
            var late = Skill("Kamehameha");
            RoR2Application.onLoad();

            Assert.Equal(("EN_NAME", "EN_DESCRIPTION"), (late.skillNameToken, late.skillDescriptionToken));
        }

        [Fact]
        public void OnLoadAfterOnDestroyTranslatesNothing()
        {
            RoR2Application.onLoad = null;
            var skill = Skill("Spirit Bomb");
            var plugin = Start();

            Call(plugin, "OnDestroy");
            // If no handler is left, the field is null, and ?. skips the call instead of throwing.
            RoR2Application.onLoad?.Invoke();

            Assert.Equal("EN_NAME", skill.skillNameToken);
        }

        [Fact]
        public void StartSwapsUiTextKeysInTheGokuModForChinese()
        {
            RoR2Application.onLoad = null;
            Start();

            Assert.Equal("伤害", BONUS_STAT_NAMES.ConvertStatNameToDisplayName("damage"));
            Assert.Equal("战斗力：9000 | 气消耗：5／秒 | 所需总精通等级：12", UI_TransformationDisplay.CreateTransformationInfoText(9000, 5, 12));
            // Not every UI text is replaced: "Kaioken x10" is built from the multiplier and stays
            // English.
            Assert.Equal("Kaioken x10", UI_Kaioken.DrawElement(10));
        }

        /// <summary>
        /// English placeholder tokens make any token the plug-in writes easy to tell apart.
        /// </summary>
        private static SkillDef Skill(string skillName)
        {
            return new SkillDef { skillName = skillName, skillNameToken = "EN_NAME", skillDescriptionToken = "EN_DESCRIPTION" };
        }

        /// <summary>
        /// Starts the plug-in as the example does: created as the loader does, Start called as the
        /// engine does.
        /// </summary>
        private static GokuChinesePackagePlugin Start()
        {
            var plugin = new GokuChinesePackagePlugin();
            Call(plugin, "Start");
            return plugin;
        }

        private static void Call(GokuChinesePackagePlugin plugin, string message)
        {
            // This is the same reflection call as in the example: a misspelled message makes
            // GetMethod return null and fails the test with NullReferenceException.
            typeof(GokuChinesePackagePlugin).GetMethod(message, BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(plugin, null);
        }
    }
}
