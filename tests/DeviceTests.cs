using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.Android;
using Xunit;

/// <summary>The device and the game's plug-in behind the Android bridge.</summary>
public class DeviceTests : GameTest
{
	[Fact]
	public void IsPackageInstalledFollowsTheDevicesInstalledList()
	{
		// The package starts out missing, so the true result after Device.Install comes from the
		// device's installed list.
		Assert.False(ElnonorUtilityAndroid.IsPackageInstalled("com.example.skyracer"));
		Device.Install("com.example.skyracer");
		Assert.True(ElnonorUtilityAndroid.IsPackageInstalled("com.example.skyracer"));
		// The game's own package counts as installed without any Install call.
		Assert.True(ElnonorUtilityAndroid.IsPackageInstalled(ElnonorUtilityAndroid.GetPackageName()));
		Assert.Equal("Jumping Hill Climb", ElnonorUtilityAndroid.GetGameName());
	}

	[Fact]
	public void ALanguageTextParsedByThePluginReachesLanguageLoader()
	{
		ArrayList tags = null;
		LanguageLoader.LoadTagArray();
		XmlParser.GetInstanceForXmlLocalization().mParsingEvent += (t, v) => tags = t;
		XmlParser.GetInstanceForXmlLocalization().mParsingEvent += LanguageLoader.XmlParsingComplete;
		string french = File.ReadAllText(Path.Combine(Resources.Root(), "xml", "lang_French.xml"));

		XmlParser.GetInstanceForXmlLocalization().startParsingFromData(french);

		// The parse event reports every tag of the French file, with the root xml first, 55 in
		// all.
		Assert.Equal("xml", tags[0]);
		Assert.Equal(55, tags.Count);
		Assert.Equal("Partie terminée", LanguageLoader.get_translation_by_key("game_over"));
		Assert.Equal("Envoyer le score", LanguageLoader.get_translation_by_key("Submit Score"));

		// A text that does not parse leaves the words as they were.
		XmlParser.GetInstanceForXmlLocalization().startParsingFromData(french.Substring(0, 100));
		Assert.Equal("Partie terminée", LanguageLoader.get_translation_by_key("game_over"));
	}
}
