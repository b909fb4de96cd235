/// <summary>
/// 语言：前maxLanLenth个为语言名，后maxLanLenth个为设置里显示的名称
/// </summary>
public class languageConstant
{
    public const int maxLanLenth = 7;
    public const int cn_f = 6;
    /// <summary>
    /// Entry i below 7 pairs with label i + 7, so 日本語 at 3 goes with 言語 at 10.
    /// </summary>
    public static string[] s_language = {
        "English", "Deutsch", "Français", "日本語", "한국어", "简体中文", "繁體中文",
        "Language", "Sprache", "Langue", "言語", "언어", "语言", "語言"
    };
}
