// Stand-in for the Goku mod (com.Kingpinush.GokuMod): only the UI methods that the plug-in patches,
// each building its English text from literals spelled as the plug-in's UiText keys. Keys are
// kept apart by a value that is not constant, since the compiler joins adjacent constant strings.
namespace NS_KingModUtilities
{
    public static class TrainingMenuUI
    {
        public static string OnCharacterSelected() => string.Join(" | ", "Overview", "Transformations");
    }

    public static class UI_TransformationsMenu
    {
        public static string OnExtraTransformationButtonClicked(bool extraShown) => extraShown ? "REMOVE" : "TOGGLE EXTRA";
    }

    public static class UI_TransformationDisplay
    {
        public static string DrawElement() => string.Join(" | ", "TRANSFORMATION", "SKILL", "LOADOUT");

        public static string CreateTransformationInfoText(int powerLevel, int kiDrain, int masteryLevelsRequired) =>
            string.Join(" | ", "Power Level: " + powerLevel, "Ki Drain: " + kiDrain + " Per Second",
                "Total Mastery Levels Required: " + masteryLevelsRequired);

        public static string CreateMasteryText(int masteryLevel, bool mastered) => mastered ? "Mastered" : masteryLevel + " Mastery level";
    }

    public static class BONUS_STAT_NAMES
    {
        public static string ConvertStatNameToDisplayName(string statName)
        {
            switch (statName)
            {
                case "damage": return "Damage";
                case "armor": return "Armor";
                case "attackSpeed": return "Attack Speed";
                case "moveSpeed": return "Movement Speed";
                default: return statName;
            }
        }
    }

    public static class TransformationHandler
    {
        public static string CheckTransformationsAvailable(int levelsUntilNextUnlock) =>
            levelsUntilNextUnlock == 0 ? "All Forms unlocked" : levelsUntilNextUnlock + " until next unlock";

        public static string CheckKaiokenTransformationsAvailable(int levelsUntilNextUnlock) =>
            levelsUntilNextUnlock == 0 ? "All Kaioken Forms unlocked" : levelsUntilNextUnlock + " until next unlock";
    }

    public static class TSuperSaiyan { public static string InitTransformation() => "Super Saiyan"; }
    public static class TSuperSaiyan2 { public static string InitTransformation() => "Super Saiyan 2"; }
    public static class TSuperSaiyan3 { public static string InitTransformation() => "Super Saiyan 3"; }
    public static class TSuperSaiyan4 { public static string InitTransformation() => "Super Saiyan 4"; }
    public static class TSuperSaiyan5 { public static string InitTransformation() => "Super Saiyan 5"; }
    public static class TSuperSaiyanGod { public static string InitTransformation() => "Super Saiyan God"; }
    public static class TSuperSaiyanGod3 { public static string InitTransformation() => "Super Saiyan God 3"; }
    public static class TSuperSaiyanBlue { public static string InitTransformation() => "Super Saiyan Blue"; }
    public static class TSuperSaiyanBlue3 { public static string InitTransformation() => "Super Saiyan Blue 3"; }
    public static class TSuperSaiyanRose { public static string InitTransformation() => "Super Saiyan Rose"; }
    public static class TUltraInstinct { public static string InitTransformation() => "Ultra Instinct"; }
    public static class TKaioken { public static string InitTransformation() => "Kaioken"; }
    public static class TKaiokenx3 { public static string InitTransformation() => "Kaioken x3"; }
    public static class TKaiokenx10 { public static string InitTransformation() => "Kaioken x10"; }
    public static class TKaiokenx20 { public static string InitTransformation() => "Kaioken x20"; }
}

namespace NS_Goku
{
    public static class GokuTransformationData
    {
        public static string GetTransformationSkillName(bool kaioken) => kaioken ? "Kaioken Transformation" : "Main Transformation";
    }

    public static class GokuTransformationHandler
    {
        public static string OnTransformedFirstTime(string formName) => string.Join(": ", "Transformation", formName);
    }

    public static class UI_Kaioken
    {
        public static string DrawElement(int multiplier) => multiplier == 0 ? "Kaioken None" : "Kaioken x" + multiplier;
    }
}
