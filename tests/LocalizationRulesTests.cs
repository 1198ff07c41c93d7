/*
 * Checks LANRIDORLocalization from the menu: GetText for a key and a language, SelectLanguage
 * clicks that change the shown labels, and the chosen language surviving Restart.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// LANRIDORLocalization's look-ups and language changes, as the localized texts show them.
/// </summary>
public class LocalizationRulesTests : HostTest
{
    [Theory]
    [InlineData("Play", Languages.RU, "Играть")]
    [InlineData("NoSuchKey", Languages.EN, "")]
    [InlineData("Play", Languages.FR, "")]
    public void GetTextGivesEmptyForAMissingKeyOrLanguage(string key, Languages language, string text)
    {
        LANRIDORLocalization localization = Find<LANRIDORLocalization>();
        localization.language = language;
        // A missing key and a language without the key both give an empty string rather than the
        // key itself.
        Assert.Equal(text, localization.GetText(key, 0));
    }

    [Fact]
    public void TextWithoutTranslationKeepsItsText()
    {
        // This label's key has no entry, so switching language must leave its given text in place
        // instead of blanking it.
        Text label = Kit.Label("Unknown", Commands.Find("Canvas").transform, "Kept", "NoSuchKey");
        Do("click RU SelectLanguage");
        Assert.Equal("Kept", label.text);
    }

    [Fact]
    public void ChangeLanguageRefreshesShownTextsAndHiddenOnesWhenShown()
    {
        Do("click RU SelectLanguage");
        Assert.Equal("Играть", Text("PlayText"));
        // The no-money text is read only after its window opens, so a text that was hidden during
        // the language change must take the new language when shown.
        Do("click NoMoneyWindow OpenWindow 0");
        Assert.Equal("Недостаточно денег", Text("NoMoneyText"));
    }

    [Fact]
    public void ChosenLanguageIsKeptAcrossARestart()
    {
        Do("click DE SelectLanguage");
        Restart();
        Assert.Equal(Languages.DE, Find<LANRIDORLocalization>().language);
        Assert.Equal("Spielen", Text("PlayText"));
    }
}
