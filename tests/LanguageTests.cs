using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The language dialog and the language loaded at start.</summary>
public class LanguageTests : GameTest
{
	static Color LabelColour(string language) { return Host.Find("Label" + language).GetComponent<Text>().color; }

	[Fact]
	public void TheDialogMarksTheCurrentLanguageAndPickingOneLoadsIt()
	{
		StartToMenu();
		Run("click LanguageSelector");
		// Blue marks the current language and black the others; a first run starts on English.
		Assert.Equal(Color.blue, LabelColour("English"));
		Assert.Equal(Color.black, LabelColour("French"));

		Run("click FrenchButton");
		Assert.Null(GameObject.Find("LanguageSelectDialog"));
		Assert.Equal("French", PlayerPrefs.GetString("language_selected", ""));
		// French is stored both by name and as index 2.
		Assert.Equal(2, PlayerPrefs.GetInt("LangIndex"));
		Assert.Equal("French", Host.Find("LanguageSelector").GetComponent<Image>().sprite.texture.name);
		Assert.Equal("Partie terminée", LanguageLoader.get_translation_by_key("game_over"));
		Assert.Equal("Pause", LanguageLoader.get_translation_by_key("game_pause"));

		Run("click LanguageSelector");
		Assert.Equal(Color.blue, LabelColour("French"));
		Assert.Equal(Color.black, LabelColour("English"));
	}

	[Fact]
	public void AFirstRunHasTheEnglishWords()
	{
		// No language has been saved here, so the English words must load by themselves.
		Host.Start();
		Run("frames 2");
		Assert.Equal("Game Over", LanguageLoader.get_translation_by_key("game_over"));
		Assert.Equal("Submit Score", LanguageLoader.get_translation_by_key("Submit Score"));
	}
}
